namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyLeaseControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfPropertyID;
        protected global::AjaxControlToolkit.Accordion Accordion0;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane3;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::System.Web.UI.WebControls.Button btnCreateRentalAgreement;
        protected global::System.Web.UI.WebControls.GridView gvPropertyLeases;
        protected global::AjaxControlToolkit.Accordion Accordion1;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane0;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.Panel pnlTenants;
        protected global::System.Web.UI.UpdatePanel upnlTenant;
        protected global::priraLio.Web.RS.PRM.Controls.TenantControl ucTenantControl;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane1;
        protected global::System.Web.UI.WebControls.Label lblPropertyInfo;
        protected global::System.Web.UI.WebControls.Panel pnlActivityHistory;
        protected global::System.Web.UI.UpdatePanel upnlActivityHistory;
        protected global::priraLio.Web.RS.PRM.Controls.ActivityHistoryControl ucActivityHistoryControl;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane2;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Panel pnlBalancePayments;
        protected global::System.Web.UI.UpdatePanel upnlCharge;
        protected global::priraLio.Web.RS.PRM.Controls.ChargeControl ucChargeControl;
        protected global::priraLio.Web.RS.PRM.Controls.ModalRentalAgreementControl ucModalRentalAgreementControl;
    }
}
