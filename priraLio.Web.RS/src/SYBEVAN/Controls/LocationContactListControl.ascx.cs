/*
 * Shows the contacts linked to one location in a grid, and lets the user unlink a contact, open a
 * contact's details in a modal, or go to the add-contact page for that location. The host calls
 * LoadContactData, which saves the location id in hfSelectedLocationId. Later postback handlers
 * read the location back from that hidden field, so the grid must be loaded on an earlier request
 * before delete or add can find a location. Company ids always come from the user's identity, not
 * from the page. Permission failures are shown through the shared action-message modal.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class LocationContactListControl : RSBaseUserControl
    {
        protected global::System.Web.UI.UpdatePanel upnlLocationWorkOrder;
        /// <summary>
        /// Carries the location id between requests; only LoadContactData sets it, and RowDeleting
        /// converts it directly, so it relies on a grid already loaded for a location.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedLocationId;
        protected global::System.Web.UI.WebControls.Button btnAddContact;
        protected System.Web.UI.WebControls.Label lblContactHistory;
        protected System.Web.UI.WebControls.GridView gvLocationContact;
        
        protected ModalContactDetailControl ucModalContactDetailControl;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// Both fields start at 0 on each request and are set only in the add-contact handler, so
        /// an empty hidden field leaves _locationid at 0 and the positive-id check there fails.
        /// </summary>
        int _companyid = 0;
        int _locationid = 0;
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
        #region WorkOrder ContactList
        #region Grid Events
        /// <summary>
        /// Needs both write and delete rights; the contact id is the data key of the row being
        /// deleted, looked up by e.RowIndex, and the current URL is handed to the success modal.
        /// </summary>
        protected void gvLocationContact_RowDeleting(Object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            if (ui.RSCanWrite && ui.RSCanDelete)
            {
                int companyid = ui.RSCompanyId;
                int locationid = Convert.ToInt32(hfSelectedLocationId.Value);
                int contactid = Convert.ToInt32(gvLocationContact.DataKeys[e.RowIndex].Value);
                RemoveContactFromLocation(companyid, locationid, contactid);
                ucModalActionMessageControl.ShowModal("Contact removed from location successfully!",Request.RawUrl,true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!","",false);
        }

        /// <summary>
        /// Removes only the link row in rs_tblContactLocation, leaving the contact record itself in
        /// place; any id of 0 or less makes the call do nothing, with no message.
        /// </summary>
        private void RemoveContactFromLocation(int companyid, int locationid, int contactid)
        {
            if (companyid > 0 && locationid > 0 && contactid > 0)
            {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@contactid", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                // Filtering on CompanyId as well means a location or contact id from another
                // company matches no rows.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblContactLocation WHERE ContactId=@contactid AND  LocationId=@locationid AND CompanyId=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            }
        }
        /// <summary>
        /// SelectedValue is the data key of the chosen row, and it is shown in the detail modal
        /// under the signed-in user's company.
        /// </summary>
        protected void gvContacts_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            int selectedcontactid = Convert.ToInt32(gvLocationContact.SelectedValue.ToString());
            ucModalContactDetailControl.ShowModal(ui.RSCompanyId, selectedcontactid);
        }
        #endregion

        /// <summary>
        /// Does nothing when either id is 0 or less, which leaves both the grid and the hidden
        /// field as they were; otherwise it binds every contact linked to the location, sorted by
        /// last name and then first name.
        /// </summary>
        public void LoadContactData(int companyid, int locationid)
        {
            if (companyid > 0 && locationid > 0)
            {
                hfSelectedLocationId.Value = locationid.ToString();
                string strQuery = "SELECT c.* FROM [rs_tblContact] c INNER JOIN [rs_tblContactLocation] cl ON c.ContactId=cl.ContactId WHERE cl.CompanyId=@CompanyID AND cl.LocationId=@LocationID ORDER BY c.LastName, c.FirstName";
                SqlCommand sqlCommand;
                SqlParameter sqlParameter;
                SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                sqlCommand = new SqlCommand(strQuery, sqlConnection);
                //-----------------------------
                sqlParameter = new SqlParameter();
                sqlParameter.SqlDbType = System.Data.SqlDbType.Int;
                sqlParameter.ParameterName = "@companyid";
                sqlParameter.Value = companyid;
                sqlCommand.Parameters.Add(sqlParameter);
                //-----------------------------
                sqlParameter = new SqlParameter();
                sqlParameter.SqlDbType = System.Data.SqlDbType.Int;
                sqlParameter.ParameterName = "@locationid";
                sqlParameter.Value = locationid;
                sqlCommand.Parameters.Add(sqlParameter);

                SqlDataAdapter sqlDA = new SqlDataAdapter(sqlCommand);
                // Because the connection is opened here, Fill leaves it open when done, so the
                // explicit Close after binding is what releases it.
                sqlConnection.Open();

                DataSet sqlDS = new DataSet();
                sqlDA.Fill(sqlDS);

                gvLocationContact.DataSource = sqlDS;
                gvLocationContact.DataBind();

                sqlConnection.Close();
            }
        }
        #endregion
        
        /// <summary>
        /// Needs write rights only; when no location has been loaded the positive-id check fails
        /// and the click does nothing, showing no message.
        /// </summary>
        protected void btnAddContactToLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            if (ui.RSCanWrite)
            {
                _companyid = ui.RSCompanyId;
                if (!string.IsNullOrEmpty(hfSelectedLocationId.Value))
                    _locationid = Convert.ToInt32(hfSelectedLocationId.Value);
                if (_companyid > 0 && _locationid > 0)
                {
                    // Sends the location id in the query string with action=add, so the
                    // manage-contact page receives the location to link the new contact to.
                    Response.Redirect("~/RS/SYBEVAN/RSManageContact.aspx?action=add&locationid=" + _locationid);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
	}
}
