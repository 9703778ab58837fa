<%@ Control Language="C#" Inherits="priraLio.Web.RS.CRM.Controls.ModalCreateClientControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalCreateClient" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelCreateClient" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfIsDirty" runat="server" />
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" CausesValidation="false" />
            <h3><asp:Label ID="lblCreateClientHeader" runat="server" Text="Create Client" /></h3>
            <asp:Panel ID="pnlCreateClient" runat="server">
                <p>Account Owner <asp:TextBox ID="txtAccountOwner" runat="server" MaxLength="50" />
                    Insured/Annuitant <asp:TextBox ID="txtInsuredAnnuitantName" runat="server" MaxLength="50" /></p>
                <p>Account Number <asp:TextBox ID="txtAccountNumber" runat="server" MaxLength="15" />
                    Account Type <asp:TextBox ID="txtAccountType" runat="server" MaxLength="20" /></p>
                <p>First Name <asp:TextBox ID="txtFirstName" runat="server" MaxLength="25" />
                    <asp:RequiredFieldValidator ID="RequiredField_FirstName" runat="server" ControlToValidate="txtFirstName" ErrorMessage="First name is required" ValidationGroup="CreateClient" />
                    Middle Name <asp:TextBox ID="txtMiddleName" runat="server" MaxLength="25" />
                    Last Name <asp:TextBox ID="txtLastName" runat="server" MaxLength="25" />
                    <asp:RequiredFieldValidator ID="RequiredField_LastName" runat="server" ControlToValidate="txtLastName" ErrorMessage="Last name is required" ValidationGroup="CreateClient" /></p>
                <p>Title <asp:TextBox ID="txtTitle" runat="server" MaxLength="25" />
                    E-mail <asp:TextBox ID="txtEmail" runat="server" MaxLength="50" /></p>
                <p>Phone <asp:TextBox ID="txtPhone" runat="server" MaxLength="15" />
                    Mobile <asp:TextBox ID="txtMobile" runat="server" MaxLength="15" />
                    Fax <asp:TextBox ID="txtFax" runat="server" MaxLength="15" /></p>
            </asp:Panel>
            <asp:Button ID="btnSaveClient" runat="server" Text="Save" OnClick="btnSaveClient_Click" ValidationGroup="CreateClient" />
            <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnModalOK_Click" CausesValidation="false" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalCreateClient" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalCreateClient" BackgroundCssClass="modalBackground" />
