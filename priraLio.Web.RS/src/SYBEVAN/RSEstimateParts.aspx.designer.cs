namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSEstimateParts
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::AjaxControlToolkit.TabContainer tcEstimateDetail;
        protected global::AjaxControlToolkit.TabPanel tpEstimateDetail;
        protected global::System.Web.UI.WebControls.Panel pnlEstimateDetail;
        protected global::AjaxControlToolkit.TabPanel tpEstimateTasks;
        protected global::System.Web.UI.WebControls.Panel pnlTasks;
        protected global::AjaxControlToolkit.TabPanel tpEstimateParts;
        protected global::System.Web.UI.WebControls.Label lblEstimatePart;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.EstimatePartListControl ucEstimatePartListControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
