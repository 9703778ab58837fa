/*
 * Shows one service call in a form that starts read-only and switches to edit mode on demand. A
 * host loads it through LoadCallDataByID, which fills the type and status lists, reads the call
 * row for the company and, when the row exists, disables the inputs. The Edit button then
 * re-enables them and shows Save and Delete. Save sends the form to a stored procedure and returns
 * to read-only mode, and Delete removes the call together with its location rows. Edit, Save and
 * Delete each check the user's permission flags first and show a modal message when they are
 * missing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
  {
    public partial class CallDetailControl : RSBaseUserControl
      {
        protected void Page_Load(object sender, EventArgs e)
          {
            // Attribute rules for this control and company are applied only on the first request,
            // not on postbacks.
            if (!Page.IsPostBack)
              {
                RSUserIdentity rs = GetRSUserIdentity();
                int companyid = rs.RSCompanyId;

                RSCommonFunctions.ApplyAttributeRule(this, companyid, "CallDetailControl.ascx");
              }
          }

        #region Methods
        /// <summary>
        /// Calling with no argument disables the inputs, which is how the read-only state is
        /// restored after loading and after saving.
        /// </summary>
        public void SetControlEnabledState(Boolean bstate = false)
        {
          RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }
        #endregion

        #region Button Events

        protected void btnReturn_Click(object sender, EventArgs e)
          {
            string returl = string.Empty;
            // Returns to the page stored in session when there is one, and otherwise to the
            // browser's referrer header.
            if(Session["PreviousURL"] != null)
              returl  = Session["PreviousURL"].ToString();
            else
              returl  = Request.UrlReferrer.ToString();

            Response.Redirect(returl);
          }

          protected void btnEditCall_Click(object sender, EventArgs e)
          {
            RSUserIdentity rs = GetRSUserIdentity();
            if (rs.RSCanWrite)
            {
              // Swaps the buttons into edit mode; btnSaveCall_Click swaps them back after a save.
              btnEditCall.Visible = false;
              btnSaveCall.Visible = true;
              btnDeleteCall.Visible = true;
              SetControlEnabledState(true);
            }
            else
              ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
     }

          protected void btnDeleteCall_Click(object sender, EventArgs e)
          {
            RSUserIdentity rs = GetRSUserIdentity();
            // Deleting needs both write and delete rights, while editing and saving need write
            // only.
            if (rs.RSCanWrite && rs.RSCanDelete)
            {
              int companyId = rs.RSCompanyId;
              // An empty id text becomes 0, which the check below treats as no call; in that case
              // nothing is deleted and no message is shown.
              int callid = (txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text));

              if (companyId > 0 && callid > 0)
              {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyId);
                SQLHelper.AddParamToSQLCmd(cmd, "@callid", SqlDbType.Int, 0, ParameterDirection.Input, callid);

                // Location rows for the call are removed before the call row itself, and both
                // statements are limited to the current company.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblCallLocation WHERE CallId=@callid AND CompanyId=@companyid; DELETE FROM rs_tblCall WHERE CallId=@callid AND CompanyId=@companyid;");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                ucModalActionMessageControl.ShowModal("Service Call Successfully Deleted!", "RSViewCalls.aspx", true);
              }
            }
            else
              ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
          }

          protected void btnSaveCall_Click(object sender, EventArgs e)
          {
            RSUserIdentity rs = GetRSUserIdentity();
            if (rs.RSCanWrite)
            {
              int companyid = rs.RSCompanyId;
              int callid   = (txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text));
              string subject = txtSubject.Text.Trim();
              string description = txtCallDescription.Text.Trim();
              string response = txtCallResponse.Text.Trim();
              // The call time is sent as text: the date box, one space, then the trimmed time box,
              // in an NVarChar(25) parameter.
              string datetime = txtDate.Text + " " + txtTime.Text.Trim();
              // The '< Please select >' placeholder has value "0", so an unselected list sends 0
              // rather than failing to parse.
              int calltypeid = (ddlCallType.SelectedValue == "0" ? 0 :  Convert.ToInt32(ddlCallType.SelectedValue));
              int callstatusid = (ddlCallStatus.SelectedValue == "0" ? 0 : Convert.ToInt32(ddlCallStatus.SelectedValue));

              SqlCommand cmd = new SqlCommand();
              SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
              SQLHelper.AddParamToSQLCmd(cmd, "@Subject", SqlDbType.NVarChar, 150, ParameterDirection.Input, subject);
              SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, description);
              SQLHelper.AddParamToSQLCmd(cmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, response);
              SQLHelper.AddParamToSQLCmd(cmd, "@CallDT", SqlDbType.NVarChar, 25, ParameterDirection.Input, datetime);
              SQLHelper.AddParamToSQLCmd(cmd, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, callstatusid);
              SQLHelper.AddParamToSQLCmd(cmd, "@CallTypeId", SqlDbType.Int, 0, ParameterDirection.Input, calltypeid);
              SQLHelper.AddParamToSQLCmd(cmd, "@CallId", SqlDbType.Int, 0, ParameterDirection.Input, callid);
              SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
              SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rs.RSCurrentUser);


              SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveCall");
              SQLHelper.ExecuteScalarCmd(cmd);
              int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

              ucModalActionMessageControl.ShowModal("Service Call Successfully Saved!", "", true);
              btnEditCall.Visible = true;
              btnSaveCall.Visible = false;
              btnDeleteCall.Visible = false;
              // Back to read-only after saving, matching the state LoadCallDataByID leaves the
              // form in.
              SetControlEnabledState();
            }
            else
              ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
          }
        #endregion

        #region Load Data

        /// <summary>
        /// Builds the detail page address for the current call id, e.g. id text "42" gives
        /// "RSCallDetail.aspx?callid=42" and empty text gives callid=0.
        /// </summary>
        private string GetRedirectURL()
          {
          int callid = (txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text));
          string url = "RSCallDetail.aspx?callid=" + callid;
          return url;
          }

        /// <summary>
        /// Fills the form for a call and returns true only when a row for that call and company was
        /// found; a company id of 0 or less returns false with nothing loaded, and a call id of 0
        /// or less loads only the lookup lists.
        /// </summary>
        public Boolean LoadCallDataByID(int companyid, int callid = 0)
          {
          Boolean isvalidRow = false;
          if (companyid > 0)
          {
            // Both lists are filled before the row is read so that the stored type and status ids
            // can be selected from their items.
            RSDataLookupLoader.LoadTypeDDL(companyid, "CALL_CAT", ddlCallType, "< Please select >", "0");
            RSDataLookupLoader.LoadStatusDDL(companyid, "CALL_CAT", ddlCallStatus, "< Please select >", "0");


            if (callid > 0)
            {
              string query = "select * from rs_tblCall where CallId=@callid and companyid=@companyid";
              SqlCommand cmd = new SqlCommand(query, new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));

              SqlParameter param = new SqlParameter();
              param.SqlDbType = SqlDbType.Int;
              param.ParameterName = "@callid";
              param.Value = callid;
              cmd.Parameters.Add(param);

              param = new SqlParameter();
              param.SqlDbType = SqlDbType.Int;
              param.ParameterName = "@companyid";
              param.Value = companyid;
              cmd.Parameters.Add(param);

              cmd.Connection.Open();
              // CloseConnection ties the connection's lifetime to the reader; only the first
              // matching row is used.
              SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
              if (dr.HasRows)
              {
                dr.Read();
                txtCallId.Text = callid.ToString();
                txtSubject.Text = dr["Subject"].ToString();
                // CallDT is split into separate date and time boxes using the server's short date
                // and time formats, the reverse of how btnSaveCall_Click joins them.
                DateTime dt = Convert.ToDateTime(dr["CallDT"].ToString());
                txtTime.Text = dt.ToShortTimeString();
                txtDate.Text = dt.ToShortDateString();

                // Null type or status ids leave the placeholder selected.
                if (dr["CallTypeId"] != DBNull.Value)
                  ddlCallType.SelectedValue = dr["CallTypeId"].ToString();

                txtCallDescription.Text = dr["Description"].ToString();
                txtCallResponse.Text = dr["Response"].ToString();

                if (dr["StatusId"] != DBNull.Value)
                  ddlCallStatus.SelectedValue = dr["StatusId"].ToString();

                isvalidRow = true;
                btnEditCall.Visible = true;
                // A found call starts read-only, with only the Edit button made visible here.
                SetControlEnabledState();
              }

              cmd.Connection.Close();
              }

            }

          return isvalidRow;
          }
        #endregion
        }
    }
