/*
 * Shows a form for MLS listings that can be added, edited, deleted and confirmed by email. In add
 * mode, Page_Load puts a random token in lblMLSToken on the first request. btnSave_Click saves
 * only when the visitor types that same token into txtMLSToken; it then runs rs_uspSavePublicMLS,
 * takes the return value as the record id, stores an uploaded photo that passes IsImageFile and
 * mails a link carrying the id and token. LoadMLSData fills the lookup lists and, for a positive
 * id, fills the fields from rs_uspGetPublicMLSByID; listing data is read only when it is called.
 * Edit and delete depend on the identity's RSCanWrite and RSCanDelete flags, delete touches only
 * rows whose CompanyID is NULL, and SetPricingModel switches between a single list price and the
 * sale/rent panel.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;
using System.Configuration;
using priraLio.Web.RS.AppCode.WS;

namespace priraLio.Web.RS.Modules.MLS.Controls
{
    public partial class PublicMLSControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            

            // Only the first request sets the mode. On postback the label's text comes back from
            // view state, so the token that btnSave_Click compares is the one shown on first load.
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["action"] == "add")
                {
                    btnSave.Visible = true;
                    // The generated token is shown to the visitor, who must retype it into
                    // txtMLSToken before btnSave_Click will save.
                    lblMLSToken.Text = RSCommonFunctions.GetRandomToken();
                }
                else
                {
                    // Outside add mode the token panel is hidden.
                    pnlToken.Visible = false;
                }
            }
        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string referrerURL = string.Empty;
            // The session's PreviousURL takes precedence over the request's referrer header.
            if (Session["PreviousURL"] != null) referrerURL = Session["PreviousURL"].ToString();
            else referrerURL = Request.UrlReferrer.ToString();
            Response.Redirect(referrerURL);
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = this.GetRSUserIdentity();
            // Edit mode needs write rights. All controls inside this control are then enabled, and
            // Save replaces Edit.
            if (rsUser.RSCanWrite)
            {
                this.SetControlEnabledState(true);
                btnEdit.Visible = false;
                btnSave.Visible = true;
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = this.GetRSUserIdentity();
            // Deleting requires both write and delete rights, and if either is missing the refusal
            // modal is shown.
            if (rsUser.RSCanWrite && rsUser.RSCanDelete)
            {
                // An empty id box gives 0, which skips the delete. int.Parse throws on text that
                // is not a whole number.
                int mlsid = txtMLSID.Text == "" ? 0 : int.Parse(txtMLSID.Text);
                // Only a public listing is deleted here; a new one that is not saved yet has no id.
                if (mlsid > 0)
                {
                    SqlCommand myCmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(myCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(myCmd, "@MLSID", SqlDbType.Int, 0, ParameterDirection.Input, mlsid);
                    // The CompanyID IS NULL condition limits the delete to listings without a
                    // company, so a row tied to a company is left as it is.
                    SQLHelper.SetCommandType(myCmd, CommandType.Text, "DELETE FROM rs_tblMLS WHERE MLSID=@MLSID AND CompanyID IS NULL");
                    SQLHelper.ExecuteScalarCmd_NordaVioMain(myCmd);

                    string referrerURL = string.Empty;
                    if (Session["PreviousURL"] != null) referrerURL = Session["PreviousURL"].ToString();
                    else referrerURL = Request.UrlReferrer.ToString();
                    // The return URL is handed to the modal together with the success message.
                    ucModalActionMessageControl.ShowModal("Property Successfully Deleted!", referrerURL, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        public void SetControlEnabledState(bool bstate)
        {
            // Delegates to RSCommonFunctions.SetControlsEnabledState with this control as the
            // root.
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }

        /// <summary>
        /// Returns true only when a positive mlsid finds a row. The lookup lists are filled in
        /// every case, so a new listing still gets its choices.
        /// </summary>
        public bool LoadMLSData(int mlsid)
        {
            bool isFound = false;
            RSDataLookupLoader.LoadPublicTypeDDL("PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
            RSDataLookupLoader.LoadPublicTypeDDL("MLS_CAT", ddlMLSType, "< Please select >", "0");
            RSDataLookupLoader.LoadPublicTypeDDL("HOATERM_CAT", ddlHOATerm, "< Please select >", "0");

            // The bedroom list is generated from the bounds 0 and 20, and the bathroom list from
            // the bounds 0 and 10 through LoadDigitGenDDL.
            RSDataLookupLoader.LoadIntegerGenDDL(ddlBedNum, 0, 20);
            RSDataLookupLoader.LoadDigitGenDDL(ddlBathNum, 0, 10);
            RSDataLookupLoader.LoadPublicStatusDDL("MLS_CAT", ddlMLSStatus, "< Please select >", "0");

            if (mlsid > 0)
            {
                string cmdStr = "EXEC rs_uspGetPublicMLSByID @MLSID";
                // Unlike the employee list, this read uses the fixed NordaVioConnectionStringMain
                // entry rather than a per-company connection string.
                SqlCommand myCommand = new SqlCommand(cmdStr, new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString()));
                SqlParameter startParm = new SqlParameter();
                startParm.SqlDbType = SqlDbType.Int;
                startParm.ParameterName = "@MLSID";
                startParm.Value = mlsid;
                myCommand.Parameters.Add(startParm);

                myCommand.Connection.Open();
                SqlDataReader myReader = null;
                try
                {
                // CloseConnection ties the connection to the reader, and the finally block closes
                // both even when reading a field fails.
                myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                if (myReader.HasRows)
                {
                    // Only the first returned row is read.
                    myReader.Read();
                    txtMLSID.Text = myReader["MLSID"].ToString();
                    txtListPrice.Text = myReader["ListPrice"].ToString();
                    txtSalePrice.Text = myReader["SalePrice"].ToString();
                    txtRentPrice.Text = myReader["RentPrice"].ToString();
                    txtHOAFee.Text = myReader["HOAFee"].ToString();
                    txtTax.Text = myReader["Tax"].ToString();
                    txtStreet.Text = myReader["Street"].ToString();
                    txtCity.Text = myReader["City"].ToString();
                    txtCounty.Text = myReader["County"].ToString();
                    txtState.Text = myReader["State"].ToString();
                    txtCountry.Text = myReader["Country"].ToString();
                    txtZip.Text = myReader["Zip"].ToString();
                    txtSubdivisionName.Text = myReader["SubdivisionName"].ToString();
                    txtSqFt.Text = myReader["SqFt"].ToString();
                    // The value set as SelectedValue must match an item already in the list, which
                    // is why the lists are filled before the record is read.
                    ddlBedNum.SelectedValue = myReader["BedNum"].ToString();
                    ddlBathNum.SelectedValue = myReader["BathNum"].ToString();
                    txtYearBuilt.Text = myReader["YearBuilt"].ToString();
                    txtDescription.Text = myReader["Description"].ToString();
                    txtElementarySchool.Text = myReader["ElementarySchool"].ToString();
                    txtMiddleSchool.Text = myReader["MiddleSchool"].ToString();
                    txtHighSchool.Text = myReader["HighSchool"].ToString();
                    
                    // Nullable columns are checked for DBNull, so a missing value leaves the list
                    // on its default selection, the checkbox unchanged or the photo URL unset.
                    if (myReader["Status"] != DBNull.Value)
                    {
                        string val = myReader["Status"].ToString();
                        ddlMLSStatus.SelectedValue = val;
                    }

                    if (myReader["IsOccupied"] != DBNull.Value)
                    {
                        bool val = Convert.ToBoolean(myReader["IsOccupied"]);
                        chkIsOccupied.Checked = val;
                    }

                    if (myReader["PropertyTypeID"] != DBNull.Value)
                    {
                        string val = myReader["PropertyTypeID"].ToString();
                        ddlPropertyType.SelectedValue = val;
                    }

                    if (myReader["HOATerm"] != DBNull.Value)
                    {
                        string val = myReader["HOATerm"].ToString();
                        ddlHOATerm.SelectedValue = val;
                    }

                    if (myReader["MLSType"] != DBNull.Value)
                    {
                        string val = myReader["MLSType"].ToString();
                        ddlMLSType.SelectedValue = val;
                    }

                    if (myReader["PhotoPath"] != DBNull.Value)
                    {
                        imgPropertyPhoto.ImageUrl = myReader["PhotoPath"].ToString();
                    }


                    isFound = true;
                    // Runs after ddlMLSType is set, so the price fields shown match the loaded
                    // listing type.
                    this.SetPricingModel();
                }
                }
                finally
                {
                    if (myReader != null) myReader.Close();
                    myCommand.Connection.Close();
                }
            }

            return isFound;
        }

        

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string mlsTokenLbl = lblMLSToken.Text;
            string mlsTokenTxt = txtMLSToken.Text;
            // Nothing is saved unless the typed token equals the one displayed. A mismatch only
            // shows the red message below.
            if (mlsTokenLbl == mlsTokenTxt)
            {

                // Empty text boxes become 0 here. Non-empty text that is not a whole number makes
                // int.Parse throw and ends the save.
                int mlsid = txtMLSID.Text == "" ? 0 : int.Parse(txtMLSID.Text);
                float bednum = float.Parse(ddlBedNum.SelectedValue);
                float bathnum = float.Parse(ddlBathNum.SelectedValue);
                int sqft = txtSqFt.Text == "" ? 0 : int.Parse(txtSqFt.Text);
                int yearbuilt = txtYearBuilt.Text == "" ? 0 : int.Parse(txtYearBuilt.Text);
                int propertytypeid = int.Parse(ddlPropertyType.SelectedValue);

                string street = txtStreet.Text;
                string city = txtCity.Text;
                string state = txtState.Text;
                string zip = txtZip.Text;
                string county = txtCounty.Text;
                string country = txtCountry.Text;
                string subdivisionname = txtSubdivisionName.Text;
                string description = txtDescription.Text;
                string elementaryschool = txtElementarySchool.Text;
                string middleschool = txtMiddleSchool.Text;
                string highschool = txtHighSchool.Text;
                
                // The Currency style accepts the current culture's symbol, group separators and
                // decimals, and the cast truncates. Under a culture whose symbol is $, "$1,250.75"
                // parses as 1250.75 and is saved as 1250, and a value beyond the int range throws
                // on the cast.
                int tax = txtTax.Text == "" ? 0 : (int)decimal.Parse(txtTax.Text, System.Globalization.NumberStyles.Currency);
                int listprice = txtListPrice.Text == "" ? 0 : (int)decimal.Parse(txtListPrice.Text, System.Globalization.NumberStyles.Currency);
                int saleprice = txtSalePrice.Text == "" ? 0 : (int)decimal.Parse(txtSalePrice.Text, System.Globalization.NumberStyles.Currency);
                int rentprice = txtRentPrice.Text == "" ? 0 : (int)decimal.Parse(txtRentPrice.Text, System.Globalization.NumberStyles.Currency);
                int hoafee = txtHOAFee.Text == "" ? 0 : (int)decimal.Parse(txtHOAFee.Text, System.Globalization.NumberStyles.Currency);
                int hoaterm = int.Parse(ddlHOATerm.SelectedValue);

                int mlstype = int.Parse(ddlMLSType.SelectedValue);
                int status = int.Parse(ddlMLSStatus.SelectedValue);
                bool isoccupied = chkIsOccupied.Checked;
                // Every save sends IsConfirmed and IsApproved as false, whether the listing is new
                // or edited.
                bool isconfirmed = false;
                bool isapproved = false;

                // Save MLS Data
                SqlCommand myCmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(myCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(myCmd, "@BedNum", SqlDbType.Float, 0, ParameterDirection.Input, bednum);
                SQLHelper.AddParamToSQLCmd(myCmd, "@BathNum", SqlDbType.Float, 0, ParameterDirection.Input, bathnum);
                SQLHelper.AddParamToSQLCmd(myCmd, "@SqFt", SqlDbType.Int, 0, ParameterDirection.Input, sqft);
                SQLHelper.AddParamToSQLCmd(myCmd, "@YearBuilt", SqlDbType.Int, 0, ParameterDirection.Input, yearbuilt);
                SQLHelper.AddParamToSQLCmd(myCmd, "@Street", SqlDbType.NVarChar, 250, ParameterDirection.Input, street);
                SQLHelper.AddParamToSQLCmd(myCmd, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, city);
                SQLHelper.AddParamToSQLCmd(myCmd, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, state);
                SQLHelper.AddParamToSQLCmd(myCmd, "@County", SqlDbType.NVarChar, 50, ParameterDirection.Input, county);
                SQLHelper.AddParamToSQLCmd(myCmd, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, country);
                SQLHelper.AddParamToSQLCmd(myCmd, "@Zip", SqlDbType.NVarChar, 10, ParameterDirection.Input, zip);
                SQLHelper.AddParamToSQLCmd(myCmd, "@SubdivisionName", SqlDbType.NVarChar, 250, ParameterDirection.Input, subdivisionname);
                SQLHelper.AddParamToSQLCmd(myCmd, "@Description", SqlDbType.NVarChar, 250, ParameterDirection.Input, description);

                SQLHelper.AddParamToSQLCmd(myCmd, "@MLSType", SqlDbType.Int, 0, ParameterDirection.Input, mlstype);
                SQLHelper.AddParamToSQLCmd(myCmd, "@HOAFee", SqlDbType.Int, 0, ParameterDirection.Input, hoafee);
                SQLHelper.AddParamToSQLCmd(myCmd, "@HOATerm", SqlDbType.Int, 0, ParameterDirection.Input, hoaterm);
                SQLHelper.AddParamToSQLCmd(myCmd, "@Tax", SqlDbType.Int, 0, ParameterDirection.Input, tax);
                SQLHelper.AddParamToSQLCmd(myCmd, "@ListPrice", SqlDbType.Int, 0, ParameterDirection.Input, listprice);
                SQLHelper.AddParamToSQLCmd(myCmd, "@SalePrice", SqlDbType.Int, 0, ParameterDirection.Input, saleprice);
                SQLHelper.AddParamToSQLCmd(myCmd, "@RentPrice", SqlDbType.Int, 0, ParameterDirection.Input, rentprice);
                SQLHelper.AddParamToSQLCmd(myCmd, "@ElementarySchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, elementaryschool);
                SQLHelper.AddParamToSQLCmd(myCmd, "@MiddleSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, middleschool);
                SQLHelper.AddParamToSQLCmd(myCmd, "@HighSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, highschool);

                SQLHelper.AddParamToSQLCmd(myCmd, "@IsOccupied", SqlDbType.Bit, 0, ParameterDirection.Input, isoccupied);
                SQLHelper.AddParamToSQLCmd(myCmd, "@IsConfirmed", SqlDbType.Bit, 0, ParameterDirection.Input, isconfirmed);
                SQLHelper.AddParamToSQLCmd(myCmd, "@IsApproved", SqlDbType.Bit, 0, ParameterDirection.Input, isapproved);
                SQLHelper.AddParamToSQLCmd(myCmd, "@Status", SqlDbType.Int, 0, ParameterDirection.Input, status);
                SQLHelper.AddParamToSQLCmd(myCmd, "@PropertyTypeID", SqlDbType.Int, 0, ParameterDirection.Input, propertytypeid);
                SQLHelper.AddParamToSQLCmd(myCmd, "@MLSID", SqlDbType.Int, 0, ParameterDirection.Input, mlsid);
                // The label's token is saved rather than the typed one; both are equal at this
                // point.
                SQLHelper.AddParamToSQLCmd(myCmd, "@MLSToken", SqlDbType.NVarChar, 250, ParameterDirection.Input, mlsTokenLbl);

                SQLHelper.SetCommandType(myCmd, CommandType.StoredProcedure, "rs_uspSavePublicMLS");
                SQLHelper.ExecuteScalarCmd_NordaVioMain(myCmd);
                // The procedure's return value is taken as the saved record id. Zero or less skips
                // the photo, the email and the success modal, so no message appears.
                int recordid = Convert.ToInt32(myCmd.Parameters["@ReturnValue"].Value);

                // Save uploaded file
                if (recordid > 0)
                {
                    // The photo is stored only when a file was posted and its decoded format
                    // matches its extension.
                    if (FileUpload1.HasFile && IsImageFile(FileUpload1.PostedFile, FileUpload1.FileName))
                    {
                        string s_picpath = ConfigurationManager.AppSettings["NordaVioMLSPhotoPath"].ToString();
                        string serverpath = Server.MapPath(s_picpath);

                        string FileName = Path.GetFileName(FileUpload1.FileName).Replace(" ", "_");
                        // The record id prefixes the file name, and spaces become underscores: id
                        // 42 and "my house.jpg" give "42_my_house.jpg". That name is appended to
                        // the configured path, kept as PhotoPath and also written under the mapped
                        // physical folder.
                        string s_Photo = s_picpath + recordid + "_" + FileName;
                        string s_Photopath = serverpath + recordid + "_" + FileName;

                        FileUpload1.SaveAs(s_Photopath);
                        // mlsid is switched to the returned id so the PhotoPath update targets the
                        // row just saved, including a new one.
                        mlsid = recordid;

                        string cmdStr = "UPDATE rs_tblMLS SET PhotoPath=@PhotoPath WHERE MLSID=@MLSID";
                        myCmd = new SqlCommand();
                        SQLHelper.AddParamToSQLCmd(myCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                        SQLHelper.AddParamToSQLCmd(myCmd, "@PhotoPath", SqlDbType.NVarChar, 150, ParameterDirection.Input, s_Photo);
                        SQLHelper.AddParamToSQLCmd(myCmd, "@MLSID", SqlDbType.Int, 0, ParameterDirection.Input, mlsid);
                        SQLHelper.SetCommandType(myCmd, CommandType.Text, cmdStr);
                        SQLHelper.ExecuteScalarCmd_NordaVioMain(myCmd);

                    }
                    // The address in txtEmail is used as both sender and recipient, and the link
                    // carries the record id and the displayed token.
                    SendConfirmationEmail(txtEmail.Text, txtEmail.Text, recordid.ToString(), mlsTokenLbl);
                    lblMessage.Text = "Thank you.  Confirmation has been sent to the email specified.<br/>Please follow the instruction in the email to confirm the RFQ.";
                    string referrerURL = string.Empty;
                    if (Session["PreviousURL"] != null) referrerURL = Session["PreviousURL"].ToString();
                    else referrerURL = Request.UrlReferrer.ToString();
                    ucModalActionMessageControl.ShowModal("Property Successfully Saved!", referrerURL, true);

                    // Save is disabled on the returned page once the record has been stored.
                    btnSave.Enabled = false;
                }

            }
            else
            {
                lblMessage.Text = "The MLS Token you entered does not match the MLS Token displayed.";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed ;
            }
        }


        /// <summary>
        /// Accepts a file only if it has an extension, decodes as an image, and has that extension
        /// listed by the decoder for its decoded format.
        /// </summary>
        private static bool IsImageFile(HttpPostedFile file, string fileName)
        {
            string ext = Path.GetExtension(Path.GetFileName(fileName));
            if (string.IsNullOrEmpty(ext)) return false;
            try
            {
                // Image.FromStream throws ArgumentException for data it cannot decode, and the
                // catch turns that into a false result.
                using (System.Drawing.Image img = System.Drawing.Image.FromStream(file.InputStream))
                {
                    foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
                    {
                        // Only the decoder whose FormatID equals the image's raw format is
                        // consulted.
                        if (codec.FormatID != img.RawFormat.Guid || codec.FilenameExtension == null) continue;
                        foreach (string pattern in codec.FilenameExtension.Split(';'))
                        {
                            // Patterns such as "*.JPG" become ".JPG" after trimming and are
                            // compared case-insensitively with the extension. So "photo.jpg"
                            // holding JPEG data passes, while a PNG renamed to .jpg does not.
                            if (string.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase))
                                return true;
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
            }
            finally
            {
                // Rewinds the upload stream whatever the outcome, so reading it later starts from
                // the first byte.
                file.InputStream.Position = 0;
            }
            return false;
        }

        /// <summary>
        /// Builds the confirmation link from the NordaVioMLSConfirmURL setting; for example, id 42
        /// gives "?p1=42&amp;p2=" followed by the token. The mail is sent only when both addresses
        /// are non-empty.
        /// </summary>
        private void SendConfirmationEmail(string toemail, string fromemail, string rfqid, string rfqtoken)
        {
            string msg = "NordaVio RFQ Confirmation:  <br/><br/>Please click on the URL to complete your Request For Quote (RFQ) in NordaVio.<br>URL: "
                + ConfigurationManager.AppSettings["NordaVioMLSConfirmURL"].ToString() + "?p1=" + rfqid + "&p2=" + rfqtoken;
            string title = "NordaVio RFQ Confirmation";
            if (fromemail.Length > 0 && toemail.Length > 0)
                RSCommonFunctions.SendEmail(msg, title, fromemail, toemail, "");
        }

        protected void ddlMLSType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-evaluates the price fields whenever the listing type changes.
            SetPricingModel();

        }

        private void SetPricingModel()
        {
            string mlsType = ddlMLSType.SelectedItem.Text;
            // The selected item's text must contain both "For Sale" and "Lease", matched
            // case-sensitively, to show the sale and rent panel. "For Sale or Lease" does, while
            // "For Sale" alone or the "< Please select >" prompt keeps the single list price.
            if (mlsType.Contains("For Sale") && mlsType.Contains("Lease"))
            {
                pnlSaleLeasePrice.Visible = true;
                lblListPrice.Visible = false;
                txtListPrice.Visible = false;
            }
            else
            {
                pnlSaleLeasePrice.Visible = false;
                lblListPrice.Visible = true;
                txtListPrice.Visible = true;
            }


        }
    }
}
