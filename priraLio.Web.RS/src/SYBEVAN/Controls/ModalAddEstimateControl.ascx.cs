/*
 * Shows a modal popup form that collects estimate details for a location and saves them through
 * rs_uspSaveEstimate. ShowModal resets the popup's state and calls LoadEstimateDataByID, which
 * fills the type, status and billing contact lists and stores the location id in a hidden field
 * before the popup opens; the save handler later reads that hidden field. A successful save fills
 * hfRedirectURL, which turns btnReturn from simply hiding the popup into reloading the page with
 * tabindex=3. Whether saving is possible is set by btnSaveEstimate's visibility and
 * SetControlEnabledState.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using System.Net.Mail;
using System.Web.Mail;
using System.Xml.Serialization;
using Microsoft.ReportingServices;
using Microsoft.Reporting;
using Microsoft.Reporting.WebForms;
using System.Drawing;
using priraLio.Web;
using priraLio.Web.Framework;
using priraLio.Web.UI;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    /// <summary>
    /// ModalAddEstimateControl.ascx.cs
    /// This class defines the hidden modal for add a new estimate.
    /// </summary>
    /// 
    public partial class ModalAddEstimateControl : RSBaseUserControl
    {

        #region Protected Methods
        protected void Page_Load(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Event Handler
        /// ShowModal: Show the add new estimate modal
        /// </summary>
        public void ShowModal(int companyid, int locationid,int Estimateid)
        {
            // Clearing hfRedirectURL makes Return only hide the popup until another save succeeds.
            // The label goes back to its title text, replacing any earlier message.
            hfRedirectURL.Value = "";
            lblMessage.Text = "Estimate";
            // When either id is 0 or less, the popup still opens but with its inputs disabled.
            if (LoadEstimateDataByID(companyid,locationid))
            {
                btnSaveEstimate.Visible = true;
                SetControlEnabledState(true);
            }
            else
            {
                SetControlEnabledState(false);
            }
            // Show is called in both branches, so the popup always opens.
            mpeModalManageEstimate.Show();
        }

        public void SetControlEnabledState(bool bstate = false)
        {
            // Only the controls inside the update panel's content template are enabled or
            // disabled.
            RSCommonFunctions.SetControlsEnabledState(this.UpdatePanelManageEstimate.ContentTemplateContainer, bstate);
        }
        /// <summary>
        /// Event Handler
        /// onClick="btnReturn_Click": If the return button was clicked to redirect what is happening in the edit estimate screen
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // Only whether hfRedirectURL is non-empty matters here. After a save the current page
            // is reloaded with tabindex set to 3; otherwise the popup simply closes.
            if (hfRedirectURL.Value.Length > 0)
            {
                System.Collections.Specialized.NameValueCollection qsc = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
                // Set replaces an existing tabindex or adds one; for example,
                // locationid=7&tabindex=1 becomes locationid=7&tabindex=3. The path stays the
                // same.
                qsc.Set("tabindex", "3");
                string url = Request.Url.AbsolutePath;
                string param = "?" + qsc.ToString();
                Response.Redirect(url + param);
            }
            else
            {
                mpeModalManageEstimate.Hide();
            }
        }


        /// <summary>
        /// Event Handler
        /// onClick="btnSaveEstimate_Click": If the save button was clicked to save the estimate detail
        /// </summary>
        protected void btnSaveEstimate_Click(object sender, EventArgs e)
        {
            RSUserIdentity ru = GetRSUserIdentity();
            if (ru.RSCanWrite)
            {
                // Numeric text boxes must hold a number or be blank; otherwise the form stays open
                // with a message.
                int _checkInt;
                decimal _checkDecimal;
                // Blank values pass. Discount percent must parse as an integer, so 10 passes but
                // 10.5 fails, while labor cost and discount amount accept decimals.
                if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out _checkDecimal))
                    || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out _checkInt))
                    || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out _checkDecimal)))
                {
                    lblMessage.Text = "Please Enter Valid Numbers For Labor Cost, Discount Percent And Discount Amount!";
                    lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                    // Show is called again so the popup stays open after this postback and the
                    // message can be seen.
                    mpeModalManageEstimate.Show();
                    return;
                }

                //Declarations
                int _companyid = ru.RSCompanyId;
                // Blank hidden fields and text boxes become 0; non-numeric text in a hidden field
                // throws a FormatException, which is not caught here.
                int _locationid = (hfLocationId.Value == "") ? 0 : Convert.ToInt32(hfLocationId.Value);
                // A blank estimate id is sent as 0.
                int _estimateid = (txtEstimateId.Text == "") ? 0 : Convert.ToInt32(txtEstimateId.Text);
                int _projectid = (hfProjectId.Value == "") ? 0 : Convert.ToInt32(hfProjectId.Value);
                // The prompt item has value 0, so an unselected billing contact is sent as 0.
                int _billingcontactid = (ddlBillingContactId.SelectedValue == "") ? 0 : Convert.ToInt32(ddlBillingContactId.SelectedValue);
                string _terms = txtTerm.Text.Trim();
                string _ponumber = txtPONumber.Text.Trim();
                string _addinstructions = txtAdditionalInstruction.Text.Trim();
                string _wonames = txtWorkOrderName.Text.Trim();
                // Date and time are joined with a space. When both are blank the result is a
                // single space, so the checks below trim it and leave out @StartDT or @EndDT.
                string _startDT = txtStartDate.Text + " " + txtStartTime.Text.Trim();
                string _endDT = txtEndDate.Text + " " + txtEndTime.Text.Trim();
                string _description = txtDescription.Text.Trim();
                string _response = txtResponse.Text.Trim();
                // Convert.ToDecimal and Convert.ToInt32 parse with the server's current culture, so
                // "12,50" and "12.50" may read differently between servers.
                decimal _laborCost = (txtLaborCost.Text == "") ? 0M : Convert.ToDecimal(txtLaborCost.Text);
                int _discountPercent = (txtDiscountPercent.Text == "") ? 0 : Convert.ToInt32(txtDiscountPercent.Text);
                decimal _discountAmount = (txtDiscountAmount.Text == "") ? 0M : Convert.ToDecimal(txtDiscountAmount.Text); ;
                // These lists carry a prompt with value 0, so leaving them unselected sends 0. An
                // empty SelectedValue makes Convert.ToInt32 throw FormatException.
                int _woTypeID = Convert.ToInt32(ddlWorkOrderType.SelectedValue);
                int _scheduleTypeID = Convert.ToInt32(ddlScheduleType.SelectedValue);
                int _estStatusID = Convert.ToInt32(ddlEstimateStatus.SelectedValue);

                SqlCommand sqlcmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@WorkOrderName", SqlDbType.NVarChar, 150, ParameterDirection.Input, _wonames);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, _description);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, _response);
                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // text it cannot read; this handler does not catch it.
                if (_startDT.Trim().Length > 0)
                    SQLHelper.AddParamToSQLCmd(sqlcmd, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(_startDT));
                if (_endDT.Trim().Length > 0)
                    SQLHelper.AddParamToSQLCmd(sqlcmd, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(_endDT));
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, _laborCost);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, _discountPercent);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, _discountAmount);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@AdditionalInstructions", SqlDbType.NVarChar, 250, ParameterDirection.Input, _addinstructions);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@Terms", SqlDbType.NVarChar, 250, ParameterDirection.Input, _terms);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@PONumber", SqlDbType.NVarChar, 50, ParameterDirection.Input, _ponumber);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@BillingContactId", SqlDbType.Int, 0, ParameterDirection.Input, _billingcontactid);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@WorkOrderTypeID", SqlDbType.Int, 0, ParameterDirection.Input, _woTypeID);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@AppointmentTypeID", SqlDbType.Int, 0, ParameterDirection.Input, _scheduleTypeID);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@EstimateStatusId", SqlDbType.Int, 0, ParameterDirection.Input, _estStatusID);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@ProjectId", SqlDbType.Int, 0, ParameterDirection.Input, _projectid);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, _estimateid);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, _companyid);
                SQLHelper.AddParamToSQLCmd(sqlcmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, ru.RSCurrentUser);

                //Check If Approved And Set Acceptance Age
                if ((ddlEstimateStatus.SelectedItem.Text.ToLower() == "accepted") || (ddlEstimateStatus.SelectedItem.Text.ToLower() == "approved"))
                {
                    SQLHelper.AddParamToSQLCmd(sqlcmd, "@EstimateAcceptedDT", SqlDbType.DateTime, 0, ParameterDirection.Input, DateTime.Today);
                }

                // After execution, the stored procedure's RETURN value is read from @ReturnValue.
                SQLHelper.SetCommandType(sqlcmd, CommandType.StoredProcedure, "rs_uspSaveEstimate");

                SQLHelper.ExecuteScalarCmd(sqlcmd);
                int rVal = Convert.ToInt32(sqlcmd.Parameters["@ReturnValue"].Value);

                lblMessage.Text = "Estimate Successfully Saved!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                //Rebind Data
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
            }
            // This is reached after a save or a permission refusal, but not after a validation
            // failure. Both cases hide Save and disable the inputs, so another save needs
            // ShowModal to run again.
            btnSaveEstimate.Visible = false;
            SetControlEnabledState(false);
        }

        //Load Estimate by ID
        public bool LoadEstimateDataByID(int companyid, int locationid)
        {
            bool results = false;
            // Ids of 0 or less load nothing and return false, leaving the lists and the hidden
            // location id as they were.
            if ((companyid > 0) && (locationid > 0))
            {
                // Each list gets a "< Please select >" item with value 0, which the save handler
                // sends as 0.
                RSDataLookupLoader.LoadTypeDDL(companyid, "WORKORDER_CAT", this.ddlWorkOrderType, "< Please select >", "0");
                RSDataLookupLoader.LoadTypeDDL(companyid, "SCHEDULE_CAT", this.ddlScheduleType, "< Please select >", "0");
                RSDataLookupLoader.LoadStatusDDL(companyid, "ESTIMATE_CAT", this.ddlEstimateStatus, "< Please select >", "0");

                // The save handler sends this hidden location id as @LocationId, so it must be set
                // before any save.
                hfLocationId.Value = locationid.ToString();
                LoadBillingContactByLocationID(companyid, locationid);

                btnSaveEstimate.Visible = true;
                SetControlEnabledState(true);
                results = true;
            }
            return results;
        }

        private void LoadBillingContactByLocationID(int companyid, int locationid)
        {
            // Lists the contacts linked to this location for this company. The display text is the
            // id, a dash, then the first and last name; for contact 42 it starts with "42 - ".
            string sql = "select c.ContactId, cast(c.ContactId as varchar(5)) + ' - ' + c.FirstName + ' ' + c.lastname as ContactName, c.BillingLocationId from rs_tblContact c inner join rs_tblContactLocation cl on c.contactid=cl.contactid where cl.LocationId=@locationid and cl.CompanyId=@companyid";
            SqlCommand dbCommand;
            SqlParameter dbParam;
            SqlConnection dbConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            dbCommand = new SqlCommand(sql, dbConnection);
            dbParam = new SqlParameter();
            dbParam.SqlDbType = SqlDbType.Int;
            dbParam.ParameterName = "@companyid";
            dbParam.Value = companyid;
            dbCommand.Parameters.Add(dbParam);
            dbParam = new SqlParameter();
            dbParam.SqlDbType = SqlDbType.Int;
            dbParam.ParameterName = "@locationid";
            dbParam.Value = locationid;
            dbCommand.Parameters.Add(dbParam);
            dbConnection.Open();
            System.Data.SqlClient.SqlDataReader reader1 = dbCommand.ExecuteReader(CommandBehavior.CloseConnection);

            // Clearing first stops items from an earlier ShowModal from building up.
            ddlBillingContactId.Items.Clear();
            ddlBillingContactId.DataSource = reader1;
            ddlBillingContactId.DataTextField = "contactname";
            ddlBillingContactId.DataValueField = "contactid";
            ddlBillingContactId.DataBind();
            // The prompt is inserted after DataBind, which replaces the bound items. It goes at
            // index 0, so it is the item selected by default.
            ddlBillingContactId.Items.Insert(0, new ListItem("< Please select >", "0"));
            // The reader was opened with CloseConnection; this call closes the connection
            // explicitly.
            dbConnection.Close();
        }
        #endregion
    }
}
