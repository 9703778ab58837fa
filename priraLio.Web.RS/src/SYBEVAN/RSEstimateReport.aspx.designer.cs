namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSEstimateReport
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected global::System.Web.UI.UpdatePanel upnlEstimateReport;
        protected global::System.Web.UI.WebControls.DropDownList ddlEstimateId;
        protected global::System.Web.UI.WebControls.Button btnRunReport;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
        protected global::System.Web.UI.WebControls.ObjectDataSource EstimateObjectDataSource;
        protected global::System.Web.UI.WebControls.ObjectDataSource EstimateItemObjectDataSource;
        protected global::System.Web.UI.WebControls.ObjectDataSource CompanyObjectDataSource;
    }
}
