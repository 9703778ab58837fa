/*
 * Builds a client report for one agent with a local RDLC report viewer. The first request fills
 * the agent drop-down for the user's company. Clicking Run Report reads the chosen agent id and
 * calls SetReport. SetReport passes company and agent into the data source's select parameters,
 * binds that source to the report, and sets the header and column visibility parameters. When the
 * data source creates its data object, OnObjectCreated gives it a SqlConnection built from the
 * company's connection string.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.CRM.AppCode.Lib;

using Microsoft.Reporting.WebForms;

namespace priraLio.Web.RS.CRM
{    
    public class RSClientReport : RSBasePage
    {
        #region Controls
        protected CheckBoxList chkReportColumns1;
        protected UpdateProgress UpdateProgress;
        protected DropDownList ddlAgent;
        protected Button btnRunReport;
        protected ReportViewer ReportViewer1;
        protected ObjectDataSource RSCRMClientDataSource;
        #endregion

        #region Event Handlers

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

                RSCRMDataLookupLoader.LoadAgentDDL(MyRSUserIdentity.RSCompanyId, ddlAgent, "", "0");
            }
        }

        protected void btnRunReport_Click(object sender, EventArgs e)
        {
            RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

            // int.Parse throws FormatException if the selected value is not an integer string.
            int selectedAgentID = int.Parse(ddlAgent.SelectedValue);

            SetReport(MyRSUserIdentity.RSCompanyId, selectedAgentID);
        }

        protected void ObjectDataSource_OnObjectCreated(object sender, ObjectDataSourceEventArgs e)
        {
            // The object the data source creates must expose a writable property named Connection
            // of a type that accepts a SqlConnection, or the reflection call below throws.
            if (e.ObjectInstance != null)
            {
                SqlConnection myConnection = new SqlConnection();
                // The connection string name comes from GetRSCompanyConnectionString, so each
                // company can point at its own database entry in config.
                myConnection.ConnectionString = ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString();

                e.ObjectInstance.GetType().GetProperty("Connection").SetValue(e.ObjectInstance, myConnection, null);
            }
        }
        #endregion

        #region Helper Functions
        private void SetReport(int companyid, int agentid)
        {
            // These default values are what the ObjectDataSource passes as companyid and agentid
            // to its select method.
            RSCRMClientDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();
            RSCRMClientDataSource.SelectParameters["agentid"].DefaultValue = agentid.ToString();

            //Define the report
            LocalReport RSReport = ReportViewer1.LocalReport;
            RSReport.ReportPath = "RS\\AppData\\CRM\\Reports\\RDLC\\RSCRMClientReport.rdlc";

            //Clean out the datasource
            RSReport.DataSources.Clear();

            //Get data to be bind to the report
            ReportDataSource dataSource = new ReportDataSource("tblClient", RSCRMClientDataSource);
            // The name "tblClient" must match the dataset name declared in the RDLC file, or the
            // report finds no data.
            RSReport.DataSources.Add(dataSource);

            RSReport.Refresh();

            //Set the report header
            ReportParameter reportParameter;
            // For an agent shown as "Jane Doe" the header becomes "Jane Doe - Clients"; an item
            // with empty text gives just "Clients".
            string strReportHeaderText = ddlAgent.SelectedItem.Text;

            if (strReportHeaderText.Length > 0)
            {
                reportParameter = new ReportParameter("ReportHeaderText", strReportHeaderText + " - Clients");
            }
            else
            {
                reportParameter = new ReportParameter("ReportHeaderText", "Clients");
            }
            ReportViewer1.LocalReport.SetParameters(reportParameter);
            reportParameter = null;

            //Set the report column visibility
            foreach (ListItem li in chkReportColumns1.Items)
            {
                if (li.Selected)
                {
                    // Each checkbox's Text is used as a report parameter name, so item texts must
                    // match parameters declared in the RDLC; checked sends "1" and unchecked sends
                    // "0".
                    reportParameter = new ReportParameter(li.Text, "1");
                }
                else
                {
                    reportParameter = new ReportParameter(li.Text, "0");
                }

                ReportViewer1.LocalReport.SetParameters(reportParameter);
                reportParameter = null;
            }
        }
        
        #endregion
    }
}
