<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSAddNew" Title="Add New" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:LinkButton ID="lnkButtonFake" runat="server" />
    <asp:Panel ID="pnlModalNewLocation" runat="server" CssClass="modalPopup">
        <asp:UpdatePanel ID="UpdatePanelModalNewLocation" runat="server">
            <ContentTemplate>
                <p>Is this for a new location or an existing location?</p>
                <asp:Button ID="btnModalNewLocation" runat="server" Text="New Location" OnClick="btnModalNewLocation_Click" />
                <asp:Button ID="btnModalExistingLocation" runat="server" Text="Existing Location" OnClick="btnModalExistingLocation_Click" />
                <asp:Button ID="btnModalHidden" runat="server" Style="display:none" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="mpeModalNewLocation" runat="server" TargetControlID="lnkButtonFake"
        PopupControlID="pnlModalNewLocation" BackgroundCssClass="modalBackground" />
</asp:Content>
