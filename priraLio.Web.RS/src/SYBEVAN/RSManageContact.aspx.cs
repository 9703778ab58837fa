/*
 * Adds, edits and deletes a contact tied to a location. The first request reads contactid,
 * locationid and action from the query string and loads the location into two header controls. It
 * then fills the contact form from rs_tblContact, or for action=add lists the company's contacts
 * in a lookup grid whose table is kept in session for paging and sorting. Picking a row or
 * pressing add opens the modal form, where save calls rs_uspSaveContact and delete runs two DELETE
 * statements, each after a rights check. After a save, the OK button returns the user to the
 * location's contact list.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageContact : RSBasePage
    {
        /// <summary>
        /// These are per-request ids. Postback handlers reload them from the identity, the header
        /// controls or the contact id text box rather than relying on earlier values.
        /// </summary>
        int _companyid = 0;
        int _locationid = 0;
        int _contactid = 0;

        protected override void OnInit(EventArgs e)
        {

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Grab passed in URL actions
            if (Request.QueryString["contactid"] != null)
                _contactid = Convert.ToInt32(Request.QueryString["contactid"].ToString());

            if (Request.QueryString["locationid"] != null)
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");

                RSUserIdentity rsui = GetRSUserIdentity();
                _companyid = rsui.RSCompanyId;


                if (_companyid > 0)
                {
                    SetRSPageHeader("Add Contact To Location");

                    if (_locationid > 0)
                    {
                        // Both headers show the same location. ucLocationHeaderControl1 later
                        // supplies the id for returning and deleting, and ucLocationHeaderControl2
                        // supplies the id for saving.
                        ucLocationHeaderControl1.LoadLocationHeader(_companyid, _locationid, true, true);
                        ucLocationHeaderControl2.LoadLocationHeader(_companyid, _locationid, false, true);
                    }

                    if (_contactid > 0)
                    {
                        PopulateContactData(_contactid, _companyid);

                    }
                }
                // The action test sits outside the company check, so the lookup grid loads with
                // whatever company id was read, 0 included.
                if (Request.QueryString["action"] == "add")
                {
                    LoadLookupContact(_companyid);
                    btnDeleteContact.Visible = false;
                }

            }
        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // Page_Load runs before this handler on the postback, so _locationid again holds the
            // query-string value; without one the redirect carries locationid=0.
            Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryContacts.aspx?locationid=" + _locationid);
        }

        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            // btnSave_Click fills hfRedirectURL, so a non-empty value means a save went through
            // and OK returns to the contact list for header 1's location. Before any save, OK only
            // closes the modal.
            if (hfRedirectURL.Value.Length > 0)
            {
                Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryContacts.aspx?locationid=" + ucLocationHeaderControl1.LocationId);
            }
            else
            {
                mpeModalManageContact.Hide();
            }
        }

        protected void gvLookupContact_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid's selected key value is taken as the contact id and must parse as an
            // integer for PopulateContactData.
            string contactid = gvLookupContact.SelectedValue.ToString();
            txtContactId.Text = contactid;

            RSUserIdentity rsui = GetRSUserIdentity();

            _companyid = rsui.RSCompanyId;

            PopulateContactData(Convert.ToInt32(contactid), _companyid);

            mpeModalManageContact.Show();
        }

        protected void btnAddNewContact_Click(object sender, EventArgs e)
        {
            mpeModalManageContact.Show();
        }

        private void PopulateContactData(int contactid, int companyid)
        {
            // Filtering on both contact and company stops the form from loading another company's
            // contact. With no match the reader has no rows, and the text boxes keep what they
            // held.
            string sql = "select FirstName,MiddleName,LastName,Phone,Mobile,Fax,Email,Title,Note,CompanyId,Active,BillingLocationID from rs_tblContact where contactid=@contactid and companyid=@companyid";

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            SqlParameter ContactIdParameter = new SqlParameter();
            ContactIdParameter.SqlDbType = SqlDbType.Int;
            ContactIdParameter.ParameterName = "@contactid";
            ContactIdParameter.Value = contactid;
            myCommand.Parameters.Add(ContactIdParameter);

            // Nulling the variable only drops the local reference. The first parameter stays in
            // the command's collection, and the variable is reused for @companyid.
            ContactIdParameter = null;

            ContactIdParameter = new SqlParameter();
            ContactIdParameter.SqlDbType = SqlDbType.Int;
            ContactIdParameter.ParameterName = "@companyid";
            ContactIdParameter.Value = companyid;
            myCommand.Parameters.Add(ContactIdParameter);

            myConnection.Open();
            // CloseConnection ties the connection's lifetime to the reader; only the first
            // matching row is read.
            SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            if (myReader.HasRows)
            {
                myReader.Read();

                txtContactId.Text = contactid.ToString();
                txtFirstName.Text = myReader["FirstName"].ToString();
                txtMiddleName.Text = myReader["MiddleName"].ToString();
                txtLastName.Text = myReader["LastName"].ToString();
                txtPhone.Text = myReader["Phone"].ToString();
                txtMobile.Text = myReader["Mobile"].ToString();
                txtFax.Text = myReader["Fax"].ToString();
                txtEmail.Text = myReader["Email"].ToString();
                txtTitle.Text = myReader["Title"].ToString();
                txtContactNote.Text = myReader["Note"].ToString();
                // A stored billing location of 0 is shown as blank, and btnSave_Click turns blank
                // back into 0, so the value round-trips: 0 shows as empty and 17 shows as 17.
                txtBillingLocationId.Text = myReader["BillingLocationId"].ToString();

                if (txtBillingLocationId.Text == "0")
                    txtBillingLocationId.Text = "";
            }
            myConnection.Close();
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            ClearContactDetail();
        }

        /// <summary>
        /// The billing location box is left as it is, so a form that is cleared and then saved
        /// still carries the earlier billing location.
        /// </summary>
        private void ClearContactDetail()
        {
            txtContactId.Text = "";
            txtFirstName.Text = "";
            txtMiddleName.Text = "";
            txtLastName.Text = "";
            txtPhone.Text = "";
            txtMobile.Text = "";
            txtFax.Text = "";
            txtEmail.Text = "";
            txtTitle.Text = "";
            txtContactNote.Text = "";
        }
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();

            // Delete needs both write and delete rights, while save needs write alone. The ids
            // come from the identity, header 1 and the contact text box, where blank becomes 0.
            if (rsui.RSCanWrite && rsui.RSCanDelete)
            {
                _companyid = rsui.RSCompanyId;
                _locationid = ucLocationHeaderControl1.LocationId;
                _contactid = (txtContactId.Text == "") ? 0 : Convert.ToInt32(txtContactId.Text);

                // Any id of 0 skips the delete and shows no message, yet the save and delete
                // buttons are still hidden below.
                if (_companyid > 0 && _locationid > 0 && _contactid > 0)
                {
                    SqlCommand sqlCommand = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(sqlCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(sqlCommand, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
                    SQLHelper.AddParamToSQLCmd(sqlCommand, "@contactid", SqlDbType.Int, 0, ParameterDirection.Input, _contactid);
                    SQLHelper.AddParamToSQLCmd(sqlCommand, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, _companyid);
                    // One batch first removes the contact's link to this location, then the
                    // contact row itself, each limited to the user's company.
                    SQLHelper.SetCommandType(sqlCommand, CommandType.Text, "DELETE FROM rs_tblContactLocation WHERE ContactId=@contactid AND  LocationId=@locationid AND CompanyId=@companyid; DELETE FROM rs_tblContact WHERE ContactId=@contactid AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(sqlCommand);

                    int ret = Convert.ToInt32(sqlCommand.Parameters["@ReturnValue"].Value);

                    lblMessage.Text = "Contact Deleted Successfully!";
                }
            }
            else
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";

            // These lines run on every path after the permission check, so the form offers no
            // further save or delete after one attempt.
            btnSaveContact.Visible = false;
            btnDeleteContact.Visible = false;
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();

            if (!rsui.RSCanWrite)
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                return;
            }

            int companyid = rsui.RSCompanyId;
            int locationid = ucLocationHeaderControl2.LocationId;
            // Blank ids become 0: an empty contact id box sends @ContactId 0, while 25 sends 25,
            // and rs_uspSaveContact decides what 0 means. Text that is not a number makes
            // Convert.ToInt32 throw before anything is saved.
            int billingLocationId = (txtBillingLocationId.Text == "") ? 0 : Convert.ToInt32(txtBillingLocationId.Text);
            int contactid = (txtContactId.Text == "") ? 0 : Convert.ToInt32(txtContactId.Text);

            string firstName = txtFirstName.Text.Trim();
            string middleName = txtMiddleName.Text.Trim();
            string lastName = txtLastName.Text.Trim();
            string phone = txtPhone.Text.Trim();
            string mobile = txtMobile.Text.Trim();
            string fax = txtFax.Text.Trim();
            string email = txtEmail.Text.Trim();
            string title = txtTitle.Text.Trim();
            string note = txtContactNote.Text.Trim();

            SqlCommand sqlCommand = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            // Each text value is trimmed first. The sizes given here bound the parameters, and -1
            // for @Note makes it NVarChar(max).
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@FirstName", SqlDbType.NVarChar, 25, ParameterDirection.Input, firstName);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@MiddleName", SqlDbType.NVarChar, 25, ParameterDirection.Input, middleName);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@LastName", SqlDbType.NVarChar, 25, ParameterDirection.Input, lastName);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Phone", SqlDbType.NVarChar, 15, ParameterDirection.Input, phone);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, mobile);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, fax);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Title", SqlDbType.NVarChar, 25, ParameterDirection.Input, title);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, note);
            // @Active is always sent as null from this page.
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@Active", SqlDbType.Bit, 0, ParameterDirection.Input, null);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@BillingLocationId", SqlDbType.Int, 0, ParameterDirection.Input, billingLocationId);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@ContactId", SqlDbType.Int, 0, ParameterDirection.Input, contactid);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(sqlCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsui.RSCurrentUser);
            SQLHelper.SetCommandType(sqlCommand, CommandType.StoredProcedure, "rs_uspSaveContact");
            SQLHelper.ExecuteScalarCmd(sqlCommand);

            int ret = Convert.ToInt32(sqlCommand.Parameters["@ReturnValue"].Value);



            lblMessage.Text = "Contact Successfully Saved!";
            lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
            btnSaveContact.Visible = false;
            btnDeleteContact.Visible = false;

            // Storing the current URL makes hfRedirectURL non-empty, which switches
            // btnModalOK_Click from closing the modal to redirecting.
            hfRedirectURL.Value = Request.RawUrl;

            // Disabling the update panel's controls locks the saved values against further editing
            // in the same modal.
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageContact.ContentTemplateContainer, false);
        }

        private void LoadLookupContact(int companyid)
        {
            // Loads every contact of the company, sorted by last name and then first name, as the
            // lookup list.
            string sql = "SELECT * FROM [rs_tblContact] WHERE CompanyId=@CompanyID ORDER BY LastName, FirstName";
            SqlConnection myConnection;
            myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            SqlParameter CompanyIdParameter = new SqlParameter();
            CompanyIdParameter.SqlDbType = SqlDbType.Int;
            CompanyIdParameter.ParameterName = "@companyid";
            CompanyIdParameter.Value = companyid;
            myCommand.Parameters.Add(CompanyIdParameter);

            SqlDataAdapter myDataAdatper = new SqlDataAdapter(myCommand);

            //Connect to the database and fill the data set
            myConnection.Open();
            DataSet myDataSet = new DataSet();
            myDataAdatper.Fill(myDataSet);

            // The table is kept in Session["DATATABLE"] so that paging and sorting can rebind on
            // later postbacks without querying again.
            this.Session["DATATABLE"] = myDataSet.Tables[0];

            //Set the Grid's DataSource 
            gvLookupContact.DataSource = myDataSet;
            gvLookupContact.DataBind();

            myConnection.Close();
        }

        /// <summary>
        /// Any value other than Ascending or Descending yields an empty string, which leaves the
        /// DataView sort with the column name only and so sorts ascending.
        /// </summary>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
            string newSortDirection = String.Empty;
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    newSortDirection = "ASC";
                    break;

                case SortDirection.Descending:
                    newSortDirection = "DESC";
                    break;
                default:
                    break;
            }
            return newSortDirection;
        }

        protected void gvLookupContact_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvLookupContact.PageIndex = e.NewPageIndex;
            // The grid is rebound from the session table in query order; if the session entry is
            // gone, the grid binds without a new data source.
            DataTable dt = this.Session["DATATABLE"] as DataTable;
            if (dt != null)
                gvLookupContact.DataSource = dt;
            gvLookupContact.DataBind();
        }

        protected void gvLookupContact_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dt = this.Session["DATATABLE"] as DataTable;

            if (dt != null)
            {
                DataView dv = new DataView(dt);
                // The direction for the clicked column comes from
                // RSCommonFunctions.NextSortDirection using ViewState; sorting LastName with
                // Descending sets the view to "LastName DESC". The sorted view is not stored, so a
                // later page change shows the session table in its original order.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + this.ConvertSortDirectionToSql(direction);

                gvLookupContact.DataSource = dv;
                gvLookupContact.DataBind();
            }
        }
    }
}
