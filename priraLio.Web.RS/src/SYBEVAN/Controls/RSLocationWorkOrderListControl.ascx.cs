/*
 * Lists a location's work orders in a grid and lets the user open, delete or add one. The host
 * page calls LoadLocationWorkOrderListByID, which binds the grid and saves the location id in a
 * hidden field. btnAddWorkOrder_Click later reads that field to build its redirect. Select and
 * delete take the work order id from the grid row's command argument. Each action is gated by the
 * signed-in user's company id, and add and delete also by write and delete rights.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web.UI.WebControls;
using System.Collections.Specialized;

using System.Data.SqlClient;

using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{

    public partial class LocationWorkOrderListControl : RSBaseUserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }


        protected void gvWorkOrder_Select(object sender, CommandEventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            int companyid = lRSUserIdentity.RSCompanyId;
            // The command argument must be numeric or Convert.ToInt32 throws; a non-positive id or
            // company leaves the user on the page.
            int workorderid = Convert.ToInt32(e.CommandArgument.ToString());
            if (companyid > 0 && workorderid > 0)
                Response.Redirect("~/RS/SYBEVAN/RSWorkOrderDetail.aspx?workorderid=" + workorderid);
        }


        public void LoadLocationWorkOrderListByID(int companyid, int locationid)
        {
            // Kept for btnAddWorkOrder_Click, which runs on a later postback.
            hfLocationId.Value = locationid.ToString();

            // Type and status names are looked up per row by subqueries; rows sort by start date
            // ascending, then end date descending.
            string sql = "SELECT p.WorkOrderId,p.EstimateId,p.WorkOrderName,p.Description,p.Response,p.Active,p.StartDT,p.EndDT,(select t.typename from rs_tblType t where t.typeid=p.WorkOrderTypeId) as WorkOrderType,p.AssignTo,(select s.statusname from rs_tblStatus s where s.statusid=p.WorkOrderstatusid) as Status,p.ProjectId,p.LocationId,p.CompanyId, p.IsInvoiced FROM rs_tblWorkOrder p where p.CompanyId=@CompanyId and p.LocationId=@LocationId order by p.startdt, p.enddt desc";
            // The configuration entry is chosen by name through GetRSCompanyConnectionString.
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            SqlParameter param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            myCommand.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@locationid";
            param.Value = locationid;
            myCommand.Parameters.Add(param);

            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            myConnection.Open();

            DataSet ds = new DataSet();
            myDataAdapter.Fill(ds);
            gvLocationWorkOrderList.DataSource = ds;
            gvLocationWorkOrderList.DataBind();
            myConnection.Close();
        }

        protected void gvWorkOrder_Delete(object sender, CommandEventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            // Deleting needs both write and delete rights; on success the modal returns the user
            // to this page with tabindex=3 from GetRedirectURL.
            if (lRSUserIdentity.RSCanWrite && lRSUserIdentity.RSCanDelete)
            {
                int companyid = lRSUserIdentity.RSCompanyId;

                int WorkOrderid = Convert.ToInt32(e.CommandArgument.ToString());
                // A false result comes only when an id is not positive, and then no message is
                // shown.
                if (RemoveWorkOrder(companyid, WorkOrderid))
                {
                    ucModalActionMessageControl.ShowModal("WorkOrder deleted succesfully!", GetRedirectURL(3), true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        private bool RemoveWorkOrder(int companyid, int WorkOrderid)
        {
            bool result = false;
            if (companyid > 0 && WorkOrderid > 0)
            {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                // Task rows are deleted before their work order in one batch, and both deletes are
                // limited to the user's company, so an id from another company deletes nothing.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrderTask WHERE workorderid=@WorkOrderid AND companyid=@companyid; DELETE FROM rs_tblWorkOrder WHERE workorderid=@WorkOrderid AND  CompanyId=@companyid");

                SQLHelper.ExecuteScalarCmd(cmd);
                int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                // True means the batch ran without throwing, not that any row was deleted.
                result = true;
            }

            return result;
        }


        protected void btnAddWorkOrder_Click(object sender, EventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            if (lRSUserIdentity.RSCanWrite)
            {
                int companyid = lRSUserIdentity.RSCompanyId;

                int locationid = 0;
                // An empty hidden field means the list was never loaded, so the id stays 0 and no
                // redirect happens.
                if (!string.IsNullOrEmpty(hfLocationId.Value))
                    locationid = Convert.ToInt32(hfLocationId.Value);

                if (companyid > 0 && locationid > 0)
                {
                    Response.Redirect("~/RS/SYBEVAN/RSManageWorkOrder.aspx?action=add&locationid=" + locationid);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }


        /// <summary>
        /// Rebuilds the current URL with tabindex set to activetab, adding it if absent: for
        /// /Page.aspx?locationid=7&amp;tabindex=1 and activetab 3, the result is
        /// /Page.aspx?locationid=7&amp;tabindex=3.
        /// </summary>
        private string GetRedirectURL(int activetab)
        {

            NameValueCollection nvc = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            nvc.Set("tabindex", activetab.ToString());

            string url = Request.Url.AbsolutePath;
            string q = "?" + nvc.ToString();

            return url + q;
        }


    }
}
