namespace priraLio.Web.RS.Bliss
{
    public partial class GroupWall
    {
        protected global::priraLio.Web.RS.Bliss.Controls.GroupWall GroupWall2;
        protected global::priraLio.Web.RS.Bliss.Controls.UserGroups UserGroups;
    }
}
