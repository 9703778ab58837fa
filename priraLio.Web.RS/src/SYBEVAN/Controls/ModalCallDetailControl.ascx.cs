/*
 * Shows one service call in a modal popup where a user can view, edit, save or delete it. The host
 * calls ShowModal, which loads the call through LoadCallDataByID and opens the popup. The call and
 * location ids then sit in txtCallId and txtLocationId, and the save and delete handlers read them
 * back on later postbacks. Edit unlocks the fields inside UpdatePanelCallDetail; save and delete
 * report their result in lblMessage, and save also hides the buttons and locks the fields. The OK
 * button closes the popup and reloads the page with tabindex set to 0.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Web.Caching;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Drawing;
using priraLio;
using priraLio.Business;
using priraLio.Business.WebHelpers;
using priraLio.Web;
using priraLio.Web.UI;
using priraLio.Web.Framework;
using priraLio.Web.Controls;
using priraLio.Web.RS.AppCode;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.Business;
using priraLio.Web.RS.Business;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalCallDetailControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //load attribute rules
                RSUserIdentity rsIdentity = GetRSUserIdentity();
                // Attribute rules are applied only on the first request, under the key
                // CallDetailControl.ascx.
                int companyid = rsIdentity.RSCompanyId;

                //apply attributes rules
                RSCommonFunctions.ApplyAttributeRule(this, companyid, "CallDetailControl.ascx");
            }
        }

        public void SetControlEnabledState(bool bstate = false)
        {
            // Only the update panel's content template container is passed, so controls outside it
            // keep their state.
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelCallDetail.ContentTemplateContainer, bstate);
        }

        protected void btnEditCall_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            if (rsIdentity.RSCanWrite)
            {
                // With write rights the form becomes editable, and both save and delete appear.
                // Without write rights every action button is hidden and the fields stay locked,
                // with a dark red message.
                btnEditCall.Visible = false;
                btnSaveCall.Visible = true;
                btnDeleteCall.Visible = true;
                SetControlEnabledState(true);
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                btnEditCall.Visible = false;
                btnSaveCall.Visible = false;
                btnDeleteCall.Visible = false;
                SetControlEnabledState(false);
            }
        }

        protected void btnDeleteCall_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            //-- can write and can delete 
            if (rsIdentity.RSCanWrite && rsIdentity.RSCanDelete)
            {
                int companyid = rsIdentity.RSCompanyId;
                int callid = txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text);
                // When either id is 0, nothing is deleted and no message is shown. An example is a
                // popup opened for a new call that was never saved.
                if (companyid > 0 && callid > 0)
                {
                    SqlCommand spCmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(spCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(spCmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.AddParamToSQLCmd(spCmd, "@callid", SqlDbType.Int, 0, ParameterDirection.Input, callid);
                    // The call's location links are deleted before the call itself, in one batch,
                    // and both statements are limited to the user's company.
                    SQLHelper.SetCommandType(spCmd, CommandType.Text, "DELETE FROM rs_tblCallLocation WHERE CallId=@callid AND CompanyId=@companyid; DELETE FROM rs_tblCall WHERE CallId=@callid AND CompanyId=@companyid;");
                    SQLHelper.ExecuteScalarCmd(spCmd);
                    int uRows = Convert.ToInt32(spCmd.Parameters["@ReturnValue"].Value);

                    lblMessage.Text = "Service Call Successfully Deleted!";
                    lblMessage.ForeColor = Color.DarkBlue;
                }
            }
            else
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
        }

        protected void btnSaveCall_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            if (rsIdentity.RSCanWrite)
            {
                int companyid = rsIdentity.RSCompanyId;

                // The ids come from the boxes filled when the popup was loaded. A blank call id
                // sends 0, as for a popup opened with callid 0.
                int locationid = txtLocationId.Text == "" ? 0 : Convert.ToInt32(txtLocationId.Text);
                int callid = txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text);
                string subject = txtSubject.Text.Trim();
                string desc = txtCallDescription.Text.Trim();
                string resp = txtCallResponse.Text.Trim();
                // Date and time are joined with a space and sent as @CallDT text; only the time
                // part is trimmed.
                string calltime = txtDate.Text + " " + txtTime.Text.Trim();
                // The placeholder value "0" is sent as 0 for both drop-downs.
                int calltypeid = ddlCallType.SelectedValue == "0" ? 0 : Convert.ToInt32(ddlCallType.SelectedValue);
                int callstatusid = ddlCallStatus.SelectedValue == "0" ? 0 : Convert.ToInt32(ddlCallStatus.SelectedValue);

                SqlCommand spCmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(spCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(spCmd, "@Subject", SqlDbType.NVarChar, 150, ParameterDirection.Input, subject);
                SQLHelper.AddParamToSQLCmd(spCmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, desc);
                SQLHelper.AddParamToSQLCmd(spCmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, resp);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CallDT", SqlDbType.NVarChar, 25, ParameterDirection.Input, calltime);
                SQLHelper.AddParamToSQLCmd(spCmd, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, callstatusid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CallTypeId", SqlDbType.Int, 0, ParameterDirection.Input, calltypeid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CallId", SqlDbType.Int, 0, ParameterDirection.Input, callid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsIdentity.RSCurrentUser);
                SQLHelper.SetCommandType(spCmd, CommandType.StoredProcedure, "rs_uspSaveCall");
                SQLHelper.ExecuteScalarCmd(spCmd);
                int uRows = Convert.ToInt32(spCmd.Parameters["@ReturnValue"].Value);

                lblMessage.Text = "Service Call Successfully Saved!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;

                // After a save, every action button is hidden and the fields are locked, so the
                // popup shows the result read-only until it is opened again.
                btnSaveCall.Visible = false;
                btnEditCall.Visible = false;
                btnDeleteCall.Visible = false;
                SetControlEnabledState(false);
            }
            else
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
        }
        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            mpeModalCallDetail.Hide();
            //get the existing query string (if any)
            NameValueCollection nvc = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            // Set replaces an existing tabindex or adds one: ?locationid=7&tabindex=2 becomes
            // ?locationid=7&tabindex=0. The page then reloads at its own path with that query.
            nvc.Set("tabindex", "0");
            string url = Request.Url.AbsolutePath;
            string newqs = "?" + nvc.ToString();
            Response.Redirect(url + newqs);
        }
        private string GetRedirectURL()
        {
            // Builds a detail-page link from the two id boxes, with blank boxes becoming 0. For
            // example, callid 5 with a blank location gives
            // RSCallDetail.aspx?callid=5&locationid=0.
            int callid = txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text);
            int locationid = txtLocationId.Text == "" ? 0 : Convert.ToInt32(txtLocationId.Text);
            string url = "RSCallDetail.aspx?callid=" + callid + "&locationid=" + locationid;
            return url;
        }

        public void ShowModal(int companyid, int locationid, int callid)
        {
            // The message is cleared on each opening. A loaded call shows the edit button, while a
            // failed load, such as callid 0 for a new call, shows save so the empty form can be
            // filled in.
            lblMessage.Text = "";
            if (LoadCallDataByID(companyid, callid, locationid))
                btnEditCall.Visible = true;
            else
            {
                btnSaveCall.Visible = true;
            }
            mpeModalCallDetail.Show();
        }

        /// <summary>
        /// Returns true only for a positive companyid and a positive callid whose row exists in
        /// that company. The drop-downs are filled for any positive companyid. A positive
        /// locationid is copied to txtLocationId even when no call is found, and 0 leaves the box's
        /// current text.
        /// </summary>
        public bool LoadCallDataByID(int companyid, int callid, int locationid)
        {
            bool blnsuccess = false;
            if (companyid > 0)
            {
                //load ddl's
                RSDataLookupLoader.LoadTypeDDL(companyid, "CALL_CAT", ddlCallType, "< Please select >", "0");
                RSDataLookupLoader.LoadStatusDDL(companyid, "CALL_CAT", ddlCallStatus, "< Please select >", "0");

                if (locationid > 0)
                {
                    txtLocationId.Text = locationid.ToString();
                }
                if (callid > 0)
                {
                    // The companyid filter means a call id belonging to another company finds no
                    // row, and the method then returns false.
                    string sql = "select * from rs_tblCall where CallId=@callid and companyid=@companyid";
                    SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                    SqlCommand cmd = new SqlCommand(sql, conn);
                    SqlParameter param = new SqlParameter(); param.SqlDbType = SqlDbType.Int; param.ParameterName = "@callid"; param.Value = callid;
                    cmd.Parameters.Add(param);
                    param = new SqlParameter(); param.SqlDbType = SqlDbType.Int; param.ParameterName = "@companyid"; param.Value = companyid;
                    cmd.Parameters.Add(param);
                    conn.Open();
                    SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    if (reader.HasRows)
                    {
                        reader.Read();
                        txtCallId.Text = callid.ToString();
                        txtSubject.Text = reader["Subject"].ToString();
                        // CallDT is split into the culture's short date and time strings for the
                        // two boxes, which btnSaveCall_Click joins back together.
                        DateTime thedate = Convert.ToDateTime(reader["CallDT"].ToString());
                        txtTime.Text = thedate.ToShortTimeString();
                        txtDate.Text = thedate.ToShortDateString();

                        // Type and status are selected only when their columns are not null;
                        // otherwise the placeholder stays selected.
                        if (reader["CallTypeId"] != DBNull.Value)
                            ddlCallType.SelectedValue = reader["CallTypeId"].ToString();
                        txtCallDescription.Text = reader["Description"].ToString();
                        txtCallResponse.Text = reader["Response"].ToString();

                        if (reader["StatusId"] != DBNull.Value)
                            ddlCallStatus.SelectedValue = reader["StatusId"].ToString();

                        blnsuccess = true;

                        // A loaded call opens read-only, with the edit button visible as the way
                        // to unlock it.
                        btnEditCall.Visible = true;
                        SetControlEnabledState(false);
                    }
                    conn.Close();
                }
            }
            return blnsuccess;
        }
    }
}
