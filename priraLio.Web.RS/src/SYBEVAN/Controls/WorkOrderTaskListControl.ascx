<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.WorkOrderTaskListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalWorkOrderTaskControl.ascx" TagName="ModalWorkOrderTaskControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlWorkOrderTask" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfWorkOrderId" runat="server" />
        <asp:Label ID="lblWorkOrderTaskList" runat="server" Text="Tasks" />
        <asp:Button ID="btnAddTask" runat="server" Text="Add Task" OnClick="gvWorkOrderTasks_Add" />
        <asp:GridView ID="gvWorkOrderTasks" runat="server" AutoGenerateColumns="false" DataKeyNames="TaskId" AllowPaging="true" PageSize="20"
            AllowSorting="true" OnPageIndexChanging="gvWorkOrderTasks_PageIndexChanging" OnSorting="gvWorkOrderTasks_Sorting" EmptyDataText="No tasks">
            <Columns>
                <asp:TemplateField HeaderText="Task #" SortExpression="TaskId">
                    <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("TaskId") %>' CommandName="EditTask" CommandArgument='<%# Eval("TaskId") %>' OnCommand="gvWorkOrderTasks_Edit" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="TaskName" HeaderText="Task" SortExpression="TaskName" />
                <asp:BoundField DataField="StartDT" HeaderText="Start" SortExpression="StartDT" />
                <asp:BoundField DataField="EndDT" HeaderText="End" SortExpression="EndDT" />
                <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DeleteTask" CommandArgument='<%# Eval("TaskId") %>' OnCommand="gvWorkOrderTasks_Delete" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalWorkOrderTaskControl ID="ucModalWorkOrderTaskControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
