namespace priraLio.Web.RS.Bliss.Controls
{
    public partial class UserFriends
    {
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.DataList FreindList;
    }
}
