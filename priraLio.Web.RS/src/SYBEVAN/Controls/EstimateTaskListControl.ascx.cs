/*
 * Lists the tasks of one estimate and lets the user add, edit or delete them. LoadEstimateTaskList
 * must run first: it writes the estimate id into the hidden field hfEstimateId. The add, edit and
 * delete handlers read that field back, treat an empty field as 0 and then do nothing. Add and
 * edit open the task modal, with task id 0 from add, while delete runs a scoped DELETE and reports
 * through the message modal. The loaded table is kept in Session for paging and sorting.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimateTaskListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void gvEstimateTasks_Add(object sender, EventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            // Add needs write permission; without it the denial modal shows. A missing company or
            // estimate id does nothing and shows no message.
            if (RSUserInfo.RSCanWrite)
            {

            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;

            // Only the empty string maps to 0; int.Parse throws if the field holds non-numeric
            // text.
            int EstimateId = hfEstimateId.Value == "" ? 0 : int.Parse(hfEstimateId.Value);

            // Passes task id 0, whereas the edit handler passes the selected row's id.
            if (PagePermissionCompanyId > 0 && EstimateId > 0) this.ucModalEstimateTaskControl.ShowModal(PagePermissionCompanyId, EstimateId, 0);
            }
            else this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void gvEstimateTasks_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;

            int SelTaskId = Convert.ToInt32(e.CommandArgument.ToString());

            int EstimateId = hfEstimateId.Value == "" ? 0 : int.Parse(hfEstimateId.Value);
            // All three ids must be positive; otherwise the click is ignored without a message.
            if (PagePermissionCompanyId > 0 && EstimateId > 0 && SelTaskId > 0) this.ucModalEstimateTaskControl.ShowModal(PagePermissionCompanyId, EstimateId, SelTaskId);
        }
        protected void gvEstimateTasks_Delete(object sender, CommandEventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();

            // Deleting needs both write and delete rights.
            if (RSUserInfo.RSCanWrite && RSUserInfo.RSCanDelete)
            {
                int CompanyId = RSUserInfo.RSCompanyId;
                int TaskId = Convert.ToInt32(e.CommandArgument.ToString());
                int EstimateId = hfEstimateId.Value == "" ? 0 : int.Parse(hfEstimateId.Value);
                if (CompanyId > 0 && EstimateId > 0 && TaskId > 0)
                {

                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@Estimateid", SqlDbType.Int, 0, ParameterDirection.Input, EstimateId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@taskid", SqlDbType.Int, 0, ParameterDirection.Input, TaskId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
                    // The WHERE clause matches task, estimate and company together, so a task id
                    // belonging to another estimate or company deletes nothing.
                    SQLHelper.SetCommandType(cmd, System.Data.CommandType.Text, "DELETE FROM rs_tblEstimateTask WHERE taskid=@taskid AND Estimateid=@Estimateid AND companyid=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int RetVal = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    // The message gets the current URL and true, where the denial messages pass an
                    // empty string and false.
                    ucModalActionMessageControl.ShowModal("Task deleted successfully!", Request.RawUrl, true);
                }
            }
            else this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Also records the estimate id in hfEstimateId, which the add, edit and delete handlers
        /// depend on in later postbacks.
        /// </summary>
        public void LoadEstimateTaskList(int companyid, int Estimateid)
        {
            this.hfEstimateId.Value = Estimateid.ToString();

            // The inner join drops tasks whose estimate row does not exist. Status is looked up
            // per row and is NULL when no status matches. Tasks with the newest start dates come
            // first.
            string cmdText = @"SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, t.LaborCost, t.DiscountPercent, t.DiscountAmount, t.EstimateId, t.AssignTo, t.LocationId, t.StatusId, t.CompanyId, (select s.StatusName from rs_tblStatus s where s.StatusId=t.statusid) as Status FROM rs_tblEstimateTask t INNER JOIN rs_tblEstimate p ON t.Estimateid=p.Estimateid WHERE t.EstimateId=@EstimateId AND t.CompanyId=@CompanyId ORDER BY t.StartDT DESC";
            SqlParameter cmdParam;

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdText, myConnection);
            cmdParam = new SqlParameter();
            cmdParam.SqlDbType = System.Data.SqlDbType.Int;
            cmdParam.ParameterName = "@companyid";
            cmdParam.Value = companyid;
            cmd.Parameters.Add(cmdParam);

            cmdParam = new SqlParameter();
            cmdParam.SqlDbType = System.Data.SqlDbType.Int;
            cmdParam.ParameterName = "@Estimateid";
            cmdParam.Value = Estimateid;
            cmd.Parameters.Add(cmdParam);

            SqlDataAdapter cmdListItem = new SqlDataAdapter(cmd);
            myConnection.Open();
            DataSet dsListItem = new DataSet();
            cmdListItem.Fill(dsListItem);

            // The key "DATATABLE" is shared with the contact, employee and location lists, so
            // paging and sorting read whichever table loaded last in the session.
            Session["DATATABLE"] = dsListItem.Tables[0];

            gvEstimateTasks.DataSource = dsListItem;
            gvEstimateTasks.DataBind();
            myConnection.Close();
        }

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

        protected void gvEstimateTasks_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvEstimateTasks.PageIndex = e.NewPageIndex;
            // The DataSource is reset from Session because the GridView does not keep it between
            // postbacks. The table comes back in its loaded order, so an earlier sort is not kept.
            gvEstimateTasks.DataSource = Session["DATATABLE"] as DataTable;
            gvEstimateTasks.DataBind();
        }

        protected void gvEstimateTasks_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;

            if (dt != null)
            {
                //Sort the data.
                DataView dv = new DataView(dt);
                // The direction comes from NextSortDirection for the clicked column, with
                // ViewState passed in. The sorted view is bound but not saved to Session.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvEstimateTasks.DataSource = dv;
                gvEstimateTasks.DataBind();
            }
        }
    }
}
