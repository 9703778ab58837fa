/*
 * Shows, edits, saves and deletes a single issue that belongs to a work order, scoped to the
 * current user's company. A page calls LoadIssueDataByID, which fills the lookup lists and then
 * the form from rs_tblIssue. The query-string action decides whether the form stays editable or is
 * disabled for viewing. Saving sends every form field to a stored procedure, and deleting runs a
 * direct DELETE and then reloads the page. Each write first checks the user's write or delete
 * rights and shows any refusal in the shared message modal.
 */
namespace priraLio.Web.RS.SYBEVAN.Controls
{
    using System;
    using System.Data;
    using System.Configuration;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;

    using priraLio.Web.RS.AppCode.Lib;
    using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

    public partial class IssueControl : RSBaseUserControl
    {
        /// <summary>
        /// Both "edit" and "add" switch the form into input mode: the edit button is hidden and the
        /// save button is shown. Any other action leaves the buttons as the markup sets them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["action"] == "edit" || Request.QueryString["action"] == "add")
            {
                btnEditIssue.Visible = false;
                btnSaveIssue.Visible = true;
            }

        }
        /// <summary>
        /// Passes this control and the flag to the shared helper. The default of false is the value
        /// used for read-only viewing.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }
        /// <summary>
        /// Returns true only when a matching issue row is found and loaded. A zero or negative
        /// company or work order id returns false and loads nothing past the lookups.
        /// </summary>
        public bool LoadIssueDataByID(int companyid, int WorkOrderid, int Issueid)
        {

            bool blnok = false;
            if (companyid > 0)
            {
                // The assignee list and status dropdown are filled before the issue is read, so
                // the stored values can be matched to existing items below.
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                RSDataLookupLoader.LoadStatusDDL(companyid, "ISSUE_CAT", ddlIssueStatus, "< Please select >", "0");
                if (WorkOrderid > 0)
                {
                    int locationid = 0;
                    txtWorkOrderId.Text = WorkOrderid.ToString();
                    // With no issue id, as when adding, the form keeps only the work order id, and
                    // the location header still loads from the work order further down.
                    if (Issueid > 0)
                    {
                        string strSQL = "SELECT i.IssueId, i.IssueName, i.Description, i.Response, i.IssueDT, i.CloseDT,";
                        strSQL += " i.WorkOrderId, i.AssignTo, i.LocationId, i.StatusId, i.CompanyId";
                        strSQL += " FROM rs_tblIssue i WHERE i.workorderid=@WorkOrderId AND i.IssueId=@IssueId";
                        // The issue id, work order id and company id together select at most one
                        // row, so the ORDER BY has no effect on which row is read.
                        strSQL += " AND i.CompanyId=@CompanyId ORDER BY i.IssueDT DESC";
                        SqlCommand cmd;
                        SqlParameter p;
                        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                        cmd = new SqlCommand(strSQL, sqlCon);
                        p = new SqlParameter();
                        p.SqlDbType = SqlDbType.Int;
                        p.ParameterName = "@Companyid";
                        p.Value = companyid;
                        cmd.Parameters.Add(p);
                        p = new SqlParameter();
                        p.SqlDbType = SqlDbType.Int;
                        p.ParameterName = "@WorkOrderid";
                        p.Value = WorkOrderid;
                        cmd.Parameters.Add(p);
                        p = new SqlParameter();
                        p.SqlDbType = SqlDbType.Int;
                        p.ParameterName = "@Issueid";
                        p.Value = Issueid;
                        cmd.Parameters.Add(p);
                        sqlCon.Open();
                        SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                        if (dr.HasRows)
                        {
                            dr.Read();
                            // LocationId is parsed from its string form, so a NULL location gives
                            // an empty string, which int.Parse cannot read.
                            locationid = int.Parse(dr["LocationId"].ToString());
                            ucLocationHeaderControl.LoadLocationHeader(companyid, locationid, true, true);
                            txtIssueId.Text = Issueid.ToString();
                            txtWorkOrderId.Text = dr["workorderid"].ToString();
                            txtIssueName.Text = dr["IssueName"].ToString();
                            // The issue date and time are split into two text boxes, short time
                            // and short date. Saving joins them again as date, a space and time,
                            // using the same culture.
                            if (!(dr["IssueDT"] == System.DBNull.Value))
                            {
                                DateTime dt = System.Convert.ToDateTime(dr["IssueDT"].ToString());
                                txtIssueTime.Text = dt.ToShortTimeString();
                                txtIssueDate.Text = dt.ToShortDateString();
                            }
                            if (!(dr["CloseDT"] == System.DBNull.Value))
                            {
                                DateTime dt = System.Convert.ToDateTime(dr["CloseDT"].ToString());
                                txtCloseTime.Text = dt.ToShortTimeString();
                                txtCloseDate.Text = dt.ToShortDateString();
                            }
                            txtDescription.Text = dr["Description"].ToString();
                            txtResponse.Text = dr["Response"].ToString();
                            // A NULL status leaves the placeholder "< Please select >" selected.
                            if (!(dr["StatusId"] == System.DBNull.Value)) ddlIssueStatus.SelectedValue = dr["StatusId"].ToString();
                            // AssignTo is stored as one string, and the shared helper uses it to
                            // tick the matching boxes in chkAssignTo.
                            RSCommonFunctions.SetMultiSelectList(dr["AssignTo"].ToString(), chkAssignTo);
                            blnok = true;
                            // Only edit mode shows the delete button. Any other action, add
                            // included, disables every control for read-only viewing.
                            if (Request.QueryString["action"] == "edit")
                            {
                                //Security Checking; switch on visible button.
                                btnDeleteIssue.Visible = true;
                            }
                            else
                            {
                                SetControlEnabledState(false);
                            }
                        }
                        sqlCon.Close();
                    }
                    // This runs for every valid work order, so for an existing issue the header is
                    // loaded a second time. The second load uses the work order's location rather
                    // than the issue's own LocationId.
                    locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(companyid, WorkOrderid);
                    ucLocationHeaderControl.LoadLocationHeader(companyid, locationid, true, true);

                }
            }
            return blnok;

        }
        protected void btnSaveIssue_Click(object sender, EventArgs e)
        {
            RSUserIdentity occupuser = GetRSUserIdentity();
            if (!occupuser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int companyid = occupuser.RSCompanyId;
            int locationid = ucLocationHeaderControl.LocationId;
            // An empty box maps to 0, but any other text that is not a number makes
            // Convert.ToInt32 throw.
            int WorkOrderid = ((txtWorkOrderId.Text == "") ? 0 : System.Convert.ToInt32(txtWorkOrderId.Text));
            int Issueid = ((txtIssueId.Text == "") ? 0 : System.Convert.ToInt32(txtIssueId.Text));
            string IssueName = txtIssueName.Text.Trim();
            string IssueDT = txtIssueDate.Text + " " + txtIssueTime.Text.Trim();
            // With both close boxes empty this gives a single space, which trims to an empty
            // string below, so @CloseDT is left out.
            string CloseDT = txtCloseDate.Text + " " + txtCloseTime.Text.Trim();
            IssueDT = IssueDT.Trim();
            CloseDT = CloseDT.Trim();
            string Description = txtDescription.Text.Trim();
            string Response = txtResponse.Text.Trim();
            string AssignTo = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
            // The placeholder item carries value "0", so an unselected status is sent as 0.
            int StatusId = System.Convert.ToInt32(ddlIssueStatus.SelectedValue);

            System.Data.SqlClient.SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@IssueName", System.Data.SqlDbType.NVarChar, 100, System.Data.ParameterDirection.Input, IssueName);
            SQLHelper.AddParamToSQLCmd(cmd, "@Description", System.Data.SqlDbType.NVarChar, -1, System.Data.ParameterDirection.Input, Description);
            SQLHelper.AddParamToSQLCmd(cmd, "@Response", System.Data.SqlDbType.NVarChar, -1, System.Data.ParameterDirection.Input, Response);
            // The date is sent as text of at most 20 characters, so the stored procedure parses
            // the combined date and time itself.
            SQLHelper.AddParamToSQLCmd(cmd, "@IssueDT", System.Data.SqlDbType.NVarChar, 20, System.Data.ParameterDirection.Input, IssueDT);
            //Only Assign this if not empty because the issue details can be saved without closed date
            if (CloseDT.Length > 0) SQLHelper.AddParamToSQLCmd(cmd, "@CloseDT", System.Data.SqlDbType.NVarChar, 20, System.Data.ParameterDirection.Input, CloseDT);
            // The same id from txtIssueId goes to the stored procedure, whether it is 0 or an
            // existing issue.
            SQLHelper.AddParamToSQLCmd(cmd, "@IssueID", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, Issueid);
            SQLHelper.AddParamToSQLCmd(cmd, "@AssignTo", System.Data.SqlDbType.NVarChar, 100, System.Data.ParameterDirection.Input, AssignTo);
            SQLHelper.AddParamToSQLCmd(cmd, "@StatusId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, StatusId);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, WorkOrderid);
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, locationid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", System.Data.SqlDbType.NVarChar, 25, System.Data.ParameterDirection.Input, occupuser.RSCurrentUser);
            SQLHelper.SetCommandType(cmd, System.Data.CommandType.StoredProcedure, "rs_uspSaveIssue");
            SQLHelper.ExecuteScalarCmd(cmd);
            // Reads the procedure's RETURN value from the parameter added first.
            int ReturnValue = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            string returnurl = string.Empty;
            // After saving, the modal returns to the URL held in session under PreviousURL, or
            // otherwise to the page's referrer.
            if (Session["PreviousURL"] != null)
                returnurl = Session["PreviousURL"].ToString();
            else returnurl = Request.UrlReferrer.ToString();
            ucModalActionMessageControl.ShowModal("Issue Successfully Saved!", returnurl, true);


        }
        /// <summary>
        /// Deleting needs both write and delete rights. The ids come from the form's text boxes, so
        /// empty or non-numeric text makes Convert.ToInt32 throw before anything is deleted.
        /// </summary>
        protected void btnDeleteIssue_Click(object sender, EventArgs e)
        {
            RSUserIdentity occupuser = GetRSUserIdentity();
            if (occupuser.RSCanWrite && occupuser.RSCanDelete)
            {
                int companyid = occupuser.RSCompanyId;
                int WorkOrderid = System.Convert.ToInt32(txtWorkOrderId.Text);
                int Issueid = System.Convert.ToInt32(txtIssueId.Text);
                RemoveWorkOrderIssue(companyid, WorkOrderid, Issueid);
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }
        /// <summary>
        /// Does nothing unless all three ids are positive. The DELETE matches issue, work order and
        /// company, so it cannot remove an issue from another company or another work order.
        /// </summary>
        private void RemoveWorkOrderIssue(int companyid, int WorkOrderid, int issueid)
        {
            if (companyid > 0 && WorkOrderid > 0 && issueid > 0)
            {
                System.Data.SqlClient.SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, WorkOrderid);
                SQLHelper.AddParamToSQLCmd(cmd, "@issueid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, issueid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input, companyid);
                SQLHelper.SetCommandType(cmd, System.Data.CommandType.Text, "DELETE FROM rs_tblIssue WHERE issueid=@issueid AND workorderid=@WorkOrderid AND companyid=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);
                int ReturnValue = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // Redirecting to the same raw URL reloads the page after the issue row is gone.
                Response.Redirect(Request.RawUrl);
            }
        }
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // Returns to the issue list of the work order shown in txtWorkOrderId.
            Response.Redirect("~/RS/SYBEVAN/RSWorkOrderIssues.aspx?workorderid=" + txtWorkOrderId.Text);
        }
        protected void btnEditIssue_Click(object sender, EventArgs e)
        {
            RSUserIdentity occupuser = GetRSUserIdentity();
            if (occupuser.RSCanWrite)
            {
                // Appends the action as an extra parameter with "&", so the current URL must
                // already carry a query string, as it does when loaded by work order.
                Response.Redirect(Request.Url.ToString() + "&action=edit");
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }
    }
}
