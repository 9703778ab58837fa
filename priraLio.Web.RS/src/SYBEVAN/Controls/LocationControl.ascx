<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.LocationControl" %>
<%@ Register Src="~/RS/Controls/ModalViewMapControl.ascx" TagName="ModalViewMapControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationControl" runat="server">
    <ContentTemplate>
        <asp:Button ID="btnAddLocation" runat="server" Text="Add Location" OnClick="btnAddLocation_Click" CausesValidation="false" />
        <asp:Button ID="btnViewLocationHistory" runat="server" Text="View History" OnClick="btnViewLocationHistory_Click" CausesValidation="false" />
        <asp:LinkButton ID="lnkMapIt" runat="server" Text="Map It" OnClick="lnkMapIt_Click" CausesValidation="false" />
    </ContentTemplate>
</asp:UpdatePanel>
<table>
    <tr><td>Location #</td><td><asp:TextBox ID="txtLocationId" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Name</td><td><asp:TextBox ID="txtLocationName" runat="server" MaxLength="25" /></td></tr>
    <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" MaxLength="25" />
        <asp:RequiredFieldValidator ID="RequiredField_Street" runat="server" ControlToValidate="txtStreet" ErrorMessage="Street is required" Display="Dynamic" /></td></tr>
    <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="25" />
        <asp:RequiredFieldValidator ID="RequiredField_City" runat="server" ControlToValidate="txtCity" ErrorMessage="City is required" Display="Dynamic" /></td></tr>
    <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" MaxLength="15" />
        <asp:RequiredFieldValidator ID="RequiredField_State" runat="server" ControlToValidate="txtState" ErrorMessage="State is required" Display="Dynamic" /></td></tr>
    <tr><td>County</td><td><asp:TextBox ID="txtCounty" runat="server" MaxLength="15" /></td></tr>
    <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" MaxLength="15" />
        <asp:RequiredFieldValidator ID="RequiredField_Zip" runat="server" ControlToValidate="txtZip" ErrorMessage="Zip is required" Display="Dynamic" /></td></tr>
    <tr><td>Note</td><td><asp:TextBox ID="txtLocationNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
</table>
<asp:Button ID="btnEditLocation" runat="server" Text="Edit" OnClick="btnEditLocation_Click" CausesValidation="false" />
<asp:Button ID="btnSaveLocation" runat="server" Text="Save" Visible="false" OnClick="btnSaveLocation_Click" />
<asp:Button ID="btnDeleteLocation" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteLocation_Click" CausesValidation="false" />
<asp:Button ID="btnNext" runat="server" Text="Next" Visible="false" OnClick="btnNext_Click" CausesValidation="false" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<ajaxToolkit:ConfirmButtonExtender ID="cbeDeleteLocation" runat="server" TargetControlID="btnDeleteLocation" ConfirmText="Delete this location?" />
<uc:ModalViewMapControl ID="ucModalViewMapControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
