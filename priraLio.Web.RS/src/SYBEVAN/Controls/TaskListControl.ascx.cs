/*
 * Lists a company's work order tasks in a grid, where a status drop-down filters the list and
 * users with write and delete rights can remove a task. LoadTaskListData queries the tasks for one
 * company, binds the grid and keeps the result table in Session["DATATABLE"]. Paging and sorting
 * rebind from that session table instead of querying again, so they show whatever the last load
 * returned. Choosing a status reloads the data with an extra filter clause. Deleting a row removes
 * it from the database and redirects to the same URL, so the page is requested afresh.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.Validation;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class TaskListControl : RSBaseUserControl
    {
        protected DropDownList ddlTaskStatus;
        protected GridView gvTaskList;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request only, the status drop-down is filled with the company's
            // TASK_CAT statuses plus a "< Please select >" entry whose value "0" means no status
            // filter.
            if (!Page.IsPostBack)
            {
               RSUserIdentity rs_user = GetRSUserIdentity();
                int companyid = rs_user.RSCompanyId;
                RSDataLookupLoader.LoadStatusDDL(companyid, "TASK_CAT", ddlTaskStatus, "< Please select >", "0");
            }
        }
        protected void gvTaskList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity rs_user = GetRSUserIdentity();
            // Both write and delete rights are needed; with either missing a modal message is
            // shown and nothing is removed.
            if (rs_user.RSCanWrite && rs_user.RSCanDelete)
            {
                //Get Post Back Form Values
                int companyid = rs_user.RSCompanyId;
                // The task id comes from the grid's data key for the deleted row, not from a
                // visible cell.
                int taskid = Convert.ToInt32(gvTaskList.DataKeys[e.RowIndex].Value);
                  DeleteTask(companyid, taskid);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        /// <summary>
        /// Does nothing unless both ids are positive. The delete also matches on company, so a task
        /// id belonging to another company removes no rows.
        /// </summary>
        private void DeleteTask(int companyid, int taskid)
        {
            if (companyid > 0 && taskid > 0)
            {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@taskid", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrderTask WHERE TaskId=@taskid AND CompanyId=@companyid");
               SQLHelper.ExecuteScalarCmd(cmd);
               Int32 iResult = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
               // Redirecting to the raw URL makes the browser request the page again instead of
               // finishing this postback.
               Response.Redirect(Request.RawUrl);
            }
        }

        /// <summary>
        /// sql_and is placed verbatim between the company condition and ORDER BY, so it must begin
        /// with AND, as "AND StatusId=4" from the status drop-down does. An empty string lists all
        /// of the company's tasks, newest StartDT first, and each row's Status is looked up from
        /// rs_tblStatus in the TASK_CAT category.
        /// </summary>
        public void LoadTaskListData(int companyid, string sql_and = "")
        {
            sql_and = sql_and.Trim();
            SqlCommand cmd;
            SqlParameter objParam;
            string strSql = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, t.LaborCost, t.DiscountPercent, t.DiscountAmount, t.WorkOrderId, t.AssignTo, t.LocationId, t.StatusId, t.CompanyId, (select s.StatusName from rs_tblStatus s where s.StatusId=t.statusid  AND s.category='TASK_CAT' AND s.CompanyId=@companyid) as Status FROM rs_tblWorkOrderTask t WHERE t.CompanyId=@CompanyId " + sql_and + " ORDER BY t.StartDT DESC";
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strSql, con);
            objParam = new SqlParameter();
            objParam.SqlDbType = SqlDbType.Int;
            objParam.ParameterName = "@companyid";
            objParam.Value = companyid;
            cmd.Parameters.Add(objParam);
            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            con.Open();
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            // The first result table is kept in session so that paging and sorting can rebind
            // without another query.
            Session["DATATABLE"] = ds.Tables[0];
            gvTaskList.DataSource = ds;
            gvTaskList.DataBind();
            con.Close();
        }
        /// <summary>
        /// Turns the grid's sort direction into the "ASC" or "DESC" suffix that DataView.Sort
        /// expects.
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
        /// <summary>
        /// Rebinds from the session copy of the table, since the grid does not keep its data
        /// source across postbacks.
        /// </summary>
        protected void gvTaskList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvTaskList.PageIndex = e.NewPageIndex;
            gvTaskList.DataSource = Session["DATATABLE"] as DataTable;
            gvTaskList.DataBind();
        }
        /// <summary>
        /// If the session holds no table the sort request is ignored. The direction is toggled per
        /// sort expression through ViewState; for example, "StartDT" with Descending gives the sort
        /// string "StartDT DESC".
        /// </summary>
        protected void gvTaskList_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dataTable = Session["DATATABLE"] as DataTable;

            if (dataTable != null)
            {
                DataView dataView = new DataView(dataTable);
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvTaskList.DataSource = dataView;
                gvTaskList.DataBind();
            }
        }
        protected void ddlTaskStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sql_and = "";
            RSUserIdentity rs_user = GetRSUserIdentity();
            int companyid = rs_user.RSCompanyId;
            int StatusId = Convert.ToInt32(ddlTaskStatus.SelectedValue);
            // Only a positive status filters; for example, selected value 4 produces "AND
            // StatusId=4", while 0 reloads every task.
            if (StatusId > 0) sql_and = "AND StatusId=" + StatusId;
            LoadTaskListData(companyid,sql_and);
        }
    }
}
