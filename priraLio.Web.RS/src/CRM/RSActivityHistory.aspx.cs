/*
 * Shows the activity history for the accounts in the signed-in employee's downline. On the first
 * load, Page_Load reads the company and employee ids from the user identity and binds the grid to
 * what GetActivityHistory returns. GetActivityHistory embeds the account list built by
 * GetAllAccountIDFromMyDownline into its query text, so each call runs two database round trips,
 * each on its own connection. Postbacks skip the query, so the grid must keep its rows from view
 * state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using BlissService = com.Bliss.ServiceFacade.AppCode.API;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using com.Bliss.Security;
using com.Bliss.Security.AppCode.API;
using com.Bliss;
using priraLio.Web.RS.AppCode.Lib;
using com.Bliss.Web;
using com.Bliss.Web.Security.AppCode.API;

namespace priraLio.Web.RS.CRM
{
    public partial class RSActivityHistory : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Activity History");
                RSUserIdentity rsui = GetRSUserIdentity();
                
                // The company id limits the rows twice: once in the query's WHERE clause and once
                // in the downline lookup.
                gvActivityHistory.DataSource = GetActivityHistory(rsui.RSCompanyId, rsui.RSEmployeeId);
                gvActivityHistory.DataBind();
            }

        }

        /// <summary>
        /// Returns the activity for every account in the employee's downline, newest first, limited
        /// to the company.
        /// </summary>
        private DataSet GetActivityHistory(int companyid, int employeeid)
        {
            SqlCommand cmd;
            SqlParameter param;

            // Only @companyid is a parameter; the account list is pasted in as text because its
            // length varies. With no downline the clause becomes in(NULL), so the grid binds an
            // empty table. The employee join is a left join, so accounts without an agent still
            // appear, with a null agent name.
            string soql = "select h.activityhistoryid, c.activitycode, h.accountid, h.history, h.audit_createdt, e.firstname + ' ' + e.lastname as agentname" +
                " from rs_tblActivityHistory h inner join rs_tblActivityCode c on h.ActivityCodeID=c.ActivityCodeID" +
                " inner join rs_tblclient cl on h.accountid=cl.accountid left join rs_tblemployee e on e.employeeid=cl.agentid" +
                " where h.CompanyID=@companyid" +
                " and h.accountid in(" + GetAllAccountIDFromMyDownline(employeeid, companyid) + ") order by h.audit_createdt desc";

            // The connection string is chosen by the name given for the current company.
            SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            cmd = new SqlCommand(soql, cnn);
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // The connection is opened first, so Fill leaves it open afterwards, and the finally
            // block must close it.
            cnn.Open();

            DataSet ds = new DataSet();
            try
            {
                da.Fill(ds);
            }
            finally
            {
                cnn.Close();
            }
            return ds;
        }

        /// <summary>
        /// Builds a comma-separated list of single-quoted account ids. Embedded quotes are doubled,
        /// so an account O'B becomes 'O''B'. Two rows a and b give 'a','b'; no rows give NULL, which
        /// matches no account.
        /// </summary>
        public string GetAllAccountIDFromMyDownline(int employeeid, int companyid)
        {
            string accids = "";
            // The procedure's arguments are bound by parameter name, so the order in which they
            // are added does not matter.
            string q = "exec rs_uspGetAllAccountIDFromMyDownline @EmployeeId, @CompanyId";

            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(q, cn);

            SqlParameter param = new SqlParameter();
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@employeeid";
            param.Value = employeeid;
            cmd.Parameters.Add(param);
            cn.Open();

            // Rows are read in the order the procedure returns them, which sets the order of the
            // ids in the list.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.Default);
            if (dr.HasRows)
            {
                while (dr.Read())
                {
                    // Adds a comma only between items, so there is none at the start or end.
                    if (accids.Length > 0) accids = accids + ",";
                    accids = accids + "'" + dr["accountid"].ToString().Replace("'", "''") + "'";
                }
            }
            cn.Close();
            return accids.Length > 0 ? accids : "NULL";
        }
    }
}
