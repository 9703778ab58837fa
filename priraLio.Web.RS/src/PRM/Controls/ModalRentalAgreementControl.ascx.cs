/*
 * Fills and saves a modal rental-agreement form that combines a tenant's contact and identity
 * details with the lease terms. A parent calls ShowModal. It stores the property and lease IDs in
 * hidden fields and loads the due-day, term, status and tenant lists. It then either fills the
 * form from the lease lookup procedure or clears it. Picking a tenant in the dropdown refills the
 * contact fields from the tenant lookup. Saving sends the hidden IDs and form values to a stored
 * procedure and sets a dirty flag, so that closing with the OK button reloads the same page on tab
 * index 1.
 */
namespace priraLio.Web.RS.PRM.Controls
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using priraLio.Web.RS.AppCode.Lib;

    public partial class ModalRentalAgreementControl : RSBaseUserControl
    {
        /// <summary>
        /// Nothing is filled here on first load or on postback. The form is populated only when a
        /// parent calls ShowModal, and the hidden fields carry the IDs across later postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
            }
        }

        /// <summary>
        /// Clears the message and the dirty flag so that a new opening does not inherit a previous
        /// save. The list loaders must run before LoadLeaseDataByID or ResetRentalAgreementFields,
        /// because both set SelectedValue on these dropdowns, and a DropDownList rejects a value
        /// that is not among its items.
        /// </summary>
        public void ShowModal(int companyid, int propertyid, int leaseid)
        {
            lblMessage.Text = "";
            hfIsDirty.Value = "";

            // IDs are kept as text so that btnSave_Click can read them back on the save postback.
            // An ID of 0 is stored as "0", which parses to the same 0 as an empty field.
            hfLeaseID.Value = leaseid.ToString();
            hfPropertyID.Value = propertyid.ToString();


            // The tenant dropdown starts hidden and is shown below only when an existing lease is
            // being edited.
            ddlTenant.Visible = false;

            btnSave.Visible = true;
            btnReturn.Visible = true;

            LoadPaymentDueDays();
            RSDataLookupLoader.LoadTypeDDL(companyid, "LEASETERM_CAT", ddlLeaseTerm, "< Please select >", "0");
            RSDataLookupLoader.LoadStatusDDL(companyid, "LEASE_CAT", ddlLeaseStatus, "< Please select >", "0");

            priraLio.Web.RS.PRM.AppCode.Lib.RSPRMDataLookupLoader.LoadTenantDDL(companyid, propertyid, leaseid, ddlTenant, "< Please select >", "0");

            // All three IDs must be positive to load an existing lease. For example, ShowModal(3,
            // 12, 0) for a new agreement takes the reset branch, which leaves the boxes empty and
            // selects the "0" entries.
            if ( (companyid > 0) && (propertyid > 0) && (leaseid > 0) )
            {
                ddlTenant.Visible = true;
                LoadLeaseDataByID(companyid, propertyid, leaseid);
            }
            else
            {
                ResetRentalAgreementFields();
            }

            // Show the modal
            mpeModalCreateRentalAgreement.Show();
        }

        protected void ddlTenant_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            hfTenantID.Value = ddlTenant.SelectedValue.ToString();

            int tenantid = int.Parse(hfTenantID.Value);

            // Get the user identity
            RSUserIdentity rsidentity = GetRSUserIdentity();

            string cmdSQL = "exec rs_uspGetTenantByID @CompanyID, @TenantID";

            SqlCommand sqlcmd;
            SqlParameter sqlparam;
            SqlConnection sqlconn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            sqlcmd = new SqlCommand(cmdSQL, sqlconn);

            sqlparam = new SqlParameter();
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@CompanyID";
            sqlparam.Value = rsidentity.RSCompanyId;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@TenantID";
            sqlparam.Value = tenantid;
            sqlcmd.Parameters.Add(sqlparam);

            // Execute
            sqlconn.Open();

            // CloseConnection ties the connection to the reader. The explicit Close below is what
            // releases it in this method.
            SqlDataReader reader = sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);

            // Only the first row is read. Text columns that are null become "" because DBNull
            // converts to an empty string.
            if (reader.HasRows)
            {
                reader.Read();

                // Get values
                txtRelationship.Text = reader["Relationship"].ToString();
                txtEmail.Text = reader["Email"].ToString();
                txtFirstName.Text = reader["FirstName"].ToString();
                txtHomePhone.Text = reader["HomePhone"].ToString();
                txtMiddleName.Text = reader["MiddleName"].ToString();
                txtMobile.Text = reader["Mobile"].ToString();
                txtLastName.Text = reader["LastName"].ToString();
                txtFax.Text = reader["Fax"].ToString();
                txtDLN.Text = reader["DLN"].ToString();
                txtSSN.Text = reader["SSN"].ToString();
                txtDLNState.Text = reader["DLNState"].ToString();

                // Birthday is written only when not null; otherwise the box keeps whatever it
                // held. The short date uses the current culture, the same one btnSave_Click uses
                // to parse it back.
                if (reader["BirthDay"] != System.DBNull.Value)
                {
                    DateTime bdDt = Convert.ToDateTime(reader["BirthDay"].ToString());
                    txtBirthDay.Text = bdDt.ToShortDateString();
                }
            }

            // Close connection
            sqlconn.Close();
        }

        /// <summary>
        /// Fills every field from the first row of the lease lookup. It is called only from
        /// ShowModal, after the dropdowns are loaded. Null text columns become empty strings, while
        /// the null-checked columns below leave their controls untouched. If no row comes back, the
        /// form keeps its current contents.
        /// </summary>
        private void LoadLeaseDataByID(int companyid, int propertyid, int leaseid)
        {
            // Set up SQL Command using Stored Procedure 
            string cmdSQL = "exec rs_uspGetPropertyLeaseByID @CompanyID, @PropertyID, @LeaseID";

            SqlCommand sqlcmd;
            SqlParameter sqlparam;
            SqlConnection sqlconn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

            sqlcmd = new SqlCommand(cmdSQL, sqlconn);

            sqlparam = new SqlParameter();
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@CompanyID";
            sqlparam.Value = companyid;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@PropertyID";
            sqlparam.Value = propertyid;
            sqlcmd.Parameters.Add(sqlparam);

            sqlparam = new SqlParameter();
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@LeaseID";
            sqlparam.Value = leaseid;
            sqlcmd.Parameters.Add(sqlparam);

            // Execute
            sqlconn.Open();

            SqlDataReader reader = sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);

            if (reader.HasRows)
            {
                reader.Read();

                // TenantID
                if (reader["TenantID"] != System.DBNull.Value)
                {
                    hfTenantID.Value = reader["TenantID"].ToString();
                    ddlTenant.SelectedValue = hfTenantID.Value;
                }
                
                // Get values
                txtRelationship.Text = reader["Relationship"].ToString();
                txtEmail.Text = reader["Email"].ToString();
                txtFirstName.Text = reader["FirstName"].ToString();
                txtHomePhone.Text = reader["HomePhone"].ToString();
                txtMiddleName.Text = reader["MiddleName"].ToString();
                txtMobile.Text = reader["Mobile"].ToString();
                txtLastName.Text = reader["LastName"].ToString();
                txtFax.Text = reader["Fax"].ToString();
                txtDLN.Text = reader["DLN"].ToString();
                txtSSN.Text = reader["SSN"].ToString();
                txtDLNState.Text = reader["DLNState"].ToString();

              
                // The status value must be one of the items loaded by LoadStatusDDL in ShowModal,
                // or setting SelectedValue fails.
                if (reader["StatusID"] != System.DBNull.Value) { ddlLeaseStatus.SelectedValue = reader["StatusID"].ToString(); }
                
                txtDepositAmount.Text = reader["DepositAmount"].ToString();
                txtLeaseAmount.Text = reader["LeaseAmount"].ToString();

                txtResidentQty.Text = reader["ResidentQty"].ToString();
                txtHouseholdIncome.Text = reader["HouseholdIncome"].ToString();

                // Set without a null check. The value must match one of the items "0" to "30" from
                // LoadPaymentDueDays; for example, 15 selects the item "15".
                ddlPaymentDueDay.SelectedValue = reader["PaymentDueDay"].ToString(); 

                // The term type is assigned only when present; a null leaves the earlier selection
                // in place.
                if (reader["TermTypeID"] != System.DBNull.Value) 
                {
                    string selectedValue = reader["TermTypeID"].ToString();
                    this.ddlLeaseTerm.SelectedValue = selectedValue; 
                }

                if (reader["BirthDay"] != System.DBNull.Value)
                {
                    DateTime bdDt = Convert.ToDateTime(reader["BirthDay"].ToString());
                    txtBirthDay.Text = bdDt.ToShortDateString();
                }

                // Move-in and move-out dates follow the same pattern as the birthday: skipped when
                // null, otherwise shown as a short date.
                if (reader["CheckInDt"] != System.DBNull.Value)
                {
                    DateTime movInDt = Convert.ToDateTime(reader["CheckInDt"].ToString());
                    txtMoveInDate.Text = movInDt.ToShortDateString();
                }

                if (reader["CheckOutDt"] != System.DBNull.Value)
                {
                    DateTime movOutDt = Convert.ToDateTime(reader["CheckOutDt"].ToString());
                    txtMoveOutDate.Text = movOutDt.ToShortDateString();
                }
            }

            // Close connection
            sqlconn.Close();
        }

        /// <summary>
        /// Closes the modal. A redirect happens only after a save has set hfIsDirty to "1"; it
        /// rebuilds the current URL with selindex=1 so the page reloads with fresh data. Without a
        /// save, the page stays as it is.
        /// </summary>
        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            mpeModalCreateRentalAgreement.Hide();

            if (hfIsDirty.Value == "1")
            {
                // Need to redirect to get updated data
                string strActiveTab = "1";
                Response.Redirect(RedirectToCurrentURL(strActiveTab));
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            int propertyid = 0;
            int leaseid = 0;
            int tenantid = 0;

            RSUserIdentity rsidentity = GetRSUserIdentity();

            if (rsidentity.RSCanWrite)
            {
                // Get Property ID
                propertyid = hfPropertyID.Value == "" ? 0 : int.Parse(hfPropertyID.Value);
                leaseid = hfLeaseID.Value == "" ? 0 : int.Parse(hfLeaseID.Value);

                tenantid = hfTenantID.Value == "" ? 0 : int.Parse(hfTenantID.Value);

                string relationship = txtRelationship.Text;
                string firstname = txtFirstName.Text;
                string lastname = txtLastName.Text;
                string middlename = txtMiddleName.Text;
                string homephone = txtHomePhone.Text;
                string mobile = txtMobile.Text;
                string fax = txtFax.Text;
                string email = txtEmail.Text;
                bool headtenant = chkIsHead.Checked;

                // Dropdown values are parsed as integers. A placeholder selection parses to 0 and
                // is sent as that value.
                int leasepaymentdueday = int.Parse(ddlPaymentDueDay.SelectedValue);
                int leasetermtypeid = int.Parse(ddlLeaseTerm.SelectedValue);
                int statusid = int.Parse(ddlLeaseStatus.SelectedValue);

                string birthday = txtBirthDay.Text;
                string dln = txtDLN.Text;
                string ssn = txtSSN.Text;
                string dlnstate = txtDLNState.Text;

                string depositamount = txtDepositAmount.Text;
                string leaseamount = txtLeaseAmount.Text;
                string checkindt = txtMoveInDate.Text;
                string checkoutdt = txtMoveOutDate.Text;

                string residentqty = txtResidentQty.Text;
                string householdincome = txtHouseholdIncome.Text;

                SqlCommand cmd = new SqlCommand();

                // The procedure's return value is captured through this parameter and read back
                // into retval after execution.
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);

                SQLHelper.AddParamToSQLCmd(cmd, "@IsHead", SqlDbType.Bit, 0, ParameterDirection.Input, headtenant);
                SQLHelper.AddParamToSQLCmd(cmd, "@Relationship", SqlDbType.NVarChar, 15, ParameterDirection.Input, relationship);
                SQLHelper.AddParamToSQLCmd(cmd, "@FirstName", SqlDbType.NVarChar, 50, ParameterDirection.Input, firstname);
                SQLHelper.AddParamToSQLCmd(cmd, "@LastName", SqlDbType.NVarChar, 50, ParameterDirection.Input, lastname);
                SQLHelper.AddParamToSQLCmd(cmd, "@MiddleName", SqlDbType.NVarChar, 50, ParameterDirection.Input, middlename);
                SQLHelper.AddParamToSQLCmd(cmd, "@HomePhone", SqlDbType.NVarChar, 15, ParameterDirection.Input, homephone);
                SQLHelper.AddParamToSQLCmd(cmd, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, mobile);
                SQLHelper.AddParamToSQLCmd(cmd, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, fax);
                SQLHelper.AddParamToSQLCmd(cmd, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);

                SQLHelper.AddParamToSQLCmd(cmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
                SQLHelper.AddParamToSQLCmd(cmd, "@LeaseID", SqlDbType.Int, 0, ParameterDirection.Input, leaseid);
                SQLHelper.AddParamToSQLCmd(cmd, "@TenantID", SqlDbType.Int, 0, ParameterDirection.Input, tenantid);

                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 30, ParameterDirection.Input, rsidentity.RSCurrentUser);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, rsidentity.RSCompanyId);

                // The amounts, resident count and household income are passed as the raw text from
                // the boxes, with a numeric SqlDbType.
                SQLHelper.AddParamToSQLCmd(cmd, "@DepositAmount", SqlDbType.Float, 0, ParameterDirection.Input, depositamount);
                SQLHelper.AddParamToSQLCmd(cmd, "@LeaseAmount", SqlDbType.Float, 0, ParameterDirection.Input, leaseamount);
                SQLHelper.AddParamToSQLCmd(cmd, "@PaymentDueDay", SqlDbType.Int, 0, ParameterDirection.Input, leasepaymentdueday);
                // Dates are parsed with Convert.ToDateTime in the current culture, which reads the
                // short-date text the load methods wrote.
                SQLHelper.AddParamToSQLCmd(cmd, "@CheckInDt", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(checkindt));
                SQLHelper.AddParamToSQLCmd(cmd, "@CheckOutDt", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(checkoutdt));
                SQLHelper.AddParamToSQLCmd(cmd, "@TermTypeID", SqlDbType.Int, 0, ParameterDirection.Input, leasetermtypeid);

                SQLHelper.AddParamToSQLCmd(cmd, "@ResidentQty", SqlDbType.Int, 0, ParameterDirection.Input, residentqty);
                SQLHelper.AddParamToSQLCmd(cmd, "@StatusID", SqlDbType.Int, 0, ParameterDirection.Input, statusid);
                SQLHelper.AddParamToSQLCmd(cmd, "@IsActive", SqlDbType.Bit, 0, ParameterDirection.Input, propertyid);

                SQLHelper.AddParamToSQLCmd(cmd, "@HouseholdIncome", SqlDbType.Int, 0, ParameterDirection.Input, householdincome);
                SQLHelper.AddParamToSQLCmd(cmd, "@BirthDay", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(birthday));
                SQLHelper.AddParamToSQLCmd(cmd, "@DLN", SqlDbType.NVarChar, 20, ParameterDirection.Input, dln);
                SQLHelper.AddParamToSQLCmd(cmd, "@DLNState", SqlDbType.NVarChar, 50, ParameterDirection.Input, dlnstate);
                SQLHelper.AddParamToSQLCmd(cmd, "@SSN", SqlDbType.NVarChar, 12, ParameterDirection.Input, ssn);

                // The procedure name and command type are set only after all the parameters have
                // been added.
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveRentalAgreement");

                SQLHelper.ExecuteScalarCmd(cmd);

                int retval = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // After a save, both buttons are hidden so the same form cannot be submitted again
                // in this opening. The dirty flag makes the OK button redirect.
                lblMessage.Text = "Lease Saved Successfully";
                hfIsDirty.Value = "1";
                btnSave.Visible = false;
                btnReturn.Visible = false;
            }
        }

        /// <summary>
        /// Fills the due-day list with 31 items whose text and value run from "0" to "30". The list
        /// is cleared first so that repeated ShowModal calls do not duplicate the items.
        /// </summary>
        private void LoadPaymentDueDays()
        {
            this.ddlPaymentDueDay.Items.Clear();

            for (int i = 0; i < 31; i++)
            {
                this.ddlPaymentDueDay.Items.Add(i.ToString());
            }
        }

        /// <summary>
        /// Empties every field for a new agreement. The "0" selections match the placeholder value
        /// passed to the lookup loaders in ShowModal and the first due-day item, so they must stay
        /// in step with those.
        /// </summary>
        private void ResetRentalAgreementFields()
        {
            btnSave.Visible = true;
            lblMessage.Text = "";
            btnReturn.Visible = true;

            ddlTenant.SelectedValue = "0";
            hfTenantID.Value = "";
            txtRelationship.Text = "";
            txtEmail.Text = "";
            txtFirstName.Text = "";
            txtHomePhone.Text = "";
            txtMiddleName.Text = "";
            txtMobile.Text = "";
            txtLastName.Text = "";
            txtFax.Text = "";
            txtBirthDay.Text = "";
            txtDLN.Text = "";
            txtSSN.Text = "";
            txtDLNState.Text = "";
            ddlLeaseStatus.SelectedValue = "0";
            txtDepositAmount.Text = "";
            txtLeaseAmount.Text = "";
            txtMoveInDate.Text = "";
            txtMoveOutDate.Text = "";
            txtResidentQty.Text = "";
            txtHouseholdIncome.Text = "";
            ddlPaymentDueDay.SelectedValue = "0";
            ddlLeaseTerm.SelectedValue = "0";
        }

        /// <summary>
        /// Returns the current path plus its query string, with selindex added or replaced and
        /// every other key kept. For example, on path "/page.aspx" with query
        /// "id=5&amp;selindex=0", the result is "/page.aspx?id=5&amp;selindex=1". The parsed
        /// collection re-encodes values when turned back into text.
        /// </summary>
        private string RedirectToCurrentURL(string activetab)
        {
            System.Collections.Specialized.NameValueCollection querystr = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            querystr.Set("selindex", activetab);
            string pageurl = Request.Url.AbsolutePath;
            string querystring = "?" + querystr.ToString();
            pageurl += querystring;

            return pageurl;
        }
    }
}
