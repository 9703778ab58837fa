namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSLocationHistoryVisits
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::AjaxControlToolkit.TabContainer tcLocationHistory;
        protected global::AjaxControlToolkit.TabPanel tpLocationCall;
        protected global::System.Web.UI.WebControls.Panel pnlLocationCall;
        protected global::AjaxControlToolkit.TabPanel tpLocationContact;
        protected global::System.Web.UI.WebControls.Panel pnlLocationContact;
        protected global::AjaxControlToolkit.TabPanel tpLocationVisit;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationAppointmentListControl ucLocationAppointmentListControl;
        protected global::AjaxControlToolkit.TabPanel tcpLocationEstimate;
        protected global::System.Web.UI.WebControls.Panel pnlLocationEstimate;
        protected global::AjaxControlToolkit.TabPanel tcpLocationWorkOrders;
        protected global::System.Web.UI.WebControls.Panel pnlLocationWorkOrder;
        protected global::AjaxControlToolkit.TabPanel tpLocationInvoice;
        protected global::System.Web.UI.WebControls.Panel pnlLocationInvoice;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
    }
}
