namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewEmployees
    {
        protected global::System.Web.UI.WebControls.Panel pnlEmployeeList;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.EmployeeListControl ucEmployeeListControl;
    }
}
