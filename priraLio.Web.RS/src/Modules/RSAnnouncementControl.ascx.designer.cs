namespace priraLio.Web.RS.Modules
{
    public partial class RSAnnouncementControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlCallout;
        protected global::System.Web.UI.WebControls.Image imgInfo;
        protected global::System.Web.UI.WebControls.Literal ltAnnouncement;
        protected global::AjaxControlToolkit.AlwaysVisibleControlExtender ace;
        protected global::AjaxControlToolkit.RoundedCornersExtender rndpnl;
    }
}
