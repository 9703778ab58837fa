<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.RSMenuSiteMapControl" %>
<asp:Panel ID="divNordaVioSiteMap" runat="server" Visible="false" CssClass="rsmenu">
    <asp:Label ID="lblNordaVioSpecialHeader" runat="server" />
    <asp:Menu ID="RSNavigationMenu" runat="server" RenderingMode="Table" DataSourceID="RSSiteMapDataSource1" Orientation="Horizontal" StaticDisplayLevels="2" />
    <asp:SiteMapDataSource ID="RSSiteMapDataSource1" runat="server" />
</asp:Panel>
