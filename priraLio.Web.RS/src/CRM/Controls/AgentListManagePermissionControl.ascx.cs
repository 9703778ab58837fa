/*
 * Lists a company's employees in the gvAgentList grid and sends row commands on to the permission
 * dialog, the client list or the detail page. LoadAgentList and LoadLicAgentList each query
 * rs_tblEmployee for one company through a per-company connection string and bind the result. Only
 * LoadAgentList also stores the table in Session["DATATABLE"], and the paging and sorting handlers
 * rebind from that table instead of querying again. Actions that change data check RSCanWrite on
 * the current user identity and show a refusal modal otherwise, while row commands carry the
 * employee id in their CommandArgument.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.Controls;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.CRM.Controls
{
    public partial class AgentListManagePermissionControl : RSBaseUserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void lnkManagePermission_Click(object sender, CommandEventArgs e)
        {
            // CommandArgument must hold an integer employee id, because Convert.ToInt32 throws on
            // any other text before the permission check runs.
            int employeeid = Convert.ToInt32(e.CommandArgument.ToString());
            RSUserIdentity rsUser = this.GetRSUserIdentity();
            // Users without write rights get a modal instead. The permission dialog receives the
            // caller's company id, not one taken from the row.
            if (rsUser.RSCanWrite)
                ucModalManagePermissionControl.ShowModalManagePermission(rsUser.RSCompanyId, employeeid);
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void lnkViewClient_Click(object sender, CommandEventArgs e)
        {
            int employeeid = Convert.ToInt32(e.CommandArgument.ToString());
            // Ids of zero or below leave the page as it is, and Response.Redirect ends the current
            // response after sending the redirect.
            if (employeeid > 0)
                Response.Redirect("RSViewClientByAgent.aspx?EmployeeID=" + employeeid);
        }

        protected void gvAgent_Edit(object sender, CommandEventArgs e)
        {
            int employeeid = Convert.ToInt32(e.CommandArgument.ToString());

            // This uses the same id guard as lnkViewClient_Click, so only a positive id opens the
            // detail page.
            if (employeeid > 0)
                Response.Redirect("RSAgentDetail.aspx?EmployeeID=" +  employeeid );
        }



        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = this.GetRSUserIdentity();
            // Adding requires write rights, and the detail page opens in add mode through
            // action=add with no employee id.
            if (rsUser.RSCanWrite)
                Response.Redirect("~/RS/CRM/RSAgentDetail.aspx?action=add");
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }


        #region "LOAD DATA"

        /// <summary>
        /// Binds only the licensed employees (isLicensed=1) of companyid and returns whether the
        /// grid got any rows. It does not update Session["DATATABLE"], so a later page or sort
        /// event rebinds whatever LoadAgentList stored last.
        /// </summary>
        public bool LoadLicAgentList(int companyid)
        {
            bool isFound = true;
            string cmdStr = "SELECT [EmployeeID]";
            cmdStr += ",[ReportsTo]";
            cmdStr += ",[FirstName]";
            cmdStr += ",[MiddleName]";
            cmdStr += ",[LastName]";
            cmdStr += ",[HomePhone]";
            cmdStr += ",[CellPhone]";
            cmdStr += ",[City]";
            cmdStr += ",[State]";
            cmdStr += ",[Email]";
            cmdStr += ",[Photo]";
            cmdStr += ",[PhotoPath]";
            cmdStr += ",[EnableLogin]";
            cmdStr += ",[isLicensed]";
            cmdStr += ",[CompanyID] FROM [dbo].[rs_tblEmployee]";
            cmdStr += " WHERE CompanyID=@CompanyID";
            cmdStr += " AND isLicensed=1";

            // The connection-string name comes from GetRSCompanyConnectionString, so each
            // company's employees are read from the database that name points to.
            SqlCommand myCommand = new SqlCommand(cmdStr, new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString()));
            SqlParameter startParm = new SqlParameter();
            startParm.SqlDbType = SqlDbType.Int;
            startParm.ParameterName = "@companyid";
            startParm.Value = companyid;
            myCommand.Parameters.Add(startParm);

            SqlDataAdapter da = new SqlDataAdapter(myCommand);
            // Because the connection is opened before Fill, Fill leaves it open until the explicit
            // Close after binding.
            myCommand.Connection.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            gvAgentList.DataSource = ds;
            gvAgentList.DataBind();

            myCommand.Connection.Close();
            // Rows holds only the rows of the bound page, so this reports false when that page is
            // empty, which for a fresh bind means no employee matched.
            if (gvAgentList.Rows.Count == 0)
            {
                isFound = false;
                return isFound;
            }
            else
            {
                return isFound;
            }
        }

        /// <summary>
        /// Binds every employee of companyid, licensed or not, and caches the result table in the
        /// session for paging and sorting.
        /// </summary>
        public bool LoadAgentList(int companyid)
        {
            bool isFound = true;
            // The correlated subquery adds uplineleader as the first and last name of the employee
            // whose EmployeeId equals this row's ReportsTo. For example, ReportsTo 7 gives the
            // name of employee 7, and a row with no matching employee gets NULL.
            string cmdStr = "SELECT e.*, (SELECT a.firstname + ' ' + a.lastname FROM rs_tblEmployee a WHERE a.EmployeeId=e.ReportsTo) as uplineleader ";
            cmdStr += "FROM [dbo].[rs_tblEmployee] e ";
            cmdStr += "WHERE e.CompanyID=@CompanyID";

            SqlCommand myCommand = new SqlCommand(cmdStr, new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString()));
            SqlParameter startParm = new SqlParameter();
            startParm.SqlDbType = SqlDbType.Int;
            startParm.ParameterName = "@companyid";
            startParm.Value = companyid;
            myCommand.Parameters.Add(startParm);

            SqlDataAdapter da = new SqlDataAdapter(myCommand);
            myCommand.Connection.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            // The table is stored before binding so that PageIndexChanging and Sorting can rebind
            // without another query. It stays in the session until the next call replaces it.
            Session["DATATABLE"] = ds.Tables[0];
            gvAgentList.DataSource = ds;
            gvAgentList.DataBind();

            myCommand.Connection.Close();
            if (gvAgentList.Rows.Count == 0)
            {
                isFound = false;
                return isFound;
            }
            else
            {
                return isFound;
            }
        }

        #endregion

        #region "GRIDLVIEW FUNCTIONS"

        /// <summary>
        /// Maps the grid's SortDirection to the keyword DataView.Sort expects: Ascending becomes
        /// ASC and Descending becomes DESC.
        /// </summary>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
            string newSortDirection = string.Empty;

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

        #endregion

        protected void gvAgentList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The page index is set before DataBind so the grid renders that page of the cached
            // table. The rows come in the table's stored order, not in any sort last applied.
            gvAgentList.PageIndex = e.NewPageIndex;
            gvAgentList.DataSource = Session["DATATABLE"] as DataTable;
            gvAgentList.DataBind();
        }

        #region "Sort Session Default View"
        protected void gvAgentList_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;
            // With no cached table in the session, the event does nothing and the grid keeps what
            // it shows.
            if (dt != null)
            {
                //Sort the data.
                DataView dataView = new DataView(dt);
                // The direction comes from RSCommonFunctions.NextSortDirection, which is given
                // ViewState and the clicked column's sort expression.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // Builds a sort string such as "LastName DESC". The expression must name a column
                // of the cached table, or DataView rejects it with an exception.
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvAgentList.DataSource = dataView;
                gvAgentList.DataBind();
            }
        }
        #endregion
    }
}
