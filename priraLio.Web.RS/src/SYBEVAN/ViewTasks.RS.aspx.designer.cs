namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewTasks
    {
        protected global::System.Web.UI.WebControls.Panel pnlTaskList;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.WorkOrderTaskListControl ucWorkOrderTaskListControl;
    }
}
