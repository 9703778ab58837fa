/*
 * Searches and lists the clients of one agent in one company, with per-row delete, map and detail
 * actions. LoadMyClientListData remembers the company and agent in ViewState and hidden fields,
 * builds a parameterised query whose filter depends on the search boxes, caches the result in
 * Session["DATATABLE"] for paging and sorting, and shows the row count. The search button reruns
 * it from the ViewState values. Delete and add need RSCanWrite, and the Add New button is hidden
 * on first load while a downline agent id is in Session.
 */
namespace priraLio.Web.RS.CRM.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Web.UI.WebControls;
    using System.Data.SqlClient;
    using System.Configuration;
    using System.Linq;
    using priraLio.Web.RS.AppCode.Lib;
    using priraLio.Web.RS.Controls;

    public partial class MyClientListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] != null)
                { btnAddNew.Visible = false; }
            }
        }

        protected void lnkDeleteClient_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            // The id is parsed before the permission check, so a non-numeric CommandArgument
            // throws even for a user who may not delete.
            int clientId = Convert.ToInt32(e.CommandArgument.ToString());
            if (ui.RSCanWrite)
            {
                DeleteClient(clientId, ui.RSCompanyId);
            }
            else
            { ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); }
        }

        /// <summary>
        /// Deletes one client of the given company, then shows a success message and passes the
        /// current raw URL to the message control.
        /// </summary>
        private void DeleteClient(int Clientid, int companyid)
        {
            string strSQLCmd = "DELETE FROM rs_tblClient WHERE ClientID=@Clientid AND CompanyID=@companyid";
            SqlCommand sqlCmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@Clientid", SqlDbType.Int, 0, ParameterDirection.Input, Clientid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(sqlCmd, CommandType.Text, strSQLCmd);
            SQLHelper.ExecuteScalarCmd(sqlCmd);
            int val = Convert.ToInt32(sqlCmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("Client Deleted Successfully!", Request.RawUrl, true);
        }

        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            int iCompanyID = ui.RSCompanyId;
            int iClientID = Convert.ToInt32(e.CommandArgument.ToString());

            // The map popup opens only when both the company and the client id are positive.
            if ((iCompanyID > 0) && (iClientID > 0))
            {
                ucModalViewMapControl.ShowMapDataByBillingClientID(iCompanyID, iClientID);
            }
        }


        protected void lnkViewClient_Click(object sender, CommandEventArgs e)
        {
            int iClientID = Convert.ToInt32(e.CommandArgument.ToString());
            // Opens the client's detail page with the id in the Clientid query parameter.
            Response.Redirect("RSClientDetail.aspx?Clientid=" + iClientID);
        }

        protected void btnSearchClients_Click(object sender, EventArgs e)
        {
            // Reuses the company and agent from the last load; before any load both default to 0,
            // and the query then looks for company 0 and agent 0.
            int iCompanyID = (ViewState["CompanyId"] == null) ? 0 : (int)ViewState["CompanyId"];
            int iAgentId = (ViewState["AgentId"] == null) ? 0 : (int)ViewState["AgentId"];
            LoadMyClientListData(iCompanyID, iAgentId);
        }
        /// <summary>
        /// ViewState and the hidden fields are set before validation, so a rejected search still
        /// lets the search button retry with the same company and agent.
        /// </summary>
        public void LoadMyClientListData(int companyid, int agentid)
        {
            ViewState["CompanyId"] = companyid;
            ViewState["AgentId"] = agentid;
            hfCompanyId.Value = companyid.ToString();
            hfAgentId.Value = agentid.ToString();
            string strSelectCmd = "SELECT * FROM [rs_tblClient]";
            string strFilter = " where companyid=@companyid and agentid=@agentid";
            List<string> _param = new List<string>();
            _param.Add("@companyid");
            _param.Add("@agentid");

            int iAccountId = 0;
            // A non-empty account id takes precedence and the name boxes are then ignored; a
            // non-numeric value shows a message and returns before the query, so the grid keeps
            // its previous results.
            if (txtAccountID.Text != "")
            {
                if (!int.TryParse(txtAccountID.Text, out iAccountId))
                {
                    ucModalActionMessageControl.ShowModal("Please Enter A Numeric Account ID!", "", false);
                    return;
                }
                strFilter += " and accountid=@accountid";
                _param.Add("@accountid");
            }
            else
            {
                // Name filters use CHARINDEX(...)>0, a substring match: with first name "Jo" and
                // the other boxes empty the filter becomes " where companyid=@companyid and
                // agentid=@agentid and (CHARINDEX(@firstname, firstname)>0)", which matches
                // "John".
                if (txtFirstName.Text != "")
                {
                    strFilter += " and (CHARINDEX(@firstname, firstname)>0)";
                    _param.Add("@firstname");
                }
                if (txtLastName.Text != "")
                {
                    strFilter += " and (CHARINDEX(@lastname, lastname)>0)";
                    _param.Add("@lastname");
                }
            }

            SqlConnection SQLConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            // The filter text holds only parameter placeholders; results are ordered by last name,
            // then first name.
            SqlCommand SQLSelect = new SqlCommand((strSelectCmd + ' ' + strFilter + "  ORDER BY LastName, FirstName "), SQLConn);
            SqlParameter sqlParam;
            // Adds one SqlParameter for each placeholder the filter used, so the command carries
            // exactly the parameters its text names.
            for (int i = 0; i < _param.Count(); i++)
            {                
                 if (_param[i] == "@companyid")
                    {
                        sqlParam = new SqlParameter();
                        sqlParam.SqlDbType = System.Data.SqlDbType.Int;
                        sqlParam.ParameterName = "@companyid";
                        sqlParam.Value = companyid;
                        SQLSelect.Parameters.Add(sqlParam);
                    }
                
                if (_param[i]=="@accountid")
                    {
                        sqlParam = new SqlParameter();
                        sqlParam.SqlDbType = System.Data.SqlDbType.Int;
                        sqlParam.ParameterName = "@accountid";
                        sqlParam.Value = iAccountId;
                        SQLSelect.Parameters.Add(sqlParam);
                    
                }

                if (_param[i]=="@agentid")
                    {
                        sqlParam = new SqlParameter();
                        sqlParam.SqlDbType = System.Data.SqlDbType.Int;
                        sqlParam.ParameterName = "@agentid";
                        sqlParam.Value = agentid;
                        SQLSelect.Parameters.Add(sqlParam);
                    
                }
                if (_param[i]=="@firstname")
                    {
                        //  need strings here do not have to parse
                        sqlParam = new SqlParameter();
                        sqlParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                        sqlParam.ParameterName = "@firstname";
                        // The emptiness check above uses the untrimmed text, while the value sent
                        // is trimmed.
                        sqlParam.Value = txtFirstName.Text.Trim();
                        SQLSelect.Parameters.Add(sqlParam);
                    }
                if (_param[i]=="@lastname")
                    {
                        sqlParam = new SqlParameter();
                        sqlParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                        sqlParam.ParameterName = "@lastname";
                        sqlParam.Value = txtLastName.Text.Trim();
                        SQLSelect.Parameters.Add(sqlParam);
                    
                }
            }

            SqlDataAdapter SQLAdapter = new SqlDataAdapter(SQLSelect);
            SQLConn.Open();
            DataSet dataset = new DataSet();
            SQLAdapter.Fill(dataset);
            // Caches the full result for paging and sorting; the count label shows every matching
            // row, not just the current page.
            Session["DATATABLE"] = dataset.Tables[0];       
            gvClients.DataSource = dataset;
            gvClients.DataBind();
            lblClientCount.Text = dataset.Tables[0].Rows.Count.ToString();
            SQLConn.Close();
        }

        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            //check if user can add
            if (ui.RSCanWrite)
            {
                // Opens the create-client popup for the signed-in user's company and employee id.
                ucModalCreateClientControl.ShowModal(ui.RSCompanyId, ui.RSEmployeeId);
            }
            else
            { ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); }
        }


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

        protected void gvClients_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvClients.PageIndex = e.NewPageIndex;
            // Rebinds the cached table on the new page; without a cached DataTable the grid binds
            // to null and shows no rows.
            gvClients.DataSource = Session["DATATABLE"] as DataTable;
            gvClients.DataBind();
        }
        protected void gvClients_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dataTable = Session["DATATABLE"] as DataTable;
            if (dataTable != null)
            {
                DataView dataView = new DataView(dataTable);
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // Builds a sort string such as "FirstName ASC" from the clicked column and the
                // direction given by RSCommonFunctions.NextSortDirection; the sorted view is bound
                // only for this request and the cached table keeps its loaded order.
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvClients.DataSource = dataView;
                gvClients.DataBind();
            }
        }
    }
}
