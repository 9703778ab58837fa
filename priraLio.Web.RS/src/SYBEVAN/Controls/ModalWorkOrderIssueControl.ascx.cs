/*
 * Shows a popup for viewing, adding, editing and deleting one issue of a work order. ShowModal
 * calls LoadIssueDataByID: if a stored issue is found the form opens read-only with only Edit,
 * otherwise it opens blank and editable with Save. Edit checks write rights, then enables the
 * fields and shows Save and Delete. Save passes the form to the stored procedure rs_uspSaveIssue,
 * and Delete runs a DELETE through RemoveWorkOrderIssue; each sets hfRedirectURL when it succeeds.
 * Between postbacks the issue, work order and location ids live in txtIssueId, txtWorkOrderId and
 * hfLocationId, and btnReturn_Click uses hfRedirectURL to choose between reloading the page and
 * just hiding the popup.
 */
namespace priraLio.Web.RS.SYBEVAN.Controls
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data;
    using System.Data.SqlClient;
    
    using priraLio.Web.RS.AppCode.Lib;
    using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

    public partial class ModalWorkOrderIssueControl : RSBaseUserControl
    {
        
        #region Page Methods
        //======================================================================
        protected void Page_Load( object sender, EventArgs e )
        {
        }
        //======================================================================
        public void SetControlEnabledState(bool bstate = false)
        {
            // if bstate=false = disable, if bstate=true = enable
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelWorkOrderIssue.ContentTemplateContainer, bstate);
        }
        //======================================================================
        public void ShowModal(int companyid, int WorkOrderid, int Issueid)
        {
            // Clearing the redirect marker means Return only hides the popup until a save or
            // delete made during this opening succeeds.
            hfRedirectURL.Value = "";
            
            // Save and delete overwrite this label with their result, so each opening restores the
            // title.
            lblMessage.Text = "Work Order Issue";
            
            // True only when a stored row was read; a zero or unmatched id falls into the
            // new-issue branch.
            if (LoadIssueDataByID(companyid, WorkOrderid, Issueid))
            {
                // A stored issue opens read-only; Delete is offered only after Edit is pressed.
                btnEditIssue.Visible = true;
                btnSaveIssue.Visible = false;
                btnDeleteIssue.Visible = false;
                // disable all input fields 
                SetControlEnabledState(false);

            }
            else
            {
                // A new issue opens editable with Save at once; Delete stays hidden because
                // nothing is stored yet.
                btnEditIssue.Visible = false;
                btnSaveIssue.Visible = true;
                btnDeleteIssue.Visible = false;
                // enable all input field 
                SetControlEnabledState(true);
            }

            // The popup is shown only after the buttons and fields are set for this opening.
            mpeModalWorkOrderIssue.Show();
        }
        //======================================================================
        private bool LoadIssueDataByID(int companyid, int WorkOrderid, int Issueid)
        {
            // Stays false unless a row is read, and ShowModal treats false as a new issue.
            bool bResult = false;
            // What an earlier opening showed is cleared first, so a new issue starts empty.
            txtIssueId.Text = txtIssueName.Text = txtIssueDate.Text = txtIssueTime.Text = txtCloseDate.Text = txtCloseTime.Text = "";
            txtDescription.Text = txtResponse.Text = "";

            // With a company id of 0 or less, no lists are loaded, no query runs and the result is
            // false.
            if (companyid > 0)
            {
                // The lists are filled before the row is read so that SetMultiSelectList and
                // SelectedValue below can find their items.
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                RSDataLookupLoader.LoadStatusDDL(companyid, "ISSUE_CAT", ddlIssueStatus, "< Please select >", "0");

                // The location is stored in hfLocationId even for a new issue, because
                // btnSaveIssue_Click reads it back from there.
                if (WorkOrderid > 0)
                {
                    int locationid = 0;
                    txtWorkOrderId.Text = WorkOrderid.ToString();
                    locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(companyid, WorkOrderid);
                    hfLocationId.Value = locationid.ToString();

                    // Only a positive issue id reaches the database; 0 leaves the form blank for a
                    // new issue.
                    if (Issueid > 0)
                    {
                        // The query matches work order, issue and company together, so an issue id
                        // from another work order or company returns no row.
                        string strSQL = "SELECT i.IssueId, i.IssueName, i.Description, i.Response, i.IssueDT, i.CloseDT,";
                        strSQL += " i.WorkOrderId, i.AssignTo, i.LocationId, i.StatusId, i.CompanyId";
                        strSQL += " FROM rs_tblIssue i WHERE i.workorderid=@WorkOrderId AND i.IssueId=@IssueId";
                        strSQL += " AND i.CompanyId=@CompanyId ORDER BY i.IssueDT DESC";

                        // The name of the connection string comes from
                        // GetRSCompanyConnectionString and is looked up in the application
                        // configuration.
                        var conn_string = ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString();
                        SqlConnection cn = new SqlConnection(conn_string);
                        SqlCommand cmd = new SqlCommand(strSQL, cn);

                        #region Paramters
                        SqlParameter paramCompanyid = new SqlParameter();
                        paramCompanyid.SqlDbType = SqlDbType.Int;
                        paramCompanyid.ParameterName = "@Companyid";
                        paramCompanyid.Value = companyid;
                        cmd.Parameters.Add(paramCompanyid);

                        SqlParameter paramWorkOrderid = new SqlParameter();
                        paramWorkOrderid.SqlDbType = SqlDbType.Int;
                        paramWorkOrderid.ParameterName = "@WorkOrderid";
                        paramWorkOrderid.Value = WorkOrderid;
                        cmd.Parameters.Add(paramWorkOrderid);

                        SqlParameter paramIssueid = new SqlParameter();
                        paramIssueid.SqlDbType = SqlDbType.Int;
                        paramIssueid.ParameterName = "@Issueid";
                        paramIssueid.Value = Issueid;
                        cmd.Parameters.Add(paramIssueid);
                        #endregion

                        cn.Open();
                        // With CommandBehavior.CloseConnection, closing the reader also closes the
                        // connection.
                        SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                        // Only the first row is read.
                        if (reader.HasRows)
                        {
                            reader.Read();

                            locationid = int.Parse(reader["LocationId"].ToString());
                            // Save and delete read this box to know which stored issue they act
                            // on.
                            txtIssueId.Text = Issueid.ToString();
                            txtWorkOrderId.Text = reader["workorderid"].ToString();
                            txtIssueName.Text = reader["IssueName"].ToString();

                            if (reader["IssueDT"] != System.DBNull.Value)
                            {
                                DateTime issuedate = System.Convert.ToDateTime(reader["IssueDT"].ToString());
                                // Date and time are split across two boxes; btnSaveIssue_Click
                                // joins them back with a space.
                                txtIssueTime.Text = issuedate.ToShortTimeString();
                                txtIssueDate.Text = issuedate.ToShortDateString();
                            }

                            if (reader["CloseDT"] != System.DBNull.Value)
                            {
                                DateTime closedate = System.Convert.ToDateTime(reader["CloseDT"].ToString());
                                txtCloseTime.Text = closedate.ToShortTimeString();
                                txtCloseDate.Text = closedate.ToShortDateString();
                            }

                            txtDescription.Text = reader["Description"].ToString();
                            txtResponse.Text = reader["Response"].ToString();

                            // A null status leaves the list on its placeholder item.
                            if (reader["StatusId"] != System.DBNull.Value)
                                ddlIssueStatus.SelectedValue = reader["StatusId"].ToString();

                            // AssignTo is kept as one string; GetMultiSelectValue rebuilds it in
                            // the same form when saving.
                            RSCommonFunctions.SetMultiSelectList(reader["AssignTo"].ToString(), chkAssignTo);

                            bResult = true;
                        }
                        // Closes the connection opened above.
                        cn.Close();
                    }
                }
            }

            return bResult;
        }
        //======================================================================
        #endregion

        protected void btnSaveIssue_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();

            // Without write rights nothing is sent to the database and only the refusal message is
            // shown.
            if (rsuser.RSCanWrite)
            {
                int companyid = rsuser.RSCompanyId;         // companyid
                // A blank hidden field or box becomes 0, which is the issue id a new issue
                // carries.
                int locationid = (hfLocationId.Value == "") ? 0 : System.Convert.ToInt32(hfLocationId.Value);
                int workorderid = (txtWorkOrderId.Text == "") ? 0 : System.Convert.ToInt32(txtWorkOrderId.Text);
                int issueid = (txtIssueId.Text == "") ? 0 : System.Convert.ToInt32(txtIssueId.Text);
                string issuename = txtIssueName.Text.Trim();
                // Trimming after the join turns two empty boxes, " ", into "".
                string issuedate = txtIssueDate.Text + " " + txtIssueTime.Text.Trim();
                string closedate = txtCloseDate.Text + " " + txtCloseTime.Text.Trim();
                issuedate = issuedate.Trim();
                closedate = closedate.Trim();
                string description = txtDescription.Text.Trim();
                string response = txtResponse.Text.Trim();
                string assignto = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
                // The placeholder item has the value "0", so an unchosen status is sent as 0.
                int statusid = System.Convert.ToInt32(ddlIssueStatus.SelectedValue);

                // add cmd values
                SqlCommand cmd = new SqlCommand();
                // This return-value parameter is read back after the procedure runs.
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@IssueName", SqlDbType.NVarChar, 100, ParameterDirection.Input, issuename);
                // A size of -1 sends NVarChar as nvarchar(max), so description and response have
                // no length cap here.
                SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, description);
                SQLHelper.AddParamToSQLCmd(cmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, response);
                // The issue date goes to the procedure as text of at most 20 characters, joined
                // from the date box, a space and the time box. For example "3/14/2012" and "9:30
                // AM" become "3/14/2012 9:30 AM", 17 characters, which fits.
                SQLHelper.AddParamToSQLCmd(cmd, "@IssueDT", SqlDbType.NVarChar, 20, ParameterDirection.Input, issuedate);
                // Without a close date or time the parameter is left out entirely instead of being
                // sent as empty text.
                if (closedate.Length > 0)
                    SQLHelper.AddParamToSQLCmd(cmd, "@CloseDT", SqlDbType.NVarChar, 20, ParameterDirection.Input, closedate);
                SQLHelper.AddParamToSQLCmd(cmd, "@IssueID", SqlDbType.Int, 0, ParameterDirection.Input, issueid);
                SQLHelper.AddParamToSQLCmd(cmd, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, assignto);
                SQLHelper.AddParamToSQLCmd(cmd, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, statusid);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                // The current user name is passed with a size of 25.
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuser.RSCurrentUser);

                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveIssue");

                // The procedure runs through SQLHelper, which is given only the command, not a
                // connection.
                SQLHelper.ExecuteScalarCmd(cmd);

                int result = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);  // Outputs;
                // The success message is set without looking at the return value.
                lblMessage.Text = "Issue Successfully Saved!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                // A non-empty hfRedirectURL makes Return reload the page instead of just closing
                // the popup.
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }

            // Whatever the outcome, all action buttons are hidden and the fields disabled, so only
            // Return is left.
            btnEditIssue.Visible = false;
            btnSaveIssue.Visible = false;
            btnDeleteIssue.Visible = false;
            SetControlEnabledState(false);
        }
        //======================================================================
        protected void btnDeleteIssue_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            // Deleting needs both write and delete rights.
            if (rsuser.RSCanWrite && rsuser.RSCanDelete)
            {
                // gather inputs
                int companyid = rsuser.RSCompanyId;          // companyid
                // An empty id box makes Convert.ToInt32 throw a FormatException.
                int WorkOrderid = System.Convert.ToInt32(txtWorkOrderId.Text);
                int issueid = System.Convert.ToInt32(txtIssueId.Text);

                // When this returns false, the label keeps its earlier text and no redirect is
                // set.
                if (RemoveWorkOrderIssue(companyid, WorkOrderid, issueid))
                {
                    lblMessage.Text = "Issue successfully deleted!";
                    lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                    hfRedirectURL.Value = Request.RawUrl;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }
            btnEditIssue.Visible = false;
            btnSaveIssue.Visible = false;
            btnDeleteIssue.Visible = false;
            SetControlEnabledState(false);
        }
        //======================================================================
        private bool RemoveWorkOrderIssue(int companyid, int WorkOrderid, int issueid)
        {
            bool bResult = false;

            // All three ids must be positive, otherwise no command runs and the result is false.
            if ((companyid > 0) && (WorkOrderid > 0) && (issueid > 0))
            {
                // add cmd values
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
                SQLHelper.AddParamToSQLCmd(cmd, "@issueid", SqlDbType.Int, 0, ParameterDirection.Input, issueid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                // The row must match issue, work order and company together. bResult becomes true
                // once the command has run, whether or not a row matched.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblIssue WHERE issueid=@issueid AND workorderid=@WorkOrderid AND companyid=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);

                int result = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                bResult = true;
            }
            return bResult;
        }
        //======================================================================
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // Non-empty only after a save or delete succeeded during this opening.
            if (hfRedirectURL.Value.Length > 0)
            {
                // Reload the page and default to Issue Tab
                NameValueCollection pageQuery = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                // Set the querystring value for your parameter
                pageQuery.Set("tabindex", "4");

                // Get the full path... this will strip off the querystring
                string sPath = Request.Url.AbsolutePath;
                // Create the querystring from the params
                string sQueryString = "?" + pageQuery.ToString();
                // Redirect the page to your desired value
                Response.Redirect(sPath + sQueryString);
            }
            else
            {
                // Nothing changed, so the popup closes without a page reload.
                mpeModalWorkOrderIssue.Hide();
            }
        }
        //======================================================================
        protected void btnEditIssue_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();

            // Edit checks write rights only; the Delete button it shows checks delete rights when
            // pressed.
            if (rsuser.RSCanWrite)
            {
                btnEditIssue.Visible = false;
                btnSaveIssue.Visible = true;
                // This is the only place Delete is made visible, so a stored issue can only be
                // deleted after Edit.
                btnDeleteIssue.Visible = true;
                // enable all input fields 
                SetControlEnabledState(true);
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                btnEditIssue.Visible = false;
                btnSaveIssue.Visible = false;
                btnDeleteIssue.Visible = false;
                // disable all input fields 
                SetControlEnabledState(false);
            }
        }
        //======================================================================
    }
}
