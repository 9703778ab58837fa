namespace priraLio.Web.RS.PRM
{
    public partial class RSViewOwnerList
    {
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::priraLio.Web.RS.PRM.Controls.OwnerListControl ucOwnerListControl;
    }
}
