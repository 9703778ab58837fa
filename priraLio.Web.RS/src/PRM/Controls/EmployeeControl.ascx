<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.EmployeeControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<table>
    <tr><td>Reports To</td><td><asp:TextBox ID="txtReportsTo" runat="server" ReadOnly="true" /><asp:HiddenField ID="hfReportsTo" runat="server" /></td></tr>
    <tr><td>Photo</td><td><asp:Image ID="imgEmployeePhoto" runat="server" /> <asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
    <tr><td>Employee ID</td><td><asp:TextBox ID="txtEmployeeID" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Licensed</td><td><asp:CheckBox ID="chkIsLicensed" runat="server" /></td></tr>
    <tr><td>Title Of Courtesy</td><td><asp:TextBox ID="txtTitleOfCourtesy" runat="server" /></td></tr>
    <tr><td>First Name</td><td><asp:TextBox ID="txtFirstName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_FirstName" runat="server" ControlToValidate="txtFirstName" ErrorMessage="First name is required" /></td></tr>
    <tr><td>Middle Name</td><td><asp:TextBox ID="txtMiddleName" runat="server" /></td></tr>
    <tr><td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_LastName" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" /></td></tr>
    <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" /></td></tr>
    <tr><td>Hire Date</td><td><asp:TextBox ID="txtHireDate" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_HireDate" runat="server" ControlToValidate="txtHireDate" ErrorMessage="Hire date is required" /></td></tr>
    <tr><td>Birth Date</td><td><asp:TextBox ID="txtBirthDate" runat="server" /></td></tr>
    <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
    <tr><td>Home Phone</td><td><asp:TextBox ID="txtHomePhone" runat="server" /></td></tr>
    <tr><td>Cell Phone</td><td><asp:TextBox ID="txtCellPhone" runat="server" /></td></tr>
    <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td></tr>
    <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" /></td></tr>
    <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" /></td></tr>
    <tr><td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" /></td></tr>
    <tr><td>Postal Code</td><td><asp:TextBox ID="txtPostalCode" runat="server" /></td></tr>
    <tr><td>Note</td><td><asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Button ID="btnEditEmployee" runat="server" Text="Edit" OnClick="btnEditEmployee_Click" CausesValidation="false" />
<asp:Button ID="btnSaveEmployee" runat="server" Text="Save" OnClick="btnSaveEmployee_Click" />
<asp:Button ID="btnDeleteEmployee" runat="server" Text="Delete" OnClick="btnDeleteEmployee_Click" CausesValidation="false" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<ajaxToolkit:CalendarExtender ID="CalendarExtender_HireDate" runat="server" TargetControlID="txtHireDate" />
<ajaxToolkit:CalendarExtender ID="CalendarExtender_BirthDate" runat="server" TargetControlID="txtBirthDate" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
