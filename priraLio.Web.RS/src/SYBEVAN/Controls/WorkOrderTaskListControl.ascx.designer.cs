namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderTaskListControl
    {
        protected global::System.Web.UI.UpdatePanel upnlWorkOrderTask;
        protected global::System.Web.UI.WebControls.Button btnAddTask;
        protected global::System.Web.UI.WebControls.Label lblWorkOrderTaskList;
        protected global::System.Web.UI.WebControls.HiddenField hfWorkOrderId;
        protected global::System.Web.UI.WebControls.GridView gvWorkOrderTasks;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalWorkOrderTaskControl ucModalWorkOrderTaskControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
