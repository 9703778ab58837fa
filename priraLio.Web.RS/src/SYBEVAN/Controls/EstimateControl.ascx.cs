/*
 * Lets a user view, create, edit, delete and report on one estimate, and turn an accepted or
 * approved one into a work order. LoadEstimateDataByID fills the lookup lists and billing contacts
 * first. For a positive id it then copies one rs_tblEstimate row into the form and locks it; with
 * no id it opens an empty, editable form. The ids needed later live in txtEstimateId, hfLocationId
 * and hfProjectId, so each button handler reads them back on postback and turns blanks into 0.
 * Edit, save, remove and roll all check the current user's rights, and changes go through stored
 * procedures.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using System.Web;
using System.Collections.Specialized;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimateControl : RSBaseUserControl
    {
        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        #endregion Page Events

        #region Public Methods

        /// <summary>
        /// Passes this control and the flag to RSCommonFunctions.SetControlsEnabledState. The
        /// default of false is the read-only state LoadEstimateDataByID uses after showing a
        /// record, while Edit and a new entry pass true.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }

        protected void btnViewEstimateReport_Click(object sender, EventArgs e)
        {
            int estimateid = 0;
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            estimateid = txtEstimateId.Text == "" ? 0 : Convert.ToInt32(txtEstimateId.Text);

            // The report page is resolved relative to the current URL; an id of 42 gives
            // RSEstimateReport.aspx?estimateid=42, and a blank id box gives estimateid=0.
            Response.Redirect(string.Concat("RSEstimateReport.aspx?estimateid=", estimateid));
        }

        #endregion Public Methods

        #region Edit Estimate Buttons

        protected void btnEditEstimate_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            // Switching to edit mode needs write rights: inputs are enabled and Edit is swapped
            // for Save, Remove and Cancel.
            if (RSIdentity.RSCanWrite)
            {
                this.SetControlEnabledState(true);
                btnEditEstimate.Visible = false;
                btnSaveEstimate.Visible = true;
                btnRemoveEstimate.Visible = true;
                btnCancel.Visible = true;
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Parsing the raw query string gives a collection that can be changed, so the current
            // parameters are kept and only tabindex is forced.
            NameValueCollection qSring = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            qSring.Set("tabindex", "0");
            string linkPath = Request.Url.AbsolutePath;
            string qString = "?" + qSring.ToString();
            // Redirecting reloads the same page by GET, which drops unsaved edits; for example
            // ?locationid=5&tabindex=2 becomes ?locationid=5&tabindex=0, and a missing tabindex is
            // added as 0.
            Response.Redirect(linkPath + qString);
        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string prevUrl = string.Empty;
            int LocationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);

            // A URL stored in session takes precedence over the HTTP referrer as the place to
            // return to.
            if (Session["PreviousURL"] != null)
                prevUrl = Session["PreviousURL"].ToString();
            else
                prevUrl = Request.UrlReferrer.ToString();

            // Contains is case-sensitive. Coming from the location history or estimate detail
            // pages sends the user to the estimate history of hfLocationId (0 when blank), for
            // example locationid=7; any other source URL is returned to unchanged.
            if (prevUrl.Contains("RSLocationHistory") || prevUrl.Contains("RSEstimateDetail"))
                Response.Redirect(string.Concat("~/RS/SYBEVAN/RSLocationHistoryEstimates.aspx?locationid=", LocationId));
            else
                Response.Redirect(prevUrl);
        }

        protected void btnSaveEstimate_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            // Saving needs write rights only; delete rights are checked separately in
            // btnRemoveEstimate_Click.
            if (!RSIdentity.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");
                return;
            }

            int CompanyId = RSIdentity.RSCompanyId;
            int LocationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            // A blank estimate id, as on a new entry, is sent as 0.
            int EstimateId = txtEstimateId.Text == "" ? 0 : Convert.ToInt32(txtEstimateId.Text);
            int ProjectId = hfProjectId.Value == "" ? 0 : Convert.ToInt32(hfProjectId.Value);
            int BillingContactId = ddlBillingContactId.SelectedValue == "" ? 0 : Convert.ToInt32(ddlBillingContactId.SelectedValue);

            string Terms = txtTerm.Text.Trim();
            string PoNumber = txtPONumber.Text.Trim();
            string AdditionalInstructions = txtAdditionalInstruction.Text.Trim();
            string WorkOrderName = txtWorkOrderName.Text.Trim();
            // Date and time boxes are joined with one space, the same split LoadEstimateDataByID
            // makes when it fills them. When both boxes are blank the result is a single space,
            // which the checks further down treat as empty.
            string startDT = txtStartDate.Text + " " + txtStartTime.Text.Trim();
            string endDT = txtEndDate.Text + " " + txtEndTime.Text.Trim();
            string description = txtDescription.Text.Trim();
            string response = txtResponse.Text.Trim();

            // Numeric text boxes must hold a number or be blank; otherwise nothing is saved and a
            // message is shown.
            decimal checkDecimal;
            int checkInt;
            // Discount percent must parse as a whole number, so "10.5" is rejected there but
            // accepted as labor cost. TryParse and the Convert calls below both use the current
            // culture, so text that passes here also converts.
            if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out checkDecimal))
                || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out checkInt))
                || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out checkDecimal)))
            {
                ucModalActionMessageControl.ShowModal("Please Enter Valid Numbers For Labor Cost, Discount Percent And Discount Amount!");
                return;
            }
            decimal LaborCost = txtLaborCost.Text == "" ? 0 : Convert.ToDecimal(txtLaborCost.Text);
            int DiscountPercent = txtDiscountPercent.Text == "" ? 0 : Convert.ToInt32(txtDiscountPercent.Text);
            decimal DiscountAmount = txtDiscountAmount.Text == "" ? 0 : Convert.ToDecimal(txtDiscountAmount.Text);

            // These lists are not checked for blanks. LoadEstimateDataByID asks their loaders for
            // a "< Please select >" entry with value "0", so an unchosen list sends 0.
            int WorkOrderType = Convert.ToInt32(ddlWorkOrderType.SelectedValue);
            int ScheduleType = Convert.ToInt32(ddlScheduleType.SelectedValue);
            int EstimateStatusId = Convert.ToInt32(ddlEstimateStatus.SelectedValue);

            SqlCommand objCommand = new SqlCommand();
            // The return-value parameter is added so the stored procedure's RETURN result can be
            // read once the command has run.
            SQLHelper.AddParamToSQLCmd(objCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(objCommand, "@WorkOrderName", SqlDbType.NVarChar, 150, ParameterDirection.Input, WorkOrderName);
            // A size of -1 declares the parameter as nvarchar(max), so description and response
            // are not cut to a fixed length here.
            SQLHelper.AddParamToSQLCmd(objCommand, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, description);
            SQLHelper.AddParamToSQLCmd(objCommand, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, response);

            // When no start or end is entered, the parameter is left off the call entirely rather
            // than sent as null.
            if (startDT.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(objCommand, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(startDT));

            if (endDT.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(objCommand, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(endDT));

            SQLHelper.AddParamToSQLCmd(objCommand, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, LaborCost);
            SQLHelper.AddParamToSQLCmd(objCommand, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, DiscountPercent);
            SQLHelper.AddParamToSQLCmd(objCommand, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, DiscountAmount);
            SQLHelper.AddParamToSQLCmd(objCommand, "@AdditionalInstructions", SqlDbType.NVarChar, 250, ParameterDirection.Input, AdditionalInstructions);
            SQLHelper.AddParamToSQLCmd(objCommand, "@Terms", SqlDbType.NVarChar, 250, ParameterDirection.Input, Terms);
            SQLHelper.AddParamToSQLCmd(objCommand, "@PONumber", SqlDbType.NVarChar, 50, ParameterDirection.Input, PoNumber);
            SQLHelper.AddParamToSQLCmd(objCommand, "@BillingContactId", SqlDbType.Int, 0, ParameterDirection.Input, BillingContactId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@WorkOrderTypeID", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderType);
            SQLHelper.AddParamToSQLCmd(objCommand, "@AppointmentTypeID", SqlDbType.Int, 0, ParameterDirection.Input, ScheduleType);
            SQLHelper.AddParamToSQLCmd(objCommand, "@EstimateStatusId", SqlDbType.Int, 0, ParameterDirection.Input, EstimateStatusId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@ProjectId", SqlDbType.Int, 0, ParameterDirection.Input, ProjectId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, EstimateId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, LocationId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, RSIdentity.RSCurrentUser);

            // The choice is made on the status's display text, compared case-insensitively, not on
            // its id. Each save with an accepted or approved status sends today's date; any other
            // status leaves the parameter off.
            if (ddlEstimateStatus.SelectedItem.Text.ToLower() == "accepted" || ddlEstimateStatus.SelectedItem.Text.ToLower() == "approved")
                SQLHelper.AddParamToSQLCmd(objCommand, "@EstimateAcceptedDT", SqlDbType.DateTime, 0, ParameterDirection.Input, System.DateTime.Today);

            SQLHelper.SetCommandType(objCommand, CommandType.StoredProcedure, "rs_uspSaveEstimate");
            SQLHelper.ExecuteScalarCmd(objCommand);
            // The returned value is used as the estimate id in the follow-up link. For location 7
            // and a return of 15 the link is RSEstimateDetail.aspx?locationid=7&Estimateid=15.
            int retVal = Convert.ToInt32(objCommand.Parameters["@ReturnValue"].Value);

            ucModalActionMessageControl.ShowModal("Estimate Successfully Saved!", "RSEstimateDetail.aspx?locationid=" + LocationId + "&Estimateid=" + retVal, true);
        }

        protected void btnRemoveEstimate_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            // Removing needs both write and delete rights. When any of the three ids is 0 or less,
            // nothing is deleted and no message is shown.
            if (RSIdentity.RSCanWrite && RSIdentity.RSCanDelete)
            {
                int CompanyId = RSIdentity.RSCompanyId;
                int LocationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int estimateId = txtEstimateId.Text == "" ? 0 : Convert.ToInt32(txtEstimateId.Text);
                if (CompanyId > 0 && estimateId > 0 && LocationId > 0)
                {
                    SqlCommand objCommand = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(objCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(objCommand, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
                    // Only the company and estimate ids go to the delete procedure; the location
                    // id is used only to build the link shown afterwards.
                    SQLHelper.AddParamToSQLCmd(objCommand, "@Estimateid", SqlDbType.Int, 0, ParameterDirection.Input, estimateId);
                    SQLHelper.SetCommandType(objCommand, CommandType.StoredProcedure, "rs_uspDeleteEstimate");
                    SQLHelper.ExecuteScalarCmd(objCommand);
                    int retVal = Convert.ToInt32(objCommand.Parameters["@ReturnValue"].Value);

                    ucModalActionMessageControl.ShowModal("Estimate and Associations Deleted Successfully!", "~/RS/SYBEVAN/RSLocationHistoryEstimates.aspx?locationid=" + LocationId, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");

        }

        #endregion Edit Estimate Buttons

        #region Bind Objects

        /// <summary>
        /// Returns true only when an existing estimate row was found and shown. It returns false
        /// when companyid or locationid is not positive (nothing is loaded at all), for a new
        /// entry, and when no row matches. The lists and billing contacts are loaded before the row
        /// is read so its stored ids can be selected in them.
        /// </summary>
        public bool LoadEstimateDataByID(int companyid, int locationid, int Estimateid)
        {
            bool IsRecordLoaded = false;

            if (companyid > 0 && locationid > 0)
            {
                //Load DDL's
                RSDataLookupLoader.LoadTypeDDL(companyid, "WORKORDER_CAT", this.ddlWorkOrderType, "< Please select >", "0");
                RSDataLookupLoader.LoadTypeDDL(companyid, "SCHEDULE_CAT", this.ddlScheduleType, "< Please select >", "0");
                RSDataLookupLoader.LoadStatusDDL(companyid, "ESTIMATE_CAT", this.ddlEstimateStatus, "< Please select >", "0");

                // Stored in a hidden field so that later postbacks for save, remove, return and
                // roll can read the location.
                hfLocationId.Value = locationid.ToString();
                LoadBillingContactByLocationID(companyid, locationid);

                //Load Data based on EstimateID
                if (Estimateid > 0)
                {
                    // Filtering on the company as well as the estimate means an id belonging to
                    // another company finds no row, and the method returns false.
                    string strCmd = @"SELECT EstimateId,WorkOrderName,Description,Response,StartDT,EndDT,WorkOrderTypeId,AppointmentTypeId,LaborCost,DiscountPercent,DiscountAmount,BillingContactId,EstimateStatusId,ProjectId,LocationId,CompanyId,AdditionalInstructions,PONumber,Terms,IsEstimateGenerated,IsRolledIntoWorkOrder FROM dbo.rs_tblEstimate WHERE EstimateID=@Estimateid AND CompanyId=@companyid";

                    SqlCommand objCmd;
                    SqlParameter objParam;
                    // The company's connection-string name comes from the base class and is looked
                    // up in the application configuration.
                    SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings[base.GetRSCompanyConnectionString()].ToString());

                    objCmd = new SqlCommand(strCmd, objConn);

                    objParam = new SqlParameter();
                    objParam.SqlDbType = SqlDbType.Int;
                    objParam.ParameterName = "@Estimateid";
                    objParam.Value = Estimateid;
                    objCmd.Parameters.Add(objParam);

                    objParam = new SqlParameter();
                    objParam.SqlDbType = SqlDbType.Int;
                    objParam.ParameterName = "@Companyid";
                    objParam.Value = companyid;
                    objCmd.Parameters.Add(objParam);

                    objConn.Open();
                    SqlDataReader dr = objCmd.ExecuteReader(CommandBehavior.CloseConnection);

                    if (dr.HasRows)
                    {
                        // Only the first returned row is read.
                        dr.Read();

                        // Selections are reset to the first entry first, so a null id column below
                        // leaves that entry selected instead of any earlier choice.
                        this.ddlWorkOrderType.SelectedIndex = 0;
                        this.ddlScheduleType.SelectedIndex = 0;
                        this.ddlEstimateStatus.SelectedIndex = 0;

                        btnViewEstimateReport.Visible = true;

                        //Set the ProjectID
                        if (dr["ProjectId"] != DBNull.Value)
                        {
                            hfProjectId.Value = dr["ProjectId"].ToString();
                        }

                        this.txtEstimateId.Text = dr["EstimateId"].ToString();
                        this.txtWorkOrderName.Text = dr["WorkOrderName"].ToString();

                        //Set Project Start Time
                        if (dr["StartDT"] != DBNull.Value)
                        {
                            // Start and end are shown as a short date and a short time in the
                            // current culture; btnSaveEstimate_Click joins them back with a space.
                            DateTime startDT = Convert.ToDateTime(dr["StartDT"].ToString());
                            this.txtStartTime.Text = startDT.ToShortTimeString();
                            this.txtStartDate.Text = startDT.ToShortDateString();
                        }

                        //Set Project End Time
                        if (dr["EndDT"] != DBNull.Value)
                        {
                            DateTime endDT = Convert.ToDateTime(dr["EndDT"].ToString());
                            this.txtEndTime.Text = endDT.ToShortTimeString();
                            this.txtEndDate.Text = endDT.ToShortDateString();
                        }

                        this.txtDescription.Text = dr["Description"].ToString();
                        this.txtResponse.Text = dr["Response"].ToString();

                        // A stored id is selected only when not null, and it must match a value in
                        // the list loaded above.
                        if (dr["WorkOrderTypeID"] != DBNull.Value)
                            this.ddlWorkOrderType.SelectedValue = dr["WorkOrderTypeID"].ToString();

                        if (dr["AppointmentTypeID"] != DBNull.Value)
                            this.ddlScheduleType.SelectedValue = dr["AppointmentTypeID"].ToString();

                        if (dr["EstimateStatusId"] != DBNull.Value)
                            this.ddlEstimateStatus.SelectedValue = dr["EstimateStatusId"].ToString();

                        // A null money or percent column shows as an empty box, which saving
                        // treats as 0.
                        this.txtLaborCost.Text = dr["LaborCost"].ToString();
                        this.txtDiscountPercent.Text = dr["DiscountPercent"].ToString();
                        this.txtDiscountAmount.Text = dr["DiscountAmount"].ToString();

                        if (dr["BillingContactId"] != DBNull.Value)
                            this.ddlBillingContactId.SelectedValue = dr["BillingContactId"].ToString();

                        this.txtAdditionalInstruction.Text = dr["AdditionalInstructions"].ToString();
                        this.txtPONumber.Text = dr["PONumber"].ToString();
                        this.txtTerm.Text = dr["Terms"].ToString();

                        // The roll button is enabled only when the selected status reads accepted
                        // or approved and IsRolledIntoWorkOrder is present and false. The status
                        // text is checked after the stored status has been selected above.
                        if (ddlEstimateStatus.SelectedItem.Text.ToLower() == "accepted" || ddlEstimateStatus.SelectedItem.Text.ToLower() == "approved")
                        {
                            if (dr["IsRolledIntoWorkOrder"] != DBNull.Value)
                            {
                                bool isEstimateRolled = Convert.ToBoolean(dr["IsRolledIntoWorkOrder"].ToString());
                                if (!isEstimateRolled)
                                    btnRollEstimateIntoWorkOrder.Enabled = true;
                            }
                        }
                        // The record stays read-only until Edit is pressed.
                        SetControlEnabledState(false);

                        IsRecordLoaded = true;

                    }
                    objConn.Close();
                }
                else
                {
                    //New Entry
                    btnEditEstimate.Visible = false;
                    btnSaveEstimate.Visible = true;
                    btnRemoveEstimate.Visible = false;
                    SetControlEnabledState(true);
                }

            }
            return IsRecordLoaded;
        }

        /// <summary>
        /// Fills the billing contact list with contacts linked to the location through
        /// rs_tblContactLocation. Each item's text is the contact id, " - ", then first and last
        /// name; contact 12 becomes "12 - " followed by the name, and its value is "12".
        /// </summary>
        private void LoadBillingContactByLocationID(int companyid, int locationid)
        {
            string strCmd = @"select c.ContactId, cast(c.ContactId as varchar(5)) + ' - ' + c.FirstName + ' ' + c.lastname as ContactName, c.BillingLocationId from rs_tblContact c inner join rs_tblContactLocation cl on c.contactid=cl.contactid where cl.LocationId=@locationid and cl.CompanyId=@companyid";

            SqlParameter objParam;
            SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings[base.GetRSCompanyConnectionString()].ToString());

            SqlCommand objCmd = new SqlCommand(strCmd, objConn);

            objParam = new SqlParameter();
            objParam.SqlDbType = SqlDbType.Int;
            objParam.ParameterName = "@companyid";
            objParam.Value = companyid;
            objCmd.Parameters.Add(objParam);

            objParam = new SqlParameter();
            objParam.SqlDbType = SqlDbType.Int;
            objParam.ParameterName = "@locationid";
            objParam.Value = locationid;
            objCmd.Parameters.Add(objParam);

            objConn.Open();
            SqlDataReader dr = objCmd.ExecuteReader(CommandBehavior.CloseConnection);

            // Items are cleared and the reader is bound. The "< Please select >" entry with value
            // "0" is inserted at the top after binding, so binding does not replace it, and an
            // unchosen contact is saved as 0.
            ddlBillingContactId.Items.Clear();
            ddlBillingContactId.DataSource = dr;
            ddlBillingContactId.DataTextField = "contactname";
            ddlBillingContactId.DataValueField = "contactid";
            ddlBillingContactId.DataBind();
            ddlBillingContactId.Items.Insert(0, new ListItem("< Please select >", "0"));

            objConn.Close();

        }

        #endregion Bind Objects

        protected void btnRollEstimateIntoWorkOrder_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            // Rolling needs write rights only; the estimate and company ids go to
            // rs_uspPushEstimateToWorkOrder.
            if (!RSIdentity.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");
                return;
            }

            int companyId = RSIdentity.RSCompanyId;
            int estimateId = txtEstimateId.Text == "" ? 0 : Convert.ToInt32(txtEstimateId.Text);
            int locationId = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);

            SqlCommand objCommand = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(objCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(objCommand, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, estimateId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyId);
            SQLHelper.AddParamToSQLCmd(objCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, RSIdentity.RSCurrentUser);
            SQLHelper.SetCommandType(objCommand, CommandType.StoredProcedure, "rs_uspPushEstimateToWorkOrder");
            SQLHelper.ExecuteScalarCmd(objCommand);
            int retVal = Convert.ToInt32(objCommand.Parameters["@ReturnValue"].Value);

            // A positive return value is taken as the new work order's id and passed to the
            // scheduler step; 0 or less skips that step.
            if (retVal > 0)
                PushWorkOrderToScheduler(retVal, companyId, RSIdentity.RSCurrentUser);

            ucModalActionMessageControl.ShowModal("Estimate Converted Into WorkOrder Successfully!", "RSLocationHistoryEstimates.aspx?locationid=" + locationId, true);
        }

        /// <summary>
        /// Runs a second stored procedure, rs_uspPushWorkOrderToScheduler, keyed by work order id,
        /// company and current user, as its own command after the roll.
        /// </summary>
        private void PushWorkOrderToScheduler(int WorkOrderid, int companyid, string currentUser)
        {
            SqlCommand objCommand = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(objCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(objCommand, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
            SQLHelper.AddParamToSQLCmd(objCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(objCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, currentUser);
            SQLHelper.SetCommandType(objCommand, CommandType.StoredProcedure, "rs_uspPushWorkOrderToScheduler");
            SQLHelper.ExecuteScalarCmd(objCommand);
            int retVal = Convert.ToInt32(objCommand.Parameters["@ReturnValue"].Value);
        }

    }
}
