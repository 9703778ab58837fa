namespace priraLio.Web.RS.Modules
{
    public partial class RSMenuSiteMapControl
    {
        protected global::System.Web.UI.WebControls.Panel divNordaVioSiteMap;

        protected global::System.Web.UI.WebControls.Menu RSNavigationMenu;

        protected global::System.Web.UI.WebControls.Label lblNordaVioSpecialHeader;

        protected global::System.Web.UI.WebControls.SiteMapDataSource RSSiteMapDataSource1;
    }
}
