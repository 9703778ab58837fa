/*
 * Shows, for the signed-in user's company, how many calls, issues, work orders and estimates sit
 * in each status, each kind in its own grid. On the first request Page_Load reads the company id
 * from the user identity and calls the four loaders, and postbacks run none of them. Each loader
 * builds a status-grouped count query with the company id as an integer parameter, opens a
 * connection from the configured company connection string, fills a DataSet and binds it to its
 * grid. The loaders keep no state of their own and are public, so a host page can call one to
 * refresh a single grid.
 */
using System;
using System.Web; 
using System.Web.Security;
using System.Web.UI; 
using System.Web.UI.WebControls; 
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class StatusCounterControl : RSBaseUserControl
    {
        /// <summary>
        /// The counts are loaded once on first display; later postbacks show the view-state copies
        /// until the next full load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The company id taken from the signed-in user scopes every query below, so each
                // company sees only its own counts.
                RSUserIdentity uidentity = GetRSUserIdentity();
                // The four loaders run one after another, and each opens and closes its own
                // connection.
                LoadCallCount(uidentity.RSCompanyId);
                LoadIssueCount(uidentity.RSCompanyId);
                LoadWorkOrderCount(uidentity.RSCompanyId);
                LoadEstimateCount(uidentity.RSCompanyId); 
            }
        }
        public void LoadCallCount(int companyid)
        {
            // Each query counts rows per status id and looks up the status name. Rows with no
            // matching status, including a null id, are grouped as Undefined. For example, 4 calls
            // with status 2 and 1 with no status give two rows: 4 with that status's name and 1
            // with Undefined.
            string cmdtext = "select COUNT(c.CallId) as cnt, coalesce((select s.statusname from rs_tblStatus s where s.statusid=c.statusid), 'Undefined') as callstatus from rs_tblCall c where c.companyid=@companyid group by c.StatusId";
            // GetRSCompanyConnectionString supplies the name of an entry in the configuration's
            // connectionStrings section; if no entry has that name the indexer returns null and
            // ToString throws.
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            // The parameter is typed as Int so the company id is sent as an integer value rather
            // than spliced into the query text.
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            // Because the connection is opened before Fill, the adapter leaves it open afterwards,
            // and it stays open through data binding until Close below.
            connection.Open();

            DataSet ds = new DataSet();
            // Fill places the result in a single table of the DataSet; a company with no calls
            // yields zero rows and the grid renders empty.
            adapter.Fill(ds);
            // Binding a DataSet to a GridView uses its first table, whose columns are cnt and
            // callstatus.
            gvCallCount.DataSource = ds;
            gvCallCount.DataBind();
            connection.Close();
        }
        public void LoadIssueCount(int companyid)
        {
            // Same per-status grouping as the call count, applied to issues.
            string cmdtext = "select COUNT(i.issueid) as cnt, coalesce((select s.statusname from rs_tblStatus s where s.statusid=i.statusid), 'Undefined') as issuestatus from rs_tblissue i where i.companyid=@companyid group by i.statusid";
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            connection.Open();

            DataSet ds = new DataSet();
            adapter.Fill(ds);
            gvIssueCount.DataSource = ds;
            gvIssueCount.DataBind();
            connection.Close();
        }
        public void LoadEstimateCount(int companyid)
        {
            // Estimates use their own Estimatestatusid column but the shared rs_tblStatus name
            // table.
            string cmdtext = "select count(p.EstimateId) as cnt, coalesce((select s.statusname from rs_tblStatus s where s.statusid=p.Estimatestatusid), 'Undefined') as Estimatestatus from rs_tblEstimate p where p.companyid=@companyid group by p.Estimatestatusid";
            // Each loader builds its own connection from the same configuration entry, so changing
            // the company's connection name affects all four grids.
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            connection.Open();

            DataSet ds = new DataSet();
            adapter.Fill(ds);
            gvEstimateCount.DataSource = ds;
            gvEstimateCount.DataBind();
            connection.Close();
        }
        public void LoadWorkOrderCount(int companyid)
        {
            // Same pattern for work orders, grouped by WorkOrderstatusid.
            string cmdtext = "select count(p.WorkOrderId) as cnt, coalesce((select s.statusname from rs_tblStatus s where s.statusid=p.WorkOrderstatusid), 'Undefined') as WorkOrderstatus from rs_tblWorkOrder p where p.companyid=@companyid group by p.WorkOrderstatusid";
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            connection.Open();

            DataSet ds = new DataSet();
            adapter.Fill(ds);
            gvWorkOrderCount.DataSource = ds;
            gvWorkOrderCount.DataBind();
            connection.Close(); 
        }
    }
}
