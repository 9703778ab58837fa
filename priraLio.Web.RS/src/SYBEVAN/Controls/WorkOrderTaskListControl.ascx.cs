/*
 * Lists work-order tasks in a grid and routes add, edit and delete to a task dialog and a message
 * dialog. A parent calls LoadWorkOrderTaskListByID, which also records the work order in
 * hfWorkOrderId, or LoadWorkOrderTaskListByAll for every task of the company. Both loaders cache
 * the result table in Session["DATATABLE"], and paging and sorting rebind from that cache instead
 * of querying again, so one loader must run before either works. Edit and delete take the task id
 * from the grid row's command argument.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.Expressions;
using System.Web.Configuration;
using System.Web.SessionState;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderTaskListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Adding needs a work order in hfWorkOrderId, which LoadWorkOrderTaskListByAll does not
        /// set; the 0 goes where Edit passes the task id.
        /// </summary>
        protected void gvWorkOrderTasks_Add(object sender, EventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            int CompanyId = viewUser.RSCompanyId;
            int WorkOrderId = hfWorkOrderId.Value == "" ? 0 : Convert.ToInt32(hfWorkOrderId.Value);
            if (CompanyId > 0 && WorkOrderId > 0)
                ucModalWorkOrderTaskControl.ShowModal(CompanyId, WorkOrderId, 0);
        }
        protected void gvWorkOrderTasks_Edit(object sender, CommandEventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            int CompanyId = viewUser.RSCompanyId;
            int TaskId = Convert.ToInt32(e.CommandArgument.ToString());
            int WorkOrderId = hfWorkOrderId.Value == "" ? 0 : Convert.ToInt32(hfWorkOrderId.Value);
            // When no work order is recorded, as in the company-wide list, it is looked up from
            // the task id.
            if (WorkOrderId == 0)
                WorkOrderId = RSSBMCommonFunctions.GetWorkOrderIDByTaskID(CompanyId, TaskId);
            if (CompanyId > 0 && WorkOrderId > 0 && TaskId > 0)
                ucModalWorkOrderTaskControl.ShowModal(CompanyId, WorkOrderId, TaskId);

        }
        /// <summary>
        /// Deletes one task after checking write and delete rights, then reports the outcome in the
        /// message dialog.
        /// </summary>
        protected void gvWorkOrderTasks_Delete(object sender, CommandEventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            if (viewUser.RSCanWrite && viewUser.RSCanDelete)
            {
                int CompanyId = viewUser.RSCompanyId;
                int TaskId = Convert.ToInt32(e.CommandArgument.ToString());
                // The work order comes from the task rather than hfWorkOrderId, so delete also
                // works in the company-wide list.
                int WorkOrderId = RSSBMCommonFunctions.GetWorkOrderIDByTaskID(CompanyId, TaskId);

                // If any id is 0, no delete runs and no message is shown.
                if (CompanyId > 0 && WorkOrderId > 0 && TaskId > 0)
                {

                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@taskid", SqlDbType.Int, 0, ParameterDirection.Input, TaskId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
                    // The company filter keeps the delete within the user's company even for a
                    // task id from elsewhere.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrderTask " +
                                                                       "WHERE taskid=@taskid " +
                                                                       "AND workorderid=@WorkOrderid " +
                                                                       "AND companyid=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int ReturnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    ucModalActionMessageControl.ShowModal("Task deleted successfully!", Request.RawUrl, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Shows every task for the company. It does not set the hidden work order id.
        /// </summary>
        public void LoadWorkOrderTaskListByAll(int companyid)
        {

            SqlCommand cmd;


            // Status comes from a scalar subquery on rs_tblStatus, so a task with no matching
            // status still appears, with a null Status.
            string sql = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, " +
                                "t.LaborCost, t.DiscountPercent, t.DiscountAmount, t.WorkOrderId, " +
                                "t.AssignTo, t.LocationId, t.StatusId, t.CompanyId, " +
                                "(select s.StatusName from rs_tblStatus s where s.StatusId=t.statusid) as Status " +
                              "FROM rs_tblWorkOrderTask t " +
                              "WHERE t.CompanyId=@CompanyId " +
                              "ORDER BY t.StartDT DESC";



            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            cmd = new SqlCommand(sql, connection);

            SqlParameter sparam = new SqlParameter();
            sparam.SqlDbType = SqlDbType.Int;
            sparam.ParameterName = "@companyid";
            sparam.Value = companyid;
            cmd.Parameters.Add(sparam);

            // The adapter uses the connection opened below; Fill leaves an already open connection
            // open, so the Close at the end is what releases it.
            SqlDataAdapter da = new SqlDataAdapter(cmd);

            connection.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);


            // The table is kept in session so paging and sorting can rebind without a new query;
            // each call of either loader replaces it.
            Session["DATATABLE"] = ds.Tables[0];
            gvWorkOrderTasks.DataSource = ds;
            gvWorkOrderTasks.DataBind();


            connection.Close();

        }
        public void LoadWorkOrderTaskListByID(int companyid, int WorkOrderid)
        {
            // Recording the work order here is what lets the Add and Edit handlers find it on
            // later postbacks.
            hfWorkOrderId.Value = WorkOrderid.ToString();

            SqlCommand cmd;
            string sql = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, " +
                                "t.LaborCost, t.DiscountPercent, t.DiscountAmount, t.WorkOrderId, " +
                                "t.AssignTo, t.LocationId, t.StatusId, t.CompanyId, " +
                                "(select s.StatusName from rs_tblStatus s where s.StatusId=t.statusid) as Status " +
                               "FROM rs_tblWorkOrderTask t " +
                               "WHERE t.workorderid=@WorkOrderId AND t.CompanyId=@CompanyId " +
                               "ORDER BY t.StartDT DESC";


            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            cmd = new SqlCommand(sql, connection);

            SqlParameter sparam = new SqlParameter();
            sparam.SqlDbType = SqlDbType.Int;
            sparam.ParameterName = "@companyid";
            sparam.Value = companyid;
            cmd.Parameters.Add(sparam);

            sparam = new SqlParameter();
            sparam.SqlDbType = SqlDbType.Int;
            sparam.ParameterName = "@WorkOrderid";
            sparam.Value = WorkOrderid;
            cmd.Parameters.Add(sparam);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            connection.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);


            Session["DATATABLE"] = ds.Tables[0];
            gvWorkOrderTasks.DataSource = ds;
            gvWorkOrderTasks.DataBind();

            connection.Close();
        }
        /// <summary>
        /// Maps the grid's sort direction to the keyword DataView.Sort expects, for example
        /// Descending to "DESC".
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
        /// Rebinds the cached table at the new page index, in its query order of StartDT
        /// descending; a sort chosen in gvWorkOrderTasks_Sorting is not applied here.
        /// </summary>
        protected void gvWorkOrderTasks_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gvWorkOrderTasks.PageIndex = e.NewPageIndex;
            gvWorkOrderTasks.DataSource = Session["DATATABLE"] as DataTable;
            gvWorkOrderTasks.DataBind();
        }
        protected void gvWorkOrderTasks_Sorting(Object sender, GridViewSortEventArgs e)
        {

            // When the session holds no table, for example after it expires, the sort event leaves
            // the grid as it is.
            DataTable dt = Session["DATATABLE"] as DataTable;
            if (dt != null)
            {

                //Sort the data.
                DataView dv = new DataView(dt);
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // Builds a sort string such as "TaskName ASC"; the direction comes from
                // RSCommonFunctions.NextSortDirection, given ViewState and the column's
                // expression.
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvWorkOrderTasks.DataSource = dv;
                gvWorkOrderTasks.DataBind();
            }
        }
    }
}
