<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.ModalOwnerControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalOwnerControl" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelOwnerControl" runat="server">
        <ContentTemplate>
            <asp:HiddenField ID="hfIsDirty" runat="server" />
            <asp:ImageButton ID="btnModalOK" runat="server" AlternateText="Close" OnClick="btnModalOK_Click" CausesValidation="false" />
            <p><asp:Label ID="lblMessage" runat="server" /></p>
            <asp:HiddenField ID="hfOwnerID" runat="server" />
            Title <asp:TextBox ID="txtTitle" runat="server" />
            First Name <asp:TextBox ID="txtFirstName" runat="server" />
            Middle Name <asp:TextBox ID="txtMiddleName" runat="server" />
            Last Name <asp:TextBox ID="txtLastName" runat="server" />
            Mobile <asp:TextBox ID="txtMobile" runat="server" />
            Phone 1 <asp:TextBox ID="txtPhone1" runat="server" />
            Email <asp:TextBox ID="txtEmail" runat="server" />
            Phone 2 <asp:TextBox ID="txtPhone2" runat="server" />
            Fax <asp:TextBox ID="txtFax" runat="server" />
            Street <asp:TextBox ID="txtStreet" runat="server" />
            City <asp:TextBox ID="txtCity" runat="server" />
            State <asp:TextBox ID="txtState" runat="server" />
            Country <asp:TextBox ID="txtCountry" runat="server" />
            Zip <asp:TextBox ID="txtZip" runat="server" />
            Note <asp:TextBox ID="txtNote" runat="server" TextMode="MultiLine" />
            <asp:Button ID="btnSave" runat="server" Text="Save Owner" OnClick="btnSave_Click" />
            <asp:Button ID="btnDelete" runat="server" Text="Delete Owner" OnClick="btnDelete_Click" CausesValidation="false" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalOwnerControl" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalOwnerControl" BackgroundCssClass="modalBackground" />
