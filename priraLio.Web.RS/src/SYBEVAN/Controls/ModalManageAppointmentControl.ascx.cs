/*
 * Runs a modal dialog for viewing, adding, editing and deleting appointments at one location.
 * ShowModal is the entry point: it calls LoadAppointmentByID to fill the lookups and fields, picks
 * view or add mode from whether a row was found, and shows the popup. The edit, save and delete
 * handlers first check the user's rights, then switch button visibility and the enabled state of
 * every control in the update panel. Between requests the location id lives in hfLocationId and
 * the appointment id in txtAppointmentId, so save and delete read both from there. Closing with OK
 * reloads the page with tabindex=2.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Specialized;
using System.Web.UI.WebControls.Expressions;
using System.Web.Configuration;
using System.Web.SessionState;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;



namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalManageAppointmentControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switches a loaded appointment from read-only to editable; without write rights nothing
        /// changes and the fields stay disabled.
        /// </summary>
        protected void btnEditAppointment_Click(object sender, EventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            if (viewUser.RSCanWrite)
            {
                //Change buttons control accordingly
                btnSaveAppointment.Visible = true;
                btnDeleteAppointment.Visible = true;
                btnEditAppointment.Visible = false;

                //Enable modal panel field controls
                RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageAppointment.ContentTemplateContainer, true);

            }
        }
        /// <summary>
        /// Saves the form through the rs_uspSaveAppointment stored procedure, sending the
        /// appointment id read back from txtAppointmentId, which is blank in add mode and so goes
        /// as 0.
        /// </summary>
        protected void btnSaveAppointment_Click(object sender, EventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            if (viewUser.RSCanWrite)
            {
                int CompanyId = viewUser.RSCompanyId;
                // An empty hidden field or text box becomes 0; any other non-numeric text makes
                // Convert.ToInt32 throw.
                int LocationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int AppointmentId = txtAppointmentId.Text == "" ? 0 : Convert.ToInt32(txtAppointmentId.Text);

                string Subject = txtSubject.Text.Trim();
                // Date and time are joined with a space, so two empty boxes give " " and the
                // trimmed length check below leaves the parameter out; a time with no date still
                // gives non-empty text and goes to Convert.ToDateTime.
                string StartDT = txtStartDate.Text + " " + txtStartTime.Text.Trim();
                string EndDT = txtEndDate.Text + " " + txtEndTime.Text.Trim();
                // The location text is looked up from the id in hfLocationId, not typed into the
                // form.
                string Location = RSSBMCommonFunctions.GetLocationFullAddressByID(CompanyId, LocationId);
                string Description = txtDescription.Text.Trim();
                string Response = txtResponse.Text.Trim();
                string AssignTo = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
                int AppointmentType = Convert.ToInt32(ddlAppointmentType.SelectedValue);



                SqlCommand cmd = new SqlCommand();
                // The return-value parameter has to be in the command before it runs so the
                // procedure's return code can be read afterwards from cmd.Parameters.
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@Subject", SqlDbType.NVarChar, 250, ParameterDirection.Input, Subject);
                SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, Description);
                SQLHelper.AddParamToSQLCmd(cmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, Response);
                if (StartDT.Trim().Length > 0)
                    SQLHelper.AddParamToSQLCmd(cmd, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(StartDT));
                if (EndDT.Trim().Length > 0)
                    SQLHelper.AddParamToSQLCmd(cmd, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(EndDT));
                SQLHelper.AddParamToSQLCmd(cmd, "@Location", SqlDbType.NVarChar, 250, ParameterDirection.Input, Location);
                SQLHelper.AddParamToSQLCmd(cmd, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, AssignTo);
                SQLHelper.AddParamToSQLCmd(cmd, "@AppointmentTypeID", SqlDbType.Int, 0, ParameterDirection.Input, AppointmentType);

                SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, LocationId);
                SQLHelper.AddParamToSQLCmd(cmd, "@AppointmentId", SqlDbType.Int, 0, ParameterDirection.Input, AppointmentId);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, viewUser.RSCurrentUser);



                // Stored procedure parameters are bound by name, so the order of the
                // AddParamToSQLCmd calls above does not matter.
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveAppointment");
                SQLHelper.ExecuteScalarCmd(cmd);

                int ReturnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                lblMessage.Text = "Appointment Successfully Saved!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                // After a save the current URL is kept in hfRedirectURL; ShowModal clears it each
                // time the dialog opens.
                hfRedirectURL.Value = Request.RawUrl;

            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }

            // Whether the save ran or was refused, all three action buttons are hidden and every
            // field is disabled, leaving the dialog read-only.
            btnEditAppointment.Visible = false;
            btnSaveAppointment.Visible = false;
            btnDeleteAppointment.Visible = false;

            //Disable modal panel fields controls            
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageAppointment.ContentTemplateContainer, false);
        }

        /// <summary>
        /// Deletes the appointment named in txtAppointmentId at the location in hfLocationId,
        /// limited to the user's company.
        /// </summary>
        protected void btnDeleteAppointment_Click(object sender, EventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            // Delete needs both write and delete rights; a user with only one gets the permission
            // message.
            if (viewUser.RSCanWrite && viewUser.RSCanDelete)
            {
                int CompanyId = viewUser.RSCompanyId;
                int LocationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int AppointmentId = txtAppointmentId.Text == "" ? 0 : Convert.ToInt32(txtAppointmentId.Text);
                // When any of the three ids is 0, for example a new appointment with a blank id
                // box, nothing is deleted and lblMessage keeps its earlier text, yet the buttons
                // below are still hidden.
                if (CompanyId > 0 && AppointmentId > 0 && LocationId > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, LocationId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@appointmentid", SqlDbType.Int, 0, ParameterDirection.Input, AppointmentId);
                    // All three ids are in the WHERE clause, so an appointment id that belongs to
                    // another location or company removes no row.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblAppointment " +
                                                                      "WHERE AppointmentId=@appointmentId " +
                                                                      "AND LocationId=@locationid " +
                                                                      "AND  CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int ReturnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    lblMessage.Text = "Appointment Deleted Successfully!";
                    lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }

            btnEditAppointment.Visible = false;
            btnSaveAppointment.Visible = false;
            btnDeleteAppointment.Visible = false;

            //Disable modal panel fields controls            
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageAppointment.ContentTemplateContainer, false);

        }
        /// <summary>
        /// Blanks the entry fields, resets the type list to its first item and unchecks all
        /// assignees; hfLocationId, the buttons and the enabled state are left as they were.
        /// </summary>
        protected void btnClearAppointment_Click(object sender, EventArgs e)
        {

            txtAppointmentId.Text = "";
            txtSubject.Text = "";
            txtStartDate.Text = "";
            txtStartTime.Text = "";
            txtEndDate.Text = "";
            txtEndTime.Text = "";
            txtDescription.Text = "";
            txtResponse.Text = "";
            ddlAppointmentType.SelectedIndex = 0;
            RSCommonFunctions.ClearMultiSelectList(chkAssignTo);

        }

        /// <summary>
        /// Opens the dialog for one appointment, or for a new one when appointmentid is 0 or no row
        /// matches; the lookups are filled only when company and location ids are positive.
        /// </summary>
        public void ShowModal(int companyid, int locationid, int appointmentid)
        {
            hfRedirectURL.Value = "";
            
            lblMessage.Text = "Appointment";

            // LoadAppointmentByID returns true only when a row was read, so a found appointment
            // opens read-only with just the Edit button.
            if (LoadAppointmentByID(companyid, locationid, appointmentid))//Edit mode if data
            {
                btnEditAppointment.Visible = true;
                btnSaveAppointment.Visible = false;
                btnDeleteAppointment.Visible = false;
                //Disable modal panel field controls
                RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageAppointment.ContentTemplateContainer, false);

            }
            else//Add New mode
            {
                btnEditAppointment.Visible = false;
                btnSaveAppointment.Visible = true;
                btnDeleteAppointment.Visible = false;
                lblMessage.Text = "Add New Visit";
                // LoadAppointmentByID writes the requested id into this box before querying, so it
                // is cleared here to keep a missing appointment from being saved under that id.
                txtAppointmentId.Text = "";
                //Enable modal panel field controls
                RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageAppointment.ContentTemplateContainer, true);

            }
            mpeModalManageAppointment.Show();
        }
        /// <summary>
        /// Closes the dialog and sends the browser back to the same path; Response.Redirect ends
        /// the current response.
        /// </summary>
        protected void btnModalOK_Click(object sender, EventArgs e)
        {

            mpeModalManageAppointment.Hide();
            //handle tabs            

            NameValueCollection newQueryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());

            // Set replaces an existing value or adds the key, so ?locationid=7&tabindex=0 becomes
            // ?locationid=7&tabindex=2, and a query with no tabindex gains one.
            newQueryParams.Set("tabindex", "2");

            string url = Request.Url.AbsolutePath;
            string newqs = '?' + newQueryParams.ToString();

            Response.Redirect(url + newqs);
        }

        /// <summary>
        /// Fills the lookups and, when appointmentid is positive, loads that appointment into the
        /// form; returns true only when a row was found.
        /// </summary>
        public bool LoadAppointmentByID(int companyid, int locationid, int appointmentid)
        {
            bool rslt = false;

            // With a company or location id of 0 nothing is loaded, hfLocationId keeps its earlier
            // value and the method returns false.
            if (companyid > 0 && locationid > 0)
            {
                hfLocationId.Value = locationid.ToString();
                // The assignee checkboxes and type list are filled before the row is read, because
                // SetMultiSelectList and SelectedValue below can only pick items already in the
                // lists.
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                RSDataLookupLoader.LoadTypeDDL(companyid, "SCHEDULE_CAT", ddlAppointmentType, "< Please select >", "0");
                
                if (appointmentid > 0)
                {
                    txtAppointmentId.Text = appointmentid.ToString();

                    // The row is matched by appointment and company only; the location id passed
                    // in goes to hfLocationId but does not filter the query.
                    string sql = "select AppointmentID,LocationID,Subject,[Start],[End],Location,Description,Response,AssignTo,AppointmentTypeID,Status " +
                                    "from rs_tblAppointment where appointmentid=@appointmentid and companyid=@companyid";

                    SqlCommand cmd;

                    SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                    cmd = new SqlCommand(sql, connection);

                    SqlParameter sparam = new SqlParameter();
                    sparam.SqlDbType = SqlDbType.Int;
                    sparam.ParameterName = "@appointmentid";
                    sparam.Value = appointmentid;
                    cmd.Parameters.Add(sparam);

                    sparam = new SqlParameter();
                    sparam.SqlDbType = SqlDbType.Int;
                    sparam.ParameterName = "@companyid";
                    sparam.Value = companyid;
                    cmd.Parameters.Add(sparam);

                    connection.Open();

                    SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    // Only the first row is read; with no row the form keeps what it held and rslt
                    // stays false.
                    if (reader.HasRows)
                    {
                        reader.Read();
                        txtAppointmentId.Text = reader["AppointmentId"].ToString();
                        txtSubject.Text = reader["Subject"].ToString();
                        // Start and End may be null; a null leaves the date and time boxes
                        // unchanged, otherwise the value is split into short date and short time
                        // text in the server's culture.
                        if (!(reader["Start"] == System.DBNull.Value))
                        {
                            DateTime StartDT = Convert.ToDateTime(reader["Start"].ToString());
                            txtStartTime.Text = StartDT.ToShortTimeString();
                            txtStartDate.Text = StartDT.ToShortDateString();
                        }

                        if (!(reader["End"] == System.DBNull.Value))
                        {
                            DateTime EndDT = Convert.ToDateTime(reader["End"].ToString());
                            txtEndTime.Text = EndDT.ToShortTimeString();
                            txtEndDate.Text = EndDT.ToShortDateString();
                        }
                        txtDescription.Text = reader["Description"].ToString();
                        txtResponse.Text = reader["Response"].ToString();
                        RSCommonFunctions.SetMultiSelectList(reader["AssignTo"].ToString(), chkAssignTo);
                        if (!(reader["AppointmentTypeID"] == System.DBNull.Value))
                            ddlAppointmentType.SelectedValue = reader["AppointmentTypeID"].ToString();
                        rslt = true;
                    }
                    connection.Close();
                }
            }
            return rslt;
        }
    }
}
