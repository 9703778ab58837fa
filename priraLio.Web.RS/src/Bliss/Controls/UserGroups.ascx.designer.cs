namespace priraLio.Web.RS.Bliss.Controls
{

    public partial class UserGroups
    {

        protected global::System.Web.UI.WebControls.Label lblError;

        protected global::System.Web.UI.WebControls.DataList GroupList;
    }
}
