/*
 * Shows a request-for-quote form in a modal popup, either blank for a new public request or filled
 * from rs_tblRFQ for a stored one. ShowModal clears the fields, fills the industry list, loads a
 * stored request if asked, then opens the popup. For a stored request it hides the save button and
 * token panel, so the form is view-only apart from delete. A new request is saved only when the
 * visitor retypes the token shown on first load; the stored procedure's return value and that
 * token then go into a confirmation link mailed to the contact address. hfRFQID carries the
 * request id across postbacks, with empty meaning new.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.Modules.RFQ.Controls
{
    public partial class ModalPublicRFQControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The token is made only on the first request, so on later postbacks the label keeps
            // the value the visitor saw, and btnSave_Click compares against that same value.
            if (!IsPostBack)
            {
                lblRFQToken.Text = priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.GetRandomToken();
            }
        }

        public void ShowModal(int rfqid)
        {
            // Resetting comes first so values from a previously shown request never carry over,
            // and so the save button and token panel reappear after an earlier view-only display.
            this.ResetFields();
            priraLio.Web.RS.AppCode.Lib.RSDataLookupLoader.LoadPublicTypeDDL("INDUSTRY_CAT", ddlIndustryType, "< Please select >", "0");

            // Zero or less opens a blank form, and ResetFields has already left hfRFQID empty,
            // which btnSave_Click reads as a new request.
            if (rfqid > 0)
            {
                // The industry list is filled just above, and this load needs it before it can
                // select the stored IndustryType.
                this.LoadPublicRFQData(rfqid);
                hfRFQID.Value = rfqid.ToString();
                this.btnSave.Visible = false;
                this.pnlToken.Visible = false;
            }
            
            mpeModalRFQControl.Show();
        }

        protected void btnModalOK_Click(Object sender, EventArgs e)
        {
            mpeModalRFQControl.Hide();
            // Clearing the id keeps a later save from being sent as an update of the request that
            // was open.
            hfRFQID.Value = "";
        }

        /// <summary>
        /// Deletes the request the form shows through the Remove of the company's RFQ list behind
        /// the modal (ModalRFQControl), then closes the modal as a save does; the public list has
        /// no such list, so there the request is kept.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            RFQListControl rfqlist = NamingContainer as RFQListControl;

            // Deleting needs both write and delete rights and a hosting RFQListControl; if either
            // is missing, only the message is set and the modal stays open.
            if (rfqlist == null || !(rsuser.RSCanWrite && rsuser.RSCanDelete))
            {
                this.lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
            }
            else if (hfRFQID.Value != "")
            {
                // The parent list's remove handler gets the id as a Remove command argument, the
                // same shape its grid buttons send; an empty id never gets here, and in that case
                // no message is shown.
                rfqlist.gvRequest_Remove(sender, new CommandEventArgs("Remove", hfRFQID.Value));
                mpeModalRFQControl.Hide();
                hfRFQID.Value = "";
            }
        }

        public void LoadPublicRFQData(int rfqid)
        {
            // The id is stored even when no row is found.
            hfRFQID.Value = rfqid.ToString();

            if (rfqid > 0)
            {
                RSUserIdentity rsuser = GetRSUserIdentity();
                String SQL = "SELECT * FROM rs_tblRFQ WHERE RFQID=@RFQID";

                // This read opens its own connection from the NordaVioConnectionStringMain
                // setting; CloseConnection below ties that connection's life to the reader.
                SqlCommand sqlCmd1 = new SqlCommand(SQL, new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString()));

                SqlParameter prmRFQID = new SqlParameter();
                prmRFQID.SqlDbType = SqlDbType.Int;
                prmRFQID.ParameterName = "@RFQID";
                prmRFQID.Value = rfqid;
                sqlCmd1.Parameters.Add(prmRFQID);

                sqlCmd1.Connection.Open();
                SqlDataReader dr = sqlCmd1.ExecuteReader(CommandBehavior.CloseConnection);

                // Only the first matching row is read; when none matches, the fields keep what
                // ResetFields left, which is blank on the ShowModal path.
                if (dr.HasRows)
                {
                    dr.Read();
                    txtContactName.Text = dr["ContactName"].ToString();
                    txtEmail.Text = dr["ContactEmail"].ToString();
                    txtMobile.Text = dr["ContactMobile"].ToString();
                    txtOffice.Text = dr["ContactOffice"].ToString();
                    txtSubject.Text = dr["Subject"].ToString();
                    txtAdditionalInstruction.Text = dr["AdditionalInstruction"].ToString();
                    txtTerm.Text = dr["Term"].ToString();
                    txtDescription.Text = dr["Description"].ToString();
                    if (dr["BidCloseDt"] != System.DBNull.Value)
                    {
                        // The value is converted through its string form and shown without its
                        // time part, in the server's short date format.
                        DateTime dt = System.Convert.ToDateTime(dr["BidCloseDt"].ToString());
                        txtCloseDate.Text = dt.ToShortDateString();
                    }

                    // SelectedValue has to name an item already in ddlIndustryType, which
                    // ShowModal loads before it calls this method.
                    if (dr["IndustryType"] != System.DBNull.Value) ddlIndustryType.SelectedValue = dr["IndustryType"].ToString();

                }

                // Closing the connection also ends the reader because of CloseConnection.
                sqlCmd1.Connection.Close();
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            string RFQToken = this.lblRFQToken.Text;
            string InputRFQToken = this.txtRFQToken.Text;

            // The comparison is ordinal and case-sensitive, so a token typed in a different case
            // fails and nothing is stored.
            if (RFQToken == InputRFQToken)
            {
                // An empty id is sent as 0.
                int ID = (hfRFQID.Value == "" ? 0 : int.Parse(hfRFQID.Value));
                // The placeholder item has value "0", so an industry left unchosen is sent as 0.
                int IndustryType = int.Parse(ddlIndustryType.SelectedValue);
                string CloseDate = txtCloseDate.Text;
                string ContactName = txtContactName.Text;
                string ContactMobile = txtMobile.Text;
                string ContactOffice = txtOffice.Text;
                string ContactEmail = txtEmail.Text;
                string Subject = txtSubject.Text;
                string AdditionalInstruction = txtAdditionalInstruction.Text;
                string Term = txtTerm.Text;
                string Description = txtDescription.Text;

                SqlCommand sqMyCmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@IndustryType", SqlDbType.Int, 0, ParameterDirection.Input, (IndustryType));
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ContactName", SqlDbType.NVarChar, 50, ParameterDirection.Input, ContactName);
                // The close date text has to parse as a date under the server culture.
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@BidCloseDt", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(CloseDate));
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ContactMobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, ContactMobile);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ContactOffice", SqlDbType.NVarChar, 15, ParameterDirection.Input, ContactOffice);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ContactEmail", SqlDbType.NVarChar, 50, ParameterDirection.Input, ContactEmail);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Subject", SqlDbType.NVarChar, 250, ParameterDirection.Input, Subject);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@AdditionalInstruction", SqlDbType.NVarChar, -1, ParameterDirection.Input, AdditionalInstruction);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Term", SqlDbType.NVarChar, -1, ParameterDirection.Input, Term);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, Description);
                // The stored token is the same value placed in the link as p2.
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@RFQToken", SqlDbType.NVarChar, 50, ParameterDirection.Input, RFQToken);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@RFQID", SqlDbType.Int, 0, ParameterDirection.Input, ID);
                SQLHelper.SetCommandType(sqMyCmd, CommandType.StoredProcedure, "rs_uspSavePublicRFQ");

                SQLHelper.ExecuteScalarCmd_NordaVioMain(sqMyCmd);
                // The procedure's return value becomes p1 in the link: a return of 42 gives p1=42.
                int ReturnValue = Convert.ToInt32(sqMyCmd.Parameters["@ReturnValue"].Value);
                // The contact address is passed as both sender and recipient, so an empty email
                // field means no mail is sent.
                SendConfirmationEmail(ContactEmail, ContactEmail, ReturnValue.ToString(), RFQToken);
                this.lblMessage.Text = "Thank you.  Confirmation has been sent to the email specified.<br/>Please follow the instruction in the email to confirm the RFQ.";
                // Hiding save keeps the same form from being submitted again.
                this.btnSave.Visible = false;
            }
            else
            {
                this.lblMessage.Text = "The RFQ Token you entered does not match the RFQ Token displayed.";
                // ResetFields sets the colour back to blue the next time ShowModal runs.
                this.lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }
        }

        /// <summary>
        /// Builds a link from the NordaVioRFQConfirmURL app setting with the request id as p1
        /// and the token as p2. Nothing is sent when either address is empty.
        /// </summary>
        private void SendConfirmationEmail(string toemail, string fromemail, string rfqid, string rfqtoken)
        {
            string modbody = "";
            // With rfqid 42 and token abc, ?p1=42&p2=abc is appended to the configured address;
            // the setting has to be present because its value is used directly.
            modbody = "NordaVio RFQ Confirmation:  <br/><br/>Please click on the URL to complete your Request For Quote (RFQ) in NordaVio.<br>URL: " + System.Configuration.ConfigurationManager.AppSettings["NordaVioRFQConfirmURL"].ToString() + "?p1=" + rfqid + "&p2=" + rfqtoken;
            string modsubject = "NordaVio RFQ Confirmation";
            if (fromemail.Length > 0 && toemail.Length > 0) priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.SendEmail(modbody, modsubject, fromemail, toemail, "");
        }

        private void ResetFields()
        {
            // The typed token, the displayed token and the message text are not cleared, so the
            // first-load token stays in force across this page's postbacks.
            this.hfRFQID.Value = "";
            this.txtCloseDate.Text = "";
            this.txtContactName.Text = "";
            this.txtMobile.Text = "";
            this.txtOffice.Text = "";
            this.txtEmail.Text = "";
            this.ddlIndustryType.SelectedValue = "0";
            this.txtSubject.Text = "";
            this.txtAdditionalInstruction.Text = "";
            this.txtTerm.Text = "";
            this.txtDescription.Text = "";
            this.btnSave.Visible = true;
            this.pnlToken.Visible = true;
            this.lblMessage.ForeColor = System.Drawing.Color.Blue;
        }
    }
}
