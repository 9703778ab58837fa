<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.EmployeeControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ManagePermissionControl.ascx" TagName="ModalManagePermissionControl" TagPrefix="uc" %>
<table>
    <tr><td>Employee #</td><td><asp:TextBox ID="txtEmployeeId" runat="server" ReadOnly="true" />
        <asp:LinkButton ID="lnkManagePermission" runat="server" Text="Manage Permission" OnClick="btnManagePermission_Click" /></td></tr>
    <tr><td>Reports To</td><td><asp:DropDownList ID="ddlReportsTo" runat="server" /></td></tr>
    <tr><td>Title Of Courtesy</td><td><asp:TextBox ID="txtTitleOfCourtesy" runat="server" MaxLength="25" /></td></tr>
    <tr><td>First Name</td><td><asp:TextBox ID="txtFirstName" runat="server" MaxLength="30" /></td></tr>
    <tr><td>Middle Name</td><td><asp:TextBox ID="txtMiddleName" runat="server" MaxLength="30" /></td></tr>
    <tr><td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" MaxLength="30" /></td></tr>
    <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" MaxLength="30" /></td></tr>
    <tr><td>Hire Date</td><td><asp:TextBox ID="txtHireDate" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_HireDate" runat="server" ControlToValidate="txtHireDate" ErrorMessage="Hire date is required" Display="Dynamic" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_HireDate" runat="server" TargetControlID="txtHireDate" /></td></tr>
    <tr><td>Birth Date</td><td><asp:TextBox ID="txtBirthDate" runat="server" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_BirthDate" runat="server" TargetControlID="txtBirthDate" /></td></tr>
    <tr><td>Quit Date</td><td><asp:TextBox ID="txtQuitDate" runat="server" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_QuitDate" runat="server" TargetControlID="txtQuitDate" /></td></tr>
    <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Home Phone</td><td><asp:TextBox ID="txtHomePhone" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Cell Phone</td><td><asp:TextBox ID="txtCellPhone" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" MaxLength="100" /></td></tr>
    <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="50" /></td></tr>
    <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Postal Code</td><td><asp:TextBox ID="txtPostalCode" runat="server" MaxLength="10" /></td></tr>
    <tr><td>Note</td><td><asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
</table>
<asp:Button ID="btnEditEmployee" runat="server" Text="Edit" OnClick="btnEditEmployee_Click" CausesValidation="false" />
<asp:Button ID="btnSaveEmployee" runat="server" Text="Save" Visible="false" OnClick="btnSaveEmployee_Click" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
<uc:ModalManagePermissionControl ID="ucModalManagePermissionControl" runat="server" />
