/*
 * Shows one contact of the signed-in user's company in a form and lets the user edit it, save it
 * through the rs_uspSaveContact stored procedure, or delete it. A hosting page calls
 * LoadContactData, which first fills the billing location list and then the text boxes, and
 * finally calls SetControlEnabledState(false). btnEditContact_Click enables the form. The save and
 * delete handlers read the boxes back, but they take the company from the user identity rather
 * than from the form. With ?action=add the form starts with edit and delete hidden and save shown.
 * Results are reported through ucModalActionMessageControl, which is also given the page to go to
 * next.
 */
namespace priraLio.Web.RS.SYBEVAN.Controls
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.UI.WebControls;
    using System.Configuration;
    using priraLio.Web.RS.AppCode.Lib;

    public partial class ContactDetailControl : RSBaseUserControl
	{
        /// <summary>
        /// Only the first request checks for add mode. Any other action value, or none, leaves the
        /// buttons as the markup declares them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                if (Request.QueryString["action"] == "add")
                {
                    this.SetAddNewAction();
                }
            }
        }

        /// <summary>
        /// Add mode offers only the save button. txtContactId stays empty, so a save sends
        /// ContactId 0.
        /// </summary>
        private void SetAddNewAction()
        {
            btnEditContact.Visible = false;
            btnSaveContact.Visible = true;
            btnDeleteContact.Visible = false;
        }

        /// <summary>
        /// Passes the flag to RSCommonFunctions.SetControlsEnabledState for this whole control.
        /// LoadContactData uses the default false after filling the form.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }

        /// <summary>
        /// Requires write permission. On success it enables the form and swaps the edit button for
        /// save and delete; this is the only handler here that shows the delete button.
        /// </summary>
        protected void btnEditContact_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();

            if (rsUser.RSCanWrite)
            {
                this.SetControlEnabledState(true);
                btnEditContact.Visible = false;
                btnSaveContact.Visible = true;
                btnDeleteContact.Visible = true;
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        /// <summary>
        /// Prefers the URL kept in Session["PreviousURL"] and falls back to the request's referrer.
        /// A save makes the same choice.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string prevURL = string.Empty;

            if (Session["PreviousURL"] != null)
                prevURL = Session["PreviousURL"].ToString();
            else
                prevURL = Request.UrlReferrer.ToString();

            Response.Redirect(prevURL);
        }

        /// <summary>
        /// Needs both write and delete rights. The delete matches on the user's company as well as
        /// the contact id, so an id belonging to another company matches no row. If either id is 0,
        /// nothing runs and no message is shown.
        /// </summary>
        protected void btnDeleteContact_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();

            if (rsUser.RSCanWrite && rsUser.RSCanDelete)
            {
                int companyid = rsUser.RSCompanyId;
                // An empty box gives 0, which the check below treats as nothing to delete.
                // Non-numeric text makes Convert.ToInt32 throw FormatException.
                int contactid = txtContactId.Text == "" ? 0 : System.Convert.ToInt32(txtContactId.Text);

                if (companyid > 0 && contactid > 0)
                {
                    SqlCommand DataComm = new SqlCommand();

                    SQLHelper.AddParamToSQLCmd(DataComm, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(DataComm, "@contactid", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
                    SQLHelper.AddParamToSQLCmd(DataComm, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                    // This runs as parameterised text rather than a procedure. Afterwards the
                    // modal sends the user to RSViewContacts.aspx.
                    SQLHelper.SetCommandType(DataComm, System.Data.CommandType.Text, "DELETE FROM rs_tblContact WHERE ContactId=@contactid AND CompanyId=@companyid");

                    SQLHelper.ExecuteScalarCmd(DataComm);
                    int val = System.Convert.ToInt32(DataComm.Parameters["@ReturnValue"].Value);

                    this.ucModalActionMessageControl.ShowModal("Contact Deleted Successfully!", "RSViewContacts.aspx", true);

                }
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// The same call serves add mode and edit mode: the procedure gets ContactId 0 when
        /// txtContactId is empty, otherwise the loaded id. Only write rights are checked.
        /// </summary>
        protected void btnSaveContact_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();

            if (!rsUser.RSCanWrite)
            {
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            int companyid = rsUser.RSCompanyId;
            // The placeholder item that LoadContactBillingLocationID inserts has value "0", so
            // leaving it selected passes BillingLocationId 0.
            int billingLocationId =  ddlBillingLocationId.SelectedValue == "0" ? 0 : Convert.ToInt32(ddlBillingLocationId.SelectedValue) ;
            int contactid = txtContactId.Text == "" ? 0 : System.Convert.ToInt32(txtContactId.Text);            
            string firstname = txtFirstName.Text.Trim();
            string middlename = txtMiddleName.Text.Trim();
            string lastname = txtLastName.Text.Trim();
            string phone = txtPhone.Text.Trim();
            string mobile = txtMobile.Text.Trim();
            string fax = txtFax.Text.Trim();
            string email = txtEmail.Text.Trim();
            string title = txtTitle.Text.Trim();
            string notes = txtContactNote.Text.Trim();    
                
            SqlCommand DataComm = new SqlCommand();

            // A size of -1 with NVarChar declares nvarchar(max), so the note is not cut to a fixed
            // length. Active is sent as null.
            SQLHelper.AddParamToSQLCmd(DataComm, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(DataComm, "@FirstName", SqlDbType.NVarChar, 25, ParameterDirection.Input, firstname);
            SQLHelper.AddParamToSQLCmd(DataComm, "@MiddleName", SqlDbType.NVarChar, 25, ParameterDirection.Input, middlename);
            SQLHelper.AddParamToSQLCmd(DataComm, "@LastName", SqlDbType.NVarChar, 25, ParameterDirection.Input, lastname);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Phone", SqlDbType.NVarChar, 15, ParameterDirection.Input, phone);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, mobile);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, fax);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, title);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, notes);
            SQLHelper.AddParamToSQLCmd(DataComm, "@Active", SqlDbType.Bit, 0, ParameterDirection.Input, null);
            SQLHelper.AddParamToSQLCmd(DataComm, "@BillingLocationId", SqlDbType.Int, 0, ParameterDirection.Input, billingLocationId);
            SQLHelper.AddParamToSQLCmd(DataComm, "@ContactId", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
            SQLHelper.AddParamToSQLCmd(DataComm, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            // The user name from the identity is sent as @CurrentUser.
            SQLHelper.AddParamToSQLCmd(DataComm, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsUser.RSCurrentUser);

            SQLHelper.SetCommandType(DataComm, System.Data.CommandType.StoredProcedure, "rs_uspSaveContact");

            SQLHelper.ExecuteScalarCmd(DataComm);


            int val = System.Convert.ToInt32(DataComm.Parameters["@ReturnValue"].Value);

            // After saving, the modal returns to the previous page, chosen the same way as in
            // btnReturn_Click.
            string prevURL = string.Empty;

            if (Session["PreviousURL"] != null)
                prevURL = Session["PreviousURL"].ToString();
            else
                prevURL = Request.UrlReferrer.ToString();

            this.ucModalActionMessageControl.ShowModal("Contact Successfully Saved!", prevURL, true);
        }

        /// <summary>
        /// Returns true only when a row matches both the contact and the company; on false the text
        /// boxes keep whatever they held. The billing list is loaded first so that the stored id
        /// can be selected from its items.
        /// </summary>
        public bool LoadContactData(int companyid, int contactid)
        {
            bool bret = false;
            this.LoadContactBillingLocationID(companyid, contactid);

            string strComm = "select FirstName,MiddleName,LastName,BillingLocationId,Phone,Mobile,Fax,Email,Title,Note,CompanyId,Active from rs_tblContact where contactid=@contactid and companyid=@companyid";
            SqlCommand DataComm;
            SqlParameter DataParam;

            SqlConnection DataConn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            DataComm = new SqlCommand(strComm, DataConn);
            DataParam = new SqlParameter();
            DataParam.SqlDbType = SqlDbType.Int;
            DataParam.ParameterName = "@contactid";
            DataParam.Value = contactid;
            DataComm.Parameters.Add(DataParam);
            DataParam = new SqlParameter();
            DataParam.SqlDbType = SqlDbType.Int;
            DataParam.ParameterName = "@companyid";
            DataParam.Value = companyid;
            DataComm.Parameters.Add(DataParam);
            DataConn.Open();
            // CloseConnection ties the connection to the reader. Only the first row is used.
            SqlDataReader dr = DataComm.ExecuteReader(CommandBehavior.CloseConnection);
            if (dr.HasRows)
            {
                dr.Read();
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

                // A null BillingLocationID leaves the placeholder selected, and a save turns that
                // back into 0.
                if (dr["BillingLocationID"] != System.DBNull.Value)
                    ddlBillingLocationId.SelectedValue = dr["BillingLocationID"].ToString();

                SetControlEnabledState(false);

                // This is set after SetControlEnabledState(false) so that, whatever that call did
                // to the button, the user can still click edit.
                this.btnEditContact.Enabled = true;

                bret = true;
            }
            DataConn.Close();

            return bret;
        }
        /// <summary>
        /// Fills the billing dropdown with the location ids linked to this contact in
        /// rs_tblContactLocation, using the id as both text and value. It then puts a "&lt; Please
        /// select &gt;" item with value "0" first. The insert comes after DataBind, which rebuilds
        /// the item list.
        /// </summary>
        private void LoadContactBillingLocationID(int companyid, int contactid)
        {
            string strComm = "SELECT LocationID FROM [rs_tblContactLocation] WHERE ContactID=@ContactID AND CompanyID=@CompanyID ORDER BY LocationID";
            SqlParameter DataParam;

            SqlConnection DataConn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            SqlCommand DataComm = new SqlCommand(strComm, DataConn);
            DataParam = new SqlParameter();
            DataParam.SqlDbType = SqlDbType.Int;
            DataParam.ParameterName = "@companyid";
            DataParam.Value = companyid;
            DataComm.Parameters.Add(DataParam);

            DataParam = new SqlParameter();
            DataParam.SqlDbType = SqlDbType.Int;
            DataParam.ParameterName = "@contactid";
            DataParam.Value = contactid;
            DataComm.Parameters.Add(DataParam);


            DataConn.Open();
            SqlDataReader dr = DataComm.ExecuteReader(CommandBehavior.CloseConnection);

            ddlBillingLocationId.Items.Clear();
            ddlBillingLocationId.DataSource = dr;
            ddlBillingLocationId.DataTextField = "LocationID";
            ddlBillingLocationId.DataValueField = "LocationID";
            ddlBillingLocationId.DataBind();

            ddlBillingLocationId.Items.Insert(0, new ListItem("< Please select >", "0"));

            DataConn.Close();
        }


    }
}
