namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimatePartListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfEstimateId;
        protected global::System.Web.UI.WebControls.Button btnAddParts;
        protected global::System.Web.UI.WebControls.Label lblEstimatePartList;
        protected global::System.Web.UI.UpdatePanel upnlEstimatePartList;
        protected global::System.Web.UI.WebControls.GridView gvEstimatePartList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
