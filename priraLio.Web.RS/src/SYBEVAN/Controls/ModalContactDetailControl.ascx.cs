/*
 * Drives a modal popup that shows, edits, adds and deletes one contact of the signed-in user's
 * company. ShowModal is the entry point: LoadContactData fills the billing-location dropdown and
 * the text boxes, and the result picks either a read-only view with an Edit button or an editable
 * form with only Save. Edit, Save and Delete check the user's write and delete rights. Save and
 * Delete then send the form values and company id through SQLHelper and lock the form again. The
 * OK button closes the popup and reloads the page on its first tab. Button visibility and
 * txtContactId carry the mode and the loaded contact id across postbacks.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

using System.Data;

using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalContactDetailControl : RSBaseUserControl
    {
        //----------------------------------------------------------------------------------------------
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request sets the starting state; on postbacks the button visibility
            // set by the click handlers and ShowModal is kept in view state.
            if (!Page.IsPostBack)
            {
                // Inputs start locked, so even in add mode they stay disabled until ShowModal or
                // Edit enables them.
                SetControlEnabledState(false);
                // An action=add query string shows Save alone, with no Edit or Delete.
                if (Request.QueryString["action"] == "add")
                {
                    SetAddNewAction();
                }
            }
        }
        private void SetAddNewAction()
        {
            btnEditContact.Visible = false;
            btnSaveContact.Visible = true;
            btnDeleteContact.Visible = false;
        }
        /// <summary>
        /// Passes the update panel's content container and the flag to
        /// RSCommonFunctions.SetControlsEnabledState; false is the locked state used on first load
        /// and after every save or delete.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelContactDetail.ContentTemplateContainer, bstate);
        }
        //----------------------------------------------------------------------------------------------
        protected void btnEditContact_Click(object sender, EventArgs e)
        {
            // Editing needs RSCanWrite; Delete is shown next to Save here, and
            // btnDeleteContact_Click checks delete rights again.
            RSUserIdentity userIdentity = GetRSUserIdentity();
            if (userIdentity.RSCanWrite)
            {
                SetControlEnabledState(true);
                btnEditContact.Visible = false;
                btnSaveContact.Visible = true;
                btnDeleteContact.Visible = true;
            }
            else
            {
                // Without write rights all three buttons are hidden and the message keeps its
                // current colour.
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                btnEditContact.Visible = false;
                btnSaveContact.Visible = false;
                btnDeleteContact.Visible = false;
            }


        }
        //----------------------------------------------------------------------------------------------
        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            mpeModalContactDetail.Hide();
            // Copies the current query string into an editable collection so tabindex can be
            // replaced or added while other keys are kept, e.g. ?id=5&tabindex=3 becomes
            // ?id=5&tabindex=1.
            var queryString = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queryString.Set("tabindex", "1");
            string url = Request.Url.AbsolutePath;
            string updatedQueryString = "?" + queryString.ToString();
            // Redirects to the same path, which makes a fresh GET and reloads the page with the
            // new tab index.
            Response.Redirect(url + updatedQueryString);
        }
        //----------------------------------------------------------------------------------------------
        protected void btnDeleteContact_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = GetRSUserIdentity();
            // Deleting needs both write and delete rights.
            if (userIdentity.RSCanWrite && userIdentity.RSCanDelete)
            {
                // The company id comes from the user identity, not the form, so the CompanyId
                // filter in the DELETE limits it to the caller's company.
                int companyid = userIdentity.RSCompanyId;
                // An empty box gives 0, which skips the delete; non-numeric text makes
                // Convert.ToInt32 throw.
                int contactid = (txtContactId.Text == "") ? 0 : Convert.ToInt32(txtContactId.Text);
                // If either id is 0 nothing is deleted and the message is left as it was, but the
                // buttons below are still hidden.
                if (companyid > 0 && contactid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@contactid", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblContact WHERE ContactId=@contactid AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    lblMessage.Text = "Contact Deleted Successfully!";
                    lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }
            // In every branch the form ends locked with no action buttons, so btnModalOK is left
            // to close the popup and reload.
            btnEditContact.Visible = false;
            btnSaveContact.Visible = false;
            btnDeleteContact.Visible = false;
            SetControlEnabledState(false);
        }
        //----------------------------------------------------------------------------------------------
        protected void btnSaveContact_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = GetRSUserIdentity();
            if (userIdentity.RSCanWrite)
            {
                // As in delete, the company id comes from the identity so a contact is saved under
                // the caller's company.
                int companyid = userIdentity.RSCompanyId;
                // create vars
                int billinglocationid = (ddlBillingLocationId.SelectedValue == "0") ? 0 : Convert.ToInt32(ddlBillingLocationId.SelectedValue);
                // Gives 0 when no contact was loaded, as in the add path of ShowModal; otherwise
                // it is the id that LoadContactData wrote.
                int contactid = (txtContactId.Text == "") ? 0 : Convert.ToInt32(txtContactId.Text);
                string firstname = txtFirstName.Text.Trim();
                string middlename = txtMiddleName.Text.Trim();
                string lastname = txtLastName.Text.Trim();
                string phone = txtPhone.Text.Trim();
                string mobile = txtMobile.Text.Trim();
                string fax = txtFax.Text.Trim();
                string email = txtEmail.Text.Trim();
                string title = txtTitle.Text.Trim();
                string note = txtContactNote.Text.Trim();
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@FirstName", SqlDbType.NVarChar, 25, ParameterDirection.Input, firstname);
                SQLHelper.AddParamToSQLCmd(cmd, "@MiddleName", SqlDbType.NVarChar, 25, ParameterDirection.Input, middlename);
                SQLHelper.AddParamToSQLCmd(cmd, "@LastName", SqlDbType.NVarChar, 25, ParameterDirection.Input, lastname);
                SQLHelper.AddParamToSQLCmd(cmd, "@Phone", SqlDbType.NVarChar, 15, ParameterDirection.Input, phone);
                SQLHelper.AddParamToSQLCmd(cmd, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, mobile);
                SQLHelper.AddParamToSQLCmd(cmd, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, fax);
                SQLHelper.AddParamToSQLCmd(cmd, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
                SQLHelper.AddParamToSQLCmd(cmd, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, title);
                SQLHelper.AddParamToSQLCmd(cmd, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, note);
                SQLHelper.AddParamToSQLCmd(cmd, "@Active", SqlDbType.Bit, 0, ParameterDirection.Input, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@BillingLocationId", SqlDbType.Int, 0, ParameterDirection.Input, billinglocationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@ContactId", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                // The signed-in user name goes to the stored procedure with the contact fields.
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, userIdentity.RSCurrentUser);
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveContact");
                SQLHelper.ExecuteScalarCmd(cmd);
                int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                lblMessage.Text = "Contact Successfully Saved!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                // The raw URL is stored only after a save here; ShowModal clears it each time the
                // modal opens.
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }
            btnEditContact.Visible = false;
            btnSaveContact.Visible = false;
            btnDeleteContact.Visible = false;
            SetControlEnabledState(false);
        }
        //----------------------------------------------------------------------------------------------
        public void ShowModal(int companyid, int contactid)
        {
            // Clears the value a previous save may have left, and resets the message to its
            // default title.
            hfRedirectURL.Value = "";
            lblMessage.Text = "Contact";
            // True only when contactid is positive and a matching row was found; a lookup that
            // fails opens an editable form with only Save, which is the add path.
            if (LoadContactData(companyid, contactid))
            {
                btnEditContact.Visible = true;
                btnSaveContact.Visible = false;
                btnDeleteContact.Visible = false;
                SetControlEnabledState(false);
            }
            else
            {
                btnEditContact.Visible = false;
                btnSaveContact.Visible = true;
                btnDeleteContact.Visible = false;
                SetControlEnabledState(true);
            }
            // Shown last, after buttons and field states are set for the chosen mode.
            mpeModalContactDetail.Show();
        }
        //----------------------------------------------------------------------------------------------
        public bool LoadContactData(int companyid, int contactid)
        {
            // Stays false when contactid is 0 or negative or when no row matches the contact and
            // company.
            bool b = false;
            if (contactid > 0)
            {
                // The dropdown must be filled before the saved BillingLocationID is selected
                // below.
                LoadContactBillingLocationID(companyid, contactid);
                string sql = "select FirstName,MiddleName,LastName,BillingLocationId,Phone,Mobile,Fax,Email,Title,Note,CompanyId,Active from rs_tblContact where contactid=@contactid and companyid=@companyid";
                SqlCommand cmd;
                SqlParameter parameter;
                // GetRSCompanyConnectionString gives the name of a configured connection string,
                // which is looked up in the application configuration.
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(sql, conn);
                parameter = new SqlParameter();
                parameter.SqlDbType = System.Data.SqlDbType.Int;
                parameter.ParameterName = "@contactid";
                parameter.Value = contactid;
                cmd.Parameters.Add(parameter);
                parameter = new SqlParameter();
                parameter.SqlDbType = System.Data.SqlDbType.Int;
                parameter.ParameterName = "@companyid";
                parameter.Value = companyid;
                cmd.Parameters.Add(parameter);
                conn.Open();
                // With CloseConnection, closing the reader would also close the connection; here
                // conn.Close() below closes it.
                SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    // Only the first row is read; contact id and company id together select the
                    // record.
                    dr.Read();
                    // Written from the argument so later Save and Delete clicks post it back and
                    // use it.
                    txtContactId.Text = contactid.ToString();
                    txtFirstName.Text = dr["FirstName"].ToString();
                    txtMiddleName.Text = dr["MiddleName"].ToString();
                    txtLastName.Text = dr["LastName"].ToString();
                    txtPhone.Text = dr["Phone"].ToString();
                    txtMobile.Text = dr["Mobile"].ToString();
                    txtFax.Text = dr["Fax"].ToString();
                    txtEmail.Text = dr["Email"].ToString();
                    txtTitle.Text = dr["Title"].ToString();
                    txtContactNote.Text = dr["Note"].ToString();
                    // Selects the location only when it is not null and is already in the
                    // dropdown, since setting SelectedValue to a value missing from the list
                    // throws.
                    if (dr["BillingLocationID"] != DBNull.Value)
                        if (ddlBillingLocationId.Items.FindByValue(dr["BillingLocationID"].ToString()) != null)
                            ddlBillingLocationId.SelectedValue = dr["BillingLocationID"].ToString();
                    b = true;
                }
                conn.Close();
            }
            return b;
        }
        //----------------------------------------------------------------------------------------------
        private void LoadContactBillingLocationID(int companyid, int contactid)
        {
            // Lists only the location ids linked to this contact, in ascending order, and binds
            // each id as both text and value.
            string sql = "SELECT LocationID FROM [rs_tblContactLocation] WHERE ContactID=@ContactID AND CompanyID=@CompanyID ORDER BY LocationID";
            SqlCommand cmd;
            SqlParameter parameter;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sql, conn);
            parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            // SqlClient matches parameters by name, so adding companyid before contactid does not
            // matter.
            parameter.ParameterName = "@companyid";
            parameter.Value = companyid;
            cmd.Parameters.Add(parameter);
            parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            parameter.ParameterName = "@contactid";
            parameter.Value = contactid;
            cmd.Parameters.Add(parameter);
            conn.Open();
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            ddlBillingLocationId.Items.Clear();
            ddlBillingLocationId.DataSource = dr;
            ddlBillingLocationId.DataTextField = "LocationID";
            ddlBillingLocationId.DataValueField = "LocationID";
            ddlBillingLocationId.DataBind();
            // The placeholder is inserted after binding so it stays at the top; its value "0" is
            // what btnSaveContact_Click maps to 0. For linked locations 7 and 12 the list becomes
            // "< Please select >" (0), 7, 12.
            ddlBillingLocationId.Items.Insert(0, new ListItem("< Please select >", "0"));
            conn.Close();
        }
    }
}
