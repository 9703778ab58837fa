/*
 * Lists estimates in a grid, either for one location or for the whole company narrowed by status,
 * and handles the grid's view-map, select, delete, paging and sorting commands. Both load methods
 * query rs_tblEstimate, pull in type and status names through subqueries, and bind the resulting
 * DataSet to gvEstimateList. Only LoadEstimateListByAll stores its table in Session["DATATABLE"],
 * and the paging and sorting handlers rebind from that entry without querying again. The command
 * handlers take the company id from the current user identity, and deleting also requires both
 * write and delete rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using com.Bliss.WebService.gpi;

using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class EstimateListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }

        protected void btnAddEstimate_Click(object sender, EventArgs e)
        {         
        }

        /// <summary>
        /// The command argument carries the estimate id, and the map dialog is also given the
        /// user's company.
        /// </summary>
        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity currentUser = this.GetRSUserIdentity();
            int companyid = currentUser.RSCompanyId;
            // Convert.ToInt32 throws a FormatException if the command argument is not an integer.
            int EstimateId = Convert.ToInt32(e.CommandArgument.ToString());
            ucModalViewMapControl.ShowMapDataByEstimateID(companyid, EstimateId);
        }

        protected void gvEstimateList_Select(object sender, CommandEventArgs e)
        {
            RSUserIdentity currentUser = this.GetRSUserIdentity();

            int EstimateId = Convert.ToInt32(e.CommandArgument.ToString());
            // Looks up the estimate's location so that the detail page receives both ids.
            int locationid = AppCode.Lib.RSSBMCommonFunctions.GetLocationIDByEstimateID(currentUser.RSCompanyId, EstimateId);


            // The URL is relative, so the detail page is resolved against this page's folder.
            Response.Redirect("RSEstimateDetail.aspx?locationid=" + locationid + "&Estimateid=" + EstimateId);

        }

        protected void gvEstimateList_Delete(object sender, CommandEventArgs e)
        {
            RSUserIdentity currentUser = this.GetRSUserIdentity();
            // Both rights are required. A user with only one of them gets the permission message.
            if (currentUser.RSCanWrite && currentUser.RSCanDelete)
            {
                int companyid = currentUser.RSCompanyId;
                int EstimateId = Convert.ToInt32(e.CommandArgument.ToString());
                // A company or estimate id that is zero or negative skips the delete and shows no
                // message.
                if (companyid > 0 && EstimateId > 0)
                {
                    SqlCommand myCommand = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(myCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(myCommand, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, EstimateId);
                    SQLHelper.AddParamToSQLCmd(myCommand, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    // The companyid condition limits the delete to the user's own company, so an
                    // estimate id from another company matches no row.
                    SQLHelper.SetCommandType(myCommand, CommandType.Text, "DELETE FROM rs_tblEstimate WHERE Estimateid=@Estimateid AND companyid=@companyid");
                    SQLHelper.ExecuteScalarCmd(myCommand);

                    int result = Convert.ToInt32(myCommand.Parameters["@ReturnValue"].Value);
                    ucModalActionMessageControl.ShowModal("Estimate deleted successfully!", Request.RawUrl, true);
                }
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }

        /// <summary>
        /// These are the server controls declared in this user control's markup. The two modal
        /// controls are the map and message dialogs used by the command handlers.
        /// </summary>
        protected System.Web.UI.WebControls.Button btnAddEstimate;
        protected System.Web.UI.WebControls.Label lblEstimateHistory;
        protected System.Web.UI.WebControls.DropDownList ddlEstimateStatus;
        protected System.Web.UI.WebControls.GridView gvEstimateList;
        protected priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// Binds the grid to every estimate of one location within a company, ordered by start date
        /// and then by end date descending. It leaves Session["DATATABLE"] untouched, and the
        /// paging and sorting handlers rebind from that entry.
        /// </summary>
        public void LoadEstimateListByLocationID(int companyid, int locationid)
        {
            lblEstimateHistory.Text = "Location Estimate History";
            //Code to get Estimate List
            System.Data.SqlClient.SqlCommand myCommand;
            System.Data.SqlClient.SqlParameter  myParam;
            System.Data.SqlClient.SqlConnection sqlConn;

            // Type and status names come from scalar subqueries, so an estimate with no matching
            // type or status row still appears, with a null name.
            string sqlString = "SELECT p.EstimateId,p.WorkOrderName,p.Description,p.Response,p.StartDT,p.EndDT,(select t.typename from rs_tblType t where t.typeid=p.WorkOrderTypeId) as WorkOrderType,(select s.statusname from rs_tblStatus s where s.statusid=p.Estimatestatusid) as Status,p.LocationId,p.CompanyId,p.IsEstimateGenerated FROM rs_tblEstimate p where p.LocationId=@LocationId AND p.CompanyId=@CompanyId order by p.startdt, p.enddt desc";
            // The configured connection string is picked by the key that
            // GetRSCompanyConnectionString returns.
            sqlConn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
            myCommand = new System.Data.SqlClient.SqlCommand(sqlString, sqlConn);

            myParam = new System.Data.SqlClient.SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);

            myParam = new System.Data.SqlClient.SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@locationid";
            myParam.Value = locationid;
            myCommand.Parameters.Add(myParam);

            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(myCommand);
            // Because the connection is opened before Fill, the adapter leaves it open afterwards,
            // and it is closed only after DataBind.
            sqlConn.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);

            // When bound to a DataSet, the grid uses its first table.
            gvEstimateList.DataSource = ds;
            gvEstimateList.DataBind();
            sqlConn.Close();

        }

        /// <summary>
        /// Lists estimates for the whole company. sql_and is appended verbatim after the company
        /// condition, so it must start with AND, as the status handler builds it. The status
        /// dropdown is filled only on the first request, and on postbacks its existing items and
        /// selection are kept.
        /// </summary>
        public void LoadEstimateListByAll(int companyid, string sql_and = "")
        {
            lblEstimateHistory.Text = "Status:";
            ddlEstimateStatus.Visible = true;

            if (!Page.IsPostBack)
            {
                // The "All" item carries the value 0, which the status handler treats as no
                // filter.
                RSDataLookupLoader.LoadStatusDDL(companyid, "ESTIMATE_CAT", ddlEstimateStatus, "All", "0");
                ddlEstimateStatus.SelectedValue = "0";
                // The add button is hidden in this company-wide view on first load.
                btnAddEstimate.Visible = false;
            }

            System.Data.SqlClient.SqlCommand myCommand;
            System.Data.SqlClient.SqlParameter myParam;
            System.Data.SqlClient.SqlConnection sqlConn;


            string sqlString = "SELECT p.EstimateId,p.WorkOrderName,p.Description,p.Response,p.StartDT,p.EndDT,(select t.typename from rs_tblType t where t.typeid=p.WorkOrderTypeId) as WorkOrderType,(select s.statusname from rs_tblStatus s where s.statusid=p.Estimatestatusid) as Status,p.LocationId,p.CompanyId,p.IsEstimateGenerated FROM rs_tblEstimate p where p.CompanyId=@CompanyId " + sql_and + " order by p.startdt, p.enddt desc";
            sqlConn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
            myCommand = new System.Data.SqlClient.SqlCommand(sqlString, sqlConn);

            myParam = new System.Data.SqlClient.SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);
           
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(myCommand);
            sqlConn.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);

            // Caches the first table for the paging and sorting handlers, so they rebind from it
            // instead of running the query again.
            Session["DATATABLE"] = ds.Tables[0];
           
            gvEstimateList.DataSource = ds;
            gvEstimateList.DataBind();            
            sqlConn.Close();
            
        }

        /// <summary>
        /// Example: picking a status with value 3 passes "AND EstimateStatusId=3", while picking
        /// All (0) passes an empty filter and lists every estimate of the company.
        /// </summary>
        protected void ddlEstimateStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity currentUser = this.GetRSUserIdentity();
            int companyId = currentUser.RSCompanyId;
            string strAND = "";

            int iStatus = Convert.ToInt32(ddlEstimateStatus.SelectedValue);
            if (iStatus>0)
                 strAND = "AND EstimateStatusId=" + iStatus;      

            LoadEstimateListByAll(companyId, strAND);
        }


        // Convert SortDirection to "ASC" or "DESC".
        private string ConvertSortDirectionToSql(System.Web.UI.WebControls.SortDirection sortDirection)
        {
            // Starts out empty, so a value other than the two handled cases yields no direction
            // and DataView.Sort falls back to ascending.
            string newSortDirection = String.Empty;

            switch (sortDirection)
            {
                case System.Web.UI.WebControls.SortDirection.Ascending:
                    newSortDirection = "ASC";
                    break;

                case System.Web.UI.WebControls.SortDirection.Descending:
                    newSortDirection = "DESC";
                    break;
            }

            return newSortDirection;
        }

        /// <summary>
        /// Rebinds from the cached table rather than querying again. The DataView sort from
        /// gvEstimateList_Sorting is not carried over, because the cached table itself stays
        /// unsorted.
        /// </summary>
        protected void gvEstimateList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvEstimateList.PageIndex = e.NewPageIndex;
            gvEstimateList.DataSource = Session["DATATABLE"] as DataTable;
            gvEstimateList.DataBind();
        }



        protected void gvEstimateList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Does nothing when no table is cached in the session.
            DataTable dataTable = Session["DATATABLE"] as DataTable;

            if (dataTable != null)
            {
                DataView dataView = new DataView(dataTable);
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                // Example: a SortExpression of StartDT with a descending direction becomes
                // "StartDT DESC" on the DataView.
                dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvEstimateList.DataSource = dataView;
                gvEstimateList.DataBind();
            }




        }


    }

}
