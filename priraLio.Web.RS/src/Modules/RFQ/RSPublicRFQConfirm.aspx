<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.RFQ.RSPublicRFQConfirm" Title="NordaVio RFQ Confirmation" %>
<%@ Register Src="~/RS/Modules/RFQ/Controls/PublicRFQConfirmControl.ascx" TagName="PublicRFQConfirmControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PublicRFQConfirmControl ID="ucPublicRFQConfirmControl" runat="server" />
</asp:Content>
