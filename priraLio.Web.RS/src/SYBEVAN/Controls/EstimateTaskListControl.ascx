<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.EstimateTaskListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalEstimateTaskControl.ascx" TagName="ModalEstimateTaskControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlEstimateTaskList" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfEstimateId" runat="server" />
        <asp:Label ID="lblEstimateTaskList" runat="server" Text="Tasks" />
        <asp:Button ID="btnAddTask" runat="server" Text="Add Task" OnClick="gvEstimateTasks_Add" />
        <asp:GridView ID="gvEstimateTasks" runat="server" AutoGenerateColumns="false" DataKeyNames="TaskId" AllowPaging="true" PageSize="10"
            AllowSorting="true" OnPageIndexChanging="gvEstimateTasks_PageIndexChanging" OnSorting="gvEstimateTasks_Sorting" EmptyDataText="No tasks">
            <Columns>
                <asp:TemplateField HeaderText="Task #" SortExpression="TaskId">
                    <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("TaskId") %>' CommandName="EditTask" CommandArgument='<%# Eval("TaskId") %>' OnCommand="gvEstimateTasks_Edit" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="TaskName" HeaderText="Task" SortExpression="TaskName" />
                <asp:BoundField DataField="StartDT" HeaderText="Start" SortExpression="StartDT" />
                <asp:BoundField DataField="EndDT" HeaderText="End" SortExpression="EndDT" />
                <asp:BoundField DataField="LaborCost" HeaderText="Labor" SortExpression="LaborCost" />
                <asp:BoundField DataField="AssignTo" HeaderText="Assigned To" SortExpression="AssignTo" />
                <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DeleteTask" CommandArgument='<%# Eval("TaskId") %>' OnCommand="gvEstimateTasks_Delete" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalEstimateTaskControl ID="ucModalEstimateTaskControl" runat="server" />
