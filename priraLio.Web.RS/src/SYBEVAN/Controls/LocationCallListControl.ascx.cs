/*
 * Shows the locations attached to one call and lets the user edit, map, view the history of, or
 * detach each one. LoadLocationCallListData records the call id in hfSelectedCallId and binds
 * gvLocationCallList. The row delete handler later reads that call id back and takes the location
 * id from the row's data key. Detaching deletes only the call-location link row and then reloads
 * the page.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib;
using System.Configuration;
using System.Data;
using priraLio.Web.RS.SYBEVAN.Controls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationCallListControl : RSBaseUserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {
       
        }


        /// <summary>
        /// The command argument is the location id; it goes to the modal as the location to edit,
        /// scoped to the user's own company.
        /// </summary>
        protected void gvLocation_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity user = GetRSUserIdentity();
            int locationId = Convert.ToInt32(e.CommandArgument.ToString());
            ucModalManageLocationControl.ShowModal(user.RSCompanyId, locationId);
        }

        /// <summary>
        /// Shows the map for the location in the command argument, scoped to the user's company.
        /// </summary>
        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity user = GetRSUserIdentity();
            int p_company = user.RSCompanyId;
            int locationId = Convert.ToInt32(e.CommandArgument.ToString());
            ucModalViewMapControl.ShowMapDataByLocationID(p_company, locationId);
        }

        /// <summary>
        /// Navigates to the history page with the location id in the query string. The relative URL
        /// resolves against the current page's folder, and no rights or company check happens here.
        /// </summary>
        protected void lnkLocationHistory_Click(object sender, CommandEventArgs e)
        {
            int locationId = Convert.ToInt32(e.CommandArgument.ToString());
            Response.Redirect("RSLocationHistoryCalls.aspx?locationid=" + locationId);
        }

        /// <summary>
        /// Needs write and delete rights. The call id comes from the hidden field set when the list
        /// was loaded; if that field is empty or holds non-numeric text, Convert.ToInt32 throws.
        /// </summary>
        protected void gvLocationCallList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity user = GetRSUserIdentity();
            if (user.RSCanWrite && user.RSCanDelete)
            {
                int p_companyId = user.RSCompanyId;
                int callId = Convert.ToInt32(hfSelectedCallId.Value);
                int locationId = Convert.ToInt32(gvLocationCallList.DataKeys[e.RowIndex].Value);
                RemoveLocationFromCall(p_companyId, locationId, callId);
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }

        /// <summary>
        /// Removes only the link between the call and the location in rs_tblCallLocation, leaving
        /// the location row itself, and only when all three ids are positive.
        /// </summary>
        private void RemoveLocationFromCall(int companyid, int locationid, int callid)
        {
            hfSelectedCallId.Value = callid.ToString();
            if (companyid > 0 && locationid > 0 && callid > 0)
            {
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();

                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@locationid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@callid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, callid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, companyid);
                SQLHelper.SetCommandType(cmd, System.Data.CommandType.Text, "DELETE FROM rs_tblCallLocation WHERE CallId=@callid AND  LocationId=@locationid AND CompanyId=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);
                int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // Redirecting to the same URL reloads the page so the grid is rebuilt without the
                // removed row. Response.Redirect also ends the current response.
                Response.Redirect(Request.RawUrl);
            }
        }


        /// <summary>
        /// Unlike the appointment list, this method has no guard on the ids. The inner join returns
        /// only locations linked to the call, filtered by the company id on the link row and sorted
        /// by city.
        /// </summary>
        public void LoadLocationCallListData(int companyid, int callid)
        {
            hfSelectedCallId.Value = callid.ToString();
            SqlCommand cmd;
            SqlParameter paraid;
            SqlConnection conn;
            string strFields = @"select l.LocationId,l.LocationName,l.Street,l.City,l.County,l.State,l.Country,l.Zip,l.Active,l.Note,l.CompanyId 
                                 from rs_tblLocation l 
                                 inner join rs_tblCallLocation cl on l.locationid=cl.locationid where cl.callid=@callid and cl.companyid=@companyid order by l.city";
           
            conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strFields, conn);

            paraid = new SqlParameter();
            paraid.SqlDbType = System.Data.SqlDbType.Int;
            paraid.ParameterName = "@companyid";
            paraid.Value = companyid;
            cmd.Parameters.Add(paraid);

            paraid = new SqlParameter();
            paraid.SqlDbType = System.Data.SqlDbType.Int;
            paraid.ParameterName = "@callid";
            paraid.Value = callid;
            cmd.Parameters.Add(paraid);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Opened before Fill, so the explicit Close is what releases the connection.
            conn.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);
            gvLocationCallList.DataSource = ds;
            gvLocationCallList.DataBind();
            conn.Close();
        }                       
    }
}
