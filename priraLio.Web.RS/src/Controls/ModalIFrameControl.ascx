<%@ Control Language="C#" Inherits="priraLio.Web.RS.Controls.ModalIFrameControl" %>
<asp:LinkButton ID="lnkButtonFake" runat="server" />
<asp:Panel ID="pnlModalMessage" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelMessage" runat="server">
        <ContentTemplate>
            <asp:LinkButton ID="btnModalOK" runat="server" OnClick="btnModalOK_Click">
                <asp:Image ID="imgCloseWindow" runat="server" AlternateText="Close" />
            </asp:LinkButton>
            <iframe id="_iframe" runat="server" frameborder="0"></iframe>
            <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalActionMessageResult" runat="server" TargetControlID="lnkButtonFake"
    PopupControlID="pnlModalMessage" BackgroundCssClass="modalBackground" />
