<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.MLS.RSPublicMLS" Title="NordaVio MLS Listing" %>
<%@ Register Src="~/RS/Modules/MLS/Controls/PublicMLSControl.ascx" TagName="PublicMLSControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PublicMLSControl ID="ucPublicMLSControl" runat="server" />
</asp:Content>
