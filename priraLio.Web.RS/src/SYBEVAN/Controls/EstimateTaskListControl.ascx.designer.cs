namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimateTaskListControl
    {
        protected global::System.Web.UI.UpdatePanel upnlEstimateTaskList;
        protected global::System.Web.UI.WebControls.HiddenField hfEstimateId;
        protected global::System.Web.UI.WebControls.Button btnAddTask;
        protected global::System.Web.UI.WebControls.Label lblEstimateTaskList;
        protected global::System.Web.UI.WebControls.GridView gvEstimateTasks;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected ModalEstimateTaskControl ucModalEstimateTaskControl;
    }
}
