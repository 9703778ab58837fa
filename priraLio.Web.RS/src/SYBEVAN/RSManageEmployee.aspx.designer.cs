namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageEmployee
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.Panel pnlEmployees;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.EmployeeControl ucEmployeeControl;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
