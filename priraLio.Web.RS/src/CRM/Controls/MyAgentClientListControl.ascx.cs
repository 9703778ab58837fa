/*
 * Lists a company's clients whose agents report to a given employee, with search by account id or
 * name, paging, sorting, and links to the client, agent and map views.
 * LoadAllClientWhoseAgentReportToMe is the entry point: it records the company and reports-to ids
 * in hidden fields and ViewState, builds a parameterized query, and caches the result table in
 * Session["DATATABLE"]. The search button reuses the ids from ViewState. The paging and sorting
 * handlers rebind from the Session table without querying again, so they rely on an earlier load
 * in the same session. The Add New button opens the create-client modal only for an identity that
 * can write.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;

using priraLio.Business;
using priraLio.Business.WebHelpers;
using priraLio.Web;
using priraLio.Web.RS.CRM;
using priraLio.Web.RS.Controls;
using priraLio.Business.DalraNix;
using priraLio.Business.DalraNix.SRModel;

using AjaxControlToolkit;
using priraLio.Web.RS.AppCode.Lib;



namespace priraLio.Web.RS.CRM.Controls
{

    public partial class MyAgentClientListControl : RSBaseUserControl
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                // Can't add new from Accounts page from VelriMex point of view so hide button
                // if we get malicious case scenario - back end would stop it
                if (Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] != null)
                {
                    btnAddNew.Visible = false;
                }

            }
        }



        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsidentity = GetRSUserIdentity();

            int _companyid = rsidentity.RSCompanyId;

            // CommandArgument carries the client id set on the grid row; a non-numeric value makes
            // Convert.ToInt32 throw.
            int _clientid = Convert.ToInt32(e.CommandArgument.ToString());

            // Both ids must be positive; a company id of 0 from the identity, for example, shows
            // no map.
            if (_companyid > 0 && _clientid > 0) ucModalViewMapControl.ShowMapDataByBillingClientID(_companyid, _clientid);
        }


        protected void lnkViewClient_Click(object sender, CommandEventArgs e)
        {
            int _clientid = Convert.ToInt32(e.CommandArgument.ToString());

            // Redirect ends the current request; the relative URL resolves against this page's
            // folder.
            Response.Redirect("RSClientDetail.aspx?Clientid=" + _clientid);
        }

        protected void lnkViewAgent_Click(object sender, CommandEventArgs e)
        {
            int _agentid = Convert.ToInt32(e.CommandArgument.ToString());
            Response.Redirect("RSAgentDetail.aspx?employeeid=" + _agentid);

        }


        protected void btnSearchClients_Click(object sender, EventArgs e)
        {
            // Before any load these entries are missing, so a search runs with company 0 and
            // reports-to 0; the unboxing casts work because the loader stores int values.
            int _companyid = ViewState["SearchCompanyId"] == null ? 0 : (int)ViewState["SearchCompanyId"];
            int _reportsTo = ViewState["SearchReportsTo"] == null ? 0 : (int)ViewState["SearchReportsTo"];


            LoadAllClientWhoseAgentReportToMe(_companyid, _reportsTo);
        }


        public void LoadAllClientWhoseAgentReportToMe(int companyid, int reportsto)
        {
            hfCompanyId.Value = companyid.ToString();
            hfAgentId.Value = reportsto.ToString();
            ViewState["SearchCompanyId"] = companyid;
            ViewState["SearchReportsTo"] = reportsto;


            SqlCommand cmd;
            SqlParameter p;


            // The join to the employee table supplies the agent's reportsto column that the filter
            // needs.
            string selectsql = "select c.*, e.employeeid, e.reportsto from rs_tblClient c inner join rs_tblEmployee e on c.agentid=e.EmployeeId";
            string filtersql = " where c.CompanyID=@companyid and e.reportsto=@reportsto";

            // The list records which parameters the SQL text uses, so the loop below adds exactly
            // those parameters to the command.
            List<string> paraNameList = new List<string>();
            paraNameList.Add("@companyid");
            paraNameList.Add("@reportsto");

            // A blank account id falls through to the name filters; only an exact empty string
            // counts as blank, so spaces match no account below.
            if (txtAccountID.Text != "")
            {
                filtersql = filtersql + " and c.accountid=@accountid";
                paraNameList.Add("@accountid");

            }
            else
            {
                if (txtFirstName.Text != "")
                {

                    // CHARINDEX greater than 0 is a substring match, so "ann" matches "Joanne"; a
                    // first-name filter and a last-name filter must both hold.
                    filtersql = filtersql + " and (CHARINDEX(@firstname, c.firstname)>0)";
                    paraNameList.Add("@firstname");

                }

                if (txtLastName.Text != "")
                {

                    filtersql = filtersql + " and (CHARINDEX(@lastname, c.lastname)>0)";
                    paraNameList.Add("@lastname");

                }
            }

            SqlConnection cn;
            cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(selectsql + " " + filtersql + "  ORDER BY c.LastName, c.FirstName ", cn);

            // Each name in the list gets one parameter with the matching SQL type, so the command
            // never carries a parameter its text does not use.
            for (int i = 0; i < paraNameList.Count(); i++)
            {
                if (paraNameList[i] == "@companyid")
                {
                    p = new SqlParameter();
                    p.SqlDbType = SqlDbType.Int;
                    p.ParameterName = "@companyid";
                    p.Value = companyid;
                    cmd.Parameters.Add(p);

                }

                if (paraNameList[i] == "@accountid")
                {
                    p = new SqlParameter();
                    p.SqlDbType = SqlDbType.NVarChar;
                    p.ParameterName = "@accountid";
                    // Account ids are text, so any input is matched as typed, without parsing.
                    p.Value = txtAccountID.Text.Trim();
                    cmd.Parameters.Add(p);

                }


                if (paraNameList[i] == "@reportsto")
                {
                    p = new SqlParameter();
                    p.SqlDbType = SqlDbType.Int;
                    p.ParameterName = "@reportsto";
                    p.Value = reportsto;
                    cmd.Parameters.Add(p);

                }

                if (paraNameList[i] == "@firstname")
                {
                    p = new SqlParameter();
                    p.SqlDbType = SqlDbType.NVarChar;
                    p.ParameterName = "@firstname";
                    // Trim strips surrounding spaces before matching, so " ann " searches for
                    // "ann".
                    p.Value = txtFirstName.Text.Trim();
                    cmd.Parameters.Add(p);

                }

                if (paraNameList[i] == "@lastname")
                {
                    p = new SqlParameter();
                    p.SqlDbType = SqlDbType.NVarChar;
                    p.ParameterName = "@lastname";
                    p.Value = txtLastName.Text.Trim();
                    cmd.Parameters.Add(p);

                }


            }


            //setup data adapter
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            //open connection
            cn.Open();



            DataSet ds = new DataSet();
            da.Fill(ds);
            // Caches the first result table for the paging and sorting handlers; each new load
            // replaces it.
            Session["DATATABLE"] = ds.Tables[0];


            gvClients.DataSource = ds;
            gvClients.DataBind();

            // The count covers every matching row, not just the rows on the current grid page.
            lblClientCount.Text = ds.Tables[0].Rows.Count.ToString();
            cn.Close();

        }





        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsidentity = GetRSUserIdentity();

            // Without write permission no modal opens, and a message popup explains why instead.
            if (rsidentity.RSCanWrite)
            {
                ucModalCreateClientControl.ShowModal(rsidentity.RSCompanyId, rsidentity.RSEmployeeId);

            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", string.Empty, false);

        }


        /// <summary>
        /// Maps the grid's sort direction to the keyword that DataView.Sort expects after a column
        /// name.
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
            // The cached table keeps the query's LastName, FirstName order, so paging shows that
            // order.
            gvClients.DataSource = Session["DATATABLE"] as DataTable;
            gvClients.DataBind();
        }


        protected void gvClients_Sorting(object sender, GridViewSortEventArgs e)
        {

            DataTable dt = Session["DATATABLE"] as DataTable;

            // The table is null when no search has run in this session, and then the grid is left
            // as it is.
            if (dt != null)
            {
                //Sort the data.
                DataView dataView = new DataView(dt);
                // The direction comes from RSCommonFunctions.NextSortDirection, given ViewState
                // and the column; for column LastName with Descending the sort string becomes
                // "LastName DESC".
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvClients.DataSource = dataView;
                gvClients.DataBind();
            }

        }







    }
}
