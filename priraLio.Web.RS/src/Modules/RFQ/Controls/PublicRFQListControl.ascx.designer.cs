namespace priraLio.Web.RS.Modules.RFQ.Controls
{
	public partial class PublicRFQListControl
	{
		protected global::System.Web.UI.WebControls.Button btnAddRFQ;

		protected global::System.Web.UI.WebControls.GridView gvIndustryType;

		protected ModalPublicRFQControl ucModalPublicRFQControl;
	}
}
