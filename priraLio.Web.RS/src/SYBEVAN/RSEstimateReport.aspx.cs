/*
 * Shows an estimate as a local RDLC report in a ReportViewer. On the first request the company
 * comes from the user identity and the estimate from the query string; the estimate dropdown is
 * filled and SetReport passes both ids to three ObjectDataSources that feed the report. Run Report
 * repeats the binding for the estimate chosen in the dropdown. When each data source creates its
 * data object, ObjectDataSource_OnObjectCreated sets a SQL connection on it.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSEstimateReport : RSBasePage
    {
        /// <summary>
        /// These fields are set again on each request, because a new page instance handles every
        /// postback; the click handler reloads them.
        /// </summary>
        private int _companyid = 0;
        private int _estimateid = 0;
        //----------------------------------------------------------------------------------------------
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        //----------------------------------------------------------------------------------------------
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Estimate Report");
                RSUserIdentity userIdentity = GetRSUserIdentity();
                _companyid = userIdentity.RSCompanyId;
                if (Request.QueryString["estimateid"] != null)
                    _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());
                // Both ids must be positive before the dropdown is filled and the report is bound.
                if (_companyid > 0 && _estimateid > 0)
                {
                    LoadEstimateDDL(_companyid);
                    SetReport(_companyid, _estimateid);
                }
                var locationID = RSSBMCommonFunctions.GetLocationIDByEstimateID(_companyid, _estimateid);
                ucLocationHeaderControl.LoadLocationHeader(_companyid, locationID, true, true);
            }
        }
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // Expects Session["PreviousURL"] to be set already; a missing entry makes ToString
            // throw.
            Response.Redirect(Session["PreviousURL"].ToString());
        }
        protected void btnRunReport_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = GetRSUserIdentity();
            _companyid = userIdentity.RSCompanyId;
            // The "< Please select >" row has value 0, which skips running the report.
            _estimateid = Convert.ToInt32(ddlEstimateId.SelectedValue);
            if (_companyid > 0 && _estimateid > 0)
                SetReport(_companyid, _estimateid);
        }
        private void LoadEstimateDDL(int companyid)
        {
            // Lists every estimate id of the company in ascending order, with each id as both text
            // and value.
            string sql = "SELECT EstimateId FROM [rs_tblEstimate] WHERE CompanyID=@companyid ORDER BY EstimateId ASC";
            SqlParameter parameter = new SqlParameter();
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(sql, conn);
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            parameter.ParameterName = "@companyid";
            parameter.Value = companyid;
            cmd.Parameters.Add(parameter);
            conn.Open();
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            ddlEstimateId.Items.Clear();
            ddlEstimateId.DataSource = dr;
            ddlEstimateId.DataTextField = "EstimateId";
            ddlEstimateId.DataValueField = "EstimateId";
            ddlEstimateId.DataBind();
            // The placeholder is inserted after binding so it stays first.
            ddlEstimateId.Items.Insert(0, new ListItem("< Please select >", "0"));
            conn.Close();
        }
        protected void ObjectDataSource_OnObjectCreated(object sender, ObjectDataSourceEventArgs e)
        {
            if (e.ObjectInstance != null)
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString();
                // Uses reflection to set a public Connection property on the created data object;
                // if the type has no such property, GetProperty returns null and the call throws.
                // The connection is not opened here.
                e.ObjectInstance.GetType().GetProperty("Connection").SetValue(e.ObjectInstance, conn, null);
            }
        }
        private void SetReport(int companyid, int estimateid)
        {
            // The estimate must already be in the dropdown, as LoadEstimateDDL ensures in
            // Page_Load; setting a value not in the list throws.
            ddlEstimateId.SelectedValue = estimateid.ToString();
            // These names must match the select parameters declared on each data source, or the
            // indexer returns null.
            EstimateObjectDataSource.SelectParameters["Estimateid"].DefaultValue = estimateid.ToString();
            EstimateObjectDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();
            EstimateItemObjectDataSource.SelectParameters["Estimateid"].DefaultValue = estimateid.ToString();
            EstimateItemObjectDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();

            CompanyObjectDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();

            Microsoft.Reporting.WebForms.LocalReport lr = ReportViewer1.LocalReport;
            lr.ReportPath = "RS" + @"\AppData\SYBEVAN\Reports\RDLC\RSEstimateReport.rdlc";
            // Clearing first keeps repeated runs from adding a second source with the same name.
            lr.DataSources.Clear();
            // Each name must match a dataset defined in the RDLC file for the report to bind its
            // data.
            Microsoft.Reporting.WebForms.ReportDataSource rds1 = new Microsoft.Reporting.WebForms.ReportDataSource("vwEstimate", EstimateObjectDataSource);
            Microsoft.Reporting.WebForms.ReportDataSource rds2 = new Microsoft.Reporting.WebForms.ReportDataSource("vwEstimateItem", EstimateItemObjectDataSource);
            Microsoft.Reporting.WebForms.ReportDataSource rds3 = new Microsoft.Reporting.WebForms.ReportDataSource("tblCompany", CompanyObjectDataSource);
            lr.DataSources.Add(rds1);
            lr.DataSources.Add(rds2);
            lr.DataSources.Add(rds3);
            // Refresh makes the viewer render again with the new parameters and data sources.
            lr.Refresh();
        }
    }
}
