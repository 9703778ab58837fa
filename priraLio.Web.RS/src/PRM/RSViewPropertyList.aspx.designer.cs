namespace priraLio.Web.RS.PRM
{
    public partial class RSViewPropertyList
    {
        protected global::priraLio.Web.RS.PRM.Controls.PropertyListControl ucPropertyListControl;
    }
}
