/*
 * Runs a modal popup for viewing, editing, saving and deleting one property owner. A caller
 * invokes ShowModal, which clears the form, fills it from the owner table when an id is given and
 * shows the popup through the ModalPopupExtender. Between postbacks the owner id is kept as text
 * in hfOwnerID, and the Save and Delete handlers read it to pick the row; an empty value becomes
 * 0. After a save or delete both action buttons are hidden, and they stay hidden until the next
 * ShowModal.
 */
namespace priraLio.Web.RS.PRM.Controls {
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using priraLio.Web.RS.AppCode.Lib;



    /// <summary>
    /// The unqualified GetRSUserIdentity and GetRSCompanyConnectionString calls resolve through the
    /// RSBaseUserControl base type.
    /// </summary>
    public class ModalOwnerControl : RSBaseUserControl {

        protected Panel pnlModalOwnerControl;
        protected UpdatePanel UpdatePanelOwnerControl;
        protected HiddenField hfIsDirty;
        protected ImageButton btnModalOK;
        protected Label lblMessage;
        protected HiddenField hfOwnerID;
        protected TextBox txtTitle;
        protected TextBox txtFirstName;
        protected TextBox txtMiddleName;
        protected TextBox txtLastName;
        protected TextBox txtMobile;
        protected TextBox txtPhone1;
        protected TextBox txtEmail;
        protected TextBox txtPhone2;
        protected TextBox txtFax;
        protected TextBox txtStreet;
        protected TextBox txtCity;
        protected TextBox txtState;
        protected TextBox txtCountry;
        protected TextBox txtZip;
        protected TextBox txtNote;
        protected Button btnSave;
        protected Button btnDelete;
        protected Button btnModalHidden;
        protected LinkButton lnkButtonFake;
        protected AjaxControlToolkit.ModalPopupExtender mpeModalOwnerControl;

        protected void Page_Load(object sender, EventArgs e) {
            if (!this.Page.IsPostBack) {
            }
        }
        /// <summary>
        /// ResetFields runs first so that values from an owner shown earlier never carry over. For
        /// an ownerid of 0 or less, the popup opens blank with Delete hidden.
        /// </summary>
        public void ShowModal(int companyid, int ownerid) {
            ResetFields();
            if (ownerid > 0) {
                LoadOwnerData(companyid, ownerid);
                

                hfOwnerID.Value = ownerid.ToString();
                btnDelete.Visible = true;
            }
            
            // Show is called in both cases, so a blank form is displayed as well.
            mpeModalOwnerControl.Show(); 
        }
        protected void btnModalOK_Click(object sender, EventArgs e) {
            mpeModalOwnerControl.Hide(); 
        }

