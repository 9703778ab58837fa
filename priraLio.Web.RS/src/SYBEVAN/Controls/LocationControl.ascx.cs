/*
 * Displays and edits one location record from rs_tblLocation. Writable users can switch to add or
 * edit mode, save through rs_uspSaveLocation, or delete with a DELETE scoped by company. The mode
 * is shown by which buttons are visible and whether the inputs are enabled; SetAddNewAction, the
 * edit handler, the save handler and LoadLocationDataByID each set these. txtLocationId holds the
 * shared state: the loader and the save write it, and the history, map, Next and save handlers
 * read it. The handlers take the company id from the user identity, and the query string's
 * action=add selects the add flow both on first load and after a save.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using System.Net.Mail;
using System.Web.Mail;
using System.Xml.Serialization;
using System.Data;
using Microsoft.ReportingServices;
using Microsoft.Reporting;
using Microsoft.Reporting.WebForms;
using priraLio.Web;
using priraLio.Web.Framework;
using priraLio.Web.UI;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationControl : RSBaseUserControl
    {
        #region Private Fields
        /// <summary>
        /// _companyid and _locationid are written only by btnDeleteLocation_Click. The other
        /// handlers declare locals with the same names, so these fields start at 0 on each request
        /// and carry nothing between postbacks.
        /// </summary>
        int _companyid = 0;
        int _locationid = 0;
        #endregion

        #region Protected Methods
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs only on the first request, so a postback never resets the buttons a
            // handler has set. With ?action=add the control opens empty and editable.
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["action"] == "add")
                {
                    SetAddNewAction();
                }
            }
        }

        //Clear Out the Fields
        private void ClearLocationDetail()
        {
            // Emptying txtLocationId makes the next save send @LocationId 0, which is the add
            // case.
            txtLocationId.Text = "";
            txtLocationName.Text = "";
            txtStreet.Text = "";
            txtCity.Text = "";
            txtCounty.Text = "";
            txtState.Text = "";
            txtZip.Text = "";
            txtLocationNote.Text = "";
        }

        /// <summary>
        /// Event Handler
        /// onClick="btnAddLocation_Click": Handles button for add location to trigger add a new location for this customer.
        /// </summary>
        protected void btnAddLocation_Click(object sender, EventArgs e)
        {
            // Only users whose identity allows writing may enter add mode; others get the
            // permission modal and the view stays as it was.
            RSUserIdentity ru = GetRSUserIdentity();
            if (ru.RSCanWrite)
            {
                SetAddNewAction();
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        //Used to clear View for New Location
        private void SetAddNewAction()
        {
            // Add mode leaves Save as the only action button. History and map are hidden because
            // there is no location id yet, and the fields are cleared and then enabled.
            btnAddLocation.Visible = false;
            btnViewLocationHistory.Visible = false;
            btnEditLocation.Visible = false;
            btnSaveLocation.Visible = true;
            btnDeleteLocation.Visible = false;
            ClearLocationDetail();
            SetControlEnabledState(true);
            lnkMapIt.Visible = false;
        }


        /// <summary>
        /// Event Handler
        /// onClick="btnViewLocationHistory_Click": The view location history button to redirect to the location history screen.
        /// </summary>
        protected void btnViewLocationHistory_Click(object sender, EventArgs e)
        {
            // An empty id becomes 0, so the history page is requested with locationid=0.
            // Non-numeric text throws FormatException.
            int _locationid = (txtLocationId.Text == "") ? 0 : Convert.ToInt32(txtLocationId.Text);
            //Redirect to History
            Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid=" + _locationid);
        }

        /// <summary>
        /// Event Handler
        /// onClick="lnkMapIt_Click": Map it link to bring up the hidden map modal to show the location on google maps.
        /// </summary>
        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity ru = GetRSUserIdentity();
            // The company comes from the signed-in identity, not from the page. The map is shown
            // only when both ids are positive; otherwise the click does nothing visible.
            int _companyid = ru.RSCompanyId;
            int _locationid = 0;
            if (txtLocationId.Text.Length > 0)
                _locationid = Convert.ToInt32(txtLocationId.Text);
            if ((_companyid > 0) && (_locationid > 0))
                ucModalViewMapControl.ShowMapDataByLocationID(_companyid, _locationid);
        }


        /// <summary>
        /// Event Handler
        /// onClick="btnReturn_Click": Handles the return button to how the user the last page they can from.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string rURL = string.Empty;
            // A stored PreviousURL takes precedence over the browser referrer. When the target is
            // the add-new page, the user goes to the locations list instead, so Return never
            // reopens an empty add form.
            if (Session["PreviousURL"] != null) rURL = Session["PreviousURL"].ToString();
            else
                rURL = Request.UrlReferrer.ToString();
            if (rURL.Contains("RSAddNew.aspx"))
                Response.Redirect("RSViewLocations.aspx");
            else
                Response.Redirect(rURL);
        }



        public void SetControlEnabledState(bool bstate = false)
        {
            // Applies the enabled state to this whole user control; the default false makes it
            // read-only.
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }


        /// <summary>
        /// Event Handler
        /// onClick="btnEditLocation_Click": The edit location button to change the detail of the Location.
        /// </summary>
        protected void btnEditLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity ru = GetRSUserIdentity();
            if (ru.RSCanWrite)
            {
                // Edit mode shows Save and Delete, hides Edit and enables the inputs, while the
                // fields keep the values loaded earlier.
                btnEditLocation.Visible = false;
                btnSaveLocation.Visible = true;
                btnDeleteLocation.Visible = true;
                SetControlEnabledState(true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }


        /// <summary>
        /// Event Handler
        /// onClick="btnSaveLocation_Click": The save location button for Location detail.
        /// </summary>
        protected void btnSaveLocation_Click(object sender, EventArgs e)
        {
            //Declarations
            RSUserIdentity ru = GetRSUserIdentity();
            // The write check comes first, so no input is read and no command is built for a user
            // without rights.
            if (!ru.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int _companyid = ru.RSCompanyId;
            // An empty id, as left by add mode, sends @LocationId 0. A loaded id such as 15 sends
            // 15 and so targets that row.
            int _locationid = (txtLocationId.Text == "") ? 0 : Convert.ToInt32(txtLocationId.Text);
            string _locationname = txtLocationName.Text.Trim();
            string _street = txtStreet.Text.Trim();
            string _city = txtCity.Text.Trim();
            string _county = txtCounty.Text.Trim();
            string _state = txtState.Text.Trim();
            string _zip = txtZip.Text.Trim();
            string _note = txtLocationNote.Text.Trim();

            SqlCommand sqlcmd = new SqlCommand();
            // After execution, the ReturnValue parameter holds the stored procedure's RETURN
            // value. A size of -1 on @Note is the ADO.NET convention for nvarchar(max), and
            // @Active is sent as null.
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@LocationName", SqlDbType.NVarChar, 25, ParameterDirection.Input, _locationname);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@Street", SqlDbType.NVarChar, 25, ParameterDirection.Input, _street);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@City", SqlDbType.NVarChar, 25, ParameterDirection.Input, _city);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@County", SqlDbType.NVarChar, 15, ParameterDirection.Input, _county);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@State", SqlDbType.NVarChar, 15, ParameterDirection.Input, _state);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@Zip", SqlDbType.NVarChar, 15, ParameterDirection.Input, _zip);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, _note);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@Active", SqlDbType.Bit, 0, ParameterDirection.Input, null);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, _companyid);
            SQLHelper.AddParamToSQLCmd(sqlcmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, ru.RSCurrentUser);

            SQLHelper.SetCommandType(sqlcmd, CommandType.StoredProcedure, "rs_uspSaveLocation");

            SQLHelper.ExecuteScalarCmd(sqlcmd);
            // The returned value replaces txtLocationId, so after an add the new id is what Next,
            // history, map and any later save use.
            int rVal = Convert.ToInt32(sqlcmd.Parameters["@ReturnValue"].Value);
            //Set Active LocationID
            txtLocationId.Text = rVal.ToString();
            //Display Message
            ucModalActionMessageControl.ShowModal("Location Successfully Saved!", "", true);
            // In the add flow, Next leads on to the history page and Edit, Save, Delete and Return
            // are hidden. Otherwise the control returns to view mode with Edit and Return. Both
            // paths then disable the inputs.
            if (Request.QueryString["action"] == "add")
            {
                btnNext.Visible = true;
                btnEditLocation.Visible = false;
                btnSaveLocation.Visible = false;
                btnDeleteLocation.Visible = false;
                btnReturn.Visible = false;
            }
            else
            {
                btnNext.Visible = false;
                btnEditLocation.Visible = true;
                btnSaveLocation.Visible = false;
                btnDeleteLocation.Visible = false;
                btnReturn.Visible = true;
            }
            SetControlEnabledState(false);
        }

        protected void btnNext_Click(object sender, EventArgs e)
        {
            // Uses the id text as it stands; after a save in add mode this is the id taken from
            // the return value.
            Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid=" + txtLocationId.Text);
        }

        /// <summary>
        /// Event Handler
        /// onClick="btnDeleteLocation_Click": This method is to handle the delete location button to remove the location
        /// </summary>
        protected void btnDeleteLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity ru = GetRSUserIdentity();
            // Deleting needs both write and delete rights, while the other actions check only
            // write.
            if (ru.RSCanWrite && ru.RSCanDelete)
            {
                _companyid = ru.RSCompanyId;
                // The id comes from the query string, not from txtLocationId. With no locationid
                // in the URL the field stays 0, and the handler ends without deleting anything or
                // showing a message.
                if (!String.IsNullOrEmpty(Request.QueryString["locationid"]))
                    _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                if ((_companyid > 0) && (_locationid > 0))
                {
                    //Declarations

                    SqlCommand sqlcmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(sqlcmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(sqlcmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
                    SQLHelper.AddParamToSQLCmd(sqlcmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, _companyid);
                    // The WHERE clause also matches CompanyId, so an id that belongs to another
                    // company deletes nothing.
                    SQLHelper.SetCommandType(sqlcmd, CommandType.Text, "DELETE FROM rs_tblLocation WHERE LocationId=@locationid AND CompanyId=@companyid");

                    SQLHelper.ExecuteScalarCmd(sqlcmd);
                    int rVal = Convert.ToInt32(sqlcmd.Parameters["@ReturnValue"].Value);
                    // The success modal appears whether or not a row matched, and it gets the
                    // locations list page as its second argument.
                    ucModalActionMessageControl.ShowModal("Location deleted successfully!", "~/RS/SYBEVAN/RSViewLocations.aspx", true);
                }
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }



        //Load Location Data by ID
        public bool LoadLocationDataByID(int companyid, int locationid)
        {
            bool results = false;
            // Non-positive ids skip the query, leave the fields untouched and return false.
            if ((companyid > 0) && (locationid > 0))
            {
                // The id is written before the query runs, so it stays in txtLocationId even when
                // no row is found.
                this.txtLocationId.Text = locationid.ToString();
                string sql = "select LocationId,LocationName,Street,City,County,State,Country,Zip,Active,Note,CompanyId from rs_tblLocation where locationid=@locationid and companyid=@companyid";
                SqlCommand dbCommand;
                SqlParameter dbParam;
                // GetRSCompanyConnectionString gives the connection string name, which is looked
                // up in the application configuration.
                SqlConnection dbConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                dbCommand = new SqlCommand(sql, dbConnection);
                dbParam = new SqlParameter();
                dbParam.SqlDbType = SqlDbType.Int;
                dbParam.ParameterName = "@locationid";
                dbParam.Value = locationid;
                dbCommand.Parameters.Add(dbParam);
                dbParam = new SqlParameter();
                dbParam.SqlDbType = SqlDbType.Int;
                dbParam.ParameterName = "@companyid";
                dbParam.Value = companyid;
                dbCommand.Parameters.Add(dbParam);
                dbConnection.Open();
                // CloseConnection ties the connection's lifetime to the reader; the explicit Close
                // below still closes it in this method.
                System.Data.SqlClient.SqlDataReader reader1 = dbCommand.ExecuteReader(CommandBehavior.CloseConnection);

                // Only the first row is read. An id pair that matches nothing leaves the other
                // fields as they were and the result false.
                if (reader1.HasRows)
                {
                    reader1.Read();

                    txtLocationId.Text = reader1["LocationId"].ToString();
                    txtLocationName.Text = reader1["LocationName"].ToString();
                    txtStreet.Text = reader1["Street"].ToString();
                    txtCity.Text = reader1["City"].ToString();
                    txtState.Text = reader1["State"].ToString();
                    txtCounty.Text = reader1["County"].ToString();
                    txtZip.Text = reader1["Zip"].ToString();
                    txtLocationNote.Text = reader1["Note"].ToString();

                    // A found record is shown read-only until the user chooses Edit.
                    SetControlEnabledState(false);
                    results = true;
                }
                dbConnection.Close();
            }
            return results;
        }


        #endregion

    }
}
