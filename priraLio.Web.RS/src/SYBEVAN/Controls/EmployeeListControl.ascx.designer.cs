namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EmployeeListControl
    {
        protected global::System.Web.UI.WebControls.Button btnAddNewEmployee;
        protected global::System.Web.UI.WebControls.GridView gvEmployeeList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.Controls.ModalManagePermissionControl ucModalManagePermissionControl;
    }
}
