using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;
using System.Configuration;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EmployeeControl : RSBaseUserControl
    {
        //-- Start: Developer Defined Functions.
        //LoadReportsToDDL() will be called when the employee is initially loaded.
        protected void Page_Load(object sender, EventArgs e)
        {
            //-- Script to set the controls' enabled state when the control is initially loaded.
            if (Request.QueryString["action"] == "edit")
            {
                // In edit mode Save is shown at once; Edit stays hidden.
                btnEditEmployee.Visible = false;
                btnSaveEmployee.Visible = true;
            } //-- This is call only when adding an employee.

            // In add mode there is no employee yet, so the permission link is hidden as well.
            if (Request.QueryString["action"] == "add")
            {
                btnEditEmployee.Visible = false;
                btnSaveEmployee.Visible = true;
                lnkManagePermission.Visible = false;
            }
        } //-- End of Page_Load() --//

        //-- managing permissions here.
        protected void btnManagePermission_Click(object sender, EventArgs e)
        {
            // The id is read from the text box, so it must hold a number; empty or non-numeric
            // text throws here.
            int employeeid = Convert.ToInt32(txtEmployeeId.Text.Trim());
            RSUserIdentity usr = GetRSUserIdentity();
            // Opening permission management needs write rights, just like edit and save.
            if (usr.RSCanWrite)
                ucModalManagePermissionControl.ShowModalManagePermission(usr.RSCompanyId, employeeid);
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); //-- Let the user know that he/she does not have permission to write on this page.
        }
        /// <summary>
        /// Fills the ReportsTo list with employees of the given company whose group, also in that
        /// company, is named 'manager', sorted by first name.
        /// </summary>
        private void LoadReportsToDDL(int companyid)
        {
            //-- Start:  Load all supervisor to the drop down list according to the company.
            //-- Define the query string.
            string commandText = "SELECT e.EmployeeId, e.FirstName + ' ' + e.LastName AS FullName, e.CompanyId " +
                                 "FROM rs_tblGroup g inner join rs_tblEmployee e on g.GroupId=e.GroupId " +
                                 "WHERE e.CompanyId=@companyid and g.GroupName='manager' and g.CompanyID=@companyid  " +
                                 "ORDER BY e.FirstName ASC";

            //-- Create a parametarized sql command.
            SqlParameter sqlparameter = new SqlParameter();
            // The connection string name depends on the company the user is logged into, so each
            // company can use its own database.
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()); //-- Get the connection string that is assigned to the current company that the user is logged in.
            SqlCommand myCommand = new SqlCommand(commandText, myConnection);

            sqlparameter.SqlDbType = System.Data.SqlDbType.Int;
            sqlparameter.ParameterName = "@companyid"; //--  Now we set the @companyid with current CompanyId that the user currently logged in.
            sqlparameter.Value = companyid; //-- Get the company id.
            myCommand.Parameters.Add(sqlparameter);
            myConnection.Open(); //-- Open the connection.

            // CloseConnection closes the connection together with the reader, so the connection
            // ends even if only the reader is closed.
            SqlDataReader dr = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection); //-- Execute command.
            //-- End: Load all supervisor to the drop down list according to the company.

            //-- Loads the managers of the company into the drop down list.
            ddlReportsTo.Items.Clear(); //-- Clear all items.
            // The reader is forward-only, so it can be bound once; binding it again would give no
            // rows.
            ddlReportsTo.DataSource = dr; //-- Set the data source.
            ddlReportsTo.DataTextField = "FullName"; //-- Set the datatextfield. This will display in the drop down list.
            ddlReportsTo.DataValueField = "EmployeeId"; //-- This will set the value in the drop down list.
            ddlReportsTo.DataBind();
            // The placeholder is inserted after DataBind because binding replaces the items; it
            // stays at index 0 with the value "0".
            ddlReportsTo.Items.Insert(0, new ListItem("< Please select >", "0"));

            myConnection.Close(); //-- Close the connection.
        } //-- End of LoadReportsToDDL --//
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // A saved PreviousURL comes before the browser referrer.
            string _ReferringUrl = string.Empty;
            //-- Obtain the referring page or the previous page.
            if (Session["PreviousURL"] != null) _ReferringUrl = Session["PreviousURL"].ToString();
            else _ReferringUrl = Request.UrlReferrer.ToString();

            //-- Redirect to the referring page (previous page).
            Response.Redirect(_ReferringUrl);
        } //-- End of btnReturn_Click() --//
        //-- End: Developer Defined Functions.

        //-- Start: Developer Controlled Functions / Events.
        //-- Handles the edit employee event. This will enable all controls in the employee maintenance page.
        protected void btnEditEmployee_Click(object sender, EventArgs e)
        {
            RSUserIdentity usr = GetRSUserIdentity(); //-- Get the RS User Identity
            // Controls are enabled only for users with write rights; others get the message and
            // nothing changes.
            if (usr.RSCanWrite)
            {
                SetControlEnabledState(true); //-- Call this method to enable all controls.
                btnEditEmployee.Visible = false;
                btnSaveEmployee.Visible = true;
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); //-- Let the user know that he/she does not have permission to write on this page.
                return; //-- Terminate event.
            }
        } //-- End of btnEditEmployee_Click() --//

        //-- Sets all the control's enabled state in the employee maintenance page.
        public void SetControlEnabledState(bool bstate)
        {
            //-- Recursive procedure to set the controls' enabled state.
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        } //-- End of SetControlEnabledState() --//

        //-- Method/function to load the employee details for editing.
        public bool LoadEmployeeData(int companyid, int employeeid)
        {
            // Stays false unless a matching employee row is found.
            bool bsuccess = false;

            // The manager list must be bound before the employee row is read, because ReportsTo is
            // selected by value and needs a matching item already in the list.
            LoadReportsToDDL(companyid);

            //-- Get employee data based on EmployeeID and CompanyID
            string commandText = "select * from rs_tblEmployee where employeeid=@employeeid and companyid=@companyid";
            SqlCommand selectCommand;
            SqlParameter sqlparameter;
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()); //-- Get the RSCompany connection string from the base control.

            //-- Start: Load connection.
            selectCommand = new SqlCommand(commandText, myConnection);
            sqlparameter = new SqlParameter();
            sqlparameter.SqlDbType = System.Data.SqlDbType.Int;
            sqlparameter.ParameterName = "@employeeid";
            sqlparameter.Value = employeeid;
            selectCommand.Parameters.Add(sqlparameter);

            sqlparameter = new SqlParameter();
            sqlparameter.SqlDbType = System.Data.SqlDbType.Int;
            sqlparameter.ParameterName = "@companyid";
            sqlparameter.Value = companyid;
            selectCommand.Parameters.Add(sqlparameter);

            //-- Open connection.
            myConnection.Open();
            SqlDataReader dr = selectCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            //-- End: Load connection.

            //-- Start: Populate fields with the retrieved data.
            if (dr.HasRows == true)
            {
                dr.Read();
                //-- Start: Populate employee information.
                txtEmployeeId.Text = employeeid.ToString();
                txtFirstName.Text = dr["FirstName"].ToString();
                txtMiddleName.Text = dr["MiddleName"].ToString();
                txtLastName.Text = dr["LastName"].ToString();
                txtEmail.Text = dr["Email"].ToString();
                txtHomePhone.Text = dr["HomePhone"].ToString();
                txtCellPhone.Text = dr["CellPhone"].ToString();
                txtStreet.Text = dr["Street"].ToString();
                txtCity.Text = dr["City"].ToString();
                txtState.Text = dr["State"].ToString();
                txtCountry.Text = dr["Country"].ToString();
                txtPostalCode.Text = dr["PostalCode"].ToString();

                // A null date leaves the text box as it was; ToShortDateString writes the date in
                // the current culture's short format, and that same text is what gets saved.
                if (dr["HireDate"] != System.DBNull.Value)
                {
                    DateTime _dateTime = Convert.ToDateTime(dr["HireDate"]);
                    txtHireDate.Text = _dateTime.ToShortDateString();
                }

                if (dr["QuitDate"] != System.DBNull.Value)
                {
                    DateTime _dateTime = Convert.ToDateTime(dr["QuitDate"]);
                    txtQuitDate.Text = _dateTime.ToShortDateString();
                }

                if (dr["BirthDate"] != System.DBNull.Value)
                {
                    DateTime _dateTime = Convert.ToDateTime(dr["BirthDate"]);
                    txtBirthDate.Text = _dateTime.ToShortDateString();
                }

                // The value set here has to match one of the manager items loaded above; an
                // employee reporting to someone outside the 'manager' group of this company has no
                // matching item.
                if (dr["ReportsTo"] != null)
                    ddlReportsTo.SelectedValue = dr["ReportsTo"].ToString();

                txtNote.Text = dr["Note"].ToString();
                txtTitle.Text = dr["Title"].ToString();

                txtTitleOfCourtesy.Text = dr["TitleOfCourtesy"].ToString();
                //-- End: Populate employee information.

                //-- Start: Enable or disable the Edit Button.
                btnEditEmployee.Visible = true;

                bsuccess = true;
                // In edit mode the controls stay enabled for changes; in any other mode the loaded
                // record is shown read-only until Edit is clicked.
                if (Request.QueryString["action"] == "edit")
                {
                }
                else
                {
                    btnEditEmployee.Visible = true;
                    //-- calling this method to set the employee page entry to disable
                    SetControlEnabledState(false);
                }
                //-- End: Enable or disable the Edit Button.

            } //-- End of HasRows --//
            //-- End: Populate fields with the retreived data.

            myConnection.Close(); //-- Close connection to database.

            // Returns false when no row matches both the employee id and the company id; the
            // fields are then left untouched.
            return bsuccess;
        } //-- End of LoadEmployeeData() --//

        /// <summary>
        /// Saves the page fields through rs_uspSaveEmployee for users with write rights, then shows
        /// a success message that leads back to the previous page.
        /// </summary>
        protected void btnSaveEmployee_Click(object sender, EventArgs e)
        {
            string firstname = "";
            string middlename = "";
            string lastname = "";
            string email = "";
            string homephone = "";
            string cellphone = "";
            string street = "";
            string city = "";
            string state = "";
            string country = "";
            string pcode = "";
            string hdate = "";
            string qdate = "";
            string bdate = "";
            string note = "";
            string title = "";
            string titleofcourtesy = "";
            int reportsto = 0;
            int employeeid = 0;

            #region Save employee
            //-- When the Save button was clicked, this will store all information/data to the database.
            RSUserIdentity usr = GetRSUserIdentity();
            if (usr.RSCanWrite)
            {
                // The company always comes from the logged-in identity, never from the page, so a
                // save cannot target another company.
                int companyid = usr.RSCompanyId;

                firstname = txtFirstName.Text.Trim();
                middlename = txtMiddleName.Text.Trim();
                lastname = txtLastName.Text.Trim();
                email = txtEmail.Text.Trim();
                homephone = txtHomePhone.Text.Trim();
                cellphone = txtCellPhone.Text.Trim();
                street = txtStreet.Text.Trim();
                city = txtCity.Text.Trim();
                state = txtState.Text.Trim();
                country = txtCountry.Text.Trim();
                pcode = txtPostalCode.Text.Trim();
                hdate = txtHireDate.Text.Trim();
                qdate = txtQuitDate.Text.Trim();
                bdate = txtBirthDate.Text.Trim();
                note = txtNote.Text.Trim();
                title = txtTitle.Text.Trim();
                titleofcourtesy = txtTitleOfCourtesy.Text.Trim();
                // The "< Please select >" placeholder carries the value "0", so leaving it
                // selected sends 0 as @ReportsTo.
                reportsto = Convert.ToInt32(ddlReportsTo.SelectedValue);
                // An empty id box sends 0 as @EmployeeId; a non-numeric value throws before the
                // procedure is called.
                employeeid = txtEmployeeId.Text == "" ? 0 : Convert.ToInt32(txtEmployeeId.Text);

                SqlCommand cmdRS = new SqlCommand();
                // This parameter has to stay in the collection because @ReturnValue is read back
                // after the call; its direction makes it the procedure's return code rather than
                // an argument.
                SQLHelper.AddParamToSQLCmd(cmdRS, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@FirstName", SqlDbType.NVarChar, 30, ParameterDirection.Input, firstname);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@MiddleName", SqlDbType.NVarChar, 30, ParameterDirection.Input, middlename);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@LastName", SqlDbType.NVarChar, 30, ParameterDirection.Input, lastname);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@HomePhone", SqlDbType.NVarChar, 15, ParameterDirection.Input, homephone);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@CellPhone", SqlDbType.NVarChar, 15, ParameterDirection.Input, cellphone);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@Street", SqlDbType.NVarChar, 100, ParameterDirection.Input, street);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, city);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, state);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, country);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@PostalCode", SqlDbType.NVarChar, 10, ParameterDirection.Input, pcode);
                // Dates go to the procedure as text exactly as typed or as written by
                // ToShortDateString on load, so the procedure, not this page, parses them; 15
                // characters is the limit.
                SQLHelper.AddParamToSQLCmd(cmdRS, "@HireDate", SqlDbType.NVarChar, 15, ParameterDirection.Input, hdate);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@QuitDate", SqlDbType.NVarChar, 15, ParameterDirection.Input, qdate);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@BirthDate", SqlDbType.NVarChar, 15, ParameterDirection.Input, bdate);
                // A size of -1 sends the note as nvarchar(max), so it has no length limit here.
                SQLHelper.AddParamToSQLCmd(cmdRS, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, note);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@Title", SqlDbType.NVarChar, 30, ParameterDirection.Input, title);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@TitleOfCourtesy", SqlDbType.NVarChar, 25, ParameterDirection.Input, titleofcourtesy);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@ReportsTo", SqlDbType.Int, 0, ParameterDirection.Input, reportsto);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@EmployeeId", SqlDbType.Int, 0, ParameterDirection.Input, employeeid);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(cmdRS, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, usr.RSCurrentUser);

                SQLHelper.SetCommandType(cmdRS, System.Data.CommandType.StoredProcedure, "rs_uspSaveEmployee");
                SQLHelper.ExecuteScalarCmd(cmdRS);
                // The procedure's return code arrives only through the @ReturnValue parameter
                // added first; a value of -1 ends the event here with no message, no redirect and
                // the Save button still enabled.
                int returnvalue = Convert.ToInt32(cmdRS.Parameters["@ReturnValue"].Value);

                if (returnvalue == -1)
                {
                    return;
                } //-- Will terminate the event. No processing will commence.

                // The return target is resolved the same way as in btnReturn_Click, with
                // PreviousURL first.
                string _ReferringUrl = string.Empty;
                //-- Obtain the referring page or the previous page.
                if (Session["PreviousURL"] != null) _ReferringUrl = Session["PreviousURL"].ToString();
                else _ReferringUrl = Request.UrlReferrer.ToString();

                //-- Upon successfully saving all data, user/s will be navigated back to the previous page.
                //-- Will show the user/s a modal message box notifying them that all data were successfully saved.
                ucModalActionMessageControl.ShowModal("Employee Successfully Saved!", _ReferringUrl, true);

                //-- Disables the button after clicking save
                btnSaveEmployee.Enabled = false;

            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            #endregion

        }

        //-- End: Developer Controlled Functions / Events.
    }
}
