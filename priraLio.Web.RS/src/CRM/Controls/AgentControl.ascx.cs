/*
 * A user control that shows, edits, deletes and saves one agent row of rs_tblEmployee for the
 * signed-in user's company, with an optional photo upload. LoadAgentData fills the form and stores
 * the agent's ReportsTo id in ViewState. The edit and delete handlers compare that stored id with
 * the signed-in employee id; if it was never stored, it reads as 0. Save runs a stored procedure
 * and, when it returns a positive id, writes any valid uploaded image under a name built from that
 * id and records its path on the row. Successful delete and save show a modal that points back to
 * the Session PreviousURL or the referrer.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.CRM.Controls
{
   public partial class AgentControl : RSBaseUserControl
   {
      #region Page Load

      /// <summary>
      /// The action values are compared case-sensitively, so only the exact strings "edit" and
      /// "add" swap the buttons. This runs on every load, postbacks included.
      /// </summary>
      protected void Page_Load(object sender, EventArgs e)
      {
         if (Request.QueryString["action"] == "edit")
         {
            btnEditAgent.Visible = false;
            btnSaveAgent.Visible = true;
         }
         if (Request.QueryString["action"] == "add")
         {
            btnEditAgent.Visible = false;
            btnSaveAgent.Visible = true;
         }
      }

      #endregion

      #region Events

      /// <summary>
      /// A URL stored in Session takes precedence over the browser's referrer.
      /// </summary>
      protected void btnReturn_Click(object sender, EventArgs e)
      {
         string PreviousURL = String.Empty;
         if (Session["PreviousURL"] != null)
            PreviousURL = Session["PreviousURL"].ToString();
         else
            PreviousURL = Request.UrlReferrer.ToString();

         Response.Redirect(PreviousURL);
      }

      /// <summary>
      /// Editing needs both write permission and that the signed-in employee is the agent's
      /// ReportsTo. For example, ReportsTo 12 and a writing user with id 12 unlock the form, while
      /// user 13 gets the permission modal.
      /// </summary>
      protected void btnEditAgent_Click(object sender, EventArgs e)
      {
         int repsto = (ViewState["ReportsTo"] == null ? 0 : (int)ViewState["ReportsTo"]);
         RSUserIdentity ui = GetRSUserIdentity();
         if (ui.RSCanWrite && ui.RSEmployeeId == repsto )
         {
            SetControlEnabledState(true);
            btnEditAgent.Visible = false;
            btnSaveAgent.Visible = true;
         }
         else
            ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
      }

      /// <summary>
      /// Delete checks only that the signed-in employee matches the stored ReportsTo id.
      /// </summary>
      protected void btnDeleteAgent_Click(object sender, EventArgs e)
      {
         int repsto = (ViewState["ReportsTo"] == null ? 0 : (int)ViewState["ReportsTo"]);
         RSUserIdentity ui = GetRSUserIdentity();

         if (repsto == ui.RSEmployeeId)
         {
            // An empty id box gives 0. Text that is not an integer makes Convert.ToInt32 throw.
            int sEmplID = (txtEmployeeID.Text == "" ? 0 : System.Convert.ToInt32(txtEmployeeID.Text));
            // A new agent that is not saved yet has no id: nothing is deleted and no message is shown.
            if (sEmplID > 0)
            {
               SqlCommand cmd = new SqlCommand();
               SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
               SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID", SqlDbType.Int, 0, ParameterDirection.Input, sEmplID);
               SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, ui.RSCompanyId);
               // The CompanyID filter keeps the delete inside the user's company, so a matching
               // EmployeeID under another company removes nothing.
               SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblEmployee WHERE EmployeeID=@EmployeeID AND CompanyID=@CompanyId");
               SQLHelper.ExecuteScalarCmd(cmd);

               string st1 = String.Empty;
               if (Session["PreviousURL"] != null)
                  st1 = Session["PreviousURL"].ToString();
               else
                  st1 = Request.UrlReferrer.ToString();
               ucModalActionMessageControl.ShowModal("Agent Deleted Successfully!", st1, true);
            }
         }
         else
            ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
      }

      #endregion

      #region Functions

      public void SetControlEnabledState(bool bstate)
      {
         //recursively enables or disables all controls on the page
         RSCommonFunctions.SetControlsEnabledState(this, bstate);
      }

      /// <summary>
      /// Returns true only when a row matches both the agent id and the company id, and then fills
      /// every field from it. With no match, it prefills ReportsTo with the signed-in employee and
      /// returns false, so a new agent reports to its creator.
      /// </summary>
      public bool LoadAgentData(int companyid, int agentid)
      {
         bool retresult = false;

         string sql = "select * from rs_tblEmployee where EmployeeID=@EmployeeID and companyid=@companyid";

         SqlCommand cmd;
         SqlParameter sparam;
         // The connection string name comes from GetRSCompanyConnectionString and is looked up in
         // the application configuration.
         SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
         cmd = new SqlCommand(sql, conn);
         sparam = new SqlParameter();
         sparam.SqlDbType = SqlDbType.Int;
         sparam.ParameterName = "@EmployeeID";
         sparam.Value = agentid;
         cmd.Parameters.Add(sparam);

         sparam = new SqlParameter();
         sparam.SqlDbType = SqlDbType.Int;
         sparam.ParameterName = "@companyid";
         sparam.Value = companyid;
         cmd.Parameters.Add(sparam);

         conn.Open();
         SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
         if (dr.HasRows)
         {
            // Only the first row is read, because EmployeeID together with companyid is expected
            // to pick out one agent.
            dr.Read();
            txtEmployeeID.Text = agentid.ToString();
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

            // When ReportsTo is NULL, the text box, hidden field and ViewState are left as they
            // were. In that case the edit and delete checks see 0.
            if (!(dr["ReportsTo"] == System.DBNull.Value))
            {
               int rptsto = System.Convert.ToInt32(dr["ReportsTo"].ToString());
               txtReportsTo.Text = RSCommonFunctions.GetEmployeeNameByID(companyid, rptsto);
               hfReportsTo.Value = rptsto.ToString();
               // ViewState is the copy that the edit, delete and save handlers read back.
               ViewState["ReportsTo"] = rptsto;
            }

            if (!(dr["isLicensed"] == System.DBNull.Value))
            {
               bool islicensed = System.Convert.ToBoolean(dr["isLicensed"]);
               chkIsLicensed.Checked = islicensed;
            }

            if (!(dr["HireDate"] == System.DBNull.Value))
            {
               DateTime hdate = System.Convert.ToDateTime(dr["HireDate"]);
               // The date is shown in the server culture's short format. Save later sends this
               // text back unchanged as NVarChar.
               txtHireDate.Text = hdate.ToShortDateString();
            }

            if (!(dr["BirthDate"] == System.DBNull.Value))
            {
               DateTime bdate = System.Convert.ToDateTime(dr["BirthDate"]);
               txtBirthDate.Text = bdate.ToShortDateString();
            }

            txtNote.Text = dr["Note"].ToString();
            txtTitle.Text = dr["Title"].ToString();
            txtTitleOfCourtesy.Text = dr["TitleOfCourtesy"].ToString();

            if (!(dr["PhotoPath"] == System.DBNull.Value))
            {
               imgAgentPhoto.ImageUrl = dr["PhotoPath"].ToString();
            }

            btnEditAgent.Visible = true;
            retresult = true;

            // In edit mode the fields stay enabled. Otherwise the form is locked read-only until
            // the edit button passes its permission check.
            if (Request.QueryString["action"] == "edit")
            {
            }
            else
            {
               btnEditAgent.Visible = true;
               SetControlEnabledState(false);
            }

         }
         else
         {
            // With no matching row, the form is treated as a new agent.
            RSUserIdentity ui = GetRSUserIdentity();
            //Prepopulate with new default values
            txtReportsTo.Text = RSCommonFunctions.GetEmployeeNameByID(ui.RSCompanyId, ui.RSEmployeeId );
            hfReportsTo.Value = ui.RSEmployeeId.ToString();
            ViewState["ReportsTo"] = ui.RSEmployeeId;
         }

         conn.Close();

         return retresult;
      }

      /// <summary>
      /// Accepts a file only when its name has an extension, GDI+ can decode its bytes, and the
      /// decoder for the decoded format lists that extension. For example, PNG data named photo.jpg
      /// decodes as PNG. The PNG decoder's patterns do not include ".jpg", so the method returns
      /// false.
      /// </summary>
      private static bool IsImageFile(HttpPostedFile file, string fileName)
      {
         string ext = Path.GetExtension(fileName);
         if (String.IsNullOrEmpty(ext))
            return false;
         try
         {
            // The using statement disposes the decoded image, which is only needed for its
            // RawFormat.
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(file.InputStream))
            {
               foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
               {
                  if (codec.FormatID != img.RawFormat.Guid || codec.FilenameExtension == null)
                     continue;
                  foreach (string pattern in codec.FilenameExtension.Split(';'))
                  {
                     // Codec patterns look like "*.JPG;*.JPEG". Trimming spaces and the leading
                     // '*' turns "*.JPG" into ".JPG", which then matches ".jpg" ignoring case.
                     if (String.Equals(pattern.Trim().TrimStart('*'), ext, StringComparison.OrdinalIgnoreCase))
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
            // The stream is rewound whether or not decoding succeeded, so later reads start at the
            // first byte.
            file.InputStream.Position = 0;
         }
         return false;
      }

      #endregion

      /// <summary>
      /// Saving needs only write permission. An EmployeeID of 0 is sent for an agent with no id
      /// yet, and the procedure's positive return value is taken as the saved agent's id.
      /// </summary>
      protected void btnSaveAgent_Click(object sender, EventArgs e)
      {
         string fn = "";
         string mn = "";
         string ln = "";
         string em = "";
         string hp = "";
         string cp = "";
         string st = "";
         string ct = "";
         string sts = "";
         string cnt = "";
         string pc = "";
         string hd = "";
         string bd = "";
         string nt = "";
         string ttl = "";
         string ttlc = "";
         bool islicensed = false;
         int reportsto = 0;
         int sEmplID = 0;

         RSUserIdentity ui = GetRSUserIdentity();
         if (ui.RSCanWrite)
         {
            int compid = ui.RSCompanyId;

            islicensed = chkIsLicensed.Checked;
            fn = txtFirstName.Text.Trim();
            mn = txtMiddleName.Text.Trim();
            ln = txtLastName.Text.Trim();
            em = txtEmail.Text.Trim();
            hp = txtHomePhone.Text.Trim();
            cp = txtCellPhone.Text.Trim();
            st = txtStreet.Text.Trim();
            ct = txtCity.Text.Trim();
            sts = txtState.Text.Trim();
            cnt = txtCountry.Text.Trim();
            pc = txtPostalCode.Text.Trim();
            hd = txtHireDate.Text.Trim();
            bd = txtBirthDate.Text.Trim();
            nt = txtNote.Text.Trim();
            ttl = txtTitle.Text.Trim();
            ttlc = txtTitleOfCourtesy.Text.Trim();
            // ReportsTo is taken from ViewState, not from hfReportsTo, and is 0 if LoadAgentData
            // never stored it.
            reportsto = (ViewState["ReportsTo"] == null ? 0 : (int)ViewState["ReportsTo"]);

            sEmplID = (txtEmployeeID.Text == "" ? 0 : System.Convert.ToInt32(txtEmployeeID.Text));

            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue",	SqlDbType.Int,0,ParameterDirection.ReturnValue,null);
            SQLHelper.AddParamToSQLCmd(cmd, "@FirstName",	SqlDbType.NVarChar,30,ParameterDirection.Input, fn);
            SQLHelper.AddParamToSQLCmd(cmd, "@MiddleName",	SqlDbType.NVarChar,30,ParameterDirection.Input, mn);
            SQLHelper.AddParamToSQLCmd(cmd, "@LastName",	SqlDbType.NVarChar,30,ParameterDirection.Input, ln);
            SQLHelper.AddParamToSQLCmd(cmd, "@Email",	SqlDbType.NVarChar,50,ParameterDirection.Input, em);
            SQLHelper.AddParamToSQLCmd(cmd, "@HomePhone",	SqlDbType.NVarChar,15,ParameterDirection.Input, hp);
            SQLHelper.AddParamToSQLCmd(cmd, "@CellPhone",	SqlDbType.NVarChar,15,ParameterDirection.Input, cp);
            SQLHelper.AddParamToSQLCmd(cmd, "@Street",	SqlDbType.NVarChar,100,ParameterDirection.Input, st);
            SQLHelper.AddParamToSQLCmd(cmd, "@City",	SqlDbType.NVarChar,50,ParameterDirection.Input, ct);
            SQLHelper.AddParamToSQLCmd(cmd, "@State",	SqlDbType.NVarChar,50,ParameterDirection.Input, sts);
            SQLHelper.AddParamToSQLCmd(cmd, "@Country",	SqlDbType.NVarChar,50,ParameterDirection.Input, cnt);
            SQLHelper.AddParamToSQLCmd(cmd, "@PostalCode",	SqlDbType.NVarChar,10,ParameterDirection.Input, pc);

            SQLHelper.AddParamToSQLCmd(cmd, "@HireDate",	SqlDbType.NVarChar,15,ParameterDirection.Input, hd);
            SQLHelper.AddParamToSQLCmd(cmd, "@BirthDate",	SqlDbType.NVarChar,15,ParameterDirection.Input, bd);
            // Size -1 makes the parameter NVarChar(max), so notes are not truncated.
            SQLHelper.AddParamToSQLCmd(cmd, "@Note",	SqlDbType.NVarChar,-1,ParameterDirection.Input, nt);
            SQLHelper.AddParamToSQLCmd(cmd, "@Title",	SqlDbType.NVarChar,30,ParameterDirection.Input, ttl);
            SQLHelper.AddParamToSQLCmd(cmd, "@TitleOfCourtesy",	SqlDbType.NVarChar,25,ParameterDirection.Input, ttlc);
            SQLHelper.AddParamToSQLCmd(cmd, "@ReportsTo",	SqlDbType.Int,0,ParameterDirection.Input, reportsto );
            SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID",	SqlDbType.Int,0,ParameterDirection.Input, sEmplID);

            SQLHelper.AddParamToSQLCmd(cmd, "@isLicensed",	SqlDbType.Bit,0,ParameterDirection.Input, islicensed );
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId",	SqlDbType.Int,0,ParameterDirection.Input, compid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser",	SqlDbType.NVarChar,25,ParameterDirection.Input, ui.RSCurrentUser);

            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveEmployee");
            SQLHelper.ExecuteScalarCmd(cmd);
            // The return value is read after execution. A value of 0 or less skips the photo and
            // shows no message at all.
            int rval = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            if (rval > 0)
            {
               //save agent image
               if (FileUpload1.HasFile && IsImageFile(FileUpload1.PostedFile, FileUpload1.FileName))
               {
                  string webimgpath = ui.RSPhotoPath;
                  string imgpath = Server.MapPath(webimgpath);
                  string sfilename = "";

                  // Path.GetFileName drops any client-side folder part, and spaces become
                  // underscores.
                  sfilename = Path.GetFileName(FileUpload1.FileName).Replace(" ", "_");
                  // RSPhotoPath must end with a separator, because parts are joined by plain
                  // concatenation. For example, "~/photos/", id 42 and "my pic.png" give
                  // "~/photos/42_my_pic.png"; the disk path is built the same way from the
                  // Server.MapPath result.
                  string sWebFullImagePath = webimgpath + rval + "_" + sfilename;
                  string sImgSave = imgpath + rval + "_" + sfilename;
                  FileUpload1.SaveAs(sImgSave);

                  // Using the returned id lets the update find newly inserted agents too, whose id
                  // box was empty.
                  sEmplID = rval;
                  string commimage = @"UPDATE rs_tblEmployee SET PhotoName=@PhotoName, PhotoPath=@PhotoPath WHERE EmployeeID=@EmployeeId AND CompanyID=@CompanyId";
                  cmd = new SqlCommand();
                  SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                  SQLHelper.AddParamToSQLCmd(cmd, "@PhotoName",	SqlDbType.NVarChar,50,ParameterDirection.Input, sfilename);
                  SQLHelper.AddParamToSQLCmd(cmd, "@PhotoPath", SqlDbType.NVarChar, 255, ParameterDirection.Input, sWebFullImagePath);
                  SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID",	SqlDbType.Int,0,ParameterDirection.Input, sEmplID);
                  SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId",	SqlDbType.Int,0,ParameterDirection.Input, compid);

                  SQLHelper.SetCommandType(cmd, CommandType.Text, commimage );
                  SQLHelper.ExecuteScalarCmd(cmd);
               }
               string st1 = String.Empty;
               if (Session["PreviousURL"] != null)
                  st1 = Session["PreviousURL"].ToString();
               else
                  st1 = Request.UrlReferrer.ToString();
               ucModalActionMessageControl.ShowModal("Agent Successfully Saved!", st1 , true);
               // Disabling save stops a second submit from the same page.
               btnSaveAgent.Enabled = false;
            }
         }
         else
            ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
      }
   }
}
