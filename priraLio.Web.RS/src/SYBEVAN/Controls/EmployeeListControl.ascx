<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.EmployeeListControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ManagePermissionControl.ascx" TagName="ModalManagePermissionControl" TagPrefix="uc" %>
<asp:Button ID="btnAddNewEmployee" runat="server" Text="Add New Employee" OnClick="btnAddNewEmployee_Click" />
<asp:GridView ID="gvEmployeeList" runat="server" AutoGenerateColumns="false" DataKeyNames="EmployeeId" AllowPaging="true" PageSize="20"
    AllowSorting="true" OnPageIndexChanging="gvEmployeeList_PageIndexChanging" OnSorting="gvEmployeeList_Sorting" EmptyDataText="No employees">
    <Columns>
        <asp:TemplateField HeaderText="Employee #" SortExpression="EmployeeId">
            <ItemTemplate><asp:LinkButton ID="lnkEdit" runat="server" Text='<%# Eval("EmployeeId") %>' CommandName="EditEmployee" CommandArgument='<%# Eval("EmployeeId") %>' OnCommand="gvEmployee_Edit" /></ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        <asp:BoundField DataField="Email" HeaderText="Email" SortExpression="Email" />
        <asp:BoundField DataField="HomePhone" HeaderText="Home Phone" />
        <asp:BoundField DataField="CellPhone" HeaderText="Cell Phone" />
        <asp:BoundField DataField="ReportsTo" HeaderText="Reports To" SortExpression="ReportsTo" />
        <asp:TemplateField>
            <ItemTemplate><asp:LinkButton ID="lnkManagePermission" runat="server" Text="Permissions" CommandName="ManagePermission" CommandArgument='<%# Eval("EmployeeId") %>' OnCommand="lnkManagePermission_Click" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalManagePermissionControl ID="ucModalManagePermissionControl" runat="server" />
