<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ContactDetailControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<table>
    <tr><td>Contact #</td><td><asp:TextBox ID="txtContactId" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>First Name</td><td><asp:TextBox ID="txtFirstName" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Middle Name</td><td><asp:TextBox ID="txtMiddleName" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Last Name</td><td><asp:TextBox ID="txtLastName" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Email</td><td><asp:TextBox ID="txtEmail" runat="server" MaxLength="50" /></td></tr>
    <tr><td>Phone</td><td><asp:TextBox ID="txtPhone" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Mobile</td><td><asp:TextBox ID="txtMobile" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Fax</td><td><asp:TextBox ID="txtFax" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Billing Location #</td><td><asp:DropDownList ID="ddlBillingLocationId" runat="server" /></td></tr>
    <tr><td>Note</td><td><asp:TextBox ID="txtContactNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
</table>
<asp:Button ID="btnEditContact" runat="server" Text="Edit" OnClick="btnEditContact_Click" />
<asp:Button ID="btnSaveContact" runat="server" Text="Save" Visible="false" OnClick="btnSaveContact_Click" />
<asp:Button ID="btnDeleteContact" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteContact_Click" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" />
<ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnDeleteContact" ConfirmText="Delete this contact?" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
