/*
 * Lists, uploads and deletes file attachments for one property in the signed-in user's company. A
 * host calls LoadDocumentsByPropertyID first; it stores the company and property ids in hidden
 * fields and binds the matching rs_tblAttachment rows to the grid. On later postbacks, the upload
 * button and the grid's delete link read the property id back from hfPropertyId, change the data,
 * then rebind through that same method. If hfPropertyId was never filled, int.Parse in those
 * handlers throws.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Configuration;
using System.Data;
using System.Net.Mail;
using priraLio.Web.RS.Lib;
using priraLio.Web.RS.Business.Services;
using priraLio.Web.RS.AppCode.Services;
using System.Web.UI.HtmlControls;
using priraLio.Business;
using priraLio.Web.RS.AppCode.Lib;
using Telerik.Web.UI;

namespace priraLio.Web.RS.PRM.Controls
{
    public class DocumentControl : RSBaseUserControl
    {
        /// <summary>
        /// Both hidden fields are written only by LoadDocumentsByPropertyID; the handlers read
        /// hfPropertyId but take the company id from the user identity.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfCompanyId;
        protected System.Web.UI.WebControls.HiddenField hfPropertyId;
        protected System.Web.UI.WebControls.Panel pnlFileUpload;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected System.Web.UI.WebControls.Button btnSubmit;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.GridView gvDocuments;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Nothing is loaded on the first request, so the grid stays empty until the host calls
            // LoadDocumentsByPropertyID.
            if (!Page.IsPostBack)
            {
            }
        }

        /// <summary>
        /// Delete-link command handler; CommandArgument carries the attachment id as text, and
        /// Convert.ToInt32 throws if it is not numeric. The grid is rebound afterwards so the
        /// removed row disappears.
        /// </summary>
        protected void lnkDeleteAttachment_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsUserIdentity = GetRSUserIdentity();
            int propertyid = int.Parse(hfPropertyId.Value);

            int attachmentid = Convert.ToInt32(e.CommandArgument.ToString());
            DeleteAttachment(propertyid, attachmentid, rsUserIdentity.RSCompanyId);

            LoadDocumentsByPropertyID(rsUserIdentity.RSCompanyId, propertyid);
        }

        /// <summary>
        /// The DELETE matches a row only when property, attachment and company all agree. If
        /// nothing matches, no row is removed and no error is raised.
        /// </summary>
        private void DeleteAttachment(int propertyid, int attachmentid, int companyid)
        {
            string sql = "DELETE FROM rs_tblAttachment WHERE PropertyID=@propertyid AND AttachmentId=@attachmentid AND CompanyID=@companyid";

            SqlCommand command = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(command, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(command, "@propertyid", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
            SQLHelper.AddParamToSQLCmd(command, "@attachmentid", SqlDbType.Int, 0, ParameterDirection.Input, attachmentid);
            SQLHelper.AddParamToSQLCmd(command, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(command, CommandType.Text, sql);
            SQLHelper.ExecuteScalarCmd(command);
            int ret = Convert.ToInt32(command.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Returns true only when both ids are positive and the bound grid shows at least one row.
        /// For example, company 5 with property 0 runs no query, leaves the fields and grid
        /// unchanged, and returns false.
        /// </summary>
        public bool LoadDocumentsByPropertyID(int companyid, int propertyid)
        {
            bool rtn = false;
            if (companyid > 0 && propertyid > 0)
            {
                hfPropertyId.Value = propertyid.ToString();
                hfCompanyId.Value = companyid.ToString();

                //load attachments
                string selectSql = "SELECT * FROM rs_tblAttachment WHERE PropertyID=@propertyid AND CompanyID=@companyid";

                // The connection string name is resolved per company by
                // GetRSCompanyConnectionString and then looked up in the application's configured
                // connection strings.
                SqlCommand command = new SqlCommand(selectSql,
                    new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter parameter = new SqlParameter();
                parameter.SqlDbType = SqlDbType.Int;
                parameter.ParameterName = "@companyid";
                parameter.Value = companyid;
                command.Parameters.Add(parameter);

                parameter = new SqlParameter();
                parameter.SqlDbType = SqlDbType.NVarChar;
                parameter.ParameterName = "@propertyid";
                parameter.Value = propertyid;
                command.Parameters.Add(parameter);

                SqlDataAdapter adapter = new SqlDataAdapter(command);

                command.Connection.Open();
                DataSet ds = new DataSet();
                adapter.Fill(ds);

                gvDocuments.DataSource = ds;
                gvDocuments.DataBind();

                // Because the connection was opened explicitly, Fill leaves it open, so this call
                // is what closes it.
                command.Connection.Close();

                // Rows reflects what the grid bound, so an empty result set gives false.
                if (gvDocuments.Rows.Count > 0)
                {
                    rtn = true;
                }
            }
            return rtn;
        }

        /// <summary>
        /// The whole upload sits in one try block, so any failure, including an empty hfPropertyId,
        /// appears as "ERROR: " plus the exception message in lblMessage rather than propagating.
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            if (FileUpload1.HasFile)
            {
                try
                {
                    RSUserIdentity rsUserIdentity = GetRSUserIdentity();
                    int companyid = rsUserIdentity.RSCompanyId;
                    int propertyid = int.Parse(hfPropertyId.Value);
                    string fileFolder = rsUserIdentity.RSAttachmentPath;

                    // The type check runs before anything is written to disk or to the database,
                    // so a rejected file leaves no trace.
                    if (RSCommonFunctions.IsServerExecutableFile(FileUpload1.FileName))
                    {
                        lblMessage.Text = "This file type is not allowed.";
                        return;
                    }

                    string fullFolder = Server.MapPath(fileFolder);
                    // The property id and an underscore are prefixed, and spaces become
                    // underscores. For example, property 42 with "my plan.pdf" appends
                    // "42_my_plan.pdf" to the mapped folder.
                    string savedFileName = fullFolder + propertyid.ToString() + "_" + FileUpload1.FileName.Replace(" ", "_");

                    FileUpload1.SaveAs(savedFileName);

                    // The file is saved before the row is recorded. The virtual folder, not the
                    // mapped disk path, is passed so the stored path matches the configured
                    // attachment path.
                    SaveAttachmentDescription(companyid, propertyid, fileFolder, FileUpload1.PostedFile.FileName, FileUpload1.PostedFile.ContentLength, FileUpload1.PostedFile.ContentType);
                    LoadDocumentsByPropertyID(companyid, propertyid);
                }
                catch (Exception ex)
                {
                    lblMessage.Text = "ERROR: " + ex.Message.ToString();
                }
            }
            else
            {
                lblMessage.Text = "You have not specified a file.";
            }
        }

        /// <summary>
        /// Rebuilds FilePath with the same "propertyid_name" rule used for the saved file, but on
        /// the virtual folder. It then calls rs_uspSaveAttachment with AttachmentId 0 and the
        /// description typed into txtDescription. Parameter sizes cap the file name at 150,
        /// description at 155, content type at 50 and path at 255 characters.
        /// </summary>
        private void SaveAttachmentDescription(int companyid, int propertyid, string folder, string filename, int contentlength, string contenttype)
        {
            RSUserIdentity rsUserIdentity = GetRSUserIdentity();

            SqlCommand command = new SqlCommand();
            string description = txtDescription.Text;
            string filepath = folder + propertyid.ToString() + "_" + filename.Replace(" ", "_");

            SQLHelper.AddParamToSQLCmd(command, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(command, "@FileName", SqlDbType.NVarChar, 150, ParameterDirection.Input, filename);
            SQLHelper.AddParamToSQLCmd(command, "@Description", SqlDbType.NVarChar, 155, ParameterDirection.Input, description);
            SQLHelper.AddParamToSQLCmd(command, "@ContentLength", SqlDbType.Int, 0, ParameterDirection.Input, contentlength);
            SQLHelper.AddParamToSQLCmd(command, "@ContentType", SqlDbType.NVarChar, 50, ParameterDirection.Input, contenttype);
            SQLHelper.AddParamToSQLCmd(command, "@FilePath", SqlDbType.NVarChar, 255, ParameterDirection.Input, filepath);
            SQLHelper.AddParamToSQLCmd(command, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
            SQLHelper.AddParamToSQLCmd(command, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsUserIdentity.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(command, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, rsUserIdentity.RSCompanyId);
            SQLHelper.AddParamToSQLCmd(command, "@AttachmentId", SqlDbType.Int, 0, ParameterDirection.Input, 0);
            SQLHelper.SetCommandType(command, CommandType.StoredProcedure, "rs_uspSaveAttachment");
            SQLHelper.ExecuteScalarCmd(command);
            int ret = Convert.ToInt32(command.Parameters["@ReturnValue"].Value);
        }
    }
}
