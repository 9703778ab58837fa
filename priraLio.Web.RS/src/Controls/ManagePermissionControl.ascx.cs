/*
 * A modal dialog for editing one employee's login flag, active flag, PIN, group, group-lead flag
 * and read, write and delete permissions within a company. ShowModalManagePermission must run
 * first: it fills the group list, then loads the employee row, because selecting the stored group
 * needs the list items to exist, and then it shows the popup. The employee id written into
 * lblEmployeeID at load time is the state that later postbacks read back. Saving, PIN checking and
 * the registration email all use it. Saving and PIN checks call stored procedures, and both treat
 * a return value of -1 as a duplicate PIN.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.BLL;

namespace priraLio.Web.RS.Controls
{
    public partial class ModalManagePermissionControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Builds an HTML registration message from the configured URL, the loaded employee id, the
        /// PIN as it is currently typed and the company name. A missing NordaVioRegistrationURL
        /// setting makes ToString throw.
        /// </summary>
        protected void btnSendRegistrationNotification_Click(object sender, System.EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();

            string body = "Registration for NordaVio:  <br/><br/>"
                        + "URL: " + ConfigurationManager.AppSettings["NordaVioRegistrationURL"].ToString() + "<br/>"
                       + "Employee ID: " + lblEmployeeID.Text + "<br/>"
                    + "Registration PIN: " + txtPIN.Text + "<br/>"
                    + "Company Name: " + rsuser.RSCompanyName;

            // Despite its name, this holds fixed title text, not the company name.
            string companyname = "Registration for NordaVio";

            string cc = lblEmail.Text;
            string from = rsuser.RSUserEmail;

            // Sends only when both the current user's email and the employee's email from lblEmail
            // are non-empty; otherwise the click does nothing.
            if ((from.Length > 0) && (cc.Length > 0))
                RSCommonFunctions.SendEmail(body, companyname, from, cc, "");
        }


        public void ShowModalManagePermission(int companyid, int EmployeeID)
        {
            // The group list has to be bound before the employee data, because loading the
            // employee selects a group value from this list.
            LoadGroupListRDL(companyid);
            LoadEmployeePermissionData(companyid, EmployeeID);
            // Re-enables saving, since a successful save disables the button.
            btnSavePermission.Enabled = true;
            // Clears the PIN message and header left from a previous use of the dialog.
            lblPINMessage.Text = "";
            lblManagePermissionHeader.Text = "Manage User Permission";
            mpeModalManagePermission.Show();

        }


        protected void btnModalOK_Click(object sender, System.EventArgs e)
        {
            mpeModalManagePermission.Hide();
        }

        /// <summary>
        /// Rebuilds the group radio list for the company, ordered by name. Items.Clear drops the
        /// groups from any earlier opening before the reader is bound.
        /// </summary>
        private void LoadGroupListRDL(int companyid)
        {
            SqlCommand cmd;
            SqlDataReader reader;

            string SQL = "select groupid, groupname from rs_tblGroup where companyID=@companyid order by groupname asc";

            SqlParameter param = new SqlParameter();

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(SQL, conn);

            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            conn.Open();

            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

            rdlEmployeeGroup.Items.Clear();
            rdlEmployeeGroup.DataSource = reader;

            rdlEmployeeGroup.DataTextField = "groupname";
            rdlEmployeeGroup.DataValueField = "groupid";

            rdlEmployeeGroup.DataBind();
            conn.Close();
        }


        /// <summary>
        /// Fills the dialog from one employee row that matches both the employee and the company.
        /// If either id is not positive, or no row matches, every field keeps the value from the
        /// previous showing.
        /// </summary>
        private void LoadEmployeePermissionData(int companyid, int EmployeeID)
        {
            if ((companyid > 0) && (EmployeeID > 0))
            {
                string SQL = "select firstname, lastname, email, enablelogin, isactive, pin, groupid, isgrouplead, canread, canwrite, candelete, companyid "
                              + "from rs_tblEmployee where EmployeeID=@EmployeeID and companyid=@companyid";

                SqlCommand cmd;
                SqlParameter param;

                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(SQL, conn);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@EmployeeID";
                param.Value = EmployeeID;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                conn.Open();

                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.HasRows == true)
                {
                    reader.Read();
                    
                    // lblEmployeeID is set only when a row is found, and the save and PIN-check
                    // handlers read the id from this label.
                    lblEmployeeID.Text = EmployeeID.ToString();

                    lblFirstName.Text = reader["FirstName"].ToString();
                    lblLastName.Text = reader["LastName"].ToString();
                    lblEmail.Text = reader["Email"].ToString();
                    
                    txtPIN.Text = reader["PIN"].ToString();

                    // When one of these three columns is null, its checkbox keeps its previous
                    // state rather than being cleared.
                    if (reader["EnableLogin"] != DBNull.Value)
                    { this.chkEnableLogin.Checked = Convert.ToBoolean(reader["EnableLogin"].ToString()); }

                    if (reader["IsActive"] != DBNull.Value)
                    { this.chkIsActive.Checked = Convert.ToBoolean(reader["IsActive"].ToString()); }  

                    if (reader["IsGroupLead"] != DBNull.Value)
                    { this.chkIsGroupLead.Checked = Convert.ToBoolean(reader["IsGroupLead"].ToString()); }

                    // The list was just rebuilt with nothing selected, so a null or zero group
                    // leaves no group chosen.
                    if (reader["GroupId"] != DBNull.Value)
                        if (Convert.ToInt32(reader["GroupId"].ToString()) > 0)
                            rdlEmployeeGroup.SelectedValue = reader["GroupId"].ToString();
                   
                    // The permission boxes are reset first, so null or false columns show as
                    // unchecked.
                    chkCanRead.Checked = false;
                    chkCanWrite.Checked = false;
                    chkCanDelete.Checked = false;

                    if (reader["CanRead"] != DBNull.Value)
                        if (Convert.ToBoolean(reader["CanRead"].ToString()))
                            chkCanRead.Checked = true;

                    if (reader["CanWrite"] != DBNull.Value)
                        if (Convert.ToBoolean(reader["CanWrite"].ToString()))
                            chkCanWrite.Checked = true;

                    if (reader["CanDelete"] != DBNull.Value)
                        if (Convert.ToBoolean(reader["CanDelete"].ToString()))
                            chkCanDelete.Checked = true;

                }

                conn.Close();


            }

        }

        

        protected void btnSavePermission_Click(object sender, EventArgs e)
        {
            bool _EnableLogin = chkEnableLogin.Checked;
            bool _IsActive = chkIsActive.Checked;
            bool _IsGroupLead = chkIsGroupLead.Checked;

            string _PIN = txtPIN.Text.Trim();

            bool _CanRead = chkCanRead.Checked;
            bool _CanWrite = chkCanWrite.Checked;
            bool _CanDelete = chkCanDelete.Checked;

            int _GroupId = 0;

            // With no group selected, _GroupId stays 0, and @GroupId is then not added at all
            // below.
            if (rdlEmployeeGroup.SelectedItem != null)
                _GroupId = Convert.ToInt32(rdlEmployeeGroup.SelectedValue);
            
            // If no employee was loaded, the label is empty and Convert.ToInt32 throws a
            // FormatException.
            int _EmployeeID = Convert.ToInt32(lblEmployeeID.Text);

            RSUserIdentity rsuser = GetRSUserIdentity();

            SqlCommand cmd = new SqlCommand();

            // Receives the stored procedure's RETURN value, which is read after execution; the
            // scalar result of the call is ignored.
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@PIN", SqlDbType.NVarChar, 15, ParameterDirection.Input, _PIN);
            SQLHelper.AddParamToSQLCmd(cmd, "@IsActive", SqlDbType.Bit, 0, ParameterDirection.Input, _IsActive);
            SQLHelper.AddParamToSQLCmd(cmd, "@EnableLogin", SqlDbType.Bit, 0, ParameterDirection.Input, _EnableLogin);
            SQLHelper.AddParamToSQLCmd(cmd, "@CanRead", SqlDbType.Bit, 0, ParameterDirection.Input, _CanRead);
            SQLHelper.AddParamToSQLCmd(cmd, "@CanWrite", SqlDbType.Bit, 0, ParameterDirection.Input, _CanWrite);
            SQLHelper.AddParamToSQLCmd(cmd, "@CanDelete", SqlDbType.Bit, 0, ParameterDirection.Input, _CanDelete);
            if (_GroupId > 0)
                SQLHelper.AddParamToSQLCmd(cmd, "@GroupId", SqlDbType.Int, 0, ParameterDirection.Input, _GroupId);
            SQLHelper.AddParamToSQLCmd(cmd, "@IsGroupLead", SqlDbType.Bit, 0, ParameterDirection.Input, _IsGroupLead);
            SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID", SqlDbType.Int, 0, ParameterDirection.Input, _EmployeeID);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, rsuser.RSCompanyId);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuser.RSCurrentUser);


            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveEmployeePermission");

            SQLHelper.ExecuteScalarCmd(cmd);

            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

            // -1 means another employee already holds this PIN. The save button stays enabled so
            // the user can change the PIN and retry.
            if (result == -1)  //duplicate PIN
            {
       
                lblManagePermissionHeader.ForeColor = System.Drawing.Color.Red;
                lblManagePermissionHeader.Text = "PIN already assigned to someone else.  Please create a different PIN.";
            }
            else
            {
                // Any other return value counts as success. The save button stays disabled until
                // ShowModalManagePermission enables it again.
                lblManagePermissionHeader.ForeColor = System.Drawing.Color.DarkBlue;
                lblManagePermissionHeader.Text = "Permission Successfully Saved!";
                btnSavePermission.Enabled = false;
            }


        }

        /// <summary>
        /// Asks rs_uspCheckPIN whether the trimmed PIN is free for this employee, without saving
        /// anything. An empty id label maps to 0 instead of throwing, so the PIN-missing message is
        /// shown.
        /// </summary>
        protected void btnCheckPIN_Click(object sender, EventArgs e)
        {
            int _EmployeeID;
            string _PIN = txtPIN.Text.Trim();

            _EmployeeID = (lblEmployeeID.Text == "") ? 0 : Convert.ToInt32(lblEmployeeID.Text);

            if ((_PIN.Length > 0) && (_EmployeeID > 0))
            {
                SqlCommand cmd = new SqlCommand();

                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@PIN", SqlDbType.NVarChar, 15, ParameterDirection.Input, _PIN);
                SQLHelper.AddParamToSQLCmd(cmd, "@EmployeeID", SqlDbType.Int, 0, ParameterDirection.Input, _EmployeeID);

                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspCheckPIN");

                SQLHelper.ExecuteScalarCmd(cmd);

                int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                if (result == -1)  //duplicate PIN
                {
                    lblPINMessage.Text = "PIN already assigned to someone else.  Please use a different PIN.";
                    lblPINMessage.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    lblPINMessage.Text = "PIN is available.";
                    lblPINMessage.ForeColor = System.Drawing.Color.Blue;
                    
                }
            }
            else
            {
                lblPINMessage.Text = "Please create a PIN.";
                lblPINMessage.ForeColor = System.Drawing.Color.Red;
            }

        }
    }
}
