/*
 * Creates a new property record for the signed-in user's company and can attach an uploaded photo.
 * LoadPropertyData fills the property type list. btnSave_Click turns blank numeric fields into
 * zeros, calls rs_uspSaveProperty, and uses the returned id both to name the saved image file and
 * to update that row's PhotoPath. On success a message modal offers a way back to
 * Session["PreviousURL"] or, if that is missing, the referrer, which is also where btnReturn_Click
 * goes. Uploads are checked only by file extension, against the image decoders the system reports.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class AddPropertyControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string sSession = string.Empty;

            // When the session holds no previous URL the referrer is used, so the page must have
            // been reached from a link or form for this to find a target.
            if (Session["PreviousURL"] != null)
                sSession = Session["PreviousURL"].ToString();
            else
                sSession = Request.UrlReferrer.ToString();

            Response.Redirect(sSession);
        }

        public void LoadPropertyData(int companyid, int propertyid)
        {
            // Only the property type list is filled, scoped to the company, with "0" as the
            // placeholder value that btnSave_Click parses.
            priraLio.Web.RS.AppCode.Lib.RSDataLookupLoader.LoadTypeDDL(companyid, "PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // A property id of 0 is sent, and the id used afterwards comes from the procedure's
            // return value instead.
            int iPropertyid = 0;
            // Blank numeric boxes become 0. Any other text must parse as a number or the parse
            // throws before anything is saved. float.Parse follows the server culture, so "2.5"
            // needs a culture that uses a dot as the decimal separator.
            float iBedNum = txtBedNum.Text == "" ? 0 : float.Parse(txtBedNum.Text);
            float iBathNum = txtBathNum.Text == "" ? 0 : float.Parse(txtBathNum.Text);
            int iSqFt = txtSqFt.Text == "" ? 0 : int.Parse(txtSqFt.Text);
            int iYearBuilt = txtYearBuilt.Text == "" ? 0 : int.Parse(txtYearBuilt.Text);
            int iAppraisedValue = txtAppraisedValue.Text == "" ? 0 : int.Parse(txtAppraisedValue.Text);
            int iAssessedValue = txtAssessedValue.Text == "" ? 0 : int.Parse(txtAssessedValue.Text);
            int iPropTypeid = int.Parse(ddlPropertyType.SelectedValue);
            // No owner is linked, and occupancy starts false.
            int iOwnerid = 0;
            string sStreet = txtStreet.Text;
            string sCity = txtCity.Text;
            string sState = txtState.Text;
            string sZip = txtZip.Text;
            string sCounty = txtCounty.Text;
            string sCountry = txtCountry.Text;
            string sSubdivisionName = txtSubdivisionName.Text;
            string sDescription = txtDescription.Text;
            bool bIsOccupied = false;
            string sElementarySchool = txtElementarySchool.Text;
            string sMiddleSchool = txtMiddleSchool.Text;
            string sHighSchool = txtHighSchool.Text;

            RSUserIdentity rsuser = GetRSUserIdentity();

            // Without write permission nothing is saved, and the modal reports the refusal with no
            // return link.
            if (rsuser.RSCanWrite)
            {
                SqlCommand sqMyCmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@BedNum", SqlDbType.Float, 0, ParameterDirection.Input, iBedNum);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@BathNum", SqlDbType.Float, 0, ParameterDirection.Input, iBathNum);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@SqFt", SqlDbType.Int, 0, ParameterDirection.Input, iSqFt);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@YearBuilt", SqlDbType.Int, 0, ParameterDirection.Input, iYearBuilt);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@AppraisedValue", SqlDbType.Int, 0, ParameterDirection.Input, iAppraisedValue);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@AssessedValue", SqlDbType.Int, 0, ParameterDirection.Input, iAssessedValue);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Street", SqlDbType.NVarChar, 250, ParameterDirection.Input, sStreet);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCity);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, sState);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@County", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCounty);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCountry);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Zip", SqlDbType.NVarChar, 10, ParameterDirection.Input, sZip);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@SubdivisionName", SqlDbType.NVarChar, 250, ParameterDirection.Input, sSubdivisionName);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Description", SqlDbType.NVarChar, 250, ParameterDirection.Input, sDescription);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ElementarySchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, sElementarySchool);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@MiddleSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, sMiddleSchool);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@HighSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, sHighSchool);
                // The signed-in employee becomes the manager, and the company id and user name
                // come from the identity, not the form.
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ManagerID", SqlDbType.Int, 0, ParameterDirection.Input, rsuser.RSEmployeeId);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@OwnerID", SqlDbType.Int, 0, ParameterDirection.Input, iOwnerid);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@PropertyTypeID", SqlDbType.Int, 0, ParameterDirection.Input, iPropTypeid);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, iPropertyid);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@IsOccupied", SqlDbType.Bit, 0, ParameterDirection.Input, bIsOccupied);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, rsuser.RSCompanyId);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuser.RSCurrentUser);
                SQLHelper.SetCommandType(sqMyCmd, CommandType.StoredProcedure, "rs_uspSaveProperty");

                SQLHelper.ExecuteScalarCmd(sqMyCmd);
                int iRetVal = Convert.ToInt32(sqMyCmd.Parameters["@ReturnValue"].Value);

                // A return of zero or less shows no message and leaves save enabled.
                if (iRetVal > 0)
                {
                    // The photo step runs only after the record exists, because the file name and
                    // the PhotoPath update both need the new id.
                    if (FileUpload1.HasFile && IsImageFileName(FileUpload1.FileName))
                    {
                        string sPhotoPath = rsuser.RSPhotoPath;
                        String serverMappedpath = Server.MapPath(sPhotoPath);

                        // Only the file name part is kept and spaces become underscores. Id 17
                        // with "My House.jpg" gives "17_My_House.jpg", so photos of different
                        // properties with the same file name do not collide.
                        string imgname = Path.GetFileName(FileUpload1.FileName).Replace(" ", "_");

                        // The virtual path is stored in the database, and the mapped physical path
                        // is where the file is written. Both expect RSPhotoPath to end with a
                        // separator, since the name is appended directly.
                        string sFilePathSave = sPhotoPath + iRetVal + "_" + imgname;
                        string sFilePath = serverMappedpath + iRetVal + "_" + imgname;

                        FileUpload1.SaveAs(sFilePath);

                        iPropertyid = iRetVal;
                        // The update is limited to the user's company as well as the property id.
                        string sSQL = "UPDATE rs_tblProperty SET PhotoPath=@PhotoPath WHERE PropertyID=@PropertyID AND CompanyID=@CompanyId";

                        sqMyCmd = new SqlCommand();
                        SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                        SQLHelper.AddParamToSQLCmd(sqMyCmd, "@PhotoPath", SqlDbType.NVarChar, 150, ParameterDirection.Input, sFilePathSave);
                        SQLHelper.AddParamToSQLCmd(sqMyCmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, iPropertyid);
                        SQLHelper.AddParamToSQLCmd(sqMyCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, rsuser.RSCompanyId);

                        SQLHelper.SetCommandType(sqMyCmd, CommandType.Text, sSQL);

                        SQLHelper.ExecuteScalarCmd(sqMyCmd);
                    }

                    string sSuccessURL = string.Empty;

                    if (Session["PreviousURL"] != null)
                        sSuccessURL = Session["PreviousURL"].ToString();
                    else
                        sSuccessURL = Request.UrlReferrer.ToString();

                    ucModalActionMessageControl.ShowModal("Property Successfully Saved!", sSuccessURL, true);
                    // Disabling save keeps the form from being submitted again after success.
                    btnSave.Enabled = false;
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        private static bool IsImageFileName(string fileName)
        {
            // Path.GetExtension returns the extension with its dot, such as ".jpg", or empty when
            // there is none, which is rejected.
            string ext = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext)) return false;

            // Each decoder lists its extensions as a semicolon-separated pattern string such as
            // "*.JPG;*.JPEG". Trimming and removing the asterisk gives ".JPG", which matches
            // ".jpg" ignoring case. Only the name is checked, not the file contents.
            foreach (System.Drawing.Imaging.ImageCodecInfo codec in System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders())
            {
                foreach (string pattern in codec.FilenameExtension.Split(';'))
                {
                    if (string.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase)) return true;
                }
            }

            return false;
        }
    }
}
