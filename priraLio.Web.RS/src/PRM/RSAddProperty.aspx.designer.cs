namespace priraLio.Web.RS.PRM
{
    public partial class RSAddProperty
    {
        protected global::priraLio.Web.RS.PRM.Controls.AddPropertyControl ucAddPropertyControl;
    }
}
