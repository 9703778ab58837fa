/*
 * Lets a visitor confirm, edit, save or delete a public listing found by its id and token. The id
 * and token live in hidden fields. Submitting an email calls LoadMLSData, which fills the lookup
 * dropdowns, reads the listing through rs_uspGetPublicMLSByID and shows the detail panel only when
 * a row comes back. Controls start disabled, and Edit enables them for users with write rights.
 * btnConfirm_Click sends every field to rs_uspSavePublicMLS and stores an optional photo named
 * after the returned id. Delete and btnConfirm_Click read the id from txtMLSID, which only
 * LoadMLSData fills, and the token from hfMLSToken; their success messages carry a return URL
 * taken from the session's PreviousURL or else the referrer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.Modules.MLS.Controls
{
   public partial class PublicMLSConfirmControl : RSBaseUserControl
    {

       protected void Page_Load(object sender, EventArgs e)
       {
           // On the first request every input starts disabled. Postbacks keep whatever state Edit
           // or earlier events set, so a later event is not undone here.
           if (!Page.IsPostBack)
           {
               SetControlEnabledState(false);
           }
       }

        public void btnSubmitUserEmail_Click(Object sender, EventArgs e)
        {
            // An empty hidden field becomes 0, which LoadMLSData rejects, so the failure branch
            // runs. A non-numeric value makes int.Parse throw.
            int mlsid = (hfMLSID.Value == "") ? 0 : int.Parse(hfMLSID.Value);
            string mlstoken = hfMLSToken.Value;
            string useremail = txtUserEmail.Text;

            // Exactly one of the two panels is left visible. On failure the email panel stays up
            // so the visitor can retry.
            if (!LoadMLSData(mlsid, mlstoken, useremail))
            {
                lblMessage.Text = "Sorry.  Your user email and MLS entry could not be confirmed.";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                pnlMLSDetail.Visible = false;
                pnlUserEmail.Visible = true;
            }
            else
            {
                lblMessage.Text = "Please confirm your MLS information, save any changes and select Submit.";
                lblMessage.ForeColor = System.Drawing.Color.Black;
                pnlUserEmail.Visible = false;
                pnlMLSDetail.Visible = true;
            }
            
        }


       protected void btnReturn_Click(object sender, EventArgs e)
       {
           string returnURL = string.Empty;
           // The session value wins over the referrer, so a page that stored PreviousURL controls
           // where Return goes, even after several postbacks on this page.
           if (Session["PreviousURL"] != null)
               returnURL = Session["PreviousURL"].ToString();
           else
               returnURL = Request.UrlReferrer.ToString();

           Response.Redirect(returnURL);
       }

       protected void btnEdit_Click(object sender, EventArgs e)
       {
           RSUserIdentity rsui = GetRSUserIdentity();
           // Only an explicit true enables editing. Swapping Edit for Save means Save is reachable
           // only after this permission check passes on this page.
           if (rsui.RSCanWrite == true)
           {
               SetControlEnabledState(true);
               btnEdit.Visible = false;
               btnSave.Visible = true;

           }
           else
               ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

       }

       /// <summary>
       /// Deletes the listing being confirmed, by its id and the link's token; with another token
       /// no listing matches, nothing is deleted and no message is shown.
       /// </summary>
       protected void btnDelete_Click(object sender, EventArgs e)
       {
           int mlsid = (txtMLSID.Text == "") ? 0 : int.Parse(txtMLSID.Text);
           string mlstoken = hfMLSToken.Value;

           SqlCommand cmd = new SqlCommand();
           SQLHelper.AddParamToSQLCmd(cmd, "@MLSID", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, mlsid);
           SQLHelper.AddParamToSQLCmd(cmd, "@MLSToken", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, mlstoken);
           // The trailing SELECT @@ROWCOUNT returns how many rows the DELETE removed, and
           // ExecuteScalar picks that up. Rows with a CompanyID set are never matched, so only
           // listings with a null CompanyID can be removed here.
           SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblMLS WHERE MLSID=@MLSID AND MLSToken=@MLSToken AND CompanyID IS NULL; SELECT @@ROWCOUNT");
           int iDeleted = Convert.ToInt32(SQLHelper.ExecuteScalarCmd_NordaVioMain(cmd));

           // With zero rows deleted, the page shows no message and stays as it is.
           if (iDeleted > 0)
           {
               string returnURL = string.Empty;
               if (Session["PreviousURL"] != null)
                   returnURL = Session["PreviousURL"].ToString();
               else
                   returnURL = Request.UrlReferrer.ToString();

               ucModalActionMessageControl.ShowModal("Property Successfully Deleted!", returnURL, true);
           }
       }

      
       #region "Data Methods"

       public void SetControlEnabledState(bool bstate)
       {
           // The enabled state is applied to the controls of this whole user control at once, not
           // to individual fields.
           RSCommonFunctions.SetControlsEnabledState(this, bstate);

       }

       public bool LoadMLSData(int mlsid, string mlstoken, string useremail)
       {
           bool bReturn = false;

           // The id and token are written to the hidden fields before validation, so later
           // postbacks (btnConfirm_Click, btnDelete_Click) read the token from hfMLSToken even if
           // this load fails.
           hfMLSID.Value = mlsid.ToString();
           hfMLSToken.Value = mlstoken;
           // All three inputs must be present. The email only has to be non-empty, while the
           // lookup below matches on the id and token alone.
           if (mlsid > 0 && mlstoken.Length > 0 && useremail.Length > 0)
           {
               // The dropdowns are filled before the reader runs so that the SelectedValue
               // assignments below find matching items. Each gets a "< Please select >" item with
               // value "0", which btnConfirm_Click later parses as 0 when nothing is chosen.
               RSDataLookupLoader.LoadPublicTypeDDL("PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
               RSDataLookupLoader.LoadPublicTypeDDL("MLS_CAT", ddlMLSType, "< Please select >", "0");
               RSDataLookupLoader.LoadPublicTypeDDL("HOATERM_CAT", ddlHOATerm, "< Please select >", "0");
               RSDataLookupLoader.LoadPublicStatusDDL("MLS_CAT", ddlMLSStatus, "< Please select >", "0");

               // Bedroom choices run from 0 to 20. A stored BedNum must convert to the same text
               // as one of these items to be selected.
               RSDataLookupLoader.LoadIntegerGenDDL(ddlBedNum, 0, 20);
               RSDataLookupLoader.LoadDigitGenDDL(ddlBathNum, 0, 10.0);

               string selectSQL = "EXEC rs_uspGetPublicMLSByID @MLSID, @MLSToken";
               // The connection is opened on the next lines and closed by the reader through
               // CommandBehavior.CloseConnection when the using block disposes it, including the
               // case where no rows come back.
               SqlCommand myCommand = new SqlCommand(selectSQL, new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString()));

               SqlParameter prmMLSID = new SqlParameter();
               prmMLSID.SqlDbType = System.Data.SqlDbType.Int;
               prmMLSID.ParameterName = "@MLSID";
               prmMLSID.Value = mlsid;
               myCommand.Parameters.Add(prmMLSID);
               myCommand.Parameters.AddWithValue("@MLSToken", mlstoken);

               myCommand.Connection.Open();
               using (SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection))
               if (myReader.HasRows == true)
               {
                   // Only the first row is read. Any further rows returned by the procedure are
                   // ignored.
                   myReader.Read();
                   txtMLSID.Text = myReader["MLSID"].ToString();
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
                   ddlBedNum.SelectedValue = myReader["BedNum"].ToString();
                   ddlBathNum.SelectedValue = myReader["BathNum"].ToString();
                   txtYearBuilt.Text = myReader["YearBuilt"].ToString();
                   txtDescription.Text = myReader["Description"].ToString();
                   txtElementarySchool.Text = myReader["ElementarySchool"].ToString();
                   txtMiddleSchool.Text = myReader["MiddleSchool"].ToString();
                   txtHighSchool.Text = myReader["HighSchool"].ToString();

                   // Each nullable column is guarded with a DBNull check. A null leaves the
                   // control at its default ("< Please select >" or unchecked) instead of failing
                   // on conversion or selection.
                   if (myReader["Status"] != DBNull.Value)
                   {
                       string _mlsstatus = Convert.ToString(myReader["Status"]);
                       ddlMLSStatus.SelectedValue = _mlsstatus;
                   }

                   if (myReader["IsOccupied"] != DBNull.Value)
                   {
                       Boolean _isoccupied = Convert.ToBoolean(myReader["IsOccupied"]);
                       chkIsOccupied.Checked = _isoccupied;
                   }

                   if (myReader["PropertyTypeID"] != DBNull.Value)
                   {
                       string proptypeid = Convert.ToString(myReader["PropertyTypeID"]);
                       ddlPropertyType.SelectedValue = proptypeid;
                   }

                   if (myReader["HOATerm"] != DBNull.Value)
                   {
                       string hoaterm = Convert.ToString(myReader["HOATerm"]);
                       ddlHOATerm.SelectedValue = hoaterm;
                   }

                   if (myReader["MLSType"] != DBNull.Value)
                   {
                       string MLSType = Convert.ToString(myReader["MLSType"]);
                       ddlMLSType.SelectedValue = MLSType;
                   }

                   if (myReader["PhotoPath"] != DBNull.Value)
                   {
                       imgPropertyPhoto.ImageUrl = myReader["PhotoPath"].ToString();
                   }
                   // IsApproved is kept in both a hidden field and ViewState. btnConfirm_Click
                   // reads only the ViewState copy, so an approved listing keeps its flag when
                   // saved.
                   if (myReader["IsApproved"] != DBNull.Value)
                   {
                       hfIsApproved.Value = myReader["IsApproved"].ToString();
                       ViewState["IsApproved"] = myReader["IsApproved"].ToString();
                   }

                   // Edit appears only after a successful read, so editing is never offered for a
                   // listing that failed to load.
                   btnEdit.Visible = true;
                   bReturn = true;
                   myCommand.Connection.Close();
               }

           }

           return bReturn;
       }

       #endregion

       protected void btnConfirm_Click(object sender, EventArgs e)
       {
           // The id comes from txtMLSID, which LoadMLSData filled from the database row. An empty
           // box gives 0.
           int mlsid = (txtMLSID.Text == "") ? 0 : int.Parse(txtMLSID.Text);
           string mlstoken = hfMLSToken.Value;

           // The dropdown values are parsed directly. An unselected dropdown yields its "0"
           // placeholder value rather than an empty string.
           float dbBedNum = float.Parse(ddlBedNum.SelectedValue);
           float dbBathNum = float.Parse(ddlBathNum.SelectedValue);
           int iSqFt = (txtSqFt.Text == "") ? 0 : int.Parse(txtSqFt.Text);
           int iYearBuilt = (txtYearBuilt.Text == "") ? 0 : int.Parse(txtYearBuilt.Text);
           int iPropType = int.Parse(ddlPropertyType.SelectedValue);

           string strStreet = txtStreet.Text;
           string strCity = txtCity.Text;
           string strState = txtState.Text;
           string strZip = txtZip.Text;
           string strCounty = txtCounty.Text;
           string strCountry = txtCountry.Text;

           string strSubdivisionName = txtSubdivisionName.Text;
           string strDescription = txtDescription.Text;
           string strElementarySchool = txtElementarySchool.Text;
           string strMiddleSchool = txtMiddleSchool.Text;
           string strHighSchool = txtHighSchool.Text;

           // NumberStyles.Currency accepts the current culture's currency symbol and group
           // separators, and the cast to int drops the fraction. For example, "$1,250.75" under a
           // US culture parses to 1250.75 and is stored as 1250.
           int iTax = (txtTax.Text == "") ? 0 : (int)decimal.Parse(txtTax.Text, System.Globalization.NumberStyles.Currency);
           int iSalePrice = (txtSalePrice.Text == "") ? 0 : (int)decimal.Parse(txtSalePrice.Text, System.Globalization.NumberStyles.Currency);
           int iRentPrice = (txtRentPrice.Text == "") ? 0 : (int)decimal.Parse(txtRentPrice.Text, System.Globalization.NumberStyles.Currency);

           int iHOAFee = (txtHOAFee.Text == "") ? 0 : (int)decimal.Parse(txtHOAFee.Text, System.Globalization.NumberStyles.Currency);
           int iHOATerm = int.Parse(ddlHOATerm.SelectedValue);

           int iMLSType = int.Parse(ddlMLSType.SelectedValue);
           int iStatusType = int.Parse(ddlMLSStatus.SelectedValue);
           Boolean bIsOccupied = chkIsOccupied.Checked;
           Boolean bIsConfirmed = true;
           // If LoadMLSData never set the ViewState entry (a null IsApproved column), the listing
           // is saved as not approved.
           Boolean bIsApproved = (ViewState["IsApproved"] == null) ? false : Boolean.Parse(ViewState["IsApproved"].ToString());

           //Save the MLS parts first
           SqlCommand cmd = new SqlCommand();
           // This parameter captures the procedure's RETURN value. It is read back from the
           // parameter after execution, not from the scalar result.
           SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.ReturnValue, null);
           SQLHelper.AddParamToSQLCmd(cmd, "@BedNum", System.Data.SqlDbType.Float, 0, System.Data.ParameterDirection.Input, dbBedNum);
           SQLHelper.AddParamToSQLCmd(cmd, "@BathNum", System.Data.SqlDbType.Float, 0, System.Data.ParameterDirection.Input, dbBathNum);
           SQLHelper.AddParamToSQLCmd(cmd, "@SqFt", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iSqFt);
           SQLHelper.AddParamToSQLCmd(cmd, "@YearBuilt", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iYearBuilt);
           SQLHelper.AddParamToSQLCmd(cmd, "@Street", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, strStreet);
           SQLHelper.AddParamToSQLCmd(cmd, "@City", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, strCity);
           SQLHelper.AddParamToSQLCmd(cmd, "@State", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, strState);
           SQLHelper.AddParamToSQLCmd(cmd, "@County", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, strCounty);
           SQLHelper.AddParamToSQLCmd(cmd, "@Country", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, strCountry);
           SQLHelper.AddParamToSQLCmd(cmd, "@Zip", System.Data.SqlDbType.NVarChar, 10, System.Data.ParameterDirection.Input, strZip);
           SQLHelper.AddParamToSQLCmd(cmd, "@SubdivisionName", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, strSubdivisionName);
           SQLHelper.AddParamToSQLCmd(cmd, "@Description", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, strDescription);
           SQLHelper.AddParamToSQLCmd(cmd, "@MLSType", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iMLSType);
           SQLHelper.AddParamToSQLCmd(cmd, "@HOAFee", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iHOAFee);
           SQLHelper.AddParamToSQLCmd(cmd, "@HOATerm", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iHOATerm);
           SQLHelper.AddParamToSQLCmd(cmd, "@Tax", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iTax);
           SQLHelper.AddParamToSQLCmd(cmd, "@SalePrice", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iSalePrice);
           SQLHelper.AddParamToSQLCmd(cmd, "@RentPrice", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iRentPrice);
           SQLHelper.AddParamToSQLCmd(cmd, "@MLSToken", System.Data.SqlDbType.NVarChar, 50, System.Data.ParameterDirection.Input, mlstoken);
           SQLHelper.AddParamToSQLCmd(cmd, "@ElementarySchool", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, strElementarySchool);
           SQLHelper.AddParamToSQLCmd(cmd, "@MiddleSchool", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, strMiddleSchool);
           SQLHelper.AddParamToSQLCmd(cmd, "@HighSchool", System.Data.SqlDbType.NVarChar, 250, System.Data.ParameterDirection.Input, strHighSchool);

           SQLHelper.AddParamToSQLCmd(cmd, "@IsOccupied", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, bIsOccupied);
           SQLHelper.AddParamToSQLCmd(cmd, "@IsConfirmed", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, bIsConfirmed);
           SQLHelper.AddParamToSQLCmd(cmd, "@IsApproved", System.Data.SqlDbType.Bit, 0, System.Data.ParameterDirection.Input, bIsApproved);

           SQLHelper.AddParamToSQLCmd(cmd, "@PropertyTypeID", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, iPropType);
           SQLHelper.AddParamToSQLCmd(cmd, "@MLSID", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, mlsid);
           SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSavePublicMLS");
           SQLHelper.ExecuteScalarCmd_NordaVioMain(cmd);
           int iReturnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);


           // A positive return is treated as the saved listing's id and names the photo. A zero or
           // negative return shows nothing and leaves Save enabled.
           if (iReturnValue > 0)
           {
               // HasFile is checked first, so IsImageUpload only inspects a real upload. A failed
               // image check skips the photo and still counts the save as successful.
               if(FileUpload1.HasFile && IsImageUpload(FileUpload1))
               {
                   //Save the photo 
                   //This one is for the URL path
                   string mls_img_path = ConfigurationManager.AppSettings["NordaVioMLSPhotoPath"].ToString();
                   //This one is for the file copy
                   string fullpath = Server.MapPath(mls_img_path);
                   // GetFileName strips any client-side folder from the posted name, and spaces
                   // become underscores.
                   string fn = System.IO.Path.GetFileName(FileUpload1.FileName).Replace(" ", "_");
                   // The URL and the disk path share the same name, so the configured path must
                   // end with a separator. For example, id 42 and "my house.jpg" give the setting
                   // followed by "42_my_house.jpg".
                   string fullurl = mls_img_path + iReturnValue + "_" + fn;
                   string fullfilepath = fullpath + iReturnValue + "_" + fn;

                   FileUpload1.SaveAs(fullfilepath);
                   // mlsid is replaced by the id the procedure returned, so the PhotoPath update
                   // targets the row just saved even when the form's id was 0.
                   mlsid = iReturnValue;
                   string imgupdatesql = "UPDATE rs_tblMLS SET PhotoPath=@PhotoPath WHERE MLSID=@MLSID";
                   cmd = new SqlCommand();

                   SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.ReturnValue, null);
                   SQLHelper.AddParamToSQLCmd(cmd, "@PhotoPath", System.Data.SqlDbType.NVarChar, 150, System.Data.ParameterDirection.Input, fullurl);
                   SQLHelper.AddParamToSQLCmd(cmd, "@MLSID", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, mlsid);
                   SQLHelper.SetCommandType(cmd, CommandType.Text, imgupdatesql);
                   SQLHelper.ExecuteScalarCmd_NordaVioMain(cmd);
               }
               
               string returnURL = string.Empty;
              if (Session["PreviousURL"] != null)
                  returnURL = Session["PreviousURL"].ToString();
              else
                  returnURL = Request.UrlReferrer.ToString();

              ucModalActionMessageControl.ShowModal("Property Successfully Saved!", returnURL, true);
              // Save is disabled after success so a second click cannot resubmit the same form.
              btnSave.Enabled = false;
           }
       }

       private static bool IsImageUpload(FileUpload upload)
       {
           // A name without an extension is rejected before any decoding.
           string ext = System.IO.Path.GetExtension(upload.FileName);
           if (string.IsNullOrEmpty(ext))
               return false;
           System.IO.Stream input = upload.PostedFile.InputStream;
           try
           {
               // Image.FromStream decodes the upload. Data that is not a decodable image throws
               // ArgumentException, which the catch below turns into false.
               using (System.Drawing.Image img = System.Drawing.Image.FromStream(input))
               {
                   foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
                   {
                       // Only the decoder whose format matches the decoded image counts, so a PNG
                       // file renamed to .jpg is rejected.
                       if (codec.FormatID != img.RawFormat.Guid || codec.FilenameExtension == null)
                           continue;
                       foreach (string pattern in codec.FilenameExtension.Split(';'))
                       {
                           // Patterns such as "*.JPG" lose the leading "*" and are compared
                           // without regard to case. For example, a decoded JPEG named
                           // "house.jpeg" matches the pattern "*.JPEG" and returns true.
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
               // The stream is rewound whether or not decoding succeeded, so later reads of the
               // upload start at its first byte.
               input.Position = 0;
           }
           return false;
       }

    }
}
