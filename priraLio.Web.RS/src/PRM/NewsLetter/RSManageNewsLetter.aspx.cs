/*
 * Lets a company user with permission edit newsletters in a rich editor, start a new one from a
 * template, save it through a stored procedure, preview it and mail it to the company's employees.
 * Choosing an entry in either dropdown resets the other dropdown to "0", loads that row's HTML
 * into RadEditor1, and records the row id and whether it is a template in hfNewsLetterId and
 * hfIsTemplate. Those two hidden fields carry the selection across postbacks, so btnSave_Click
 * uses them to decide between inserting a new newsletter and updating the chosen one. Sending
 * mails whatever the editor holds at that moment, saved or not.
 */
using System;
using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Web.UI;
using System.Data.SqlClient;

using Telerik.Web.UI;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;


namespace priraLio.Web.RS.PRM.NewsLetter
{
    public partial class RSManageNewsLetter : RSBasePage
    {
        #region Event Handlers

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                InitializeNordaVioPage("Manage News Letter");
                
                RSUserIdentity rs = GetRSUserIdentity();

                // Without permission only the message shows; the dropdowns stay unfilled and the
                // editor panel is hidden.
                if (RSCommonFunctions.ValidatePermission(rs.RSGroupName, rs.RSPIN))
                {
                    RSDataLookupLoader.LoadNewsLetterTemplateDDL(rs.RSCompanyId, ddlTemplates, "", "0");
                    RSDataLookupLoader.LoadNewsLetterDDL(rs.RSCompanyId, ddlNewsLetters, "", "0");
                }
                else
                {
                    lblMessage.Text = "You Do Not Have Permission To View This Page!";
                    pnlBodyEditor.Visible = false;
                }
            }
        }


        protected void ddlTemplate_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the other dropdown keeps one selection at a time, so the hidden fields
            // describe the dropdown chosen last.
            ddlNewsLetters.SelectedValue = "0";            

            // Templates and newsletters are both rows of rs_tblNewsLetter, so the same loader and
            // the same preview page serve both.
            int newsletterid = Convert.ToInt32(ddlTemplates.SelectedValue.ToString());
            hfNewsLetterId.Value = newsletterid.ToString();
            // A "1" makes the next Save insert a new newsletter rather than overwrite the
            // template; the title is cleared so the copy gets its own name.
            hfIsTemplate.Value = "1";

            txtNewsLetterTitle.Text = "";

            RSUserIdentity RSIdentity = GetRSUserIdentity();            
            RadEditor1.Content = LoadNewsLetterData(RSIdentity.RSCompanyId, newsletterid);


            btnPreview.Attributes.Add("OnClick", "javascript:return fnLaunchWin('/RS/PRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid=" + newsletterid.ToString() + "','NewsLetter',600,600);");

            btnSave.Text = "Save As";
            // Choosing the "0" entry leaves the buttons as they were; for a template, save and
            // preview are shown but the send button is hidden.
            if (newsletterid > 0)
            {
                btnSave.Visible = true;
                btnPreview.Visible = true;
                btnSendNewLetter.Visible = false;
            }
        }

        protected void ddlNewsLetter_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            ddlTemplates.SelectedValue = "0";            

            int newsletterid = Convert.ToInt32(ddlNewsLetters.SelectedValue.ToString());
            hfNewsLetterId.Value = newsletterid.ToString();
            hfIsTemplate.Value = "0";
            // The title box starts with the newsletter's current name, so Save keeps that name
            // unless the user edits it.
            txtNewsLetterTitle.Text = ddlNewsLetters.SelectedItem.Text;

            RSUserIdentity RSIdentity = GetRSUserIdentity();
            RadEditor1.Content = LoadNewsLetterData(RSIdentity.RSCompanyId, newsletterid);

            btnPreview.Attributes.Add("OnClick", "javascript:return fnLaunchWin('/RS/PRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid=" + newsletterid.ToString() + "','NewsLetter',600,600);");

            btnSave.Text = "Save";
            if (newsletterid > 0)
            {
                btnSave.Visible = true;
                btnPreview.Visible = true;
                // Only a newsletter selection shows the send button.
                btnSendNewLetter.Visible = true;
            }
        }

        public string LoadNewsLetterData(int companyid, int newsletterid)
        {
             string htmlTemplate = "";   
            
            // Returns an empty string, which blanks the editor, when either id is not positive or
            // no row matches both ids; the company id filter keeps one company from loading
            // another's row.
            if (companyid > 0 && newsletterid > 0)
            {
                string sql = @"select * from rs_tblNewsLetter 
                                where newsletterid=@newsletterid and companyid=@companyid";


                SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                SqlCommand cmd = new SqlCommand(sql, connection);
                SqlParameter param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@newsletterid";
                param.Value = newsletterid;
                cmd.Parameters.Add(param);

                connection.Open();
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // Only the first matching row's Description, the stored HTML, is used.
                if (dr.HasRows)
                {
                    dr.Read();
                    htmlTemplate = dr["Description"].ToString();
                }

                connection.Close();
            }
            return htmlTemplate;
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // An empty hidden field, as when nothing has been chosen yet, counts as 0, which saves
            // a new newsletter.
            int newsletterid = hfNewsLetterId.Value == "" ? 0 : int.Parse(hfNewsLetterId.Value);

            // Example: with template 7 chosen, Save calls SaveNewsLetterByID(0); with newsletter
            // 12 chosen, it calls SaveNewsLetterByID(12).
            if(hfIsTemplate.Value == "1")
                SaveNewsLetterByID(0);
            else
                SaveNewsLetterByID(newsletterid);
       }

        protected void btnSendNewLetter_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            // The confirmation appears only when at least one address row was found; otherwise
            // nothing is shown.
            if (SendNewsLetterToCompanyEmployees(RSIdentity.RSCompanyId, RSIdentity.RSCompanyName, RSIdentity.RSCompanyEmail, RadEditor1.Content))
                ucModalActionMessageControl.ShowModal("Thank you.  Your email message has been sent.", "", true);
        }

        private bool SendNewsLetterToCompanyEmployees(int companyid, string companyname, string companyemail, string emailcontent)
        {
            bool emailSent = false;

            string sql = @"select email from rs_tblEmployee 
                            where companyid=@companyid and email is not null";


            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(sql, connection);
            SqlParameter param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            connection.Open();
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            // When no employee of the company has a non-null address, no mail is built and the
            // method returns false.
            if(dr.HasRows)
            {
                // For example, a company named "Alpha" gives the subject "Alpha - News Letter".
                string subject = companyname + " - News Letter";
                String SmtpServer = ConfigurationManager.AppSettings["SMTPServer"].ToString();
                String SmtpUser = ConfigurationManager.AppSettings["SMTPUser"].ToString();
                String SmtpPwd = ConfigurationManager.AppSettings["SMTPPassword"].ToString();

                SmtpClient smtpClient = new SmtpClient();
                MailMessage message = new MailMessage();
                message.IsBodyHtml = true;

                message.Body = emailcontent;
                message.From = new MailAddress(companyemail);
                
                // All addresses go into the To list of one message, so a single mail is sent;
                // empty strings are skipped, and if every row is empty the To list stays empty and
                // SmtpClient.Send throws InvalidOperationException.
                while(dr.Read())
                {
                        if(dr["Email"].ToString().Length > 0)
                            message.To.Add(new MailAddress(dr["Email"].ToString()));
                }

                message.Subject = subject;

                smtpClient.Credentials = new System.Net.NetworkCredential(SmtpUser, SmtpPwd);
                smtpClient.Host = SmtpServer;

                smtpClient.Send(message);
                message.Dispose();

                emailSent = true;
            }
            connection.Close();
            return emailSent;

        }

        #endregion

        #region Methods
        private void SaveNewsLetterByID(int newsletterid)
        {
            RSUserIdentity rs = GetRSUserIdentity();
            // Without write rights nothing is saved and the user sees a refusal instead.
            if (rs.RSCanWrite)
            {
                string htmltemplate = RadEditor1.Content;
                
                string title = txtNewsLetterTitle.Text;

                SqlCommand cmd = new SqlCommand();
                // The procedure's RETURN value lands in this parameter and is read after the call.
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, rs.RSCompanyId);
                SQLHelper.AddParamToSQLCmd(cmd, "@NewsLetterID", SqlDbType.Int, 0, ParameterDirection.Input, newsletterid);
                // Title and current user are sized at 25 characters, so longer text is cut to that
                // size; the description uses -1, nvarchar(max), so long HTML fits.
                SQLHelper.AddParamToSQLCmd(cmd, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, title);
                SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, htmltemplate);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rs.RSCurrentUser);
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveNewsLetter");
                // The one-argument overload runs the procedure on the signed-in user's company
                // database.
                SQLHelper.ExecuteScalarCmd(cmd);
                int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                // For an insert, a positive return value is kept as the row's id: a Save As from
                // template 7 that returns 42 sets hfNewsLetterId to "42" and hfIsTemplate to "0",
                // so the next Save updates row 42 instead of inserting again.
                if (newsletterid == 0 && result > 0)
                {
                    hfNewsLetterId.Value = result.ToString();
                    hfIsTemplate.Value = "0";
                }


                ucModalActionMessageControl.ShowModal("News Letter Successfully Saved!", "", true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            
        }
        #endregion

        
    }
}
