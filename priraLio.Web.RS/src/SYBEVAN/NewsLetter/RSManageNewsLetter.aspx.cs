/*
 * Lets a user load either a template or a saved newsletter into a rich editor, save the edited
 * HTML through a stored procedure, and mail it to the company's contacts. Two hidden fields carry
 * the current record across postbacks. The dropdown handlers set hfNewsLetterId and hfIsTemplate,
 * and btnSave_Click reads them to choose between inserting a new record (id 0) and updating an
 * existing one. A template therefore always saves as a new newsletter, and after that insert the
 * hidden fields point at the new record. Sending mails the editor's current content, not the
 * stored row.
 */
using System;
using System.Web; 
using System.Web.Security;
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Net.Mail;
using System.Net.Mime;
using System.Net; 
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.NewsLetter
{
    public partial class RSManageNewsLetter : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Manage News Letter");
                RSUserIdentity uidentity = GetRSUserIdentity();
               
                RSDataLookupLoader.LoadNewsLetterTemplateDDL(uidentity.RSCompanyId, this.ddlTemplates, "", "0");
                RSDataLookupLoader.LoadNewsLetterDDL(uidentity.RSCompanyId, this.ddlNewsLetters, "", "0"); 
            }
        }
        protected void ddlTemplate_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Resetting the other dropdown to its "0" entry keeps only one source selected at a
            // time, so the hidden fields match what is shown.
            this.ddlNewsLetters.SelectedValue = "0";

            int newsletterid = Convert.ToInt32(ddlTemplates.SelectedValue.ToString());
            this.hfNewsLetterId.Value = newsletterid.ToString();
            // The "1" flag makes the next Save insert a new record, so the template row itself is
            // never overwritten.
            this.hfIsTemplate.Value = "1";
            // The title is cleared because a template copy needs its own name before it is saved.
            this.txtNewsLetterTitle.Text = "";
            RSUserIdentity uidentity = GetRSUserIdentity();
            this.RadEditor1.Content = LoadNewsLetterData(uidentity.RSCompanyId, newsletterid);
            // The preview popup receives the selected id in its query string.
            btnPreview.Attributes.Add("OnClick", @"javascript:return fnLaunchWin('/RS/SYBEVAN/NewsLetter/PreviewNewsLetter.aspx?newsletterid=" + newsletterid.ToString() + "','NewsLetter',600,600);"); 
            this.btnSave.Text = "Save As";
            // When the "0" entry is picked, the id is 0, the editor is emptied and the buttons
            // keep whatever visibility they had before.
            if (newsletterid > 0)
            {
                this.btnSave.Visible = true;
                this.btnPreview.Visible = true;
                // Only saved newsletters can be sent, so the send button stays hidden for
                // templates.
                this.btnSendNewLetter.Visible = false; 
            }
        }
        protected void ddlNewsLetter_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            this.ddlTemplates.SelectedValue = "0"; 
            
            int newsletterid = Convert.ToInt32(ddlNewsLetters.SelectedValue.ToString());
            this.hfNewsLetterId.Value = newsletterid.ToString();
            this.hfIsTemplate.Value = "0";
            // The dropdown's display text serves as the title, so a plain Save keeps the current
            // name unless the user edits it.
            this.txtNewsLetterTitle.Text = ddlNewsLetters.SelectedItem.Text;
            RSUserIdentity uidentity = GetRSUserIdentity();
            this.RadEditor1.Content = LoadNewsLetterData(uidentity.RSCompanyId, newsletterid);
            btnPreview.Attributes.Add("OnClick", @"javascript:return fnLaunchWin('/RS/SYBEVAN/NewsLetter/PreviewNewsLetter.aspx?newsletterid=" + newsletterid.ToString() + "','NewsLetter',600,600);"); 
            this.btnSave.Text = "Save";
            if (newsletterid > 0)
            {
                this.btnSave.Visible = true;
                this.btnPreview.Visible = true;
                this.btnSendNewLetter.Visible = true; 
            }
        }
        /// <summary>
        /// Returns the Description column of the row matching both the newsletter id and the
        /// company. It returns an empty string when either id is not positive or no row matches, so
        /// an id from another company loads nothing.
        /// </summary>
        public string LoadNewsLetterData(int companyid, int newsletterid)
        {
            string description = "";
            if ((companyid > 0) && (newsletterid > 0))
            {
                string cmdtext = "select * from rs_tblNewsLetter where newsletterid=@newsletterid and companyid=@companyid";

                SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                SqlCommand cmd = new SqlCommand(cmdtext, connection);
                SqlParameter sqlparam = new SqlParameter();
                sqlparam.SqlDbType = System.Data.SqlDbType.Int;
                sqlparam.ParameterName = "@companyid";
                sqlparam.Value = companyid;
                cmd.Parameters.Add(sqlparam);

                SqlParameter sqlparam2 = new SqlParameter();
                sqlparam2.SqlDbType = System.Data.SqlDbType.Int;
                sqlparam2.ParameterName = "@newsletterid";
                sqlparam2.Value = newsletterid;
                cmd.Parameters.Add(sqlparam2);

                connection.Open();
                // CloseConnection ties the connection's lifetime to the reader.
                SqlDataReader sqlreader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (sqlreader.HasRows)
                {
                    // Only the first matching row is read.
                    sqlreader.Read();
                    description = sqlreader["Description"].ToString();
                }
                connection.Close();
            }
            return description;
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // An empty hidden field counts as 0, meaning no record has been selected yet.
            int newsletterid = (this.hfNewsLetterId.Value == "") ? 0 : int.Parse(this.hfNewsLetterId.Value);

            // For example, saving after picking template 5 calls SaveNewsLetterByID(0) and inserts
            // a new row, while saving after picking newsletter 12 calls SaveNewsLetterByID(12).
            if (this.hfIsTemplate.Value == "1")
                SaveNewsLetterByID(0);
            else
                SaveNewsLetterByID(newsletterid);
        }
        protected void btnSendNewLetter_Click(object sender, EventArgs e)
        {
            RSUserIdentity uidentity = GetRSUserIdentity();
            // The confirmation appears only when a message was actually sent. A company with no
            // matching contacts returns false and shows nothing.
            if (SendNewsLetterToCompanyContacts(uidentity.RSCompanyId, uidentity.RSCompanyName, uidentity.RSCompanyEmail, this.RadEditor1.Content))
                this.ucModalActionMessageControl.ShowModal("Thank you.  Your email message has been sent.", "", true);
        }
        /// <summary>
        /// Reads the company's contacts that have a non-null email. If there are any rows, it
        /// builds a single HTML message with the company address as sender and a subject of the
        /// company name plus " - News Letter", then sends it over SMTP. It returns true only after
        /// Send has returned.
        /// </summary>
        private bool SendNewsLetterToCompanyContacts(int companyid, string companyname, string companyemail, string emailcontent)
        {
            bool bsent = false;
            string cmdtext = "select email from rs_tblContact where companyid=@companyid and email is not null";
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            connection.Open();
            SqlDataReader sqlreader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            if (sqlreader.HasRows)
            {
                //Setup mailMessage
                string emailsubject = companyname + " - News Letter";
                // The SMTP host and credentials are read from appSettings on every send.
                string smtpServer = ConfigurationManager.AppSettings["SMTPServer"].ToString();
                string smtpUserName = ConfigurationManager.AppSettings["SMTPUser"].ToString();
                string smtpPassword = ConfigurationManager.AppSettings["SMTPPassword"].ToString();

                MailMessage mailMessage = new MailMessage();
                mailMessage.IsBodyHtml = true;
                mailMessage.Body = emailcontent;
                mailMessage.From = new MailAddress(companyemail);
                // Every contact goes on the Bcc line of one message, so no recipient sees the
                // other addresses.
                while (sqlreader.Read())
                {
                    // Rows with an empty email string are skipped, since the query only filters
                    // out nulls.
                    if (sqlreader["Email"].ToString().Length > 0)
                        mailMessage.Bcc.Add(new MailAddress(sqlreader["Email"].ToString()));  
                }
                mailMessage.Subject = emailsubject;

                SmtpClient emailClient = new SmtpClient();
                emailClient.Credentials = new NetworkCredential(smtpUserName, smtpPassword); 
                emailClient.Host = smtpServer; 
                emailClient.Send(mailMessage);
                mailMessage.Dispose();
                
                bsent = true;   
            }
            connection.Close();
            return bsent;
        }
        private void SaveNewsLetterByID(int newsletterid)
        {
            RSUserIdentity uidentity = GetRSUserIdentity();
            // Without write permission nothing is saved and a refusal modal is shown instead.
            if (uidentity.RSCanWrite)
            {
                string txtNewsLetter = this.RadEditor1.Content;
                string txtTitle = this.txtNewsLetterTitle.Text; 

                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, uidentity.RSCompanyId);
                SQLHelper.AddParamToSQLCmd(cmd, "@NewsLetterID", SqlDbType.Int, 0, ParameterDirection.Input, newsletterid);
                // The title and the current user are sent as nvarchar(25).
                SQLHelper.AddParamToSQLCmd(cmd, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, txtTitle);
                // A size of -1 sends the editor HTML as nvarchar(max).
                SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, txtNewsLetter);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, uidentity.RSCurrentUser);
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveNewsLetter");
                SQLHelper.ExecuteScalarCmd(cmd);
                int intReturnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                // On an insert, a positive return value is taken as the new id. For example, a
                // return of 42 sets hfNewsLetterId to "42" and hfIsTemplate to "0", so the next
                // Save calls SaveNewsLetterByID(42) and updates that row instead of inserting it
                // again.
                if (newsletterid == 0 && intReturnValue > 0)
                {
                    this.hfNewsLetterId.Value = intReturnValue.ToString();
                    this.hfIsTemplate.Value = "0";
                }

                // The success message appears for every permitted save, whatever value the
                // procedure returned.
                this.ucModalActionMessageControl.ShowModal("News Letter Successfully Saved!", "", true); 
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); 
        }
    }
}
