/*
 * Lists the locations linked to one contact and lets the user open a location on a map or unlink
 * it. A caller fills the grid through LoadLocationContactListData, which stores the contact id in
 * a hidden field. The delete handler later reads that field back to learn which contact the row
 * belongs to, so the grid must be loaded before a delete can run. Unlinking removes only the
 * contact–location row for the user's company, then shows a modal message tied to the current URL.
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
    public partial class ContactLocationListControl : RSBaseUserControl 
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void lnkViewLocations_Click(object sender, EventArgs e)
        {
            //..go to view detail
            Response.Redirect("~/RS/SYBEVAN/RSViewLocations.aspx");
        }
        /// <summary>
        /// The link's CommandArgument must hold the location id as an integer string, or
        /// Convert.ToInt32 throws; the map is then shown for that location within the user's
        /// company.
        /// </summary>
        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            //get current user info
            RSUserIdentity RSUser = GetRSUserIdentity();
            int companyid = RSUser.RSCompanyId;

            int locationid = Convert.ToInt32(e.CommandArgument.ToString());

            //call user control to show map
            ucModalViewMapControl.ShowMapDataByLocationID(companyid, locationid);
        }
        protected void gvLocationContactList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            //get current user info
            RSUserIdentity RSUser = GetRSUserIdentity();

            // Both write and delete rights are needed; if either is missing only the permission
            // message is shown.
            if (RSUser.RSCanWrite && RSUser.RSCanDelete)
            {
                int companyid = RSUser.RSCompanyId;
                //remember the active tab contactid
                int contactid = Convert.ToInt32(hfSelectedContactId.Value);
                // DataKeys must hold the location id of each row, while the contact comes from the
                // hidden field set when the grid was bound.
                int locationid = Convert.ToInt32(gvLocationContactList.DataKeys[e.RowIndex].Value);

                //remove this location from this contact
                RemoveLocationFromContact(companyid, locationid, contactid);
                
                // The success message is shown whenever the permission check passes, even if no
                // link row matched.
                ucModalActionMessageControl.ShowModal("Location removed from contact successfully!", Request.RawUrl, true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        private void RemoveLocationFromContact(int companyid, int locationid, int contactid)
        {
            //set remember for current tab in the gridview
            hfSelectedContactId.Value = contactid.ToString();

            // Any id of zero or less skips the delete without raising an error.
            if (companyid > 0 && locationid > 0 && contactid > 0)
            {
                SqlCommand cmd = new SqlCommand();

                //parameters
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                // The ids go in as typed int parameters, not as part of the SQL text.
                SQLHelper.AddParamToSQLCmd(cmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@contactid", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                //sql
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblContactLocation WHERE ContactId=@contactid AND  LocationId=@locationid AND CompanyId=@companyid");

                //execute
                SQLHelper.ExecuteScalarCmd(cmd);

                //get the returncode
                int ReturnCode = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            }
        }
        /// <summary>
        /// Binds to the grid every location linked to the contact within the company, ordered by
        /// city. The contact id is stored first so that later delete events know which contact is
        /// shown.
        /// </summary>
        public void LoadLocationContactListData(int companyid, int contactid)
        {
            //set remember for current tab in the gridview
            hfSelectedContactId.Value = contactid.ToString();

            string sql;
            SqlCommand cmd;
            SqlParameter parm;
            SqlConnection conn;

            //get all location for this contact
            sql = "select l.LocationId,l.LocationName,l.Street,l.City,l.County,l.State,l.Country,l.Zip,l.Active,l.Note,l.CompanyId from rs_tblLocation l inner join rs_tblContactLocation cl on l.locationid=cl.locationid where cl.contactid=@contactid and cl.companyid=@companyid order by l.city";

            // The connection string name comes from the user's company, so each company can point
            // at its own database.
            conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sql, conn);

            //define each parameter
            //compayid
            parm = new SqlParameter();
            // SqlClient matches parameters by name, so the order they are added in doesn't matter
            // for this text command.
            parm.SqlDbType = System.Data.SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            //Add parameters to command
            cmd.Parameters.Add(parm);

            //contactid
            parm = new SqlParameter();
            parm.SqlDbType = System.Data.SqlDbType.Int;
            parm.ParameterName = "@contactid";
            parm.Value = contactid;
            //Add parameters to command
            cmd.Parameters.Add(parm);


            SqlDataAdapter adp = new SqlDataAdapter(cmd);

            // The connection is opened before Fill, and Fill leaves it open as it found it, so it
            // stays open until the Close after binding.
            conn.Open();

            DataSet ds = new DataSet();
            adp.Fill(ds);

            // Bound to the whole DataSet, the grid shows its first table.
            gvLocationContactList.DataSource = ds;
            gvLocationContactList.DataBind();

            conn.Close();
        }
    }
}
