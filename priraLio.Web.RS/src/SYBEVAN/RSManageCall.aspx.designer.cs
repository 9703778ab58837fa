namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageCall
    {
        protected global::System.Web.UI.WebControls.Panel pnlCall;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.CallDetailControl ucCallDetailControl;
    }
}
