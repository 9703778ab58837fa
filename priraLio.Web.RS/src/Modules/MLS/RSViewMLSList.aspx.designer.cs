namespace priraLio.Web.RS.Modules.MLS
{

    public partial class RSViewMLSList
    {

        protected global::priraLio.Web.RS.Modules.MLS.Controls.MLSListControl ucMLSListControl;
    }
}
