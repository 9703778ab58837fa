/*
 * Shows, edits and saves one property record through text boxes, two drop-down lists, an occupancy
 * check box and a photo upload. The host calls LoadPropertyData, which fills the lists for the
 * company and then fills the fields from the stored procedure rs_uspGetPropertyByPropertyID.
 * Page_Load locks the fields on each request except action=add. Edit unlocks them for users with
 * write rights. Save parses the fields, calls rs_uspSaveProperty, saves any uploaded image under
 * the user's photo folder and writes its path with an UPDATE, then shows a modal that points back
 * to the previous page. The permission checks read the RSUserIdentity returned by
 * GetRSUserIdentity.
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

using Artem.Google.UI;

using priraLio.Web.RS.AppCode;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.PRM.AppCode.Lib;
using SQLHelper = priraLio.Web.RS.AppCode.Lib.SQLHelper;
using priraLio.Business.WebHelpers;

using System.Data.SqlClient;
using System.Data.Common;


namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on every request, postbacks included, so outside add mode each request
            // starts with the fields disabled, and only btnEdit_Click enables them again for that
            // response.
            if (Request.QueryString["action"] == "add")    //Add New 
            {
                // Add mode has nothing to unlock, so Save is offered at once and Edit is hidden.
                btnEdit.Visible = false;
                btnSave.Visible = true;
            }
            else
            {
                SetControlEnabledState(false);
            }
        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string _referrer = string.Empty;
            // A URL stored in the session under PreviousURL takes priority over the browser's
            // referrer header.
            if (Session["PreviousURL"] != null)
                _referrer = Session["PreviousURL"].ToString();
            else
                _referrer = Request.UrlReferrer.ToString();

            Response.Redirect(_referrer);
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            RSUserIdentity _id = GetRSUserIdentity();

            // Users without write rights get the permission modal, and the fields and buttons stay
            // as they are.
            if (_id.RSCanWrite)
            {
                SetControlEnabledState(true);

                // Edit and Save swap visibility, so only one of them is offered at a time.
                btnEdit.Visible = false;
                btnSave.Visible = true;
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            RSUserIdentity _id = GetRSUserIdentity();

            // Both write and delete rights are required. A user missing either one sees the
            // permission modal.
            if (_id.RSCanWrite && _id.RSCanDelete)
            {
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        public void SetControlEnabledState(bool bstate)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }

        /// <summary>
        /// The extension is compared case-insensitively against a fixed list. For example, "Front
        /// Door.JPG" gives ".JPG", which matches ".jpg", so the result is true. "plan.pdf" returns
        /// false, and a name with no extension gives "", which matches nothing.
        /// </summary>
        private static bool IsImageFileName(string fileName)
        {
            string _ext = System.IO.Path.GetExtension(System.IO.Path.GetFileName(fileName));
            foreach (string _allowed in new string[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" })
            {
                if (string.Equals(_ext, _allowed, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public bool LoadPropertyData(int companyid, int propertyid)
        {
            // The result stays false unless a row is actually read below.
            bool _bIsLoaded = false;

            //Set the _Id
            txtPropertyID.Text = propertyid.ToString();
            
            //Populate DropDownList
            RSDataLookupLoader.LoadTypeDDL(companyid, "PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
            // Both lists are filled before the record is read, with a "0" placeholder item, so the
            // SelectedValue assignments further down can find their items.
            RSPRMDataLookupLoader.LoadPropertyOwnerDDL(companyid, ddlPropertyOwner, "< Please select >", "0");


            // When either id is 0 or negative, as in add mode, only the lists and the id box are
            // filled and the method returns false.
            if (companyid > 0 && propertyid > 0)
            {
                string _selectStatement = "exec rs_uspGetPropertyByPropertyID @CompanyID, @PropertyID";

                SqlCommand _cmd;
                SqlParameter _cmdparam;
                // The value returned by GetRSCompanyConnectionString is used as the name of the
                // connection string to look up in configuration.
                SqlConnection _conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                _cmd = new SqlCommand(_selectStatement, _conn);


                _cmdparam = new SqlParameter();
                _cmdparam.SqlDbType = System.Data.SqlDbType.Int;
                _cmdparam.ParameterName = "@CompanyID";
                _cmdparam.Value = companyid;
                _cmd.Parameters.Add(_cmdparam);

                _cmdparam = new SqlParameter();
                _cmdparam.SqlDbType = System.Data.SqlDbType.Int;
                _cmdparam.ParameterName = "@PropertyID";
                _cmdparam.Value = propertyid;
                _cmd.Parameters.Add(_cmdparam);

                _conn.Open();
                try
                {

                // CommandBehavior.CloseConnection ties the connection to the reader, and the
                // finally block also closes the connection whether or not reading throws.
                SqlDataReader _sqlReaderResult = _cmd.ExecuteReader(CommandBehavior.CloseConnection);

                // Only the first row is used, and any further rows are ignored.
                if (_sqlReaderResult.HasRows)
                {
                    _sqlReaderResult.Read();

                    // ToString on a DBNull column yields an empty string, so null text columns
                    // show as blank boxes.
                    txtStreet.Text = _sqlReaderResult["Street"].ToString();
                    txtCity.Text = _sqlReaderResult["City"].ToString();
                    txtCounty.Text = _sqlReaderResult["County"].ToString();
                    txtState.Text = _sqlReaderResult["State"].ToString();
                    txtCountry.Text = _sqlReaderResult["Country"].ToString();
                    txtZip.Text = _sqlReaderResult["Zip"].ToString();

                    txtSubdivisionName.Text = _sqlReaderResult["SubdivisionName"].ToString();

                    txtSqFt.Text = _sqlReaderResult["SqFt"].ToString();
                    txtBedNum.Text = _sqlReaderResult["BedNum"].ToString();
                    txtBathNum.Text = _sqlReaderResult["BathNum"].ToString();
                    txtYearBuilt.Text = _sqlReaderResult["YearBuilt"].ToString();
                    txtAppraisedValue.Text = _sqlReaderResult["AppraisedValue"].ToString();
                    txtAssessedValue.Text = _sqlReaderResult["AssessedValue"].ToString();

                    txtDescription.Text = _sqlReaderResult["Description"].ToString();

                    txtElementarySchool.Text = _sqlReaderResult["ElementarySchool"].ToString();
                    txtMiddleSchool.Text = _sqlReaderResult["MiddleSchool"].ToString();
                    txtHighSchool.Text = _sqlReaderResult["HighSchool"].ToString();

                    txtTenantID.Text = _sqlReaderResult["CurrentTenantID"].ToString();
                    txtLeaseID.Text = _sqlReaderResult["CurrentLeaseID"].ToString();

                    // Nullable columns are checked first because Convert.ToBoolean on DBNull
                    // throws. A null IsOccupied leaves the check box unchanged.
                    if (_sqlReaderResult["IsOccupied"] != DBNull.Value)
                    {
                        bool bnIsOccupied = Convert.ToBoolean(_sqlReaderResult["IsOccupied"]);
                        chkIsOccupied.Checked = bnIsOccupied;
                    }
                    if (_sqlReaderResult["OwnerID"] != DBNull.Value)
                    {
                        string _strValue = _sqlReaderResult["OwnerID"].ToString();
                        // The owner id must be one of the items loaded for this company above.
                        // Otherwise the DropDownList setter throws ArgumentOutOfRangeException.
                        ddlPropertyOwner.SelectedValue = _strValue;
                    }
                    if (_sqlReaderResult["PropertyTypeID"] != DBNull.Value)
                    {
                        string _strValue = _sqlReaderResult["PropertyTypeID"].ToString();
                        ddlPropertyType.SelectedValue = _strValue;
                    }

                    if (_sqlReaderResult["PhotoPath"] != DBNull.Value)
                    {
                        imgPropertyPhoto.ImageUrl = _sqlReaderResult["PhotoPath"].ToString();
                    }



                    // Edit is shown only once a record has been found, giving the user a way to
                    // unlock the disabled fields.
                    btnEdit.Visible = true;

                    _bIsLoaded = true;
                }

                }
                finally
                {
                    _conn.Close();
                }
            }

            return _bIsLoaded;
        }


        protected void btnSave_Click(object sender, EventArgs e)
        {
            //Get Values
            int _propId = int.Parse(txtPropertyID.Text);

            // An empty box becomes 0, and any other text must parse, so "2.5" gives 2.5 baths.
            // Non-numeric text throws FormatException before any database work or permission
            // check.
            float _bedNum = (txtBedNum.Text == "") ? 0 : float.Parse(txtBedNum.Text);
            float _bathNum = (txtBathNum.Text == "") ? 0 : float.Parse(txtBathNum.Text);
            int _sqFt = (txtSqFt.Text == "") ? 0 : int.Parse(txtSqFt.Text);
            int _yearBuilt = (txtYearBuilt.Text == "") ? 0 : int.Parse(txtYearBuilt.Text);
            int _appraisedValue = (txtAppraisedValue.Text == "") ? 0 : int.Parse(txtAppraisedValue.Text);
            int _assessedValue = (txtAssessedValue.Text == "") ? 0 : int.Parse(txtAssessedValue.Text);

            // The placeholder item has value "0", so an unselected list sends 0 to the procedure.
            int _typeId = int.Parse(ddlPropertyType.SelectedValue);
            int _ownerId = int.Parse(ddlPropertyOwner.SelectedValue);

            string _street = txtStreet.Text;
            string _city = txtCity.Text;
            string _state = txtState.Text;
            string _zip = txtZip.Text;
            string _county = txtCounty.Text;
            string _country = txtCountry.Text;
            string _subdivisionName = txtSubdivisionName.Text;
            string _description = txtDescription.Text;
            bool _isOccupied = (chkIsOccupied.Checked) ? true : false;
            string _elementarySchool = txtElementarySchool.Text;
            string _middleSchool = txtMiddleSchool.Text;
            string _highSchool = txtHighSchool.Text;

            RSUserIdentity _id = GetRSUserIdentity();

            if (_id.RSCanWrite)
            {
                SqlCommand _sqlCmd = new SqlCommand();
                // The ReturnValue parameter receives the procedure's RETURN value, which is read
                // after execution.
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@BedNum", SqlDbType.Float, 0, ParameterDirection.Input, _bedNum);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@BathNum", SqlDbType.Float, 0, ParameterDirection.Input, _bathNum);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@SqFt", SqlDbType.Int, 0, ParameterDirection.Input, _sqFt);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@YearBuilt", SqlDbType.Int, 0, ParameterDirection.Input, _yearBuilt);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@AppraisedValue", SqlDbType.Int, 0, ParameterDirection.Input, _appraisedValue);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@AssessedValue", SqlDbType.Int, 0, ParameterDirection.Input, _assessedValue);

                // The sizes given here (250, 50, 10) become the NVarChar parameter sizes for each
                // text field.
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@Street", SqlDbType.NVarChar, 250, ParameterDirection.Input, _street);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, _city);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, _state);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@County", SqlDbType.NVarChar, 50, ParameterDirection.Input, _county);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, _country);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@Zip", SqlDbType.NVarChar, 10, ParameterDirection.Input, _zip);

                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@SubdivisionName", SqlDbType.NVarChar, 250, ParameterDirection.Input, _subdivisionName);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@Description", SqlDbType.NVarChar, 250, ParameterDirection.Input, _description);

                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@ElementarySchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, _elementarySchool);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@MiddleSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, _middleSchool);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@HighSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, _highSchool);

                // The manager is the logged-in employee, not a value taken from the form.
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@ManagerID", SqlDbType.Int, 0, ParameterDirection.Input, _id.RSEmployeeId);

                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@OwnerID", SqlDbType.Int, 0, ParameterDirection.Input, _ownerId);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@PropertyTypeID", SqlDbType.Int, 0, ParameterDirection.Input, _typeId);

                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, _propId);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@IsOccupied", SqlDbType.Bit, 0, ParameterDirection.Input, _isOccupied);



                // Company and user come from the identity, so the saved row is tied to the
                // caller's company.
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, _id.RSCompanyId);
                SQLHelper.AddParamToSQLCmd(_sqlCmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, _id.RSCurrentUser);
                SQLHelper.SetCommandType(_sqlCmd, System.Data.CommandType.StoredProcedure, "rs_uspSaveProperty");


                SQLHelper.ExecuteScalarCmd(_sqlCmd);
                // A positive return value is taken as the id of the saved property. Zero or a
                // negative value skips the photo step and the success modal, and Save stays
                // enabled.
                int _returnvalue = Convert.ToInt32(_sqlCmd.Parameters["@ReturnValue"].Value);

                if (_returnvalue > 0)
                {
                    // The photo is written only when a file was posted and its name ends in one of
                    // the accepted image extensions.
                    if (FileUpload1.HasFile && IsImageFileName(FileUpload1.FileName))
                    {
                        string _strPath_org = _id.RSPhotoPath;
                        string _strPath_org_MapPath = Server.MapPath(_strPath_org);

                        // The directory part is stripped and spaces become underscores. With id 42
                        // and "Front Door.jpg", the stored path is the photo folder plus
                        // "42_Front_Door.jpg".
                        string fileName = System.IO.Path.GetFileName(FileUpload1.FileName).Replace(" ", "_");
                        string _strPath_new = _strPath_org + _returnvalue + "_" + fileName;
                        // Two forms of the same path are built: the virtual one is stored in the
                        // database, and the mapped physical one is where the file is written.
                        string _strPath_new_MapPath = _strPath_org_MapPath + _returnvalue + "_" + fileName;

                        FileUpload1.SaveAs(_strPath_new_MapPath);

                        // Switching to the returned id lets a new property, whose form id was 0,
                        // get its photo path on the row the procedure reported.
                        _propId = _returnvalue; // get the returnvalue
                        // Matching on CompanyID as well keeps the update within the caller's
                        // company.
                        string _newupdatestring = "UPDATE rs_tblProperty SET PhotoPath=@PhotoPath WHERE PropertyID=@PropertyID AND CompanyID=@CompanyId";

                        _sqlCmd = new SqlCommand();
                        SQLHelper.AddParamToSQLCmd(_sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                        SQLHelper.AddParamToSQLCmd(_sqlCmd, "@PhotoPath", SqlDbType.NVarChar, 150, ParameterDirection.Input, _strPath_new);
                        SQLHelper.AddParamToSQLCmd(_sqlCmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, _propId);
                        SQLHelper.AddParamToSQLCmd(_sqlCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, _id.RSCompanyId);
                        SQLHelper.SetCommandType(_sqlCmd, System.Data.CommandType.Text, _newupdatestring);

                        SQLHelper.ExecuteScalarCmd(_sqlCmd);

                    }


                    string _referrer = string.Empty;
                    if (Session["PreviousURL"] != null)
                        _referrer = Session["PreviousURL"].ToString();
                    else
                        _referrer = Request.UrlReferrer.ToString();

                    // The modal is given the previous URL as its target, taken from the session or
                    // the referrer as in btnReturn_Click.
                    ucModalActionMessageControl.ShowModal("Property Successfully Saved!", _referrer, true);
                    
                    // Save is disabled after success so the same form cannot be submitted again
                    // from this response.
                    btnSave.Enabled = false;
                    
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }



    }
}
