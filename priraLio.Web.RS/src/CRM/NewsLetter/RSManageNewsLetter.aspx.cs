/*
 * Lets a user load a newsletter template or a saved newsletter into the rich-text editor, then
 * save it or email it to the company's employees. The two drop-downs are exclusive: choosing from
 * one resets the other to "0". The chosen id and whether it came from the template list are kept
 * in hidden fields across postbacks, and btnSave_Click reads them to decide which id goes to the
 * save procedure. Sending reads every non-empty employee email for the company and sends one HTML
 * message built from the editor content.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.CRM.NewsLetter
{
   public partial class RSManageNewsLetter : RSBasePage
   {

      #region Page Load

      protected override void OnInit(EventArgs e)
      {
         base.OnInit(e);
      }

      protected void Page_Load(object sender, EventArgs e)
      {
         // Lists are bound only on the first request, so postbacks keep the selected values that
         // the change handlers read.
         if (!Page.IsPostBack)
         {
            InitializeNordaVioPage("Manage News Letter");
            RSUserIdentity ui = GetRSUserIdentity();

            // When this check fails, the drop-downs are never loaded and the editor panel is
            // hidden, leaving only the message.
            if (RSCommonFunctions.ValidatePermission(ui.RSGroupName, ui.RSPIN))
            {
               RSDataLookupLoader.LoadNewsLetterTemplateDDL(ui.RSCompanyId, ddlTemplates, "", "0");
               RSDataLookupLoader.LoadNewsLetterDDL(ui.RSCompanyId, ddlNewsLetters, "", "0");
            }
            else
            {
               lblMessage.Text = "You Do Not Have Permission To View This Page!";
               pnlBodyEditor.Visible = false;
            }
         }
      }

      #endregion

      #region Events

      protected void ddlTemplate_OnSelectedIndexChanged(object sender, EventArgs e)
      {
         // A template selection sets hfIsTemplate to "1" and clears the title, so a save stores
         // the content under a new title with id 0 instead of the template's id, which is why the
         // button reads "Save As".
         ddlNewsLetters.SelectedValue = "0";
         int newsletterid = Convert.ToInt32(ddlTemplates.SelectedValue.ToString());
         hfNewsLetterId.Value = newsletterid.ToString();
         hfIsTemplate.Value = "1";
         txtNewsLetterTitle.Text = "";

         RSUserIdentity ui = GetRSUserIdentity();
         //don't know why but it won't work if assign to .Text
         RadEditor1.Content = LoadNewsLetterData(ui.RSCompanyId, newsletterid);
         // The preview window gets the id through the query string, so it shows the stored copy
         // and not unsaved editor changes.
         btnPreview.Attributes.Add("OnClick", "javascript:return fnLaunchWin('/RS/CRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid=" + newsletterid.ToString() + "','NewsLetter',600,600);");
         btnSave.Text = "Save As";
         // For the "0" placeholder no button is changed and each keeps its previous visibility;
         // sending stays hidden for templates.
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
         // An existing newsletter keeps its title from the list's display text, and its own id is
         // used on save.
         txtNewsLetterTitle.Text = ddlNewsLetters.SelectedItem.Text;

         RSUserIdentity ui = GetRSUserIdentity();
         //don't know why but it won't work if assign to .Text
         RadEditor1.Content = LoadNewsLetterData(ui.RSCompanyId, newsletterid);
         btnPreview.Attributes.Add("OnClick", "javascript:return fnLaunchWin('/RS/CRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid=" + newsletterid.ToString() + "','NewsLetter',600,600);");
         btnSave.Text = "Save";
         if (newsletterid > 0)
         {
            btnSave.Visible = true;
            btnPreview.Visible = true;
            btnSendNewLetter.Visible = true;
         }
      }

      /// <summary>
      /// Returns the Description column of the row that matches both ids, or "" when no row
      /// matches. When either id is zero or negative, for example companyid 5 with newsletterid 0,
      /// it returns "" without opening a connection.
      /// </summary>
      public string LoadNewsLetterData(int companyid, int newsletterid)
      {
         string desc = "";
         if (companyid > 0 && newsletterid > 0)
         {
            string sql = "select * from rs_tblNewsLetter where newsletterid=@newsletterid and companyid=@companyid";

            SqlCommand cmd;
            SqlParameter sparam;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sql, conn);
            sparam = new SqlParameter();
            sparam.SqlDbType = SqlDbType.Int;
            sparam.ParameterName = "@companyid";
            sparam.Value = companyid;
            cmd.Parameters.Add(sparam);

            sparam = new SqlParameter();
            sparam.SqlDbType = SqlDbType.Int;
            sparam.ParameterName = "@newsletterid";
            sparam.Value = newsletterid;
            cmd.Parameters.Add(sparam);

            conn.Open();
            SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

            // Only the first matching row is read.
            if (dr.HasRows)
            {
               dr.Read();
               desc = dr["Description"].ToString();
            }
            conn.Close();
         }

         return desc;
      }

      protected void btnSave_Click(object sender, EventArgs e)
      {
         // An empty hidden field, as when nothing has been selected since the page loaded, gives
         // id 0.
         int newsletterid = (hfNewsLetterId.Value == "" ? 0 : int.Parse(hfNewsLetterId.Value));

         if (hfIsTemplate.Value == "1")
            SaveNewsLetterByID(0);
         else
            SaveNewsLetterByID(newsletterid);
      }

      protected void btnSendNewLetter_Click(object sender, EventArgs e)
      {
         //get all emails
         RSUserIdentity ui = GetRSUserIdentity();
         // The confirmation is shown only when the send method returns true, which needs at least
         // one employee row; with no rows nothing is shown.
         if (SendNewsLetterToCompanyEmployees(ui.RSCompanyId, ui.RSCompanyName, ui.RSCompanyEmail, RadEditor1.Content))
            ucModalActionMessageControl.ShowModal("Thank you.  Your email message has been sent.", "", true);
      }

      #endregion

      #region Functions

      private bool SendNewsLetterToCompanyEmployees(int companyid, string companyname, string companyemail, string emailcontent)
      {
         bool retval = false;
         // Nulls are filtered here, and empty strings are filtered in the read loop below.
         string sql = "select email from rs_tblEmployee where companyid=@companyid and email is not null";

         SqlCommand cmd;
         SqlParameter sparam;
         SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
         cmd = new SqlCommand(sql, conn);
         sparam = new SqlParameter();
         sparam.SqlDbType = SqlDbType.Int;
         sparam.ParameterName = "@companyid";
         sparam.Value = companyid;
         cmd.Parameters.Add(sparam);

         conn.Open();
         SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

         if (dr.HasRows)
         {
            //Get mail server config and credentials
            string subject = companyname + " - News Letter";
            string SmtpServer = ConfigurationManager.AppSettings["SMTPServer"].ToString();
            string mailuser = ConfigurationManager.AppSettings["SMTPUser"].ToString();
            string mailpassword = ConfigurationManager.AppSettings["SMTPPassword"].ToString();

            MailMessage objMailMessage = new MailMessage();

            //Set sending format to html
            objMailMessage.IsBodyHtml = true;

            //Set body message
            objMailMessage.Body = emailcontent;

            // The company's address is the sender; MailAddress throws on an empty or malformed
            // address, and the same holds for each recipient added below.
            objMailMessage.From = new MailAddress(companyemail);
            
            // Every address goes into the To list of this single message, so there is one Send
            // call for all recipients.
            while (dr.Read())
            {
               if (dr["Email"].ToString().Length > 0)
                  objMailMessage.To.Add(new System.Net.Mail.MailAddress(dr["Email"].ToString()));
            }
            
            objMailMessage.Subject = subject;

            // Authenticate to mail server
            NetworkCredential loginInfo = new NetworkCredential(mailuser, mailpassword);

            // Instantiate smtp client
            SmtpClient objSmtpClient = new SmtpClient();
            objSmtpClient.Credentials = loginInfo;
            objSmtpClient.Host=SmtpServer;           

            // An SMTP failure throws here instead of returning false, so the caller shows no
            // confirmation.
            objSmtpClient.Send(objMailMessage);
            objMailMessage.Dispose();
            retval = true;
         }
         conn.Close();

         return retval;
      }


      private void SaveNewsLetterByID(int newsletterid)
      {
         RSUserIdentity ui = GetRSUserIdentity();
         // Users without write access get a refusal in the modal and nothing is saved.
         if (ui.RSCanWrite)
         {
            string description = RadEditor1.Content;
            string title = txtNewsLetterTitle.Text;
            
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue",	SqlDbType.Int,0,ParameterDirection.ReturnValue,null);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId",	SqlDbType.Int,0,ParameterDirection.Input, ui.RSCompanyId);
            SQLHelper.AddParamToSQLCmd(cmd, "@NewsLetterID",	SqlDbType.Int,0,ParameterDirection.Input, newsletterid);
            SQLHelper.AddParamToSQLCmd(cmd, "@Title",	SqlDbType.NVarChar,25,ParameterDirection.Input, title);
            // A size of -1 is the SqlClient convention for NVarChar(max), so the full editor HTML
            // can be passed.
            SQLHelper.AddParamToSQLCmd(cmd, "@Description",	SqlDbType.NVarChar,-1,ParameterDirection.Input, description);

            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser",	SqlDbType.NVarChar,25,ParameterDirection.Input, ui.RSCurrentUser);

            // The procedure receives the company, the id (0 for a template copy), the title, the
            // content and the current user.
            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveNewsLetter");
            SQLHelper.ExecuteScalarCmd(cmd);
            int rv = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("News Letter Successfully Saved!", "", true);
         }
         else
            ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
      }

      #endregion
   }
}
