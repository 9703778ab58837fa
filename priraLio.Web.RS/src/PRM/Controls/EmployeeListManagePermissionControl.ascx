<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.EmployeeListManagePermissionControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ManagePermissionControl.ascx" TagName="ModalManagePermissionControl" TagPrefix="uc" %>
<asp:Button ID="btnAddNew" runat="server" Text="Add Employee" OnClick="btnAddNew_Click" />
<asp:GridView ID="gvEmployeeList" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" AllowSorting="true"
    OnPageIndexChanging="gvEmployeeList_PageIndexChanging" OnSorting="gvEmployeeList_Sorting" EmptyDataText="No employees.">
    <Columns>
        <asp:BoundField DataField="EmployeeID" HeaderText="ID" SortExpression="EmployeeID" />
        <asp:BoundField DataField="FirstName" HeaderText="First Name" SortExpression="FirstName" />
        <asp:BoundField DataField="LastName" HeaderText="Last Name" SortExpression="LastName" />
        <asp:BoundField DataField="Email" HeaderText="Email" SortExpression="Email" />
        <asp:BoundField DataField="CellPhone" HeaderText="Cell Phone" />
        <asp:BoundField DataField="uplineleader" HeaderText="Reports To" SortExpression="uplineleader" />
        <asp:CheckBoxField DataField="EnableLogin" HeaderText="Login" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btnEditEmployee" runat="server" Text="Edit" CommandName="EditEmployee" CommandArgument='<%# Eval("EmployeeID") %>' OnCommand="gvEmployee_Edit" />
                <asp:Button ID="lnkManagePermission" runat="server" Text="Permission" CommandName="ManagePermission" CommandArgument='<%# Eval("EmployeeID") %>' OnCommand="lnkManagePermission_Click" />
                <asp:Button ID="lnkViewProperties" runat="server" Text="View Properties" CommandName="ViewProperties" CommandArgument='<%# Eval("EmployeeID") %>' OnCommand="lnkViewProperties_Click" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalManagePermissionControl ID="ucModalManagePermissionControl" runat="server" />
