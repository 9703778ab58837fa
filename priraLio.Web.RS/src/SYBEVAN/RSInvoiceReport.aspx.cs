/*
 * Shows one invoice as a local RDLC report for the signed-in user's company, with a drop-down for
 * moving to another invoice of that company. On first load the company id comes from the user
 * identity and the invoice id from the query string. When both are positive, the page fills the
 * drop-down and points three object data sources at the invoice's work order, invoice and company.
 * It then binds those sources to the report, sets the isPaid parameter and loads the location
 * header. Picking another invoice redirects back here with the new id, so each report is built on
 * a fresh first load and not on a postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Microsoft.Reporting.WebForms;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.AppCode.Enums;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSInvoiceReport : RSBasePage
    {
        /// <summary>
        /// Both ids start at 0 on every request because each request gets a new page object, so the
        /// handlers below read them again from the query string or the drop-down.
        /// </summary>
        int _companyid = 0;
        int _invoiceid = 0;


        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                InitializeNordaVioPage("Invoice Report");
                RSUserIdentity regIdentity = GetRSUserIdentity();
                _companyid = regIdentity.RSCompanyId;

                // A missing value leaves the id at 0 so nothing is loaded, while a value that is
                // not a number makes Convert.ToInt32 throw.
                if (Request.QueryString["invoiceid"] != null) _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());

                if (_companyid > 0 && _invoiceid > 0)
                {
                    // The drop-down has to be filled first, because SetReport selects the invoice
                    // in it and that value must already be in the list.
                    LoadInvoiceDDL(_companyid); 
                    SetReport(_companyid, _invoiceid);

                    // load the header location section
                    int locationid = RSSBMCommonFunctions.GetLocationIDByInvoiceID(_companyid, _invoiceid);

                    // The location comes from the invoice and not from the query string.
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, locationid, true, true);  
                }
            }
        }

        protected void btnRunAdHocReport_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["invoiceid"] != null)
            {
                // This runs on a postback, where _invoiceid is back to 0, so the id is read from
                // the query string again.
                _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());        

                ucModalIFrameControl.ShowModal("/RS/SYBEVAN/PreviewAdHocInvoice.aspx?invoiceid=" + _invoiceid.ToString(), "600", "500");
            }

        }

        protected void ddlInvoiceId_SelectedIndexChanged(object sender, EventArgs e)
        {
           _invoiceid = Convert.ToInt32(ddlInvoiceId.SelectedValue);

            // The placeholder item has the value "0", so choosing it does nothing, while any real
            // id reloads the page through its first-load path.
            if (_invoiceid > 0) Response.Redirect("RSInvoiceReport.aspx?invoiceid=" + _invoiceid);

        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            Response.Redirect(Session["PreviousURL"].ToString());
        }

        /// <summary>
        /// Lists every invoice id of the company in ascending order, and
        /// CommandBehavior.CloseConnection ties the connection's lifetime to the reader's.
        /// </summary>
        private void LoadInvoiceDDL(int companyid)
        {
            string cmdText = "SELECT InvoiceId FROM [rs_tblInvoice] WHERE CompanyID=@companyid ORDER BY InvoiceId ASC";
            SqlParameter prm = new SqlParameter();
            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdText, cn);
            prm.SqlDbType = SqlDbType.Int;
            prm.ParameterName = "@companyid";
            prm.Value = companyid;
            cmd.Parameters.Add(prm);
            cn.Open();

            SqlDataReader rdr;
            rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            ddlInvoiceId.Items.Clear();
            ddlInvoiceId.DataSource = rdr;
            ddlInvoiceId.DataTextField = "InvoiceId";
            ddlInvoiceId.DataValueField = "InvoiceId";
            ddlInvoiceId.DataBind();
            // The placeholder is inserted after DataBind because binding replaces the list's
            // items.
            ddlInvoiceId.Items.Insert(0, new ListItem("< Please select >", "0"));
            cn.Close();
        }

        #region Report Functions

        /// <summary>
        /// Runs each time an ObjectDataSource creates its data object and sets, by reflection, a
        /// property named Connection to a new connection for the company database, so any data
        /// object type used here needs a public Connection property that accepts a SqlConnection.
        /// </summary>
        protected void ObjectDataSource_OnObjectCreated(
           object sender, ObjectDataSourceEventArgs e)
        {
            // Set the data object's connection string.
            if (e.ObjectInstance != null)
            {
                SqlConnection _pubsConnection = new SqlConnection();
                _pubsConnection.ConnectionString =
                    ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString();

                e.ObjectInstance.GetType().GetProperty("Connection").SetValue(
                    e.ObjectInstance, _pubsConnection, null);
            }
        }

        /// <summary>
        /// Expects LoadInvoiceDDL to have run already, and looks up the work order of the invoice
        /// so that the header and item data can be filtered by it.
        /// </summary>
        private void SetReport(int companyid, int invoiceid)
        {
            // set ddl value
            ddlInvoiceId.SelectedValue = invoiceid.ToString();

            // set inputs            
            int workorderid = RSSBMCommonFunctions.GetWorkOrderIDByInvoiceID(companyid, invoiceid);

            // The header source is filtered by work order, invoice and company, the item source by
            // work order and company only, and the company source by company, and these default
            // values are what the sources use when the report pulls their data.
            vwWorkOrderInvoiceDataObjectDataSource.SelectParameters["workorderid"].DefaultValue = workorderid.ToString();
            vwWorkOrderInvoiceDataObjectDataSource.SelectParameters["invoiceid"].DefaultValue = invoiceid.ToString();
            vwWorkOrderInvoiceDataObjectDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();

            vwWorkOrderInvoiceItemDataObjectDataSource.SelectParameters["workorderid"].DefaultValue = workorderid.ToString();
            vwWorkOrderInvoiceItemDataObjectDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();


            tblCompanyObjectDataSource.SelectParameters["companyid"].DefaultValue = companyid.ToString();
           
            // Set report properties
            LocalReport lr = ReportViewer1.LocalReport;
            lr.ReportPath = "RS\\AppData\\SYBEVAN\\Reports\\RDLC\\RSInvoiceReport.rdlc";

            // Clearing first stops sources from an earlier call from staying on the report next to
            // the new ones.
            lr.DataSources.Clear();

            // bind data
            ReportDataSource datasource1 = new ReportDataSource("vwWorkOrderInvoice", vwWorkOrderInvoiceDataObjectDataSource);

            ReportDataSource datasource2 = new ReportDataSource("vwWorkOrderInvoiceItem", vwWorkOrderInvoiceItemDataObjectDataSource);

            ReportDataSource datasource3 = new ReportDataSource("tblCompany", tblCompanyObjectDataSource);

            lr.DataSources.Add(datasource1);
            lr.DataSources.Add(datasource2);
            lr.DataSources.Add(datasource3);


            // Refresh ReportViewer to show updated data
            lr.Refresh();

            // PAYMENT STATUS          
            string isPaid = "";
            // The parameter is "1" when the invoice is paid in full and empty otherwise.
            if (IsPaidInFull(companyid, invoiceid))
            {
                isPaid = "1";
            }
            ReportParameter rp = new ReportParameter("isPaid", isPaid);
            ReportViewer1.LocalReport.SetParameters(rp);
        }

        /// <summary>
        /// Returns true only when a row for this invoice and company exists and its BalanceDue_CF
        /// is not null and is at most zero; for example 0 or -5.00 gives true, while 12.50, a null
        /// balance or no row gives false.
        /// </summary>
        public bool IsPaidInFull(int companyid, int invoiceid)
        {
            bool IsPaid = false;

            // An id that is zero or negative returns false without a query.
            if (companyid > 0 && invoiceid > 0)
            {
                string SQL = "SELECT i.InvoiceId,i.BalanceDue_CF FROM rs_tblInvoice i WHERE i.InvoiceId=@InvoiceId AND i.CompanyId=@CompanyId";

                SqlCommand myCommand;
                SqlParameter parameterInvoiceid;

                SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                myCommand = new SqlCommand(SQL, myConnection);

                parameterInvoiceid = new SqlParameter();
                parameterInvoiceid.SqlDbType = SqlDbType.Int;
                parameterInvoiceid.ParameterName = "@Invoiceid";
                parameterInvoiceid.Value = invoiceid;
                myCommand.Parameters.Add(parameterInvoiceid);

                parameterInvoiceid = new SqlParameter();
                parameterInvoiceid.SqlDbType = SqlDbType.Int;
                parameterInvoiceid.ParameterName = "@Companyid";
                parameterInvoiceid.Value = companyid;
                myCommand.Parameters.Add(parameterInvoiceid);

                myConnection.Open();
                SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                if (myReader.HasRows)
                {
                    myReader.Read();

                    if (myReader["BalanceDue_CF"] != System.DBNull.Value)
                    {
                        double balance = Convert.ToDouble(myReader["BalanceDue_CF"].ToString());

                        if (balance <= 0) IsPaid = true;
                    }
                }

                myConnection.Close();
            }

            return IsPaid;
        }


        #endregion

      
    }
}
