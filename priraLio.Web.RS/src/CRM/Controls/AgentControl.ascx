<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.AgentControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<table class="agentForm">
    <tr><td>Reports To</td><td><asp:TextBox ID="txtReportsTo" runat="server" ReadOnly="true" /><asp:HiddenField ID="hfReportsTo" runat="server" /></td>
        <td rowspan="4"><asp:Image ID="imgAgentPhoto" runat="server" AlternateText="Photo" /><br /><asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
    <tr><td>Employee ID</td><td><asp:TextBox ID="txtEmployeeID" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Licensed</td><td><asp:CheckBox ID="chkIsLicensed" runat="server" /></td></tr>
    <tr><td>Title of Courtesy</td><td><asp:TextBox ID="txtTitleOfCourtesy" runat="server" MaxLength="25" /></td></tr>
    <tr><td>First Name</td><td><asp:TextBox ID="txtFirstName" runat="server" MaxLength="30" />
        <asp:RequiredFieldValidator ID="RequiredField_FirstName" runat="server" ControlToValidate="txtFirstName" ErrorMessage="First name is required" ValidationGroup="Agent" /></td></tr>
    <tr><td>Middle Name</td><td><asp:TextBox ID="txtMiddleName" runat="server" MaxLength="30" /></td></tr>
    <tr><td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" MaxLength="30" />
        <asp:RequiredFieldValidator ID="RequiredField_LastName" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" ValidationGroup="Agent" /></td></tr>
    <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" MaxLength="30" /></td></tr>
    <tr><td>Hire Date</td><td><asp:TextBox ID="txtHireDate" runat="server" MaxLength="15" />
        <asp:RequiredFieldValidator ID="RequiredField_HireDate" runat="server" ControlToValidate="txtHireDate" ErrorMessage="Hire date is required" ValidationGroup="Agent" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_HireDate" runat="server" TargetControlID="txtHireDate" /></td></tr>
    <tr><td>Birth Date</td><td><asp:TextBox ID="txtBirthDate" runat="server" MaxLength="15" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_BirthDate" runat="server" TargetControlID="txtBirthDate" /></td></tr>
    <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Home Phone</td><td><asp:TextBox ID="txtHomePhone" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Cell Phone</td><td><asp:TextBox ID="txtCellPhone" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" MaxLength="100" /></td></tr>
    <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="50" /></td></tr>
    <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Postal Code</td><td><asp:TextBox ID="txtPostalCode" runat="server" MaxLength="10" /></td></tr>
    <tr><td>Note</td><td><asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
</table>
<asp:Button ID="btnEditAgent" runat="server" Text="Edit" OnClick="btnEditAgent_Click" CausesValidation="false" />
<asp:Button ID="btnSaveAgent" runat="server" Text="Save" OnClick="btnSaveAgent_Click" ValidationGroup="Agent" />
<asp:Button ID="btnDeleteAgent" runat="server" Text="Delete" OnClick="btnDeleteAgent_Click" CausesValidation="false" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
