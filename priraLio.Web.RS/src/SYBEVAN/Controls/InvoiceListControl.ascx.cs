/*
 * Lists invoices by work order, by location or for the whole company, and handles the grid's view,
 * report and delete commands. Each loader queries the company database, sets the heading label,
 * and stores its result table in Session["DATATABLE"]. The paging and sorting handlers then rebind
 * from that stored table instead of querying again, so a loader must run before either of them.
 * Delete goes through a stored procedure, and only users with both write and delete rights can run
 * it.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls {

    public partial class InvoiceListControl : RSBaseUserControl {

        #region Page

        protected void Page_Load(object sender, EventArgs e) {
        }

        #endregion
        #region From Grid Button

        /// <summary>
        /// Redirects only when both the user's company id and the parsed invoice id are positive. A
        /// non-numeric argument makes Convert.ToInt32 throw.
        /// </summary>
        protected void gvInvoiceList_Select(object sender, CommandEventArgs e) {
            RSUserIdentity rui = GetRSUserIdentity();
            int companyid = rui.RSCompanyId;
            int invoiceid = Convert.ToInt32(e.CommandArgument.ToString());
            if ((companyid > 0) && (invoiceid > 0))
                Response.Redirect("RSInvoiceDetail.aspx?invoiceid=" + invoiceid);

        }

        /// <summary>
        /// Both RSCanWrite and RSCanDelete are required; either one alone gets the permission
        /// message. The success message is given the current raw URL, and the denial message an
        /// empty one. A failed delete shows nothing.
        /// </summary>
        protected void lnkDeleteInvoice_Click(object sender, CommandEventArgs e){
            RSUserIdentity rui = GetRSUserIdentity();
            if( rui.RSCanWrite && rui.RSCanDelete ) {
                int companyid = rui.RSCompanyId;
                int invoiceid = Convert.ToInt32(e.CommandArgument.ToString());
                if (DeleteInvoice(companyid, invoiceid))
                    ucModalActionMessageControl.ShowModal("Invoice deleted successfully!", this.Request.RawUrl, true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);            
        }
        /// <summary>
        /// Returns false without touching the database unless both ids are positive.
        /// </summary>
        private bool DeleteInvoice(int companyid, int invoiceid)
        {
            bool result = false;
            if ((companyid > 0) && (invoiceid > 0))
            {
                SqlCommand cmdWAU = new SqlCommand();
                // This parameter is declared as ReturnValue, so after execution it holds the
                // stored procedure's RETURN code, not a selected value.
                SQLHelper.AddParamToSQLCmd(cmdWAU, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmdWAU, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(cmdWAU, "@invoiceid", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
                SQLHelper.SetCommandType(cmdWAU, CommandType.StoredProcedure, "rs_uspDeleteInvoiceByID");
                SQLHelper.ExecuteScalarCmd(cmdWAU);
                // Convert.ToBoolean treats any nonzero code as true. For example, a return of 1
                // reports success and 0 reports failure.
                result = Convert.ToBoolean(cmdWAU.Parameters["@ReturnValue"].Value);
            }
            return result;
        }

        protected void lnkViewInvoiceReport_Click(object sender, CommandEventArgs e)
        {

            RSUserIdentity rui = GetRSUserIdentity();
            int companyid = rui.RSCompanyId;
            int invoiceid = Convert.ToInt32(e.CommandArgument.ToString());
            if ((companyid > 0) && (invoiceid > 0))
                Response.Redirect("RSInvoiceReport.aspx?invoiceid=" + invoiceid);
        }
        #endregion
        #region Get Internal Data

        /// <summary>
        /// Binds the grid to invoices of one work order within the company. The table is stored in
        /// Session for sorting and paging.
        /// </summary>
        public void LoadInvoiceDataByWorkOrderID(int companyid, int WorkOrderid)
        {
            lblInvoiceHistory.Text = "WorkOrder Invoice";

            // The status name comes from a scalar subquery, so an invoice whose status id has no
            // matching rs_tblStatus row gets a null Status. Both the work order and the company
            // must match.
            string sSQL =
                "SELECT i.InvoiceId,i.WorkOrderTotalMaterialCost_CF,i.WorkOrderTotalLaborCost_CF,i.WorkOrderTotalCost_CF,i.AdditionalFeeAmount,i.AdditionalDiscountAmount,i.BalanceDue_CF,(select s.statusname from rs_tblStatus s where s.StatusId=i.statusid) AS Status,i.WorkOrderId,i.LocationId,i.BillingContactId,i.CompanyId,i.CreateDT,i.DueDT,i.SentDT,i.Comment FROM rs_tblInvoice i WHERE i.workorderid=@WorkOrderId AND i.CompanyId=@CompanyId";

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sSQL, myConnection);

            SqlParameter parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int; parameter.ParameterName = "@companyid"; parameter.Value = companyid;
            myCommand.Parameters.Add(parameter);
            parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int; parameter.ParameterName = "@WorkOrderId"; parameter.Value = WorkOrderid;
            myCommand.Parameters.Add(parameter);

            SqlDataAdapter sda = new SqlDataAdapter(myCommand);
            myConnection.Open();
            DataSet ds = new DataSet();
            sda.Fill(ds);

            // The stored table replaces whatever any earlier load saved, so paging and sorting
            // always act on the most recent list.
            Session["DATATABLE"] = ds.Tables[0];
            gvInvoiceList.DataSource = ds;
            gvInvoiceList.DataBind();
            myConnection.Close();
        }
        /// <summary>
        /// Binds the grid to one location's invoices. As with the work-order list, the table is
        /// kept for sorting and paging.
        /// </summary>
        public void LoadInvoiceDataByLocationID(int companyid,int locationid)
        {
            lblInvoiceHistory.Text = "Location Invoice History";

            // Same column list as the work-order query, filtered by location and company instead.
            string sSQL = "SELECT i.InvoiceId,i.WorkOrderTotalMaterialCost_CF,i.WorkOrderTotalLaborCost_CF,i.WorkOrderTotalCost_CF,i.AdditionalFeeAmount,i.AdditionalDiscountAmount,i.BalanceDue_CF,(select s.statusname from rs_tblStatus s where s.StatusId=i.statusid) AS Status,i.WorkOrderId,i.LocationId,i.BillingContactId,i.CompanyId,i.CreateDT,i.DueDT,i.SentDT,i.Comment FROM rs_tblInvoice i WHERE i.LocationId=@LocationId AND i.CompanyId=@CompanyId";

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sSQL, myConnection);

            SqlParameter parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int; parameter.ParameterName = "@companyid"; parameter.Value = companyid;
            myCommand.Parameters.Add(parameter);
            parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int; parameter.ParameterName = "@locationid"; parameter.Value = locationid;
            myCommand.Parameters.Add(parameter);

            SqlDataAdapter sda = new SqlDataAdapter(myCommand);
            myConnection.Open();
            DataSet ds = new DataSet();
            sda.Fill(ds);

            Session["DATATABLE"] = ds.Tables[0];
            gvInvoiceList.DataSource = ds;
            gvInvoiceList.DataBind();
            myConnection.Close();
        }
        /// <summary>
        /// The full company list saves its table in Session["DATATABLE"], as the other loads do,
        /// which gvInvoiceList_Sorting reads.
        /// </summary>
        public void LoadInvoiceDataByAll(int companyid)
        {
            lblInvoiceHistory.Text = "Invoices";

            // "order by 1" orders by the first selected column, InvoiceId, so the unsorted list
            // comes back in ascending invoice id.
            string sSQL = "SELECT i.InvoiceId,i.WorkOrderTotalMaterialCost_CF,i.WorkOrderTotalLaborCost_CF,i.WorkOrderTotalCost_CF,i.AdditionalFeeAmount,i.AdditionalDiscountAmount,i.BalanceDue_CF,(select s.statusname from rs_tblStatus s where s.StatusId=i.statusid) AS Status,i.WorkOrderId,i.LocationId,i.BillingContactId,i.CompanyId,i.CreateDT,i.DueDT,i.SentDT,i.Comment FROM rs_tblInvoice i WHERE i.CompanyId=@CompanyId order by 1";

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sSQL, myConnection);

            SqlParameter parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int; parameter.ParameterName = "@companyid"; parameter.Value = companyid;
            myCommand.Parameters.Add(parameter);

            SqlDataAdapter sda = new SqlDataAdapter(myCommand);
            myConnection.Open();
            DataSet ds = new DataSet();
            sda.Fill(ds);
            Session["DATATABLE"] = ds.Tables[0];
            gvInvoiceList.DataSource = ds;
            gvInvoiceList.DataBind();
            myConnection.Close();
        }
        #endregion
        #region Utility

        /// <summary>
        /// Maps the grid's sort direction to the keyword a DataView sort string expects. For
        /// example, Descending gives "DESC". Any other value leaves an empty string, and DataView
        /// then sorts ascending by default.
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
        #endregion
        /// <summary>
        /// Rebinds the stored table in its query order. Sorting binds a view over that table
        /// without reordering the table itself, so a page change after a sort shows the rows in
        /// query order.
        /// </summary>
        protected void gvInvoiceList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvInvoiceList.PageIndex = e.NewPageIndex;
            gvInvoiceList.DataSource = Session["DATATABLE"] as DataTable;
            gvInvoiceList.DataBind();
        }
        protected void gvInvoiceList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // A missing session table, for example after session expiry, leaves the grid
            // unchanged.
            DataTable dt = Session["DATATABLE"] as DataTable;

            if (dt != null)
            {
                //Sort the data.
                DataView dv = new DataView(dt);
                // The direction comes from RSCommonFunctions.NextSortDirection, which receives
                // this control's ViewState together with the clicked column. For example, a Status
                // column with Descending gives the sort string "Status DESC".
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvInvoiceList.DataSource = dv;
                gvInvoiceList.DataBind();
            }
        }
    }
}
