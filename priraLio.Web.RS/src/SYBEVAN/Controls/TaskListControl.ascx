<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.TaskListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
Status <asp:DropDownList ID="ddlTaskStatus" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTaskStatus_SelectedIndexChanged" />
<asp:GridView ID="gvTaskList" runat="server" AutoGenerateColumns="false" DataKeyNames="TaskId" AllowPaging="true" PageSize="20" AllowSorting="true"
    OnRowDeleting="gvTaskList_RowDeleting" OnPageIndexChanging="gvTaskList_PageIndexChanging" OnSorting="gvTaskList_Sorting" EmptyDataText="No tasks">
    <Columns>
        <asp:BoundField DataField="TaskId" HeaderText="Task #" SortExpression="TaskId" />
        <asp:BoundField DataField="TaskName" HeaderText="Task" SortExpression="TaskName" />
        <asp:BoundField DataField="WorkOrderId" HeaderText="Work Order #" SortExpression="WorkOrderId" />
        <asp:BoundField DataField="StartDT" HeaderText="Start" SortExpression="StartDT" />
        <asp:BoundField DataField="AssignTo" HeaderText="Assigned To" SortExpression="AssignTo" />
        <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
        <asp:CommandField ShowDeleteButton="true" />
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
