/*
 * Shows one employee record in a form, lets a permitted user edit, save or delete it, and stores
 * an uploaded photo. LoadEmployeeData fills the fields from rs_tblEmployee and stores the manager
 * id in ViewState["ReportsTo"]. The edit, delete and save handlers read that value back on later
 * postbacks and treat a missing value as 0. Saving calls the rs_uspSaveEmployee procedure, whose
 * return value becomes the employee id used for the photo file name and a follow-up PhotoPath
 * update. Outcomes are shown through the modal message control, with a return URL taken from the
 * session's PreviousURL or else the referring page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using System.Configuration;
using AjaxControlToolkit;

namespace priraLio.Web.RS.PRM.Controls
{
    public class EmployeeControl : RSBaseUserControl
    {
        protected TextBox txtReportsTo;
        protected HiddenField hfReportsTo;
        protected Image imgEmployeePhoto;
        protected FileUpload FileUpload1;
        protected TextBox txtEmployeeID;
        protected CheckBox chkIsLicensed;
        protected TextBox txtTitleOfCourtesy;
        protected TextBox txtFirstName;
        protected RequiredFieldValidator RequiredField_FirstName;
        protected TextBox txtMiddleName;
        protected TextBox txtLastName;
        protected RequiredFieldValidator RequiredField_LastName;
        protected TextBox txtTitle;
        protected TextBox txtHireDate;
        protected RequiredFieldValidator RequiredField_HireDate;
        protected TextBox txtBirthDate;
        protected TextBox txtEmail;
        protected TextBox txtHomePhone;
        protected TextBox txtCellPhone;
        protected TextBox txtStreet;
        protected TextBox txtCity;
        protected TextBox txtState;
        protected TextBox txtCountry;
        protected TextBox txtPostalCode;
        protected TextBox txtNote;
        protected Button btnEditEmployee;
        protected Button btnSaveEmployee;
        protected Button btnReturn;
        protected CalendarExtender CalendarExtender_HireDate;
        protected CalendarExtender CalendarExtender_BirthDate;
        /// <summary>
        /// Receives the message text, a return URL (empty on refusals) and a flag that is true only
        /// on the success messages.
        /// </summary>
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        #region PAGE LOAD EVENT

        /// <summary>
        /// The query-string action sets the starting buttons: for "edit" and "add" Save replaces
        /// Edit, and any other value keeps the markup defaults. LoadEmployeeData may change Edit's
        /// visibility again later in the request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["action"] == "edit")
            {
                btnEditEmployee.Visible = false;
                btnSaveEmployee.Visible = true;
            }
            if (Request.QueryString["action"] == "add")
            {
                btnEditEmployee.Visible = false;
                btnSaveEmployee.Visible = true;
            }                        
        }

        #endregion

        #region BUTTON EVENT
        /// <summary>
        /// Goes back to the page stored in session as PreviousURL, and falls back to the HTTP
        /// referrer when the session has none.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string returnURL = string.Empty;
            if (Session["PreviousURL"] != null)               
                returnURL = Session["PreviousURL"].ToString();                
            else            
                returnURL = Request.UrlReferrer.ToString();                
            Response.Redirect(returnURL);
        }

        /// <summary>
        /// Only a user with write permission who is also the record's manager, meaning the
        /// ReportsTo id kept in ViewState, can switch the form into editing. Everyone else gets the
        /// refusal modal.
        /// </summary>
        protected void btnEditEmployee_Click(object sender, EventArgs e)
        {            
            // A missing ViewState entry counts as 0, which matches the user's employee id only if
            // that id is also 0.
            int reportsToId = ViewState["ReportsTo"] == null ? 0 : (int)ViewState["ReportsTo"];
            RSUserIdentity rs = base.GetRSUserIdentity();

            if (rs.RSCanWrite && rs.RSEmployeeId == reportsToId)
            {           
                SetControlEnabledState(true);
                btnEditEmployee.Visible = false;
                btnSaveEmployee.Visible = true;
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            } 
        }

        /// <summary>
        /// Deletes the shown employee when the current user's employee id equals the record's
        /// ReportsTo id. This is the only permission test the handler makes before deleting.
        /// </summary>
        protected void btnDeleteEmployee_Click(object sender, EventArgs e)
        {            
            int reportsToId = ViewState["ReportsTo"] == null ? 0 : (int)ViewState["ReportsTo"];
            RSUserIdentity rs = base.GetRSUserIdentity();

            if (reportsToId == rs.RSEmployeeId)
            {
                // Empty id text means an unsaved record. Non-numeric text would make
                // Convert.ToInt32 throw.
                int employeeid = txtEmployeeID.Text == "" ? 0 : Convert.ToInt32(txtEmployeeID.Text);
                // A new employee that is not saved yet has no id: nothing is deleted and no message is shown.
                if (employeeid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID", SqlDbType.Int, 0, ParameterDirection.Input, employeeid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, rs.RSCompanyId);
                    // The company id in the WHERE clause limits the delete to the user's own
                    // company, so an employee id from another company removes nothing.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblEmployee WHERE EmployeeID=@EmployeeID AND CompanyID=@CompanyId");
                    SQLHelper.ExecuteScalarCmd(cmd);

                    string returnURL = string.Empty;
                    if (Session["PreviousURL"] != null)
                        returnURL = Session["PreviousURL"].ToString();
                    else
                        returnURL = Request.UrlReferrer.ToString();

                    // The success message is shown after the command runs, without reading how
                    // many rows it removed.
                    ucModalActionMessageControl.ShowModal("Employee Deleted Successfully!", returnURL, true);
                }
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            } 
        }
        #endregion

        #region CUSTOM EVENT METHODS
        /// <summary>
        /// Hands this whole user control to the shared helper, so the enabled state applies to the
        /// controls it holds rather than to one panel.
        /// </summary>
        public void SetControlEnabledState(bool bstate)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        } // SetControlEnabledState       

        /// <summary>
        /// Accepts a file name only when it contains no invalid file-name characters and its
        /// extension matches a pattern registered by one of the installed GDI+ image decoders.
        /// </summary>
        private static bool IsImageFileName(string filename)
        {
            if (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return false;
            string extension = Path.GetExtension(filename);
            // A name such as "photo" has no extension and is rejected before the decoder scan.
            if (string.IsNullOrEmpty(extension))
                return false;
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                foreach (string pattern in codec.FilenameExtension.Split(';'))
                {
                    // Decoder patterns look like "*.JPG". Trimming spaces and the leading asterisk
                    // gives ".JPG", which equals ".jpg" from GetExtension under this
                    // case-insensitive comparison.
                    if (string.Equals(pattern.Trim().TrimStart('*'), extension, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the row for this company and employee and copies it into the form, returning true
        /// only when a row exists. When none exists, the form is prepared as a new employee whose
        /// manager is the logged-in user.
        /// </summary>
        public bool LoadEmployeeData(int companyid, int Employeeid)
        {
            bool bResults = false;

            string sql = "select * from rs_tblEmployee where EmployeeID=@EmployeeID and companyid=@companyid";            

            SqlCommand sqlcmd;
            SqlParameter sqlparm;
            // The configuration key comes from the base control's GetRSCompanyConnectionString and
            // is then looked up in the connectionStrings section.
            SqlConnection sqlcn = new SqlConnection(ConfigurationManager.ConnectionStrings[base.GetRSCompanyConnectionString()].ToString());

            sqlcmd = new SqlCommand(sql, sqlcn);

            sqlparm = new SqlParameter();
            sqlparm.SqlDbType = SqlDbType.Int;
            sqlparm.ParameterName = "@EmployeeID";
            sqlparm.Value = Employeeid;
            sqlcmd.Parameters.Add(sqlparm);

            sqlparm = new SqlParameter();
            sqlparm.SqlDbType = SqlDbType.Int;
            sqlparm.ParameterName = "@companyid";
            sqlparm.Value = companyid;
            sqlcmd.Parameters.Add(sqlparm);

            sqlcn.Open();
            // CloseConnection ties the connection to the reader, so closing either one releases
            // it. Only the first row is read.
            SqlDataReader dr = sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);

            if (dr.HasRows)
            {
                dr.Read();

                txtEmployeeID.Text = Employeeid.ToString();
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

                // Nullable columns are compared with DBNull before conversion, because converting
                // DBNull to an int or DateTime throws. An absent value leaves that field as the
                // markup set it.
                if (dr["ReportsTo"] != DBNull.Value)
                {
                    int reportsToId = Convert.ToInt32(dr["ReportsTo"].ToString());
                    txtReportsTo.Text = RSCommonFunctions.GetEmployeeNameByID(companyid, reportsToId);
                    hfReportsTo.Value = reportsToId.ToString();
                    // ViewState keeps the manager id across postbacks. The edit, delete and save
                    // handlers read it from here, not from the hidden field.
                    ViewState["ReportsTo"] = reportsToId;
                }
                if (dr["isLicensed"] != DBNull.Value)
                {
                    chkIsLicensed.Checked = Convert.ToBoolean(dr["isLicensed"]);
                }
                if (dr["HireDate"] != DBNull.Value)
                {
                    txtHireDate.Text = Convert.ToDateTime(dr["HireDate"]).ToShortDateString();
                }
                if (dr["BirthDate"] != DBNull.Value)
                {
                    txtBirthDate.Text = Convert.ToDateTime(dr["BirthDate"]).ToShortDateString();
                }                
                txtNote.Text = dr["Note"].ToString();
                txtTitle.Text = dr["Title"].ToString();
                txtTitleOfCourtesy.Text = dr["TitleOfCourtesy"].ToString();

                // The stored virtual path is used directly as the image URL. With no path, the
                // image keeps its markup URL.
                if (dr["PhotoPath"] != DBNull.Value)
                {                    
                    imgEmployeePhoto.ImageUrl = dr["PhotoPath"].ToString();
                }


                btnEditEmployee.Visible = true;
                bResults = true;

                // With action=edit the controls stay enabled and Save stays visible, although Edit
                // was still made visible above. Any other action shows the record read-only with
                // Edit.
                if (Request.QueryString["action"] == "edit")
                {      
                }
                else
                {
                    btnEditEmployee.Visible = true;
                    SetControlEnabledState(false);
                }
            }
            else
            {
                //new employee - set reports to value for new employee
                RSUserIdentity rs = base.GetRSUserIdentity();
                // A new employee's manager defaults to the logged-in user, so that user later
                // passes the ReportsTo checks in edit and delete.
                txtReportsTo.Text = RSCommonFunctions.GetEmployeeNameByID(rs.RSCompanyId, rs.RSEmployeeId);
                hfReportsTo.Value = rs.RSEmployeeId.ToString();
                ViewState["ReportsTo"] = rs.RSEmployeeId;
            }
            sqlcn.Close();
            return bResults;
        } 

        /// <summary>
        /// Saves the form through rs_uspSaveEmployee when the user can write, sending employee id 0
        /// for a new record. A positive return value counts as success and is used as the employee
        /// id for the photo.
        /// </summary>
        protected void btnSaveEmployee_Click(object sender, System.EventArgs e)
        {
            //save employee                             

            string firstName = "";
            string middleName = "";
            string lastName = "";
            string email= "";
            string homephone= "";
            string cellphone= "";
            string street= "";
            string city= "";
            string state= "";
            string country= "";
            string postalcode= "";
            string hiredate= "";
            string birthdate= "";
            string note= "";
            string title= "";
            string titleofcourtesy = "";
            int reportsto = 0;            
            int employeeid = 0;

            RSUserIdentity rs = base.GetRSUserIdentity();
            if (rs.RSCanWrite)
            {
                int companyid = rs.RSCompanyId;
                bool isLicensed = chkIsLicensed.Checked;

                firstName = txtFirstName.Text.Trim();
                middleName = txtMiddleName.Text.Trim();
                lastName = txtLastName.Text.Trim();
                email = txtEmail.Text.Trim();
                homephone = txtHomePhone.Text.Trim();
                cellphone = txtCellPhone.Text.Trim();
                street = txtStreet.Text.Trim();
                city = txtCity.Text.Trim();
                state = txtState.Text.Trim();
                country = txtCountry.Text.Trim();
                postalcode = txtPostalCode.Text.Trim();
                hiredate = txtHireDate.Text.Trim();
                birthdate = txtBirthDate.Text.Trim();
                note = txtNote.Text.Trim();
                title = txtTitle.Text.Trim();
                titleofcourtesy = txtTitleOfCourtesy.Text.Trim();
                // The manager id comes from ViewState, not from txtReportsTo or hfReportsTo, so
                // what LoadEmployeeData stored is what gets saved.
                reportsto = ViewState["ReportsTo"] == null ? 0 : (int)ViewState["ReportsTo"];
                employeeid = txtEmployeeID.Text == "" ? 0 : Convert.ToInt32(txtEmployeeID.Text);

                SqlCommand cmd = new SqlCommand();

                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@FirstName", SqlDbType.NVarChar, 30, ParameterDirection.Input, firstName);
                SQLHelper.AddParamToSQLCmd(cmd, "@MiddleName", SqlDbType.NVarChar, 30, ParameterDirection.Input, middleName);
                SQLHelper.AddParamToSQLCmd(cmd, "@LastName", SqlDbType.NVarChar, 30, ParameterDirection.Input, lastName);
                SQLHelper.AddParamToSQLCmd(cmd, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
                SQLHelper.AddParamToSQLCmd(cmd, "@HomePhone", SqlDbType.NVarChar, 15, ParameterDirection.Input, homephone);
                SQLHelper.AddParamToSQLCmd(cmd, "@CellPhone", SqlDbType.NVarChar, 15, ParameterDirection.Input, cellphone);
                SQLHelper.AddParamToSQLCmd(cmd, "@Street", SqlDbType.NVarChar, 100, ParameterDirection.Input, street);
                SQLHelper.AddParamToSQLCmd(cmd, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, city);
                SQLHelper.AddParamToSQLCmd(cmd, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, state);
                SQLHelper.AddParamToSQLCmd(cmd, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, country);
                SQLHelper.AddParamToSQLCmd(cmd, "@PostalCode", SqlDbType.NVarChar, 10, ParameterDirection.Input, postalcode);
                // Hire and birth dates are sent to the procedure as the trimmed text the user
                // typed, not as parsed dates.
                SQLHelper.AddParamToSQLCmd(cmd, "@HireDate", SqlDbType.NVarChar, 15, ParameterDirection.Input, hiredate);
                SQLHelper.AddParamToSQLCmd(cmd, "@BirthDate", SqlDbType.NVarChar, 15, ParameterDirection.Input, birthdate);
                SQLHelper.AddParamToSQLCmd(cmd, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, note);
                SQLHelper.AddParamToSQLCmd(cmd, "@Title", SqlDbType.NVarChar, 30, ParameterDirection.Input, title);
                SQLHelper.AddParamToSQLCmd(cmd, "@TitleOfCourtesy", SqlDbType.NVarChar, 25, ParameterDirection.Input, titleofcourtesy);
                SQLHelper.AddParamToSQLCmd(cmd, "@ReportsTo", SqlDbType.Int, 0, ParameterDirection.Input, reportsto);
                SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID", SqlDbType.Int, 0, ParameterDirection.Input, employeeid);
                SQLHelper.AddParamToSQLCmd(cmd, "@isLicensed", SqlDbType.Bit, 0, ParameterDirection.Input, isLicensed);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rs.RSCurrentUser);
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveEmployee");

                SQLHelper.ExecuteScalarCmd(cmd);
                // The procedure's RETURN value is read from the ReturnValue parameter after
                // execution. A value of 0 or less skips the photo step and shows no message.
                int retVal = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                
                if (retVal > 0)
                {
                    // The photo step runs only when a file was posted and its name passes
                    // IsImageFileName.
                    if (FileUpload1.HasFile && IsImageFileName(FileUpload1.FileName))
                    {
                        string photodir = rs.RSPhotoPath;
                        string mappedphotodir = Server.MapPath(photodir);
                        // Spaces become underscores and the new id becomes a prefix. For example,
                        // id 42 with "my photo.png" gives "42_my_photo.png". That name is appended
                        // directly to the photo directory string, so the directory value must end
                        // with a separator.
                        string filename = FileUpload1.FileName.Replace(" ", "_");
                        string photopath = photodir + retVal + "_" + filename;
                        string mappedphotopath = mappedphotodir + retVal + "_" + filename;

                        // SaveAs overwrites any existing file of the same name, such as an earlier
                        // upload for this id with the same file name.
                        FileUpload1.SaveAs(mappedphotopath);

                        // retVal replaces the form's id, so a just-created employee (form id 0)
                        // has its photo columns updated under its new id.
                        employeeid = retVal;

                        // PhotoPath keeps the virtual path, which LoadEmployeeData later puts into
                        // the image URL. PhotoName keeps only the cleaned file name.
                        string sql = "UPDATE rs_tblEmployee SET PhotoName=@PhotoName, PhotoPath=@PhotoPath WHERE EmployeeID=@EmployeeId AND CompanyID=@CompanyId";
                        cmd = new SqlCommand();

                        SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                        SQLHelper.AddParamToSQLCmd(cmd, "@PhotoName", SqlDbType.NVarChar, 50, ParameterDirection.Input, filename);
                        SQLHelper.AddParamToSQLCmd(cmd, "@PhotoPath", SqlDbType.NVarChar, 255, ParameterDirection.Input, photopath);
                        SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID", SqlDbType.Int, 0, ParameterDirection.Input, employeeid);
                        SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                        SQLHelper.SetCommandType(cmd, CommandType.Text, sql);

                        SQLHelper.ExecuteScalarCmd(cmd);
                    }
                                                            
                    string returnURL = string.Empty;
                    if (Session["PreviousURL"] != null)
                        returnURL = Session["PreviousURL"].ToString();
                    else
                        returnURL = Request.UrlReferrer.ToString();

                    ucModalActionMessageControl.ShowModal("Employee Successfully Saved!", returnURL, true);
                    // Save stays disabled, so the same form cannot be submitted again while the
                    // success modal is up.
                    btnSaveEmployee.Enabled = false;
                }
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            } 
        }
        #endregion
    }
}