        /// <summary>
        /// Needs both write and delete rights. Without them, or with no owner id in hfOwnerID, the
        /// click does nothing and no message is shown.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e) {
            RSUserIdentity user = GetRSUserIdentity();
            if ((user.RSCanWrite == true) && (user.RSCanDelete == true)) {
                int companyid = user.RSCompanyId;
                // An empty hidden field maps to 0, which skips the delete; a non-numeric value
                // makes Convert.ToInt32 throw.
                int ownerid = (hfOwnerID.Value == "") ? 0 : Convert.ToInt32(hfOwnerID.Value);
                if ((companyid > 0) && (ownerid > 0)) {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@OwnerID", SqlDbType.Int, 0, ParameterDirection.Input, ownerid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    // The company id in the WHERE clause limits the delete to the signed-in user's
                    // company, so an owner id from another company matches no row.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblOwner WHERE OwnerID=@OwnerID AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int ret = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value); 
                    lblMessage.Text = "Owner Deleted Successfully!";
                    // With both buttons hidden, neither a second delete nor a save can be sent for
                    // this row until ShowModal runs ResetFields.
                    btnSave.Visible = false;
                    btnDelete.Visible = false; 
                }
            }
        }
        public void LoadOwnerData(int companyid, int ownerid) {
            // The id is stored before the check, so a call with 0 leaves "0" in the hidden field,
            // and the handlers read that as 0.
            hfOwnerID.Value = ownerid.ToString();
            if (ownerid > 0) {
                RSUserIdentity user = GetRSUserIdentity();

                string sSQL = "SELECT " +
                 "OwnerID,FirstName,LastName,MiddleName,Title,Mobile,Phone1,Phone2,Fax,Email,Street, City,State,Zip,Country,Note,CompanyID " +
                 "FROM RSPRM.dbo.rs_tblOwner " +
                 "WHERE OwnerID=@OwnerID AND CompanyID=@CompanyID";

                // The query names the RSPRM database in full, so it reads that database's table
                // whatever default database the connection string selects.
                SqlCommand cmd = new SqlCommand(sSQL, new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                SqlParameter param;

                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@CompanyID";
                param.Value = user.RSCompanyId;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@OwnerID";
                param.Value = ownerid;
                cmd.Parameters.Add(param);
                cmd.Connection.Open();

                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // Only the first matching row is copied. DBNull columns become empty strings
                // through ToString.
                if (reader.HasRows) {
                    reader.Read();
                    txtEmail.Text = reader["Email"].ToString();
                    txtFirstName.Text = reader["FirstName"].ToString();
                    txtMiddleName.Text = reader["MiddleName"].ToString();
                    txtMobile.Text = reader["Mobile"].ToString();
                    txtLastName.Text = reader["LastName"].ToString();
                    txtFax.Text = reader["Fax"].ToString();
                    txtTitle.Text = reader["Title"].ToString();
                    txtPhone1.Text = reader["Phone1"].ToString();
                    txtPhone2.Text = reader["Phone2"].ToString();
                    txtStreet.Text = reader["Street"].ToString();
                    txtCity.Text = reader["City"].ToString();
                    txtState.Text = reader["State"].ToString();
                    txtZip.Text = reader["Zip"].ToString();
                    txtCountry.Text = reader["Country"].ToString();
                    txtNote.Text = reader["Note"].ToString(); 
                }
                cmd.Connection.Close();
            }
        }
        /// <summary>
        /// Needs write rights only. Gathers every field and calls the rs_uspSaveOwner stored
        /// procedure with the owner id, the current user name and the user's company id; the owner
        /// id is 0 when the form was opened without an owner.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e) {
            RSUserIdentity user = GetRSUserIdentity();
            if (user.RSCanWrite == true){
                // An empty value gives 0; int.Parse throws on a non-numeric hidden value.
                int ownerid = (hfOwnerID.Value == "") ? 0 : int.Parse(hfOwnerID.Value);
                string title = txtTitle.Text;
                string firstname = txtFirstName.Text;
                string middlename = txtMiddleName.Text;
                string lastname = txtLastName.Text;
                string mobile = txtMobile.Text;
                string phone1 = txtPhone1.Text;
                string email = txtEmail.Text;
                string phone2 = txtPhone2.Text;
                string fax = txtFax.Text;
                string street = txtStreet.Text;
                string city = txtCity.Text;
                string state = txtState.Text;
                string zip = txtZip.Text;
                string country = txtCountry.Text;
                string note = txtNote.Text;
        
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
        
                SQLHelper.AddParamToSQLCmd(cmd, "@FirstName", SqlDbType.NVarChar, 50, ParameterDirection.Input, firstname);
                SQLHelper.AddParamToSQLCmd(cmd, "@LastName", SqlDbType.NVarChar, 50, ParameterDirection.Input, lastname);
                SQLHelper.AddParamToSQLCmd(cmd, "@MiddleName", SqlDbType.NVarChar, 50, ParameterDirection.Input, middlename);
                SQLHelper.AddParamToSQLCmd(cmd, "@Title", SqlDbType.NVarChar, 15, ParameterDirection.Input, title);
                SQLHelper.AddParamToSQLCmd(cmd, "@Phone1", SqlDbType.NVarChar, 15, ParameterDirection.Input, phone1);
                SQLHelper.AddParamToSQLCmd(cmd, "@Phone2", SqlDbType.NVarChar, 15, ParameterDirection.Input, phone2);
                SQLHelper.AddParamToSQLCmd(cmd, "@Mobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, mobile);
                SQLHelper.AddParamToSQLCmd(cmd, "@Fax", SqlDbType.NVarChar, 15, ParameterDirection.Input, fax);
                SQLHelper.AddParamToSQLCmd(cmd, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
                SQLHelper.AddParamToSQLCmd(cmd, "@Street", SqlDbType.NVarChar, 150, ParameterDirection.Input, street);
                SQLHelper.AddParamToSQLCmd(cmd, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, city);
                SQLHelper.AddParamToSQLCmd(cmd, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, state);
                SQLHelper.AddParamToSQLCmd(cmd, "@Zip", SqlDbType.NVarChar, 10, ParameterDirection.Input, zip);
                SQLHelper.AddParamToSQLCmd(cmd, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, country); 
                SQLHelper.AddParamToSQLCmd(cmd, "@Note", SqlDbType.NVarChar, 250, ParameterDirection.Input, note);
                SQLHelper.AddParamToSQLCmd(cmd, "@OwnerID", SqlDbType.Int, 0, ParameterDirection.Input, ownerid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 30, ParameterDirection.Input, user.RSCurrentUser);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, user.RSCompanyId);
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveOwner");
                SQLHelper.ExecuteScalarCmd(cmd);
                int ret = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);      
                lblMessage.Text = "Owner Saved Successfully!";
                // As with delete, hiding both buttons keeps the same form from being submitted
                // again until ShowModal resets it.
                btnSave.Visible = false;
                btnDelete.Visible = false;
            }
        }
        /// <summary>
        /// Empties every text box and the owner id, and returns the buttons to the blank-form
        /// state: Save shown, Delete hidden. ShowModal relies on this before loading an owner.
        /// </summary>
        private void ResetFields() {
            txtEmail.Text = "";
            txtFirstName.Text =  "";
            txtMiddleName.Text = "";
            txtMobile.Text = "";
            txtLastName.Text = "";
            txtFax.Text = "";
            txtTitle.Text = "";
            txtPhone1.Text = "";
            txtPhone2.Text = "";
            txtStreet.Text = "";
            txtCity.Text = "";
            txtState.Text = "";
            txtZip.Text = "";
            txtCountry.Text = "";
            txtNote.Text = "";
            hfOwnerID.Value = "";
            btnSave.Visible = true;
            btnDelete.Visible = false;
        }
    }
}
