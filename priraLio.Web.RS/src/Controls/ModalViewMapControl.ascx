<%@ Control Language="C#" Inherits="priraLio.Web.RS.Controls.ModalViewMapControl" %>
<asp:LinkButton ID="lnkButtonFakeMap" runat="server" />
<asp:Panel ID="pnlModalMapWindow" runat="server" CssClass="modalPopup">
    <asp:UpdatePanel ID="UpdatePanelModalMapWindow" runat="server">
        <ContentTemplate>
            <artem:GoogleMap ID="GoogleMap1" runat="server" Width="600" Height="400" />
            <asp:Button ID="btnModalMapOK" runat="server" Text="Close" OnClick="btnModalMapOK_Click" />
            <asp:Button ID="btnModalMapOKFake" runat="server" Style="display:none" />
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeModalViewMap" runat="server" TargetControlID="lnkButtonFakeMap"
    PopupControlID="pnlModalMapWindow" BackgroundCssClass="modalBackground" />
