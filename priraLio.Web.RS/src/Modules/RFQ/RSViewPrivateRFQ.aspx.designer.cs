namespace priraLio.Web.RS.Modules.RFQ
{
    public partial class RSViewPrivateRFQ
    {
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::priraLio.Web.RS.Modules.RFQ.Controls.RFQListControl ucRFQListControl;
    }
}
