namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationEstimateListControl
    {
        protected global::System.Web.UI.UpdatePanel upnlLocationEstimateList;
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::System.Web.UI.WebControls.Button btnAddEstimate;
        protected global::System.Web.UI.WebControls.Label lblEstimateList;
        protected global::System.Web.UI.WebControls.GridView gvLocationEstimateList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
