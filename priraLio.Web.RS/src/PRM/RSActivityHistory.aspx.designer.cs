namespace priraLio.Web.RS.PRM
{

    public partial class RSActivityHistory
    {

        protected global::System.Web.UI.UpdateProgress UpdateProgress;

        protected global::priraLio.Web.RS.PRM.Controls.PropertyHeaderControl ucPropertyHeaderControl;

        protected global::System.Web.UI.WebControls.HiddenField hfPropertyID;

        protected global::AjaxControlToolkit.TabContainer tcPropertyDetail;

        protected global::AjaxControlToolkit.TabPanel tpPropertyDetail;

        protected global::AjaxControlToolkit.TabPanel tpRentalAgreement;

        protected global::AjaxControlToolkit.TabPanel TabPanel1;

        protected global::priraLio.Web.RS.PRM.Controls.ActivityHistoryControl ucActivityHistoryControl;

        protected global::AjaxControlToolkit.TabPanel TabPanel2;
    }
}
