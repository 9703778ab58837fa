namespace priraLio.Web.RS.PRM
{
    public partial class RSEmployeeDetail
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.Panel pnlEmployee;
        protected global::priraLio.Web.RS.PRM.Controls.EmployeeControl ucEmployeeControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
