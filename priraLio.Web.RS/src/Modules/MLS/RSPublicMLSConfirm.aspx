<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.MLS.RSPublicMLSConfirm" Title="NordaVio MLS Confirmation" %>
<%@ Register Src="~/RS/Modules/MLS/Controls/PublicMLSConfirmControl.ascx" TagName="PublicMLSConfirmControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PublicMLSConfirmControl ID="ucPublicMLSConfirmControl" runat="server" />
</asp:Content>
