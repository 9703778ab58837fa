/*
 * Shows and edits one client record of the signed-in user's company, with the client's orders,
 * attachments and activity history per activity code. On first load Page_Load reads the client id
 * from the query string and LoadClientData fills the labels and form fields from rs_tblClient.
 * Later steps read the account id and agent id back out of those labels, so LoadClientData has to
 * run before the order, attachment, button-visibility and activity-code steps. Each save button
 * updates one group of rs_tblClient columns, scoped by company and client id, then gives a modal a
 * URL that reloads the page with a selindex query value, which Page_Load turns into the open
 * accordion pane. Activity codes fill both a dropdown and an outer grid, whose row-bound handler
 * queries each code's history into a nested grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Drawing;
using System.Collections.Specialized;
using System.Web;

namespace priraLio.Web.RS.CRM.Controls
{
    public partial class ClientDetailControl : RSBaseUserControl
    {
        /// <summary>
        /// Loading runs only on the first request. On postbacks the controls keep their values, so
        /// the button handlers can read the lblClientID, lblAccountID and lblAgentID text set here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                int intClientid=0;
                RSUserIdentity _user = GetRSUserIdentity();

                // A missing Clientid leaves intClientid at 0, which LoadClientData treats as
                // nothing to load. A non-numeric value makes Convert.ToInt32 throw a
                // FormatException.
                if (Request.QueryString["Clientid"] != null)
                    intClientid = Convert.ToInt32(Request.QueryString["Clientid"].ToString());

                //load the client recrod
                LoadClientData(_user.RSCompanyId, intClientid);


                //load the client order
                string accountid = lblAccountID.Text;
                // The account id comes from the label LoadClientData just set, not from the query
                // string. If no client row was found, the label keeps whatever text it already
                // had. An empty string still passes LoadClientOrderList's null check.
                LoadClientOrderList(_user.RSCompanyId, accountid);

                //load attachments
                ucAttachmentControl.LoadAttachmentsByAccountID(_user.RSCompanyId,accountid);

                // selindex is the accordion pane index that the handlers put into their reload
                // URL: 0 client info, 1 account, 2 address, 3 description, 4 notes, 6 activity
                // history.
                if (Request.QueryString["selindex"] != null)
                {
                    // A non-numeric selindex makes Convert.ToInt32 throw a FormatException.
                    int selindex = Convert.ToInt32(Request.QueryString["selindex"].ToString());
                    Accordion1.SelectedIndex = selindex;
                }

                // The match is a string comparison: an employee id of 17 matches only the label
                // text "17". A user who is not the client's agent still sees the data, but none of
                // the save or manage buttons. The handlers repeat the check through
                // IsAssignedAgent, so hiding these buttons is not the only gate.
                if (_user.RSEmployeeId.ToString() != lblAgentID.Text)
                {
                    btnManageClientOrder.Visible = false;
                    btnSaveAccountInfo.Visible = false;
                    btnSaveAddressInfo.Visible = false;
                    btnSaveClientInfo.Visible = false;
                    btnSaveDescription.Visible = false;
                    btnSaveNotes.Visible = false;
                }

                // This runs last because gvActivityCode_OnRowDataBound, raised while the grid
                // binds, reads lblAccountID to pick each code's history.
                LoadActivityCode(_user.RSCompanyId);

            }
        }

        /// <summary>
        /// Saves txtDescription into DescriptionInfo once the agent check passes, then offers a
        /// reload on the description pane.
        /// </summary>
        protected void btnSaveDescription_Click(object sender, EventArgs e)
        {
            // Both CompanyID and ClientID are in the WHERE clause, so a matching client id under
            // another company is not touched. The audit columns get the current user name and the
            // server's GETDATE().
            string sqlQuery = "UPDATE [dbo].[rs_tblClient] SET [DescriptionInfo] = @DescriptionInfo, [Audit_UpdateBy] = @CurrentUser, [Audit_UpdateDt] = GETDATE() WHERE CompanyID=@CompanyId AND ClientID=@ClientId";

            // get current company id
            RSUserIdentity _user = GetRSUserIdentity();
            // When the user is not the client's assigned agent, the method returns before any
            // database work and shows the modal with no reload URL.
            if (!IsAssignedAgent(_user))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int companyid = _user.RSCompanyId;

            //get client id
            int clientid = lblClientID.Text == "" ? 0 : Convert.ToInt32(lblClientID.Text);
            // The description is saved as typed, without Trim, unlike the fields of the contact,
            // account and address saves.
            string descInfo = txtDescription.Text;

            //send data to database
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@DescriptionInfo", SqlDbType.NVarChar, -1, ParameterDirection.Input, descInfo);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, _user.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@ClientId", SqlDbType.Int, 0, ParameterDirection.Input, clientid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(cmd, CommandType.Text, sqlQuery);
            SQLHelper.ExecuteScalarCmd(cmd);

            // Get current query string parameters         
            NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            // Set replaces an existing selindex or appends one, so every other query value
            // survives. Example: "Clientid=42&selindex=0" becomes "Clientid=42&selindex=3".
            queryParams.Set("selindex", "3");
            string strCode = Request.Url.AbsolutePath;
            // AbsolutePath excludes the host and the old query string, so the rebuilt query is the
            // only one in the URL.
            string strCode2 = strCode + "?" + queryParams.ToString();

            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("Description Information Successfully Saved!", strCode2, true);
        }

        /// <summary>
        /// Follows the same flow as the description save, but for the Note column, reopening pane
        /// 4. The note text is also saved untrimmed.
        /// </summary>
        protected void btnSaveNotes_Click(object sender, EventArgs e)
        {
            string sqlQuery = "UPDATE [dbo].[rs_tblClient] SET [Note] = @note, [Audit_UpdateBy] = @CurrentUser, [Audit_UpdateDt] = GETDATE() WHERE CompanyID=@CompanyId AND ClientID=@ClientId";

            // get current company id
            RSUserIdentity _user = GetRSUserIdentity();
            if (!IsAssignedAgent(_user))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int companyid = _user.RSCompanyId;

            //get client id
            int clientid = lblClientID.Text == "" ? 0 : Convert.ToInt32(lblClientID.Text);
            string noteInfo = txtNote.Text;

            //send data to database
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, noteInfo);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, _user.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@ClientId", SqlDbType.Int, 0, ParameterDirection.Input, clientid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(cmd, CommandType.Text, sqlQuery);
            SQLHelper.ExecuteScalarCmd(cmd);

            // Get current query string parameters         
            NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queryParams.Set("selindex", "4");
            string strCode = Request.Url.AbsolutePath;
            string strCode2 = strCode + "?" + queryParams.ToString();

            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("Notes Successfully Saved!", strCode2,true);
        }

        /// <summary>
        /// Opens the order-management modal for the account shown, only for the assigned agent. The
        /// account id comes from lblAccountID, not from the query string.
        /// </summary>
        protected void btnManageClientOrder_Click(object sender, EventArgs e)
        {
            string _accountid = lblAccountID.Text;
            RSUserIdentity _user = GetRSUserIdentity();
            if (!IsAssignedAgent(_user))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            ucModalAccountOrderControl.ShowModal(_user.RSCompanyId, _accountid);
        }

        /// <summary>
        /// Returns true only when a user exists, the label holds an agent id, and the user's
        /// employee id as a string equals that text exactly. An empty label, as after a load that
        /// found no row, rejects everyone.
        /// </summary>
        private bool IsAssignedAgent(RSUserIdentity user)
        {
            return user != null && lblAgentID.Text != "" && user.RSEmployeeId.ToString() == lblAgentID.Text;
        }

        /// <summary>
        /// Deletion is allowed by the write and delete permissions, rather than by the agent match
        /// that the save buttons use.
        /// </summary>
        protected void btnDeleteClient_Click(object sender, EventArgs e)
        {
            RSUserIdentity _user = GetRSUserIdentity();
            if (_user.RSCanWrite && _user.RSCanDelete)
            {
                //get current comapny id
                int companyid = _user.RSCompanyId;


                //get client id
                int clientid = lblClientID.Text == "" ? 0 : Convert.ToInt32(lblClientID.Text);

                string theCommand = "DELETE FROM rs_tblClient WHERE ClientId=@Clientid AND CompanyId=@companyid";
                // With a company or client id of 0, nothing is executed and no message is shown,
                // so the click has no visible effect.
                if (companyid > 0 && clientid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@Clientid", SqlDbType.Int, 0, ParameterDirection.Input, clientid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.SetCommandType(cmd, CommandType.Text, theCommand);
                    SQLHelper.ExecuteScalarCmd(cmd);

                    int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    // After a delete the modal points to the client list page rather than back to
                    // this page.
                    ucModalActionMessageControl.ShowModal("Client Deleted Successfully!", "RSViewClientByAgent.aspx", true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Saves the name and contact fields, each trimmed, and offers a reload on pane 0.
        /// </summary>
        protected void btnSaveClientInfo_Click(object sender, EventArgs e)
        {
            string sqlQuery = "UPDATE [dbo].[rs_tblClient] SET [Phone] = @Phone, [Fax] = @Fax, [Email] = @Email, [Mobile] = @Mobile, [Title] = @Title, [FirstName] = @FirstName, [LastName] = @LastName, [MiddleName] = @MiddleName, [Audit_UpdateBy] = @CurrentUser, [Audit_UpdateDt] = GETDATE() WHERE CompanyID=@CompanyId AND ClientID=@ClientId";

            // get current company id
            RSUserIdentity _user = GetRSUserIdentity();
            if (!IsAssignedAgent(_user))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int companyid = _user.RSCompanyId;

            //get client id
            int clientid = lblClientID.Text == "" ? 0 : Convert.ToInt32(lblClientID.Text);

            // Trimmed values are what get saved, so a field holding only spaces is stored as an
            // empty string.
            string FirstName = txtFirstName.Text.Trim();
            string MiddleName = txtMiddleName.Text.Trim();
            string LastName = txtLastName.Text.Trim();
            string Phone = txtPhone.Text.Trim();
            string Mobile = txtMobile.Text.Trim();
            string Fax = txtFax.Text.Trim();
            string Email = txtEmail.Text.Trim();
            string Title = txtTitle.Text.Trim();

            //send data to database
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@Phone", SqlDbType.NVarChar, 15, ParameterDirection.Input, Phone);
            SQLHelper.AddParamToSQLCmd(cmd, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, Fax);
            SQLHelper.AddParamToSQLCmd(cmd, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, Email);
            SQLHelper.AddParamToSQLCmd(cmd, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, Mobile);
            SQLHelper.AddParamToSQLCmd(cmd, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, Title);
            SQLHelper.AddParamToSQLCmd(cmd, "@FirstName", SqlDbType.NVarChar, 25, ParameterDirection.Input, FirstName);
            SQLHelper.AddParamToSQLCmd(cmd, "@MiddleName", SqlDbType.NVarChar, 25, ParameterDirection.Input, MiddleName);
            SQLHelper.AddParamToSQLCmd(cmd, "@LastName", SqlDbType.NVarChar, 25, ParameterDirection.Input, LastName);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, _user.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@ClientId", SqlDbType.Int, 0, ParameterDirection.Input, clientid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(cmd, CommandType.Text, sqlQuery);
            SQLHelper.ExecuteScalarCmd(cmd);

            // Get current query string parameters         
            NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queryParams.Set("selindex", "0");
            string strCode = Request.Url.AbsolutePath;
            string strCode2 = strCode + "?" + queryParams.ToString();

            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("Client Information Successfully Saved!", strCode2,true);
        }

        /// <summary>
        /// Saves the account fields and offers a reload on pane 1. All inputs are parsed before the
        /// agent check, so a parse failure is raised for any user.
        /// </summary>
        protected void btnSaveAccountInfo_Click(object sender, EventArgs e)
        {
            string sqlQuery = "UPDATE [dbo].[rs_tblClient] SET AccountOwner = @AccountOwner, InsuredAnnuitantName = @InsuredAnnuitantName, AccountNumber = @AccountNumber, AccountType = @AccountType, PersonalFinancialStrategy = @PersonalFinancialStrategy, AnnualStatement = @AnnualStatement, AccountStatus = @AccountStatus, AnnualIncome = @AnnualIncome, AnnualReviewMonth = @AnnualReviewMonth, AccountNumberField = @AccountNumberField, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE() WHERE CompanyID=@CompanyId AND ClientID=@ClientId";

            string AccountOwner = txtAccountOwner.Text.Trim();
            string InsuredAnnuitantName = txtInsuredAnnuitantName.Text.Trim();
            string AccountNumber = txtAccountNumber.Text.Trim();
            string AccountType = txtAccountType.Text.Trim();
            string PersonalFinancialStrategy = txtPersonalFinancialStrategy.Text.Trim();
            string AnnualStatement = txtAnnualStatement.Text.Trim();
            // The placeholder item that LoadStatusDDL is given carries the value "0", so leaving
            // the status unselected saves 0.
            int AccountStatus = int.Parse(ddlAccountStatus.SelectedValue.ToString());
            // An empty income box saves 0. Text with thousands separators or letters makes
            // int.Parse throw a FormatException, and a value beyond the Int32 range throws an
            // OverflowException.
            int AnnualIncome = txtAnnualIncome.Text == "" ? 0 : int.Parse(txtAnnualIncome.Text);
            // The month is stored as the item's display text, but LoadClientData restores it
            // through SelectedValue. The round trip therefore depends on LoadMonthDDL giving each
            // month the same text and value.
            string AnnualReviewMonth = ddlAnnualReviewMonth.SelectedItem.Text;
            string AccountNumberField = txtAccountNumberField.Text.Trim();

            // get client id
            int clientid = lblClientID.Text == "" ? 0 : Convert.ToInt32(lblClientID.Text);

            // get current company id
            RSUserIdentity _user = GetRSUserIdentity();
            if (!IsAssignedAgent(_user))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            //send data to database
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@AccountOwner", SqlDbType.NVarChar, 15, ParameterDirection.Input, AccountOwner);
            SQLHelper.AddParamToSQLCmd(cmd, "@InsuredAnnuitantName", SqlDbType.NVarChar, 50, ParameterDirection.Input, InsuredAnnuitantName);
            SQLHelper.AddParamToSQLCmd(cmd, "@AccountNumber", SqlDbType.NVarChar, 15, ParameterDirection.Input, AccountNumber);
            SQLHelper.AddParamToSQLCmd(cmd, "@AccountType", SqlDbType.NVarChar, 20, ParameterDirection.Input, AccountType);
            SQLHelper.AddParamToSQLCmd(cmd, "@PersonalFinancialStrategy", SqlDbType.NVarChar, 250, ParameterDirection.Input, PersonalFinancialStrategy);
            SQLHelper.AddParamToSQLCmd(cmd, "@AnnualStatement", SqlDbType.NVarChar, 50, ParameterDirection.Input, AnnualStatement);
            SQLHelper.AddParamToSQLCmd(cmd, "@AccountStatus", SqlDbType.Int, 0, ParameterDirection.Input, AccountStatus);
            SQLHelper.AddParamToSQLCmd(cmd, "@AnnualIncome", SqlDbType.Int, 0, ParameterDirection.Input, AnnualIncome);
            SQLHelper.AddParamToSQLCmd(cmd, "@AnnualReviewMonth", SqlDbType.NVarChar, 20, ParameterDirection.Input, AnnualReviewMonth);
            SQLHelper.AddParamToSQLCmd(cmd, "@AccountNumberField", SqlDbType.NVarChar, 15, ParameterDirection.Input, AccountNumberField);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, _user.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@ClientId", SqlDbType.Int, 0, ParameterDirection.Input, clientid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, _user.RSCompanyId);
            SQLHelper.SetCommandType(cmd, CommandType.Text, sqlQuery);
            SQLHelper.ExecuteScalarCmd(cmd);

            // Get current query string parameters         
            NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queryParams.Set("selindex", "1");
            string strCode = Request.Url.AbsolutePath;
            string strCode2 = strCode + "?" + queryParams.ToString();

            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("Account Information Successfully Saved!", strCode2,true);
            
        }

        /// <summary>
        /// Saves the billing and shipping address fields, trimmed, and offers a reload on pane 2.
        /// The two addresses are stored separately, and nothing copies one to the other.
        /// </summary>
        protected void btnSaveAddressInfo_Click(object sender, EventArgs e)
        {
            string sqlQuery = "UPDATE [dbo].[rs_tblClient] SET BillingStreet = @BillingStreet, ShippingStreet = @ShippingStreet, BillingCity = @BillingCity, ShippingCity = @ShippingCity, BillingState = @BillingState, ShippingState = @ShippingState, BillingZipCode = @BillingZipCode, ShippingZipCode = @ShippingZipCode, BillingCountry = @BillingCountry, ShippingCountry = @ShippingCountry, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE() WHERE CompanyID=@CompanyId AND ClientID=@ClientId";

            string BillingStreet = txtBillingStreet.Text.Trim();
            string ShippingStreet = txtShippingStreet.Text.Trim();
            string BillingCity = txtBillingCity.Text.Trim();
            string ShippingCity = txtShippingCity.Text.Trim();
            string BillingState = txtBillingState.Text.Trim();
            string ShippingState = txtShippingState.Text.Trim();
            string BillingZipCode = txtBillingZipCode.Text.Trim();
            string ShippingZipCode = txtShippingZipCode.Text.Trim();
            string BillingCountry = txtBillingCountry.Text.Trim();
            string ShippingCountry = txtShippingCountry.Text.Trim();

            // get client id
            int clientid = lblClientID.Text == "" ? 0 : Convert.ToInt32(lblClientID.Text);

            // get current company id
            RSUserIdentity _user = GetRSUserIdentity();
            if (!IsAssignedAgent(_user))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            //send data to database
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingStreet", SqlDbType.NVarChar, 100, ParameterDirection.Input, BillingStreet);
            SQLHelper.AddParamToSQLCmd(cmd, "@ShippingStreet", SqlDbType.NVarChar, 100, ParameterDirection.Input, ShippingStreet);
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingCity", SqlDbType.NVarChar, 50, ParameterDirection.Input, BillingCity);
            SQLHelper.AddParamToSQLCmd(cmd, "@ShippingCity", SqlDbType.NVarChar, 50, ParameterDirection.Input, ShippingCity);
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingState", SqlDbType.NVarChar, 30, ParameterDirection.Input, BillingState);
            SQLHelper.AddParamToSQLCmd(cmd, "@ShippingState", SqlDbType.NVarChar, 30, ParameterDirection.Input, ShippingState);
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingZipCode", SqlDbType.NVarChar, 15, ParameterDirection.Input, BillingZipCode);
            SQLHelper.AddParamToSQLCmd(cmd, "@ShippingZipCode", SqlDbType.NVarChar, 15, ParameterDirection.Input, ShippingZipCode);
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingCountry", SqlDbType.NVarChar, 50, ParameterDirection.Input, BillingCountry);
            SQLHelper.AddParamToSQLCmd(cmd, "@ShippingCountry", SqlDbType.NVarChar, 50, ParameterDirection.Input, ShippingCountry);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, _user.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@ClientId", SqlDbType.Int, 0, ParameterDirection.Input, clientid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, _user.RSCompanyId);
            SQLHelper.SetCommandType(cmd, CommandType.Text, sqlQuery);
            SQLHelper.ExecuteScalarCmd(cmd);

            // Get current query string parameters         
            NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queryParams.Set("selindex", "2");
            string strCode = Request.Url.AbsolutePath;
            string strCode2 = strCode + "?" + queryParams.ToString();

            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            ucModalActionMessageControl.ShowModal("Address Information Successfully Saved!", strCode2,true);
        }

        /// <summary>
        /// Fills the lookup dropdowns on every call. For positive company and client ids it then
        /// reads the first matching row of rs_tblClient into the header labels and the edit fields
        /// of every section. Returns true only if a row was found.
        /// </summary>
        public bool LoadClientData(int companyid, int Clientid)
        {
            bool blnResult = false;

            // The dropdowns are filled before the row is read because the SelectedValue
            // assignments below match against their items.
            RSDataLookupLoader.LoadMonthDDL(ddlAnnualReviewMonth);
            RSDataLookupLoader.LoadStatusDDL(companyid,"ACCOUNT_CAT",ddlAccountStatus, "< Please select >", "0");

            if (companyid > 0 && Clientid > 0)
            {
                string theCommand = "select * from rs_tblClient where Clientid=@Clientid and companyid=@companyid";

                // Each read in this control opens a connection through the configured connection
                // string whose name GetRSCompanyConnectionString returns. The saves and the
                // history insert run through SQLHelper instead.
                SqlConnection dataConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                SqlCommand dataCommand = new SqlCommand(theCommand, dataConnection);
                SqlParameter paramCompId = new SqlParameter();
                paramCompId.SqlDbType = SqlDbType.Int;
                paramCompId.ParameterName = "@Clientid";
                paramCompId.Value = Clientid;
                dataCommand.Parameters.Add(paramCompId);
                paramCompId = new SqlParameter();
                paramCompId.SqlDbType = SqlDbType.Int;
                paramCompId.ParameterName = "@companyid";
                paramCompId.Value = companyid;
                dataCommand.Parameters.Add(paramCompId);
                dataConnection.Open();
                // CloseConnection ties the connection to the reader's lifetime. The explicit Close
                // after the read ends the connection on the normal path.
                SqlDataReader reader = dataCommand.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.HasRows)
                {
                    reader.Read();


                    //get the agentID in int
                    int agentid = Convert.ToInt32(reader["AgentID"].ToString());
                    // This label is the value that Page_Load and IsAssignedAgent compare with the
                    // user's employee id.
                    lblAgentID.Text = agentid.ToString();

                    //get the name of the agent where the id matches
                    lblAgentName.Text = RSCommonFunctions.GetEmployeeNameByID(companyid, agentid); ;

                    lblAccountOwner.Text = reader["AccountOwner"].ToString();
                    // The client id label is set from the parameter rather than from the row, and
                    // the save and delete handlers read it back on postback.
                    lblClientID.Text = Clientid.ToString();
                    // The account id is the key for orders, attachments and activity history,
                    // which are all queried by account id rather than by client id.
                    lblAccountID.Text = reader["AccountID"].ToString();
                    lblClientName.Text = reader["FirstName"].ToString() + " " + reader["LastName"].ToString();
                    lblEmployees.Text = reader["NumEmployees"].ToString();
                    lblAnnualIncome.Text = reader["AnnualIncome"].ToString();
                    lblCreatedBy.Text = reader["Audit_CreateBy"].ToString();
                    // Without a create date, the label keeps its markup text instead of showing an
                    // empty value.
                    if (reader["Audit_CreateDt"] != System.DBNull.Value)
                    {

                        lblCreateDt.Text = reader["Audit_CreateDt"].ToString();
                    }


                    txtFirstName.Text = reader["FirstName"].ToString();
                    txtLastName.Text = reader["LastName"].ToString();
                    txtPhone.Text = reader["Phone"].ToString();
                    txtMobile.Text = reader["Mobile"].ToString();
                    txtFax.Text = reader["Fax"].ToString();
                    txtEmail.Text = reader["Email"].ToString();
                    txtTitle.Text = reader["Title"].ToString();
                    txtMiddleName.Text = reader["MiddleName"].ToString();

                    

                    ddlAccountStatus.SelectedValue = reader["AccountStatus"].ToString();
                    txtAccountOwner.Text = reader["AccountOwner"].ToString();
                    txtInsuredAnnuitantName.Text = reader["InsuredAnnuitantName"].ToString();
                    txtAccountNumber.Text = reader["AccountNumber"].ToString();
                    txtAccountType.Text = reader["AccountType"].ToString();
                    txtPersonalFinancialStrategy.Text = reader["PersonalFinancialStrategy"].ToString();
                    txtAnnualStatement.Text = reader["AnnualStatement"].ToString();
                    txtAccountNumberField.Text = reader["AccountNumberField"].ToString();
                    txtAnnualIncome.Text = reader["AnnualIncome"].ToString();

                    if (reader["AccountStatus"] != System.DBNull.Value)
                    {
                        ddlAccountStatus.SelectedValue = reader["AccountStatus"].ToString();
                    }
                    // The month is selected only when one is stored. For NULL, the month dropdown
                    // keeps its default selection.
                    if (reader["AnnualReviewMonth"] != System.DBNull.Value)
                    {
                        ddlAnnualReviewMonth.SelectedValue = reader["AnnualReviewMonth"].ToString();
                    }

                    txtBillingStreet.Text = reader["BillingStreet"].ToString();
                    txtShippingStreet.Text = reader["ShippingStreet"].ToString();
                    txtBillingCity.Text = reader["BillingCity"].ToString();
                    txtShippingCity.Text = reader["ShippingCity"].ToString();
                    txtBillingState.Text = reader["BillingState"].ToString();
                    txtShippingState.Text = reader["ShippingState"].ToString();
                    txtBillingZipCode.Text = reader["BillingZipCode"].ToString();
                    txtShippingZipCode.Text = reader["ShippingZipCode"].ToString();
                    txtBillingCountry.Text = reader["BillingCountry"].ToString();
                    txtShippingCountry.Text = reader["ShippingCountry"].ToString();
                    txtDescription.Text = reader["DescriptionInfo"].ToString();

                    txtNote.Text = reader["Note"].ToString();


                    blnResult = true;

                }

                dataConnection.Close();
            }

            return blnResult;
        }

        /// <summary>
        /// Binds the account's orders, with their product and provider names, into gvClientOrder.
        /// Returns true when the grid ends up with rows.
        /// </summary>
        public bool LoadClientOrderList(int companyid, string accountid)
        {
            bool blnResult = false;

            // Only a null account id is rejected. An empty string still runs the query, which then
            // matches orders stored under an empty account id, if any exist.
            if (companyid > 0 && accountid != null)
            {                
                SqlCommand dataCommand1;
                SqlParameter paramCompId;
                String sqlConnectStr = ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString();
                SqlConnection dataConnection = new SqlConnection(sqlConnectStr);
                // The inner joins leave out any order whose product or provider row is missing.
                // ISNULL turns a NULL IsQualified into an empty string for display.
                string theCommand = "SELECT c.AccountOrderID, c.AccountID, c.ProductID, c.ContractNum, ISNULL(c.IsQualified, '') as IsQualified, c.DeliveryDate, c.ApplicationDate, c.IssueDate, d.productname, v.providername FROM [dbo].[rs_tblAccountOrder] c INNER JOIN rs_tblProduct d ON c.productid=d.productid INNER JOIN rs_tblProvider v ON d.providerid=v.providerid WHERE c.AccountID=@accountid AND c.CompanyID=@companyid";
                dataCommand1 = new SqlCommand(theCommand, dataConnection);
                paramCompId = new SqlParameter();
                paramCompId.SqlDbType = SqlDbType.Int;
                paramCompId.ParameterName = "@companyid";
                paramCompId.Value = companyid;
                dataCommand1.Parameters.Add(paramCompId);
                paramCompId = new SqlParameter();
                paramCompId.SqlDbType = SqlDbType.NVarChar;
                paramCompId.ParameterName = "@accountid";
                paramCompId.Value = accountid;
                dataCommand1.Parameters.Add(paramCompId);
                SqlDataAdapter adapter = new SqlDataAdapter(dataCommand1);
                dataConnection.Open();
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                gvClientOrder.DataSource = ds;
                gvClientOrder.DataBind();
                dataConnection.Close();

                // Rows counts the grid rows created by binding, which is only the current page
                // when paging is enabled.
                if (gvClientOrder.Rows.Count > 0)
                {
                    blnResult = true;
                }

            }

            return blnResult;
        }

        /// <summary>
        /// Binds the company's activity codes to ddlActivityCode, with the code text as the label
        /// and its id as the value, then puts the placeholder first.
        /// </summary>
        private void LoadActivityCodeDDL(int companyid)
        {
            SqlCommand dataCommand1;
            string theCommand = "SELECT * FROM rs_tblActivityCode WHERE CompanyId=@companyid ORDER BY ActivityCode ASC";
            SqlConnection dataConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            dataCommand1 = new SqlCommand(theCommand, dataConnection);

            SqlParameter paramCompId = new SqlParameter();
            paramCompId.SqlDbType = SqlDbType.Int;
            paramCompId.ParameterName = "@companyid";
            paramCompId.Value = companyid;
            dataCommand1.Parameters.Add(paramCompId);

            dataConnection.Open();

            SqlDataReader querResult;

            querResult = dataCommand1.ExecuteReader(CommandBehavior.CloseConnection);

            // Clearing first removes the placeholder and codes left by any earlier call.
            ddlActivityCode.Items.Clear();
            ddlActivityCode.DataSource = querResult;
            ddlActivityCode.DataTextField = "ActivityCode";
            ddlActivityCode.DataValueField = "ActivityCodeID";

            ddlActivityCode.DataBind();
            // The placeholder is inserted after DataBind so that binding cannot drop it. Its value
            // "0" is what ddlActivityCode_SelectedIndexChanged treats as no code selected.
            ddlActivityCode.Items.Insert(0, new ListItem("< Please select >", "0"));

            dataConnection.Close();
        }

        /// <summary>
        /// Switches the activity input by the selected code. "Marital Status", matched by display
        /// text, shows ddlMaritalStatus. Any other code shows the editable text box. The
        /// placeholder shows a grey read-only box and disables the add button.
        /// </summary>
        protected void ddlActivityCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlActivityCode.SelectedValue != "0")
            {
                if (ddlActivityCode.SelectedItem.Text == "Marital Status")
                {
                    ddlMaritalStatus.Visible = true;
                    ddlMaritalStatus.SelectedIndex = 0;

                    txtActivityData.Visible = false;
                    btnAddActivityHistory.Enabled = true;

                    // The required-field validator is pointed at whichever input is visible, so
                    // validation checks the control the user can fill.
                    RequiredField_ActivityData.ControlToValidate = "ddlMaritalStatus";
                }
                else
                {
                    txtActivityData.Visible = true;
                    txtActivityData.BackColor = System.Drawing.Color.White;
                    txtActivityData.ReadOnly = false;
                    btnAddActivityHistory.Enabled = true;

                    ddlMaritalStatus.Visible = false;

                    RequiredField_ActivityData.ControlToValidate = "txtActivityData";
                }
            }
            else
            {
                // In the placeholder branch the validator's target is left as it was. The disabled
                // add button is what holds back the insert.
                ddlMaritalStatus.Visible = false;

                txtActivityData.Visible = true;
                txtActivityData.BackColor = System.Drawing.Color.Gainsboro;
                txtActivityData.ReadOnly = true;

                btnAddActivityHistory.Enabled = false;
            }
        }

        /// <summary>
        /// Fills the activity code dropdown, then runs the same query again to bind the outer
        /// activity grid. Returns true only when the company id is positive and at least one code
        /// row was bound.
        /// </summary>
        private bool LoadActivityCode(int companyid)
        {
            bool blnResult = false;

            if (companyid > 0)
            {
                LoadActivityCodeDDL(companyid);


                SqlCommand dataCommand1;
                SqlParameter paramCompId;
                string theCommand = "SELECT * FROM rs_tblActivityCode WHERE CompanyId=@companyid ORDER BY ActivityCode ASC";
                SqlConnection dataConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                dataCommand1 = new SqlCommand(theCommand, dataConnection);
                paramCompId = new SqlParameter();
                paramCompId.SqlDbType = SqlDbType.Int;
                paramCompId.ParameterName = "@companyid";
                paramCompId.Value = companyid;
                dataCommand1.Parameters.Add(paramCompId);
                SqlDataAdapter adapter = new SqlDataAdapter(dataCommand1);
                dataConnection.Open();
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // Binding raises gvActivityCode_OnRowDataBound for each row, so N codes lead to N
                // more queries through GetChildListDataSet.
                gvActivityCode.DataSource = ds;
                gvActivityCode.DataBind();
                dataConnection.Close();

                if (gvActivityCode.Rows.Count > 0)
                {
                    blnResult = true;
                }

            }

            return blnResult;
        }

        /// <summary>
        /// Returns the history entries for one account and activity code within the company, newest
        /// first, each with its code name joined in. The result is a DataSet with a single table.
        /// </summary>
        private DataSet GetChildListDataSet(int companyid, string accountid, int activitycodeid)        
        {
            SqlCommand dataCommand1;
            SqlParameter paramCompId;
            
            string theCommand = "select h.activityhistoryid, h.history, h.audit_createdt, c.activitycode from rs_tblActivityHistory h inner join rs_tblActivityCode c on h.ActivityCodeID=c.ActivityCodeID where h.activitycodeid=@activitycodeid and h.AccountID=@accountid and h.CompanyID=@companyid order by h.audit_createdt desc";
            SqlConnection dataConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            dataCommand1 = new SqlCommand(theCommand, dataConnection);
            paramCompId = new SqlParameter();
            paramCompId.SqlDbType = SqlDbType.Int;
            paramCompId.ParameterName = "@companyid";
            paramCompId.Value = companyid;
            dataCommand1.Parameters.Add(paramCompId);
            paramCompId = new SqlParameter();
            paramCompId.SqlDbType = SqlDbType.NVarChar;
            paramCompId.ParameterName = "@accountid";
            paramCompId.Value = accountid;
            dataCommand1.Parameters.Add(paramCompId);
            paramCompId = new SqlParameter();
            paramCompId.SqlDbType = SqlDbType.Int;
            paramCompId.ParameterName = "@activitycodeid";
            paramCompId.Value = activitycodeid;
            dataCommand1.Parameters.Add(paramCompId);
            SqlDataAdapter adapter = new SqlDataAdapter(dataCommand1);
            dataConnection.Open();
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            dataConnection.Close();

            return ds;
        }

        /// <summary>
        /// The row-type check skips header, footer and pager rows. Only data rows carry a DataItem
        /// with ActivityCodeID.
        /// </summary>
        protected void gvActivityCode_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            RSUserIdentity _user = GetRSUserIdentity();
            int companyid = _user.RSCompanyId;

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Find the child GridView in the Row
                GridView gvActivityHistory = (GridView)(e.Row.FindControl("gvActivityHistory"));
                // The nested grid is found by its id inside the row's template. Rows without one
                // are left unbound.
                if (gvActivityHistory != null)
                {
                    DataRowView drv = (DataRowView)e.Row.DataItem;

                        int activitycodeid = Convert.ToInt32(drv["ActivityCodeID"]);
                        // The account id comes from lblAccountID, so the nested grids show the
                        // right history only after LoadClientData has set that label.
                        gvActivityHistory.DataSource = GetChildListDataSet(companyid, lblAccountID.Text, activitycodeid);
                        gvActivityHistory.DataBind(); 
                }

            }
        }

        /// <summary>
        /// Adds one activity history entry through the rs_uspSaveActivityHistory stored procedure.
        /// It reports success only when the procedure returns a positive value.
        /// </summary>
        protected void btnAddActivityHistory_Click(object sender, EventArgs e)
        {
            RSUserIdentity _user = GetRSUserIdentity();
            // This action needs the write permission, not the agent match that the save buttons
            // use.
            if (_user.RSCanWrite)
            {
                string accountid = lblAccountID.Text;
                // The selected value is the code id. The placeholder's "0" would parse to 0, but
                // the add button is disabled while the placeholder is selected.
                int activitycodeid = int.Parse(ddlActivityCode.SelectedValue);
                string activitydata = string.Empty;
                // Uses the same display-text test as ddlActivityCode_SelectedIndexChanged, so the
                // value is read from whichever input that handler made visible.
                if (ddlActivityCode.SelectedItem.Text == "Marital Status")
                {
                    activitydata = ddlMaritalStatus.SelectedValue;
                }
                else
                {
                    activitydata = txtActivityData.Text;
                }

                // Empty data skips the database call and shows the failure message with no reload
                // URL.
                if (activitydata.Length > 0)
                {
                    //send data to database
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@AccountID", SqlDbType.NVarChar, 15, ParameterDirection.Input, accountid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@ActivityCodeID", SqlDbType.Int, 0, ParameterDirection.Input, activitycodeid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@ActivityData", SqlDbType.NVarChar, 250, ParameterDirection.Input, activitydata);
                    SQLHelper.AddParamToSQLCmd(cmd, "@Companyid", SqlDbType.Int, 0, ParameterDirection.Input, _user.RSCompanyId);
                    SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 15, ParameterDirection.Input, _user.RSCurrentUser);
                    SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveActivityHistory");
                    SQLHelper.ExecuteScalarCmd(cmd);


                    int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    // Get current query string parameters 
                    NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                    queryParams.Set("selindex", "6");
                    string strCode = Request.Url.AbsolutePath;
                    string strCode2 = strCode + "?" + queryParams.ToString();

                    // A return value of 0 or less is reported as a failure with no reload. Success
                    // offers a reload on pane 6, the activity history section.
                    if (result > 0)
                        ucModalActionMessageControl.ShowModal("Activity History Added Successfully!", strCode2, true);
                    else
                        ucModalActionMessageControl.ShowModal("Failed To Add Activity History.  Please Try Again.", "", false);
                }
                else
                    ucModalActionMessageControl.ShowModal("Failed To Add Activity History.  Please Try Again.", "", false);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
    }
}
