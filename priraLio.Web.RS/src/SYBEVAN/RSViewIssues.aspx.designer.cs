namespace priraLio.Web.RS.SYBEVAN
{
   public partial class RSViewIssues
   {
      protected global::System.Web.UI.WebControls.Panel pnlTaskList;
      protected global::priraLio.Web.RS.SYBEVAN.Controls.WorkOrderIssueListControl ucWorkOrderIssueListControl;
   }
}
