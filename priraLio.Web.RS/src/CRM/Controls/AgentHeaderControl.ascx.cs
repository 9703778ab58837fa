/*
 * Shows the header for one employee of a company. LoadAgentData reads that employee's row and
 * fills the name label and the upline leader's name. It also keeps the employee ID, first name,
 * last name and ReportsTo value in hidden fields and in view state, so they survive postbacks. The
 * public properties parse those hidden fields, which means they return 0 or empty text until
 * LoadAgentData has run on this or an earlier request. Clicking the leader link puts the leader's
 * ID into session and reloads the same URL.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.CRM.Controls
{
    public partial class AgentHeaderControl : RSBaseUserControl
    {
        /// <summary>
        /// An empty hidden field gives 0, and otherwise the text is parsed: "" becomes 0 and "42"
        /// becomes 42.
        /// </summary>
        public int AgentID
        {
            get 
            {
                int agentid = ((hfAgentId.Value == "")?(0):(Convert.ToInt32(hfAgentId.Value))); 
                return agentid;
            }
        }

        /// <summary>
        /// LoadAgentData sets this before it runs its query, so it can be nonzero while AgentID is
        /// still 0 because no employee matched.
        /// </summary>
        public int CompanyID
        {
            get
            {
                int companyid = ((hfCompanyId.Value == "") ? (0) : (Convert.ToInt32(hfCompanyId.Value)));
                return companyid;
            }
        }
        /// <summary>
        /// Holds whatever LoadAgentData last wrote from the FirstName column.
        /// </summary>
        public string AgentFirstName
        {
            get
            {
                return hfFirstName.Value;
            }
        }
        public string AgentLastName
        {
            get
            {
                return hfLastName.Value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

            }
        }

        /// <summary>
        /// ViewState["ReportsTo"] is set by LoadAgentData; if it was never set,
        /// Convert.ToInt32(null) gives 0. The redirect to the raw URL reloads the page so the new
        /// session value takes effect.
        /// </summary>
        protected void lnkReportsTo_Click(object sender, EventArgs e)
        {
            Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] = Convert.ToInt32(ViewState["ReportsTo"]);
            Response.Redirect(Request.RawUrl);
        }

        public bool LoadAgentData(int companyid, int employeeid)
        {
            // Written before the query, so the company ID is kept even when no employee row is
            // found.
            hfCompanyId.Value = companyid.ToString();
            bool success = false;
            string employeeQuery = "select * from rs_tblEmployee where EmployeeID=@EmployeeID and companyid=@companyid";
            SqlCommand cmd;
            SqlParameter param;

            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(employeeQuery, cn);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@employeeid";
            param.Value = employeeid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            cn.Open();
            // CloseConnection ties the connection's lifetime to the reader; only the first row is
            // read.
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
                lblAgentName.Text = dr["FirstName"].ToString() + " " + dr["LastName"].ToString();
                hfAgentId.Value = dr["EmployeeId"].ToString();
                hfFirstName.Value = dr["FirstName"].ToString();
                hfLastName.Value = dr["LastName"].ToString();
                // A NULL ReportsTo turns into "" through ToString, and Convert.ToInt32("") throws
                // a FormatException.
                Int32 reportsTo = Convert.ToInt32(dr["ReportsTo"].ToString());
                lnkUplineLeader.Text = RSCommonFunctions.GetEmployeeNameByID(companyid, reportsTo);
                lblUplineLeader.Text = lnkUplineLeader.Text;
                hfReportsTo.Value = reportsTo.ToString();
                // Kept so lnkReportsTo_Click can read the leader ID on a later postback.
                ViewState["ReportsTo"] = reportsTo;

                RSUserIdentity rsui = GetRSUserIdentity();
                // When the viewer has the same upline leader or is this agent, the link is hidden
                // and the same name is shown as a plain label.
                if (rsui.RSReportsTo == reportsTo || rsui.RSEmployeeId == int.Parse(hfAgentId.Value))
                {
                    lnkUplineLeader.Visible = false;
                    lblUplineLeader.Visible = true;
                }
            }
            cn.Close();
            return success;
        }
    }
}
