<%@ Control Language="C#" Inherits="priraLio.Web.RS.Controls.ModalActionMessageControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalMessage" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelMessage" runat="server">
        <ContentTemplate>
            <p><asp:Label ID="lblActionMessage" runat="server" /></p>
            <asp:Button ID="btnModalOK" runat="server" Text="OK" OnClick="btnModalOK_Click" />
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            <asp:HiddenField ID="hfReturnURL" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalActionMessageResult" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalMessage" BackgroundCssClass="modalBackground" />
