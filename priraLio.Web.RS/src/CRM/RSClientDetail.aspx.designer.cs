namespace priraLio.Web.RS.CRM
{

    public partial class RSClientDetail
    {

        protected global::System.Web.UI.WebControls.HiddenField hfSelectedClientId;

        protected global::System.Web.UI.WebControls.Panel pnlClientDetailControl;

        protected global::priraLio.Web.RS.CRM.Controls.ClientDetailControl ucClientDetailControl;
    }
}
