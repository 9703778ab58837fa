namespace priraLio.Web.RS.PRM
{
    public partial class RSEmployeeManagePermission
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.Panel pnlAgent;

        protected global::priraLio.Web.RS.PRM.Controls.EmployeeListManagePermissionControl ucEmployeeListManagePermissionControl;
    }
}
