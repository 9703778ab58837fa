/*
 * Code-behind for a user control that lists the tenants of one property lease in a grid and edits
 * a tenant in a modal popup. LoadPropertyTenants writes the property and lease ids into hidden
 * fields and binds the grid. Later postbacks (edit, remove, save, modal OK) read those ids back
 * from the hidden fields, so LoadPropertyTenants or ShowModal must have run before them. ShowModal
 * clears the form, fills it from the database when the tenant id is above zero, and opens the
 * popup; btnSave_Click sends the form to a stored procedure, and btnModalOK_Click closes the popup
 * and rebinds the grid. Edit, remove and save first check the session user's permission flags.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;
using priraLio.Web.RS;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class TenantControl : RSBaseUserControl
    {
        //===============================================================================
        //
        //Page Methods
        //
        //===============================================================================

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Nothing runs on first load; inside this control the grid is bound only by
            // LoadPropertyTenants.
            if (!Page.IsPostBack)
            {
            }
        }

        /// <summary>
        /// Binds the grid to the rs_tblTenant rows for this company, property and lease, and
        /// returns false when the bound grid has no rows. The ids are stored in hidden fields first
        /// so that later postback handlers know which lease is shown.
        /// </summary>
        public bool LoadPropertyTenants(int companyid, int propertyid, int leaseid)
        {
            this.hfPropertyID.Value = propertyid.ToString();
            this.hfLeaseID.Value = leaseid.ToString();

            bool TenantExsit = true;


            string sql;

            sql = "SELECT * FROM rs_tblTenant WHERE PropertyID=@PropertyID AND LeaseID=@LeaseID AND CompanyID=@CompanyID";

            //our connection.

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            // our command
            SqlCommand cmd = new SqlCommand(sql, connection);
            
            // A new SqlParameter is made for each value because a single parameter instance can
            // belong to only one parameter collection.
            SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@companyid";
                param.Value = companyid;
                cmd.Parameters.Add( param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@propertyid";
                param.Value = propertyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@leaseid";
                param.Value = leaseid;
                cmd.Parameters.Add(param);
   
            // create data adapter
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // open connection
            connection.Open();
            DataSet ds = new DataSet();
            // Fill runs the query on the connection opened above. Binding the grid to the DataSet
            // without a DataMember uses its first table.
            da.Fill(ds);
            //Binding the data
            gvTenants.DataSource = ds;
            gvTenants.DataBind();
            //close connection.
            connection.Close();

            // The count is read after DataBind, so the result matches the rows the grid actually
            // rendered.
            if (gvTenants.Rows.Count == 0)
            {
                TenantExsit = false;
                return TenantExsit;
            }
            else
                return TenantExsit;
        }

        /// <summary>
        /// The command argument carries the tenant id of the clicked row. This needs both write and
        /// delete rights; when either is missing, nothing happens and no message is shown.
        /// </summary>
        protected void gvTenants_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();
            if (sessionUser.RSCanWrite && sessionUser.RSCanDelete)
            {
                int companyid = sessionUser.RSCompanyId;
                // Convert.ToInt32 throws when the command argument is not numeric.
                int tenantid = Convert.ToInt32(e.CommandArgument.ToString());
                // int.Parse throws on an empty hidden field, so LoadPropertyTenants or ShowModal
                // must have filled it on an earlier request.
                int propertyid = int.Parse(this.hfPropertyID.Value);
                int leaseid = int.Parse(this.hfLeaseID.Value);
                hfTenantID.Value = tenantid.ToString();
                ShowModal(companyid, tenantid, propertyid, leaseid);
            }
        }

        protected void gvTenants_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();
            if (sessionUser.RSCanWrite && sessionUser.RSCanDelete)
            {
                int companyid = sessionUser.RSCompanyId;
                int tenantid = Convert.ToInt32(e.CommandArgument.ToString());
                int propertyid = int.Parse(this.hfPropertyID.Value);
                int leaseid = int.Parse(this.hfLeaseID.Value);

                // The delete runs only when both ids are positive; otherwise the handler ends with
                // no message.
                if (companyid > 0 && tenantid > 0)
                {


                    SqlCommand sqlObj = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@TenantID", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.Input, tenantid);
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@PropertyID", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.Input, propertyid);


                    SQLHelper.AddParamToSQLCmd(sqlObj, "@companyid", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.Input, companyid);
                    // Only the property-tenant link row is removed, scoped by property, tenant and
                    // company.
                    SQLHelper.SetCommandType(sqlObj, CommandType.Text,
                        "DELETE FROM rs_tblPropertyTenant WHERE PropertyID=@PropertyID AND TenantID=@TenantID AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(sqlObj);

                    int iReturn = Convert.ToInt32(sqlObj.Parameters["@ReturnValue"].Value);

                    // The redirect URL keeps the current query string but sets selindex to 4; see
                    // RedirectToCurrentURL.
                    string Activetab = "4";
                    this.ucModalActionMessageControl.ShowModal("Tenant Deleted Successfully!", RedirectToCurrentURL(Activetab), true);
                }
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }


        /// <summary>
        /// Order matters: the fields are reset before loading, so a tenant id of 0 leaves a blank
        /// form while a real id overwrites the blanks with stored values. For example,
        /// btnAddTenant_Click passes 0, so hfTenantID becomes "0" and Save later sends TenantID 0.
        /// </summary>
        public void ShowModal(int companyid, int tenantid, int propertyid, int leaseid)
        {
            this.hfIsDirty.Value = "";

            hfLeaseID.Value = leaseid.ToString();
            hfPropertyID.Value = propertyid.ToString();
            hfTenantID.Value = tenantid.ToString();
            ResetTenantFields();

            if (companyid > 0 && tenantid > 0)
                LoadTanantData(companyid, tenantid);

            this.mpeModalTenant.Show();
        }

        /// <summary>
        /// Fills the form from the first row returned by rs_uspGetTenantByID. The company id sent
        /// comes from the session user, not from the companyid argument.
        /// </summary>
        private void LoadTanantData(int companyid, int tenantid)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();

            string sql;

            sql = "exec rs_uspGetTenantByID @CompanyID, @TenantID";

            // our connection.
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            // our command
            SqlCommand cmd = new SqlCommand(sql, connection);

            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@CompanyID";
            param.Value = sessionUser.RSCompanyId;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@TenantID";
            param.Value = tenantid;
            cmd.Parameters.Add(param); 

            // open connection
            connection.Open();
            // CloseConnection ties the connection to the reader; the connection.Close call below
            // ends both.
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

            // When no row is found, the form keeps the blank values set by ResetTenantFields.
            if (dr.HasRows)
            {
                dr.Read();

                txtRelationship.Text = dr["Relationship"].ToString();
                txtEmail.Text = dr["Email"].ToString();
                txtFirstName.Text = dr["FirstName"].ToString();
                txtHomePhone.Text = dr["HomePhone"].ToString();
                txtMiddleName.Text = dr["MiddleName"].ToString();
                txtMobile.Text = dr["Mobile"].ToString();
                txtLastName.Text = dr["LastName"].ToString();
                txtFax.Text = dr["Fax"].ToString();
                txtDLN.Text = dr["DLN"].ToString();
                txtSSN.Text = dr["SSN"].ToString();
                txtDLNState.Text = dr["DLNState"].ToString();

                // Only IsHead and BirthDay are checked for DBNull; for the other columns, ToString
                // on DBNull gives an empty string.
                if (dr["IsHead"] != System.DBNull.Value)
                {
                    // A bit column converts to the text "True" or "False", which bool.Parse
                    // accepts.
                    chkIsHead.Checked = bool.Parse(dr["IsHead"].ToString());
                }

                if (dr["BirthDay"] != System.DBNull.Value)
                {
                    // The short date uses the current culture, the same culture Convert.ToDateTime
                    // uses when btnSave_Click reads it back.
                    DateTime dt = Convert.ToDateTime(dr["BirthDay"].ToString());
                    txtBirthDay.Text = dt.ToShortDateString();
                }
            }
            //close connection.
            connection.Close();

        }

        /// <summary>
        /// Closes the popup and rebinds the grid from the database, so a tenant saved in the modal
        /// shows up in the list.
        /// </summary>
        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            mpeModalTenant.Hide();

            RSUserIdentity sessionUser = GetRSUserIdentity();
            int propertyid = int.Parse(this.hfPropertyID.Value);
            int leaseid = int.Parse(this.hfLeaseID.Value);

            LoadPropertyTenants(sessionUser.RSCompanyId, propertyid, leaseid);
        }

        /// <summary>
        /// Saving needs only write rights, unlike edit and remove. All field values are read from
        /// the posted form, and the ids come from the hidden fields set by ShowModal.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();
            if (sessionUser.RSCanWrite)
            {
                int propertyid = int.Parse(this.hfPropertyID.Value);
                int leaseid = int.Parse(this.hfLeaseID.Value);
                int tenantid = int.Parse(this.hfTenantID.Value);
                string relationship = this.txtRelationship.Text;
                string firstname = this.txtFirstName.Text;
                string lastname = this.txtLastName.Text;
                string middlename = this.txtMiddleName.Text;
                string homephone = this.txtHomePhone.Text;
                string mobile = this.txtMobile.Text;
                string fax = this.txtFax.Text;
                string email = this.txtEmail.Text;
                string birthday = this.txtBirthDay.Text;
                bool ishead = this.chkIsHead.Checked;
                string dln = txtDLN.Text;
                string ssn = txtSSN.Text;
                string states = txtDLNState.Text;

                SqlCommand sqlObj = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(sqlObj, "@ReturnValue", System.Data.SqlDbType.Int, 0, 
                    System.Data.ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@IsHead", System.Data.SqlDbType.Bit, 0,
                    System.Data.ParameterDirection.Input, ishead);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@Relationship", System.Data.SqlDbType.NVarChar, 15,
                    System.Data.ParameterDirection.Input, relationship);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@FirstName", System.Data.SqlDbType.NVarChar, 50,
                    System.Data.ParameterDirection.Input, firstname);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@LastName", System.Data.SqlDbType.NVarChar, 50, 
                    System.Data.ParameterDirection.Input, lastname);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@MiddleName", System.Data.SqlDbType.NVarChar, 50,
                    System.Data.ParameterDirection.Input, middlename);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@HomePhone", System.Data.SqlDbType.NVarChar, 15,
                    System.Data.ParameterDirection.Input, homephone);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@Mobile", System.Data.SqlDbType.NVarChar, 15,
                    System.Data.ParameterDirection.Input, mobile);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@Fax", System.Data.SqlDbType.NVarChar, 15,
                    System.Data.ParameterDirection.Input, fax);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@Email", System.Data.SqlDbType.NVarChar, 50,
                    System.Data.ParameterDirection.Input, email);
                // Convert.ToDateTime throws on empty or unparseable text; the designer declares a
                // required-field validator for txtBirthDay.
                SQLHelper.AddParamToSQLCmd(sqlObj, "@BirthDay", System.Data.SqlDbType.DateTime, 0,
                    System.Data.ParameterDirection.Input, Convert.ToDateTime(birthday));

                SQLHelper.AddParamToSQLCmd(sqlObj, "@DLN", System.Data.SqlDbType.NVarChar, 20,
                    System.Data.ParameterDirection.Input, dln);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@DLNState", System.Data.SqlDbType.NVarChar, 50,
                    System.Data.ParameterDirection.Input, states);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@SSN", System.Data.SqlDbType.NVarChar, 12,
                    System.Data.ParameterDirection.Input, ssn);

                SQLHelper.AddParamToSQLCmd(sqlObj, "@PropertyID", System.Data.SqlDbType.Int, 0, 
                    System.Data.ParameterDirection.Input, propertyid);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@TenantID", System.Data.SqlDbType.Int, 0,
                    System.Data.ParameterDirection.Input, tenantid);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@LeaseID", System.Data.SqlDbType.Int, 0,
                    System.Data.ParameterDirection.Input, leaseid);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@CurrentUser", System.Data.SqlDbType.NVarChar, 30,
                    System.Data.ParameterDirection.Input, sessionUser.RSCurrentUser);

                SQLHelper.AddParamToSQLCmd(sqlObj, "@companyid", System.Data.SqlDbType.Int, 0, 
                    System.Data.ParameterDirection.Input, sessionUser.RSCompanyId);

                // The same procedure gets TenantID 0 when the modal was opened through
                // btnAddTenant_Click.
                SQLHelper.SetCommandType(sqlObj, CommandType.StoredProcedure, "rs_uspSaveTenant");
                SQLHelper.ExecuteScalarCmd(sqlObj);

                int iReturn = Convert.ToInt32(sqlObj.Parameters["@ReturnValue"].Value);

                // The result is shown inside the modal rather than through
                // ucModalActionMessageControl, so the popup stays open.
                lblMessage.Text = "Tenant Saved Successfully!";

                // Save and Return stay hidden until ResetTenantFields shows them again on the next
                // ShowModal, so the modal OK button is left to close the popup and refresh the
                // grid.
                btnSave.Visible = false;
                btnReturn.Visible = false;
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Opens an empty form for a new tenant. An empty hidden field becomes 0 instead of
        /// throwing, and tenant id 0 makes ShowModal skip the database load.
        /// </summary>
        protected void btnAddTenant_Click(object sender, EventArgs e)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();
            int propertyid = hfPropertyID.Value == "" ? 0 : int.Parse(this.hfPropertyID.Value);
            int leaseid = hfLeaseID.Value == "" ? 0 : int.Parse(this.hfLeaseID.Value);
            ShowModal(sessionUser.RSCompanyId, 0, propertyid, leaseid);
        }

        /// <summary>
        /// Shows the buttons and clears the message that an earlier save changed, then blanks every
        /// input and unchecks IsHead.
        /// </summary>
        private void ResetTenantFields()
        {
            btnSave.Visible = true;
            lblMessage.Text = "";
            btnReturn.Visible = true;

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

            chkIsHead.Checked = false;
        }

        /// <summary>
        /// Returns the current path with the query string re-encoded and selindex replaced or
        /// added. For example, /page.aspx?id=7&amp;selindex=1 becomes
        /// /page.aspx?id=7&amp;selindex=4, and /page.aspx?id=7 becomes
        /// /page.aspx?id=7&amp;selindex=4.
        /// </summary>
        private string RedirectToCurrentURL(string activetab)
        {
            System.Collections.Specialized.NameValueCollection qscoll = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            qscoll.Set("selindex", activetab);

            string RURL = Request.Url.AbsolutePath;
            string qs = "?" + qscoll.ToString();
            RURL += qs;

            return RURL;
        }

    }
}
