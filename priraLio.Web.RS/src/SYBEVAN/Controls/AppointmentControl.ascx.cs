/*
 * Shows one appointment at a location in read-only form and lets a user with rights edit, save or
 * delete it. A caller runs LoadAppointmentByID first. It loads the location header, the assign-to
 * checkboxes and the type list, then fills the fields from rs_tblAppointment. Page_Load disables
 * the inputs on every request, and only the Edit click turns them back on within that request.
 * Save goes through the rs_uspSaveAppointment stored procedure. Delete runs a DELETE limited by
 * appointment, location and company. Both use txtAppointmentId as the record key, where an empty
 * box means 0.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class AppointmentControl : RSBaseUserControl
    {
        protected LocationHeaderControl ucLocationHeaderControl;
        protected TextBox txtAppointmentId;
        protected DropDownList ddlAppointmentType;
        protected TextBox txtStartDate;
        protected TextBox txtStartTime;
        protected RequiredFieldValidator RequiredField_CallDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender_CallDate;
        protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_CallTime;
        protected AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_CallTime;
        protected TextBox txtEndDate;
        protected TextBox txtEndTime;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender1;
        protected AjaxControlToolkit.MaskedEditValidator MaskedEditValidator1;
        protected CheckBoxList chkAssignTo;
        protected TextBox txtSubject;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtDescription;
        protected TextBox txtResponse;
        protected Button btnEditAppointment;
        protected Button btnSaveAppointment;
        protected Button btnDeleteAppointment;
        protected AjaxControlToolkit.ConfirmButtonExtender cbeSaveAppointmentConfirm;
        protected AjaxControlToolkit.ConfirmButtonExtender cbeDeleteAppoinmentConfirm;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        #region Event Handlers
        /// <summary>
        /// Runs on every request, postbacks included, before the button handlers. The inputs
        /// therefore start disabled each time, and btnEditAppointment_Click runs afterwards in the
        /// same request to enable them again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            RSCommonFunctions.SetControlsEnabledState(this, false);
        }

        /// <summary>
        /// Session PreviousURL takes priority over the referrer. Any page whose raw URL contains
        /// RSLocationHistory always goes to the visits list for the header's location and ignores
        /// that URL.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string ReturnURL = string.Empty;

            if (Session["PreviousURL"] != null)
                ReturnURL = Session["PreviousURL"].ToString();
            else
                ReturnURL = Request.UrlReferrer.ToString();

            if (Request.RawUrl.Contains("RSLocationHistory"))
                Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryVisits.aspx?locationid=" + ucLocationHeaderControl.LocationId);
            else
                Response.Redirect(ReturnURL);
        }

        /// <summary>
        /// Switches to edit mode: shows Save and Delete, hides Edit and enables the inputs.
        /// </summary>
        protected void btnEditAppointment_Click(object sender, EventArgs e)
        {
            btnSaveAppointment.Visible = true;
            btnDeleteAppointment.Visible = true;
            btnEditAppointment.Visible = false;
            RSCommonFunctions.SetControlsEnabledState(this, true);
        }

        protected void btnSaveAppointment_Click(object sender, EventArgs e)
        {
            RSUserIdentity TheUser = GetRSUserIdentity();
            // Without RSCanWrite the user only gets the message, and nothing is sent to the
            // database.
            if (!TheUser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int companyid = TheUser.RSCompanyId;
            int _locationid = ucLocationHeaderControl.LocationId;
            // An empty id box gives 0, which is sent as @AppointmentId. What 0 means is decided
            // inside rs_uspSaveAppointment.
            int _appointmentid = (txtAppointmentId.Text == "" ? 0 : Convert.ToInt32(txtAppointmentId.Text));
            string _subject = txtSubject.Text.Trim();
            // Date text D and time text T become "D T". If both boxes are empty, the result is a
            // single space, which trims to length 0 and the parameter is left out.
            string _startdt = txtStartDate.Text + " " + txtStartTime.Text.Trim();
            string _enddt = txtEndDate.Text + " " + txtEndTime.Text.Trim();
            string _location = ucLocationHeaderControl.LocationFullAddress;
            string _description = txtDescription.Text.Trim();
            string _response = txtResponse.Text.Trim();
            // All checked assignees are joined into one string by GetMultiSelectValue. The
            // parameter is declared with a length of 100.
            string _assignTo = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
            int _appointmentTypeID = Convert.ToInt32(ddlAppointmentType.SelectedValue);

            SqlCommand sqlCmd = new SqlCommand();
            // Declared as ReturnValue so the procedure's RETURN value can be read from the
            // parameter after execution.
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@Subject", SqlDbType.NVarChar, 250, ParameterDirection.Input, _subject);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, _description);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, _response);
            // The parameter is skipped only when both boxes are empty. Partial text, such as a
            // date without a time, goes to Convert.ToDateTime, which parses with the current
            // culture and throws FormatException if it cannot.
            if (_startdt.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(sqlCmd, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(_startdt));
            if (_enddt.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(sqlCmd, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(_enddt));
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@Location", SqlDbType.NVarChar, 250, ParameterDirection.Input, _location);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, _assignTo);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@AppointmentTypeID", SqlDbType.Int, 0, ParameterDirection.Input, _appointmentTypeID);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@AppointmentId", SqlDbType.Int, 0, ParameterDirection.Input, _appointmentid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, TheUser.RSCurrentUser);
            // Sets the command to call the save procedure with the parameters added above.
            SQLHelper.SetCommandType(sqlCmd, CommandType.StoredProcedure, "rs_uspSaveAppointment");
            SQLHelper.ExecuteScalarCmd(sqlCmd);
            int LatestRecordNumber = Convert.ToInt32(sqlCmd.Parameters["@ReturnValue"].Value);

            ucModalActionMessageControl.ShowModal("Appointment Successfully Saved!", "", true);

            // After saving, all three buttons are hidden and the inputs disabled, so the form
            // stays read-only until it is loaded again.
            btnEditAppointment.Visible = false;
            btnSaveAppointment.Visible = false;
            btnDeleteAppointment.Visible = false;
            RSCommonFunctions.SetControlsEnabledState(this, false);
        }

        protected void btnDeleteAppointment_Click(object sender, EventArgs e)
        {
            RSUserIdentity TheUser = GetRSUserIdentity();

            // Deletion needs both RSCanWrite and RSCanDelete. With those rights, a company,
            // appointment or location id of zero or below means nothing happens and no message
            // appears.
            if (TheUser.RSCanWrite && TheUser.RSCanDelete)
            {
                int companyid = TheUser.RSCompanyId;
                
                int _locationid = ucLocationHeaderControl.LocationId;
                int _appointmentid = (txtAppointmentId.Text == "" ? 0 : Convert.ToInt32(txtAppointmentId.Text));

                if (companyid > 0 && _appointmentid > 0 && _locationid > 0)
                {
                    SqlCommand sqlCmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(sqlCmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
                    SQLHelper.AddParamToSQLCmd(sqlCmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.AddParamToSQLCmd(sqlCmd, "@appointmentid", SqlDbType.Int, 0, ParameterDirection.Input, _appointmentid);
                    // The location and company conditions keep an appointment id from removing a
                    // row that belongs to another location or company.
                    SQLHelper.SetCommandType(sqlCmd, CommandType.Text, "DELETE FROM rs_tblAppointment WHERE AppointmentId=@appointmentId AND LocationId=@locationid AND  CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(sqlCmd);
                    int LatestRecordNumber = Convert.ToInt32(sqlCmd.Parameters["@ReturnValue"].Value);

                    string ReturnURL = string.Empty;

                    if (Session["PreviousURL"] != null)
                        ReturnURL = Session["PreviousURL"].ToString();
                    else
                        ReturnURL = Request.UrlReferrer.ToString();

                    // Unlike the save message, this modal is given the return URL taken from the
                    // session or the referrer.
                    ucModalActionMessageControl.ShowModal("Appointment Deleted Successfully!", ReturnURL, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Empties every text input, unchecks the assignees and resets the type list to its first
        /// entry. LoadAppointmentByID asks LoadTypeDDL to label that entry "&lt; Please select
        /// &gt;" with value "0".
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
        #endregion Event Handlers
        #region Methods
        /// <summary>
        /// Does nothing unless both companyid and locationid are positive. The header is loaded
        /// from the passed location first, then reloaded from the row's LocationId when a row is
        /// found, so the stored location takes precedence.
        /// </summary>
        public void LoadAppointmentByID(int companyid, int locationid, int appointmentid)
        {
            if (companyid > 0 && locationid > 0)
            {
                ucLocationHeaderControl.LoadLocationHeader(companyid, locationid, true, true);
                priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                RSDataLookupLoader.LoadTypeDDL(companyid, "SCHEDULE_CAT", ddlAppointmentType, "< Please select >", "0");
                // Set before the query so the id stays in the box even when no row matches. Save
                // then sends this id.
                txtAppointmentId.Text = appointmentid.ToString();

                string sql = "select AppointmentID,LocationID,Subject,[Start],[End],Location,Description,Response,AssignTo,AppointmentTypeID,Status ";
                sql += "from rs_tblAppointment where appointmentid=@appointmentid AND CompanyId=@companyid";

                SqlCommand myCommand;
                SqlParameter myParam;

                SqlConnection myConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                myCommand = new SqlCommand(sql, myConn);


                myParam = new SqlParameter();
                myParam.SqlDbType = System.Data.SqlDbType.Int;
                myParam.ParameterName = "@appointmentid";
                myParam.Value = appointmentid;
                myCommand.Parameters.Add(myParam);

                myParam = new SqlParameter();
                myParam.SqlDbType = System.Data.SqlDbType.Int;
                myParam.ParameterName = "@companyid";
                myParam.Value = companyid;
                myCommand.Parameters.Add(myParam);



                myConn.Open();
                // Reads at most one row. The query filters by appointment and company only, not by
                // the passed location.
                SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                if (myReader.HasRows)
                {
                    myReader.Read();
                    txtAppointmentId.Text = myReader["AppointmentId"].ToString();
                    ucLocationHeaderControl.LoadLocationHeader(companyid, int.Parse(myReader["LocationId"].ToString()), true, true);

                    txtSubject.Text = myReader["Subject"].ToString();
                    // A NULL Start or End leaves its date and time boxes as they were, so any
                    // earlier text stays.
                    if (myReader["Start"] != DBNull.Value)
                    {
                        // The value is converted to a string and parsed back using the current
                        // culture. It is then split into the short date and short time that Save
                        // later joins again with a space.
                        DateTime dtStart = Convert.ToDateTime(myReader["Start"].ToString());
                        txtStartTime.Text = dtStart.ToShortTimeString();
                        txtStartDate.Text = dtStart.ToShortDateString();
                    }
                    if (myReader["End"] != DBNull.Value)
                    {
                        DateTime dtStart = Convert.ToDateTime(myReader["End"].ToString());
                        txtEndTime.Text = dtStart.ToShortTimeString();
                        txtEndDate.Text = dtStart.ToShortDateString();
                    }
                    txtDescription.Text = myReader["Description"].ToString();
                    txtResponse.Text = myReader["Response"].ToString();
                    // The stored AssignTo string is handed to SetMultiSelectList together with the
                    // checkbox list loaded earlier in this method.
                    RSCommonFunctions.SetMultiSelectList(myReader["AssignTo"].ToString(), chkAssignTo);

                    if (myReader["AppointmentTypeID"] != DBNull.Value)
                        ddlAppointmentType.SelectedValue = myReader["AppointmentTypeID"].ToString();


                    // A loaded record starts read-only with only Edit visible.
                    btnEditAppointment.Visible = true;
                    btnSaveAppointment.Visible = false;
                    btnDeleteAppointment.Visible = false;
                }
                else
                {
                    // With no matching row, only Delete is hidden, and Save and Edit keep whatever
                    // visibility they already had.
                    btnDeleteAppointment.Visible = false;
                }

                myConn.Close();
            }
        }
        #endregion Methods

    }
}
