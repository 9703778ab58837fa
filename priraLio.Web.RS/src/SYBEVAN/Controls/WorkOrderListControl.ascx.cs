/*
 * Shows work orders in a grid in one of two modes. For a single location it shows a history with
 * the status filter hidden. For the whole company it shows a status drop-down that narrows the
 * list. Only the company-wide load caches its table in session under "DATATABLE"; paging and
 * sorting rebind from that cached table instead of querying again, so after a location load they
 * use whatever the session last held. Rows can be opened in the detail page, shown on a map, or
 * deleted by users with both write and delete rights, and every query is limited to the user's
 * company.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using priraLio.Business;
using priraLio.Web.Controls;
using priraLio.Web.Framework;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderListControl : RSBaseUserControl 
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnAddWorkOrder_Click(object sender, EventArgs e)
        {
             
        }

        /// <summary>
        /// CommandArgument carries the work order id, which must parse as an integer.
        /// </summary>
        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            //get current user info
            RSUserIdentity RSUser = GetRSUserIdentity();
            int companyid = RSUser.RSCompanyId;

            int workorderid = Convert.ToInt32(e.CommandArgument.ToString());

            //call user control to show map
            ucModalViewMapControl.ShowMapDataByWorkOrderID(companyid, workorderid);
        }
        protected void gvWorkOrderList_Select(object sender, CommandEventArgs e)
        {
            //get current user info
            RSUserIdentity RSUser = GetRSUserIdentity();

            // The detail page needs both ids, so the location is looked up from the work order
            // first; e.g. work order 12 at location 7 redirects to
            // RSWorkOrderDetail.aspx?locationid=7&workorderid=12.
            int workorderid = Convert.ToInt32(e.CommandArgument.ToString());

            //get locationid by workorderid
            int locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(RSUser.RSCompanyId, workorderid);

            // Redirect with a single argument ends the current response, so nothing after it runs.
            Response.Redirect("RSWorkOrderDetail.aspx?locationid=" + locationid + "&workorderid=" + workorderid);
        }
        protected void gvWorkOrderList_Delete(object sender, CommandEventArgs e)
        {
            //get current user info
            RSUserIdentity RSUser = GetRSUserIdentity();

            // Deleting needs both write and delete rights; otherwise only the permission message
            // appears.
            if (RSUser.RSCanWrite && RSUser.RSCanDelete)
            {
                int companyid = RSUser.RSCompanyId;
                int workorderid = Convert.ToInt32(e.CommandArgument.ToString());

                // A company or work order id of zero or less does nothing and shows no message at
                // all.
                if (companyid > 0 && workorderid > 0)
                {
                    SqlCommand cmd = new SqlCommand();

                    //parameters
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                    //sql
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrder WHERE workorderid=@WorkOrderid AND companyid=@companyid");

                    //execute
                    SQLHelper.ExecuteScalarCmd(cmd);

                    //get the returncode
                    int ReturnCode = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    // The success message runs after the delete, whether or not a row matched, and
                    // points back to the current URL.
                    ucModalActionMessageControl.ShowModal("Work Order deleted successfully!", Request.RawUrl, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        /// <summary>
        /// Sets the history title and hides the status filter, then binds the location's work
        /// orders within the company. It doesn't update the session table that paging and sorting
        /// read.
        /// </summary>
        public void LoadWorkOrderListByLocationID(int companyid, int locationid)
        {
            lblEstimate.Text = "Location Work Order History";
            ddlWorkOrderStatus.Visible = false;

            string sql;
            SqlCommand cmd;
            SqlParameter parm;
            SqlConnection conn;

            // In "order by p.startdt, p.enddt desc" the DESC applies only to enddt: rows go by
            // start date ascending, and rows with the same start go by end date descending.
            sql = "SELECT p.WorkOrderId,p.IsInvoiced,p.WorkOrderName,p.Description,p.Response,p.Active,p.StartDT,p.EndDT,(select t.typename from rs_tblType t where t.typeid=p.WorkOrderTypeId) as WorkOrderType,p.AssignTo,(select s.statusname from rs_tblStatus s where s.statusid=p.WorkOrderstatusid) as Status,p.ProjectId,p.LocationId,p.CompanyId FROM rs_tblWorkOrder p where p.LocationId=@locationid and p.CompanyId=@CompanyId order by p.startdt, p.enddt desc";    

            conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sql, conn);

            //define each parameter
            //compayid
            parm = new SqlParameter();
            parm.SqlDbType = System.Data.SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            //Add parameters to command
            cmd.Parameters.Add(parm);

            //locationid
            parm = new SqlParameter();
            parm.SqlDbType = System.Data.SqlDbType.Int;
            parm.ParameterName = "@locationid";
            parm.Value = locationid;
            //Add parameters to command
            cmd.Parameters.Add(parm);



            SqlDataAdapter adp = new SqlDataAdapter(cmd);

            // Fill leaves an already opened connection open, so the Close below is what closes it.
            conn.Open();

            DataSet ds = new DataSet();
            adp.Fill(ds);

            gvWorkOrderListGrid.DataSource = ds;
            gvWorkOrderListGrid.DataBind();

            conn.Close();
        }
        /// <summary>
        /// Binds all of the company's work orders, optionally narrowed by sql_and. That text is
        /// appended after the company condition, so it must begin with AND; e.g. "AND
        /// WorkOrderStatusId=3" keeps only status 3. The status list is filled and reset to All
        /// only on the first request, so on postbacks the user's chosen status remains.
        /// </summary>
        public void LoadWorkOrderListByAll(int companyid, string sql_and = "")
        {
            lblEstimate.Text = "Status:";
            ddlWorkOrderStatus.Visible = true;

            if (Page.IsPostBack == false)
            {
                // The added "All" entry has value "0", which the change handler treats as no
                // status filter.
                RSDataLookupLoader.LoadStatusDDL(companyid, "WORKORDER_CAT", ddlWorkOrderStatus, "All", "0");

                ddlWorkOrderStatus.SelectedValue = "0";

                btnAddWorkOrder.Visible = false;
            }

    string sql;
            SqlCommand cmd;
            SqlParameter parm;
            SqlConnection conn;

            // The default empty string trims to nothing, leaving only the company condition.
            sql_and = sql_and.Trim();

            sql = "SELECT p.WorkOrderId,p.IsInvoiced,p.WorkOrderName,p.Description,p.Response,p.Active,p.StartDT,p.EndDT,(select t.typename from rs_tblType t where t.typeid=p.WorkOrderTypeId) as WorkOrderType,p.AssignTo,(select s.statusname from rs_tblStatus s where s.statusid=p.WorkOrderstatusid) as Status,p.ProjectId,p.LocationId,p.CompanyId FROM rs_tblWorkOrder p where p.CompanyId=@CompanyId " + sql_and + " order by p.startdt, p.enddt desc";    

            conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sql, conn);

            //define each parameter
            //compayid
            parm = new SqlParameter();
            parm.SqlDbType = System.Data.SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            //Add parameters to command
            cmd.Parameters.Add(parm);

            SqlDataAdapter adp = new SqlDataAdapter(cmd);

            conn.Open();

            DataSet ds = new DataSet();
            adp.Fill(ds);

            // Only the first table is cached; the paging and sorting handlers read it back from
            // this key.
            Session["DATATABLE"] = ds.Tables[0];

            gvWorkOrderListGrid.DataSource = ds;
            gvWorkOrderListGrid.DataBind();

            conn.Close();
        }
        protected void ddlWorkOrderStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity RSUser = GetRSUserIdentity();
            int companyid = RSUser.RSCompanyId;

            string sql_and = "";

            // The selected value goes through Convert.ToInt32, so only an integer is written into
            // the condition; e.g. 3 gives "AND WorkOrderStatusId=3", and 0 adds nothing.
            int selectedvalue = Convert.ToInt32(ddlWorkOrderStatus.SelectedValue);

            if (selectedvalue > 0)
                sql_and = "AND WorkOrderStatusId=" + selectedvalue;

            LoadWorkOrderListByAll(companyid, sql_and);
        }

        /// <summary>
        /// Turns the grid's SortDirection into the keyword DataView.Sort expects; any other value
        /// gives an empty string, which DataView sorts as ascending.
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

        protected void gvWorkOrderListGrid_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            // Set Datagrid CurrentPageIndex to the new index value.
            gvWorkOrderListGrid.PageIndex = e.NewPageIndex;

            // Reload Data to the Datagrid.
            gvWorkOrderListGrid.DataSource = Session["DATATABLE"] as DataTable;
            gvWorkOrderListGrid.DataBind();
        }
        protected void gvWorkOrderListGrid_Sorting(Object sender, GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;

            // When no table is cached, the sort request is ignored.
            if (dt != null)
            {
                DataView dataView = new DataView(dt);
                // The direction comes from RSCommonFunctions.NextSortDirection, which is passed
                // this control's ViewState and the column's sort expression.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // e.g. StartDT with a descending direction gives "StartDT DESC"; the expression
                // must name a column of the cached table.
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvWorkOrderListGrid.DataSource = dataView;
                gvWorkOrderListGrid.DataBind();
            }
        }
    }
}
