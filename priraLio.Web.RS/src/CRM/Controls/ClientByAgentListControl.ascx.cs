/*
 * Lists the clients assigned to one agent within the signed-in user's company, and lets the user
 * page, sort, open client or agent detail pages, view a client on a map, or open a create-client
 * dialog. A search runs only from the search button. LoadClientByAgentListData builds a
 * parameterized query from the filter boxes, binds the grid and stores the result table in Session
 * under "DATATABLE". Paging and sorting rebind from that session table without querying again, so
 * they work on the last search's rows. The agent comes from the employeeid query-string value and
 * the company from the user identity.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.Controls;
using priraLio.Web.RS.AppCode.BLL;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.CRM.Controls
{
    public partial class ClientByAgentListControl : RSBaseUserControl
    {
        /// <summary>
        /// Nothing is loaded on the first request; the grid stays empty until
        /// btnSearchClients_Click runs a search.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
            }

        }

        /// <summary>
        /// The link's CommandArgument carries the billing client id. The map dialog opens only when
        /// both that id and the company id are positive, so a zero argument does nothing, while a
        /// non-numeric one makes Convert.ToInt32 throw.
        /// </summary>
        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            int CompanyId = rsuser.RSCompanyId;
            int BillingClientID = Convert.ToInt32(e.CommandArgument.ToString());

            if ((CompanyId > 0) && (BillingClientID > 0))
                this.ucModalViewMapControl.ShowMapDataByBillingClientID(CompanyId, BillingClientID);
        }

        protected void lnkViewClient_Click(object sender, CommandEventArgs e)
        {

            int Clientid = Convert.ToInt32(e.CommandArgument.ToString());
            // Response.Redirect with one argument ends the current response, so nothing after this
            // line runs.
            Response.Redirect("RSClientDetail.aspx?Clientid=" + Clientid);
        }

        protected void lnkViewAgent_Click(object sender, CommandEventArgs e)
        {

            int empid = Convert.ToInt32(e.CommandArgument.ToString());
            Response.Redirect("RSAgentDetail.aspx?employeeid=" + empid);
        }


        protected void btnSearchClients_Click(object sender, System.EventArgs e)
        {
            LoadClientByAgentListData();
        }

        /// <summary>
        /// Public so a host page can also trigger the search. Each call rebuilds the SQL text and
        /// its parameter list from the current filter boxes.
        /// </summary>
        public void LoadClientByAgentListData()
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            int companyid = rsuser.RSCompanyId;
            // With no employeeid in the query string the agent stays 0, and the query matches
            // agentid = 0.
            int employeeid = 0;
            if (Request.QueryString["employeeid"] != null)
                employeeid = Convert.ToInt32(Request.QueryString["employeeid"].ToString());

            string SQL;

            SqlCommand cmd;
            string SQL_FIELDS = "SELECT * FROM [rs_tblClient]";
            string SQL_CRITERIA = " where companyid=@companyid and agentid=@agentid";

            // Records which placeholders the SQL text uses, so the loop below attaches exactly one
            // SqlParameter for each of them.
            List<string> addParams = new List<string>();
            addParams.Add("@companyid");
            addParams.Add("@agentid");

            // An account id takes precedence: when it is filled in, the first and last name boxes
            // are ignored entirely.
            if(txtAccountID.Text !="")
            {
                SQL_CRITERIA += " and accountid=@accountid";
                addParams.Add("@accountid");
            }
            else
            {
                if(txtFirstName.Text !="") 
                {
                    // CHARINDEX > 0 is a substring test, so "an" matches first names such as "Ann"
                    // and "Dan". The emptiness test uses the raw text, but the value sent is
                    // trimmed.
                    SQL_CRITERIA += " and (CHARINDEX(@firstname, firstname)>0)";
                    addParams.Add("@firstname");
                }

                if (txtLastName.Text != "")
                {
                    SQL_CRITERIA += " and (CHARINDEX(@lastname, lastname)>0)";
                    addParams.Add("@lastname");
                }

            }

            // With only an account id given this becomes "SELECT * FROM [rs_tblClient]  where
            // companyid=@companyid and agentid=@agentid and accountid=@accountid  ORDER BY
            // LastName, FirstName".
            SQL = SQL_FIELDS + " " + SQL_CRITERIA + "  ORDER BY LastName, FirstName ";

            SqlParameter param;

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(SQL, conn);

            for (int i = 0; i < addParams.Count(); i++)
            {
                if (addParams[i] == "@companyid")
                {
                    param = new SqlParameter();
                    param.SqlDbType = System.Data.SqlDbType.Int;
                    param.ParameterName = "@companyid";
                    param.Value = companyid;
                    cmd.Parameters.Add(param);
                }

                if (addParams[i] == "@accountid")
                {
                    param = new SqlParameter();
                    param.SqlDbType = System.Data.SqlDbType.NVarChar;
                    param.ParameterName = "@accountid";
                    param.Value = txtAccountID.Text.Trim();
                    cmd.Parameters.Add(param);
                }

                if (addParams[i] == "@agentid")
                {
                    param = new SqlParameter();
                    param.SqlDbType = System.Data.SqlDbType.Int;
                    param.ParameterName = "@agentid";
                    param.Value = employeeid;
                    cmd.Parameters.Add(param);
                }


                if (addParams[i] == "@firstname")
                {
                    param = new SqlParameter();
                    param.SqlDbType = System.Data.SqlDbType.NVarChar;
                    param.ParameterName = "@firstname";
                    param.Value = txtFirstName.Text.Trim();
                    cmd.Parameters.Add(param);
                }

                if (addParams[i] == "@lastname")
                {
                    param = new SqlParameter();
                    param.SqlDbType = System.Data.SqlDbType.NVarChar;
                    param.ParameterName = "@lastname";
                    param.Value = txtLastName.Text.Trim();
                    cmd.Parameters.Add(param);
                }

            }

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill leaves an already open connection open, so the connection is closed explicitly
            // after binding.
            conn.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);

            // This cached table is what paging and sorting rebind from later; a new search
            // replaces it.
            Session["DATATABLE"] = ds.Tables[0];

            gvClients.DataSource = ds;
            gvClients.DataBind();

            // The count is every matching row, not just the rows on the current grid page.
            lblClientCount.Text = ds.Tables[0].Rows.Count.ToString();

            conn.Close();

        }


        protected void btnAddNewClient_Click(object sender, System.EventArgs e)
        {

            RSUserIdentity rsuser = GetRSUserIdentity();

            // Only users with write permission get the create dialog; everyone else gets the
            // permission message instead.
            if (rsuser.RSCanWrite)
            {
                ucModalCreateClientControl.ShowModal(rsuser.RSCompanyId, rsuser.RSEmployeeId);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);


        }

        /// <summary>
        /// Maps the grid's sort enum to the keyword DataView.Sort expects. An unmatched value
        /// yields an empty string, which leaves the sort ascending.
        /// </summary>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
            string newSortDirection = String.Empty;
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    newSortDirection = "ASC";
                    break;
                case SortDirection.Descending:
                    newSortDirection = "DESC";
                    break;
            }
            return newSortDirection;
        }


        protected void gvClients_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvClients.PageIndex = e.NewPageIndex;
            // Binds the session table from the last search; if none has run, the data source is
            // null and the grid shows no rows.
            gvClients.DataSource = Session["DATATABLE"] as DataTable;
            gvClients.DataBind();
        }

        protected void gvClients_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dataTable = Session["DATATABLE"] as DataTable;

            if (dataTable != null)
            {
                DataView dataView = new DataView(dataTable);
                // The direction comes from RSCommonFunctions.NextSortDirection, which is given
                // this control's ViewState and the clicked column.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // For example, a descending sort on LastName produces "LastName DESC".
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvClients.DataSource = dataView;
                gvClients.DataBind();
            }
        }


    }
}
