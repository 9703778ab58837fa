namespace priraLio.Web.RS.SYBEVAN.Controls
{

    public partial class LocationHeaderControl
    {
        protected global::System.Web.UI.WebControls.Label lblLocationId;
        protected global::System.Web.UI.WebControls.LinkButton lnkLocationHistory;
        protected global::System.Web.UI.WebControls.LinkButton lnkMapIt;
        protected global::System.Web.UI.WebControls.Label lblLocationFullAddress;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
    }
}
