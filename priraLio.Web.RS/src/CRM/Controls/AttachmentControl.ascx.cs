/*
 * An ASCX user control that lists, uploads and deletes file attachments for one account inside the
 * signed-in user's company. LoadAttachmentsByAccountID queries rs_tblAttachment, binds
 * gvAttachments and writes the account and company ids into hidden fields. Both click handlers
 * later read the account id back from hfAccountId, so the host must call the loader before an
 * upload or delete targets the right account. An upload writes the file to disk, records its
 * metadata through the rs_uspSaveAttachment procedure, then reloads the grid. A delete removes the
 * matching table row and reloads the grid the same way.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace priraLio.Web.RS.CRM.Controls
{
    public partial class AttachmentControl : RSBaseUserControl
    {
        /// <summary>
        /// Nothing runs on first load, so the grid stays empty until the host calls
        /// LoadAttachmentsByAccountID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

            }
        }

        /// <summary>
        /// CommandArgument carries the attachment id as text, and Convert.ToInt32 throws on a
        /// non-numeric value. The company id comes from the signed-in identity, not from
        /// hfCompanyId.
        /// </summary>
        protected void lnkDeleteAttachment_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity myrsuseridentity = GetRSUserIdentity();

            string accountid = hfAccountId.Value;
            int attachmentid = Convert.ToInt32(e.CommandArgument.ToString());
            DeleteAttachment(accountid, attachmentid, myrsuseridentity.RSCompanyId);

            // The grid is rebound so the deleted row no longer shows.
            LoadAttachmentsByAccountID(myrsuseridentity.RSCompanyId, accountid);

        }

        /// <summary>
        /// The row is removed only when account, attachment and company all match. With no match,
        /// zero rows are affected and this method reports nothing.
        /// </summary>
        private void DeleteAttachment(string accountid, int attachmentid, int companyid)
        {
            
            string sql = "DELETE FROM rs_tblAttachment WHERE AccountID=@accountid AND AttachmentId=@attachmentid AND CompanyID=@companyid";
            SqlCommand myc_sqlcmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@accountid", SqlDbType.NVarChar, 15, ParameterDirection.Input, accountid);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@attachmentid", SqlDbType.Int, 0, ParameterDirection.Input, attachmentid);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(myc_sqlcmd, CommandType.Text, sql);
            SQLHelper.ExecuteScalarCmd(myc_sqlcmd);
            

            int db_res = Convert.ToInt32(myc_sqlcmd.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Returns true only when companyid is positive, accountid is non-null and the bound grid
        /// has at least one row. For example, companyid 0 returns false at once and leaves the grid
        /// and hidden fields as they were.
        /// </summary>
        public bool LoadAttachmentsByAccountID(int companyid, string accountid)
        {
            bool res = false;
            if (companyid > 0 && accountid != null)
            {
                // The hidden fields keep the ids across postbacks for the delete and upload
                // handlers.
                hfAccountId.Value = accountid;
                hfCompanyId.Value = companyid.ToString();

                string sql;
                SqlCommand myc_sqlcmd;
                SqlParameter myc_param;
                SqlConnection myc_conn;

                sql = "SELECT * FROM rs_tblAttachment WHERE AccountID=@accountid AND CompanyID=@companyid";

                // The connection string's name is chosen per company by
                // GetRSCompanyConnectionString, then looked up in configuration.
                myc_conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                
                myc_sqlcmd = new SqlCommand(sql, myc_conn);

                myc_param = new SqlParameter();
                myc_param.SqlDbType = SqlDbType.Int;
                myc_param.ParameterName = "@companyid";
                myc_param.Value = companyid;
                myc_sqlcmd.Parameters.Add(myc_param);

                myc_param = new SqlParameter();
                myc_param.SqlDbType = SqlDbType.NVarChar;
                myc_param.ParameterName = "@accountid";
                myc_param.Value = accountid;
                myc_sqlcmd.Parameters.Add(myc_param);

                SqlDataAdapter da = new SqlDataAdapter(myc_sqlcmd);
                myc_conn.Open();
                DataSet dt = new DataSet();
                // The connection was opened explicitly, so Fill leaves it open and the Close below
                // is what releases it.
                da.Fill(dt);
                gvAttachments.DataSource = dt;
                gvAttachments.DataBind();
                myc_conn.Close();
                
                // Success is judged from the grid's bound rows rather than from the DataSet.
                if (gvAttachments.Rows.Count>0)
                    res = true;
            }

            return res;
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            if (FileUpload1.HasFile)
            {
                try
                {
                    RSUserIdentity myrsuseridentity = GetRSUserIdentity();
                    int companyId = myrsuseridentity.RSCompanyId;
                    string accountId = hfAccountId.Value;

                    string folder = myrsuseridentity.RSAttachmentPath;
                    string mapPath = Server.MapPath(folder);
                    // Spaces become underscores and the account id is prefixed. For example,
                    // account "A1" and file "my report.pdf" give "A1_my report.pdf" turned into
                    // "A1_my_report.pdf".
                    string storedName = accountId + "_" + FileUpload1.FileName.Replace(" ", "_");
                    // The check runs on the composed name, so a bad character in either the
                    // account id or the file name rejects the upload before anything is written.
                    if (storedName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    {
                        Label1.Text = "ERROR: Invalid file name.";
                        return;
                    }
                    // The file-type check uses the original upload name, not the stored name.
                    if (RSCommonFunctions.IsServerExecutableFile(FileUpload1.FileName))
                    {
                        Label1.Text = "This file type is not allowed.";
                        return;
                    }
                    string filePath = mapPath + storedName;
                    FileUpload1.SaveAs(filePath);

                    // The file is written before the metadata row. If the procedure throws, the
                    // catch below shows the error while the saved file stays on disk.
                    SaveAttachmentDescription(companyId, accountId, folder, FileUpload1.FileName, FileUpload1.PostedFile.ContentLength, FileUpload1.PostedFile.ContentType);

                    LoadAttachmentsByAccountID(companyId, accountId);
                }
                catch (Exception ex)
                {
                    // Any exception from the identity lookup, the disk write or the database call
                    // is shown in Label1 instead of propagating.
                    Label1.Text = "ERROR: " + ex.Message.ToString();
                }
            }
            else
            {
                Label1.Text = "You have not specified a file.";
            }
        }

        /// <summary>
        /// FilePath is rebuilt with the same naming formula as btnSubmit_Click but with the virtual
        /// folder. Saving "my report.pdf" for "A1" stores folder + "A1_my_report.pdf", while
        /// FileName keeps the original name. Company and user are read from the identity, and
        /// AttachmentId is passed as 0.
        /// </summary>
        private void SaveAttachmentDescription(int companyid, string accountid, string folder, string filename, int contentlength, string contenttype)
        {
            string description, filePath;
            filePath = folder + accountid + "_" + filename.Replace(" ", "_");
            description = txtDescription.Text;

            RSUserIdentity myrsuseridentity = GetRSUserIdentity();

            SqlCommand myc_sqlcmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@FileName", SqlDbType.NVarChar, 150, ParameterDirection.Input, filename);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@Description", SqlDbType.NVarChar, 155, ParameterDirection.Input, description);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@ContentLength", SqlDbType.Int, 0, ParameterDirection.Input, contentlength);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@ContentType", SqlDbType.NVarChar, 50, ParameterDirection.Input, contenttype);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@FilePath", SqlDbType.NVarChar, 255, ParameterDirection.Input, filePath);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@AccountID", SqlDbType.NVarChar, 15, ParameterDirection.Input, accountid);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, myrsuseridentity.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, myrsuseridentity.RSCompanyId);
            SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@AttachmentId", SqlDbType.Int, 0, ParameterDirection.Input, 0);
            SQLHelper.SetCommandType(myc_sqlcmd, CommandType.StoredProcedure, "rs_uspSaveAttachment");
            SQLHelper.ExecuteScalarCmd(myc_sqlcmd);

            int db_res = Convert.ToInt32(myc_sqlcmd.Parameters["@ReturnValue"].Value);
        }

    }
}
