<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.ModalManageLocationControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalManageLocation" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelManageLocation" runat="server">
        <ContentTemplate>
            <asp:Label ID="lblMessage" runat="server" />
            <asp:HiddenField ID="hfRedirectURL" runat="server" />
            <table>
                <tr><td>Location #</td><td><asp:TextBox ID="txtLocationId" runat="server" ReadOnly="true" /></td></tr>
                <tr><td>Name</td><td><asp:TextBox ID="txtLocationName" runat="server" MaxLength="25" /></td></tr>
                <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" MaxLength="25" />
                    <asp:RequiredFieldValidator ID="RequiredField_Street" runat="server" ControlToValidate="txtStreet" ErrorMessage="Street is required" Display="Dynamic" ValidationGroup="ModalLocation" /></td></tr>
                <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" MaxLength="25" />
                    <asp:RequiredFieldValidator ID="RequiredField_City" runat="server" ControlToValidate="txtCity" ErrorMessage="City is required" Display="Dynamic" ValidationGroup="ModalLocation" /></td></tr>
                <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" MaxLength="15" />
                    <asp:RequiredFieldValidator ID="RequiredField_State" runat="server" ControlToValidate="txtState" ErrorMessage="State is required" Display="Dynamic" ValidationGroup="ModalLocation" /></td></tr>
                <tr><td>County</td><td><asp:TextBox ID="txtCounty" runat="server" MaxLength="15" /></td></tr>
                <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" MaxLength="15" />
                    <asp:RequiredFieldValidator ID="RequiredField_Zip" runat="server" ControlToValidate="txtZip" ErrorMessage="Zip is required" Display="Dynamic" ValidationGroup="ModalLocation" /></td></tr>
                <tr><td>Note</td><td><asp:TextBox ID="txtLocationNote" runat="server" TextMode="MultiLine" Rows="3" /></td></tr>
            </table>
            <asp:Button ID="btnEditLocation" runat="server" Text="Edit" Visible="false" OnClick="btnEditLocation_Click" CausesValidation="false" />
            <asp:Button ID="btnSaveLocation" runat="server" Text="Save" Visible="false" OnClick="btnSaveLocation_Click" ValidationGroup="ModalLocation" />
            <asp:Button ID="btnDeleteLocation" runat="server" Text="Delete" Visible="false" OnClick="btnDeleteLocation_Click" CausesValidation="false" />
            <asp:Button ID="btnReturn" runat="server" Text="Close" OnClick="btnReturn_Click" CausesValidation="false" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <ajaxToolkit:ConfirmButtonExtender ID="cbeDeleteLocation" runat="server" TargetControlID="btnDeleteLocation" ConfirmText="Delete this location?" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalManageLocation" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalManageLocation" BackgroundCssClass="modalBackground" />
