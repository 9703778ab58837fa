namespace priraLio.Web.RS.Bliss
{
    public partial class PrivateMessage
    {
        protected global::priraLio.Web.RS.Bliss.Controls.GetPrivateMessages GetPrivateMessages1;
        protected global::priraLio.Web.RS.Bliss.Controls.UserFriends UserFriends1;
    }
}
