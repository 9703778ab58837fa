namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSInvoiceReport
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;

        protected global::System.Web.UI.UpdatePanel upnlEstimateReport;

        protected global::System.Web.UI.WebControls.DropDownList ddlInvoiceId;

        protected global::System.Web.UI.WebControls.Button btnRunAdHocReport;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;

        protected global::System.Web.UI.WebControls.ObjectDataSource vwWorkOrderInvoiceDataObjectDataSource;

        protected global::System.Web.UI.WebControls.ObjectDataSource vwWorkOrderInvoiceItemDataObjectDataSource;

        protected global::System.Web.UI.WebControls.ObjectDataSource tblCompanyObjectDataSource;

        protected global::priraLio.Web.RS.Controls.ModalIFrameControl ucModalIFrameControl;
    }
}
