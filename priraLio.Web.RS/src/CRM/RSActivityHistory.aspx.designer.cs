namespace priraLio.Web.RS.CRM
{
    public partial class RSActivityHistory
    {
        protected global::System.Web.UI.WebControls.GridView gvActivityHistory;
    }
}
