<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.Modules.MLS.RSPublicMLSList" Title="NordaVio MLS" %>
<%@ Register Src="~/RS/Modules/MLS/Controls/PublicMLSListControl.ascx" TagName="PublicMLSListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PublicMLSListControl ID="ucPublicMLSListControl" runat="server" />
</asp:Content>
