/*
 * Lists the agents who report to a given agent and sends the user from a row to that agent's
 * clients, associates or detail page. LoadMyAgentList queries the employee table, caches the
 * result in Session["DATATABLE"] and binds it; paging and sorting rebind from that cached table
 * instead of querying again. Viewing clients or associates stores the chosen agent id in
 * Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"], and while that key is set the Add New button is
 * hidden on first load.
 */
namespace priraLio.Web.RS.CRM.Controls
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Configuration;
    using System.Web.UI.WebControls;
    using priraLio.Web.RS.AppCode.Lib;
    using priraLio.Web.RS.Controls;

    public partial class MyAgentListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Any value under this key hides Add New; the key is set by the view links below
                // and also read by MyClientListControl.
                if (Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] != null)
                { btnAddNew.Visible = false; }
            }
        }

        protected void lnkViewClient_Click(object sender, CommandEventArgs e)
        {
            // CommandArgument carries the row's agent id; ids of 0 or less are ignored and no
            // redirect happens.
            int iAgentId = Convert.ToInt32(e.CommandArgument.ToString());
            if (iAgentId > 0)
            {
                // The chosen agent is handed to RSMyClients.aspx through Session, not the URL.
                Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] = iAgentId;
                Response.Redirect("RSMyClients.aspx");
            }
        }

        protected void lnkViewAssociates_Click(object sender, CommandEventArgs e)
        {
            int iAgentId = Convert.ToInt32(e.CommandArgument.ToString());
            if (iAgentId > 0)
            {
                // Same hand-off as viewing clients, but the target page lists that agent's own
                // reports.
                Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] = iAgentId;
                Response.Redirect("RSMyAgents.aspx");
            }
        }

        protected void gvAgent_Edit(object sender, CommandEventArgs e)
        {
            // The agent id goes to the detail page in the EmployeeID query parameter.
            int iAgentId = Convert.ToInt32(e.CommandArgument.ToString());
            if (iAgentId > 0)
            { Response.Redirect("RSAgentDetail.aspx?EmployeeID=" + iAgentId); }
        }

        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            // Users without write rights get a message popup instead of the add page.
            RSUserIdentity ui = GetRSUserIdentity();
            //check if user can add
            if (ui.RSCanWrite)
            {
                Response.Redirect("~/RS/CRM/RSAgentDetail.aspx?action=add");
            }
            else
            { ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); }
        }


        #region Data Methods

        /// <summary>
        /// Binds the agents of one company who report to the given id and returns false when none
        /// are found.
        /// </summary>
        public bool LoadMyAgentList(int companyid, int reportsto)
        {
            bool bResult = true;

            string strSelectCmd = "SELECT * FROM [dbo].[rs_tblEmployee] WHERE CompanyID=@CompanyID AND ReportsTo=@reportsto";
            SqlConnection SQLConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand SQLSelect = new SqlCommand(strSelectCmd, SQLConn);

            SqlParameter sqlParam = new SqlParameter();
            sqlParam.SqlDbType = System.Data.SqlDbType.Int;
            sqlParam.ParameterName = "@companyid";
            sqlParam.Value = companyid;
            SQLSelect.Parameters.Add(sqlParam);

            sqlParam = new SqlParameter();
            sqlParam.SqlDbType = System.Data.SqlDbType.Int;
            sqlParam.ParameterName = "@reportsto";
            sqlParam.Value = reportsto;
            SQLSelect.Parameters.Add(sqlParam);

            SqlDataAdapter SQLAdapter = new SqlDataAdapter(SQLSelect);
            SQLConn.Open();
            DataSet dataset = new DataSet();
            SQLAdapter.Fill(dataset);
            // The table is cached so paging and sorting can rebind without a new query;
            // MyClientListControl writes the same key, so the cache holds whichever list was
            // loaded last in the session.
            Session["DATATABLE"] = dataset.Tables[0];           
            gvAgentList.DataSource = dataset;
            gvAgentList.DataBind();
            SQLConn.Close();

            if (gvAgentList.Rows.Count == 0) 
            {
                bResult = false;
                return bResult;
            }
            else
                return bResult;
        }
        #endregion 



        /// <summary>
        /// Turns the grid's sort direction into the keyword DataView.Sort expects, "ASC" or "DESC".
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
        protected void gvAgentList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvAgentList.PageIndex = e.NewPageIndex;
            // Rebinds the cached table on the new page; if the Session entry is gone or not a
            // DataTable, the grid binds to null and shows no rows.
            gvAgentList.DataSource = Session["DATATABLE"] as DataTable;
            gvAgentList.DataBind();
        }
        protected void gvAgentList_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dataTable = Session["DATATABLE"] as DataTable;
            if (dataTable != null)
            {
                DataView dataView = new DataView(dataTable);
                // The next direction for this column comes from
                // RSCommonFunctions.NextSortDirection, which is given ViewState.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // Builds a sort string such as "LastName DESC"; the sorted view is bound only for
                // this request and Session keeps the table in its loaded order.
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvAgentList.DataSource = dataView;
                gvAgentList.DataBind();
            }
        }


    }
}
