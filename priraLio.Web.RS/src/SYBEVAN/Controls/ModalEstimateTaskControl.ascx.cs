/*
 * Drives a modal popup for viewing, creating, editing and deleting one task of an estimate.
 * ShowModal is the entry point: it calls LoadEstimateTaskDataByID to clear the form, fill the
 * lookup lists and, when a matching task row exists, load it. The outcome of that call picks
 * read-only edit mode or new-record mode before the popup is shown. Edit unlocks the fields for
 * users with write rights, Save sends the form to a stored procedure and Delete runs a
 * parameterized DELETE, each checking the current user's rights first. Save and Delete put a
 * non-empty value in hfRedirectURL on success, and Return reads it to choose between reloading the
 * page and just hiding the popup; the estimate, task and location ids travel between postbacks in
 * txtEstimateId, txtTaskId and hfLocationId.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Drawing;
using System.Xml.Xsl;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalEstimateTaskControl : RSBaseUserControl
    {
       

        /// <summary>
        /// Nothing is set up on load; the form is filled only when ShowModal is called.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
   

       /// <summary>
       /// Enables or disables the controls inside the update panel's content template; the default
       /// of false means a call without an argument locks the form.
       /// </summary>
       public void SetControlEnabledState(bool bstate = false)
          {
              RSCommonFunctions.SetControlsEnabledState(this.UpdatePanelEstimateTask.ContentTemplateContainer, bstate);
          }


        /// <summary>
        /// Switches from the read-only view to editing. Users with write rights get Save and Delete
        /// and unlocked fields. Others get a red message, all three action buttons hidden and a
        /// locked form, leaving only Return.
        /// </summary>
        protected void btnEditTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = this.GetRSUserIdentity();

            if (userIdentity.RSCanWrite)
            {
                //set visibility of btns
                btnEditTask.Visible = false;
                btnSaveTask.Visible = true;
                btnDeleteTask.Visible = true;
                SetControlEnabledState(true);

            }

            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;

                //set visibility of btns
                btnEditTask.Visible = false;
                btnSaveTask.Visible = false;
                btnDeleteTask.Visible = false;
                SetControlEnabledState(false);
            }
        }

        /// <summary>
        /// hfRedirectURL is reset here so that a Return without a successful save or delete only
        /// hides the popup. A true load means a stored task was found, so the fields open locked
        /// with only Edit visible. A false load (an id not positive, or no matching row) gives
        /// new-record mode with only Save visible and unlocked fields.
        /// </summary>
        public void ShowModal(int companyid, int Estimateid, int taskid)
        {
            hfRedirectURL.Value = "";
            lblMessage.Text = "Estimate Task";


            if (LoadEstimateTaskDataByID(companyid, Estimateid, taskid) == true)
            {
              
                //edit mode
                btnEditTask.Visible = true;
                btnSaveTask.Visible = false;
                btnDeleteTask.Visible = false;
                SetControlEnabledState(false);
            }
            else
            {
            
                //new record mode
                btnEditTask.Visible = false;
                btnSaveTask.Visible = true;
                btnDeleteTask.Visible = false;

                SetControlEnabledState(true);
            }

            mpeModalEstimateTask.Show();
        }

        /// <summary>
        /// Returns true only when all three ids are positive and a row matches them. The form is
        /// cleared in every case, and the lookup lists, estimate id and location are filled
        /// whenever companyid and Estimateid are both positive.
        /// </summary>
        public Boolean LoadEstimateTaskDataByID(int companyid, int Estimateid, int taskid)
        {
            Boolean bRetVal = false;
            int locationId = 0;
            // What an earlier opening showed is cleared first, so a new task starts empty.
            txtTaskId.Text = txtTaskName.Text = txtStartDate.Text = txtStartTime.Text = txtEndDate.Text = txtEndTime.Text = "";
            txtDescription.Text = txtResponse.Text = txtLaborCost.Text = txtDiscountPercent.Text = txtDiscountAmount.Text = "";

            if ((companyid > 0) && (Estimateid > 0))
            {
                // The assign-to checkboxes and status list are filled before the row is read,
                // because SetMultiSelectList and SelectedValue below can only select items already
                // in the lists. The status list's placeholder item carries the value "0".
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, this.chkAssignTo);
                RSDataLookupLoader.LoadStatusDDL(companyid, "TASK_CAT", this.ddlTaskStatus, "< Please select >", "0");


                txtEstimateId.Text = Estimateid.ToString();
              
                // The location comes from the estimate and is kept in a hidden field so Save can
                // send it back; for a new task this is the only place it comes from.
                locationId = RSSBMCommonFunctions.GetLocationIDByEstimateID(companyid, Estimateid);
                hfLocationId.Value = locationId.ToString();
                
                //if a taskid is available than load the data by taskid
                if (taskid > 0)
                {
                    btnDeleteTask.Enabled = true;
                    // The query is limited by estimate, task and company, and the join keeps only
                    // tasks whose estimate row exists in rs_tblEstimate. If several rows matched,
                    // ORDER BY StartDT DESC makes the single row read below the one with the
                    // latest start.
                    string SQL = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, t.LaborCost, t.DiscountPercent, t.DiscountAmount,";
                    SQL += " t.EstimateId, t.AssignTo, t.LocationId, t.StatusId, t.CompanyId";
                    SQL += " FROM rs_tblEstimateTask t INNER JOIN rs_tblEstimate p ON t.EstimateId=p.EstimateId WHERE t.EstimateId=@EstimateId AND t.TaskId=@taskid";
                    SQL += " AND t.CompanyId=@CompanyId ORDER BY t.StartDT DESC";

                    // The connection string is looked up in configuration by the name that
                    // GetRSCompanyConnectionString returns.
                    SqlCommand selectCMD = new SqlCommand(SQL, new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString()));
                   
                    SqlParameter parameterCompanyid = new SqlParameter();
                    parameterCompanyid.SqlDbType = SqlDbType.Int;
                    parameterCompanyid.ParameterName = "@Companyid";
                    parameterCompanyid.Value = companyid;
                    selectCMD.Parameters.Add(parameterCompanyid);

                    SqlParameter parameterEstimateid = new SqlParameter();
                    parameterEstimateid.SqlDbType = SqlDbType.Int;
                    parameterEstimateid.ParameterName = "@Estimateid";
                    parameterEstimateid.Value = Estimateid;
                    selectCMD.Parameters.Add(parameterEstimateid);

                    SqlParameter parameterTaskid = new SqlParameter();
                    parameterTaskid.SqlDbType = SqlDbType.Int;
                    parameterTaskid.ParameterName = "@Taskid";
                    parameterTaskid.Value = taskid;
                    selectCMD.Parameters.Add(parameterTaskid);

                    selectCMD.Connection.Open();
                    // CloseConnection ties the connection's lifetime to the reader; the explicit
                    // Close below also ends it, and it runs whether or not a row was found.
                    SqlDataReader dr = selectCMD.ExecuteReader(CommandBehavior.CloseConnection);

                    if (dr.HasRows)
                    {
                        // Only the first row is read.
                        dr.Read();

                        if (dr["LocationId"] != System.DBNull.Value)
                            locationId = Int32.Parse(dr["LocationId"].ToString());

                        // The task id box is filled only here, so after a failed lookup it stays
                        // blank and a later Save sends TaskID 0.
                        txtTaskId.Text = taskid.ToString();
                        txtTaskName.Text = dr["TaskName"].ToString();
                        if (dr["StartDT"] != System.DBNull.Value)
                        {
                            // The stored date-time is split into separate date and time boxes
                            // using the server culture's short formats; Save joins them back with
                            // a space.
                            DateTime dtstart = Convert.ToDateTime(dr["StartDT"].ToString());
                           
                            txtStartTime.Text = dtstart.ToShortTimeString();
                            txtStartDate.Text = dtstart.ToShortDateString();
                        }
                        if (dr["EndDT"] != System.DBNull.Value)
                        {
                            DateTime dtend = Convert.ToDateTime(dr["EndDT"].ToString());
                          
                            txtEndTime.Text = dtend.ToShortTimeString();
                            txtEndDate.Text = dtend.ToShortDateString();
                        }
                        txtDescription.Text = dr["Description"].ToString();
                        txtResponse.Text = dr["Response"].ToString();
                        ddlTaskStatus.SelectedValue = dr["StatusId"].ToString();
                        txtLaborCost.Text = dr["LaborCost"].ToString();
                        txtDiscountPercent.Text = dr["DiscountPercent"].ToString();
                        txtDiscountAmount.Text = dr["DiscountAmount"].ToString();
                    
                        // AssignTo is held as one string; the helper ticks the matching
                        // checkboxes, and Save reads the ticks back with GetMultiSelectValue.
                        RSCommonFunctions.SetMultiSelectList(dr["AssignTo"].ToString(), this.chkAssignTo);

                        bRetVal = true;
                    }

                    selectCMD.Connection.Close();
                }
            }

            return bRetVal;
        }

      
        /// <summary>
        /// Requires write rights. Reads the form, checks the numeric boxes and sends everything to
        /// rs_uspSaveEstimateTask. After a save or a denial the form is locked and all action
        /// buttons are hidden, so only Return remains. A failed numeric check returns early and
        /// leaves the form editable for correction.
        /// </summary>
        protected void btnSaveTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = GetRSUserIdentity();

            if (userIdentity.RSCanWrite)
            {
                //get the current values
                int companyId = userIdentity.RSCompanyId;
                // These ids come from the hidden field and boxes set during loading. A blank box
                // becomes 0, as for a new task whose task-id box was never filled.
                int locationId = hfLocationId.Value == "" ? 0 : System.Convert.ToInt32(hfLocationId.Value);
                int estimateId = txtEstimateId.Text == "" ? 0 : System.Convert.ToInt32(txtEstimateId.Text);
                int taskId = txtTaskId.Text == "" ? 0 : System.Convert.ToInt32(txtTaskId.Text);
                string taskName = txtTaskName.Text.Trim();
                // Date and time are joined with a space and trimmed. When both end boxes are empty
                // the join gives " ", Trim turns it into "", and @EndDT is then left off the
                // command below.
                string dtstart = txtStartDate.Text + " " + txtStartTime.Text.Trim();
                string dtend = txtEndDate.Text + " " + txtEndTime.Text.Trim();
                dtstart = dtstart.Trim();
                dtend = dtend.Trim();
                string taskDescription = txtDescription.Text.Trim();
                string taskResponse = txtResponse.Text.Trim();
                // Numeric text boxes must hold a number or be blank; otherwise nothing is saved and a
                // message is shown.
                decimal checkDecimal;
                int checkInt;
                // Discount percent must be a whole number: "12.5" fails int.TryParse and stops the
                // save, while "12" passes. Labor cost and discount amount accept decimals.
                if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out checkDecimal))
                    || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out checkInt))
                    || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out checkDecimal)))
                {
                    lblMessage.Text = "Please Enter Valid Numbers For Labor Cost, Discount Percent And Discount Amount!";
                    lblMessage.ForeColor = Color.DarkRed;
                    return;
                }
                // Blank numeric boxes count as zero.
                decimal laborCost = txtLaborCost.Text == "" ? (decimal)0.0 : System.Convert.ToDecimal(txtLaborCost.Text);
                int discountPercent = txtDiscountPercent.Text == "" ? 0 : System.Convert.ToInt32(txtDiscountPercent.Text);
                decimal discountAmount = txtDiscountAmount.Text == "" ? (decimal)0.0 : System.Convert.ToDecimal(txtDiscountAmount.Text);
                string strAssignTo = RSCommonFunctions.GetMultiSelectValue(this.chkAssignTo);
                // If no status is chosen, this is the placeholder's "0".
                int statusId = System.Convert.ToInt32(ddlTaskStatus.SelectedValue);

                SqlCommand sqlCommand = new SqlCommand();

                //return value
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@TaskName", SqlDbType.NVarChar, 100, ParameterDirection.Input, taskName);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, taskDescription);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, taskResponse);
                // Start and end are sent as text of up to 20 characters, not as DateTime values.
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@StartDT", SqlDbType.NVarChar, 20, ParameterDirection.Input, dtstart);
                if (dtend.Length > 0) SQLHelper.AddParamToSQLCmd(sqlCommand, "@EndDT", SqlDbType.NVarChar, 20, ParameterDirection.Input, dtend);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, laborCost);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, discountPercent);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, discountAmount);
                // TaskID is 0 when the task-id box is blank, as it is in new-record mode.
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@TaskID", SqlDbType.Int, 0, ParameterDirection.Input, taskId);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, strAssignTo);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, statusId);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, estimateId);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationId);
                // CompanyId is taken from the signed-in identity, not from the form.
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyId);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, userIdentity.RSCurrentUser);

                SQLHelper.SetCommandType(sqlCommand, CommandType.StoredProcedure, "rs_uspSaveEstimateTask");
                SQLHelper.ExecuteScalarCmd(sqlCommand);

                int retValue = Convert.ToInt32(sqlCommand.Parameters["@ReturnValue"].Value);

                //provide a status message
                lblMessage.Text = "Task successfully saved!";
                lblMessage.ForeColor = Color.DarkBlue;

                // Only the length of hfRedirectURL is checked in btnReturn_Click; a non-empty
                // value makes Return reload the page so the change shows.
                hfRedirectURL.Value = Request.RawUrl;
            }

            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;

                hfRedirectURL.Value = "";
            }


            //set visibility of btns
            btnEditTask.Visible = false;
            btnSaveTask.Visible = false;
            btnDeleteTask.Visible = false;

            SetControlEnabledState(false);

        }

        /// <summary>
        /// Requires both write and delete rights. Removes the row matching the task and estimate
        /// ids from the form and the company id from the identity; a blank task-id box sends 0.
        /// Like Save, it ends with a locked form and only Return available.
        /// </summary>
        protected void btnDeleteTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = this.GetRSUserIdentity();

            if (userIdentity.RSCanWrite && userIdentity.RSCanDelete)
            {
                //get the current values
                int companyId = userIdentity.RSCompanyId;
                int taskId = txtTaskId.Text == "" ? 0 : System.Convert.ToInt32(txtTaskId.Text);
                int estimateId = txtEstimateId.Text == "" ? 0 : System.Convert.ToInt32(txtEstimateId.Text);

                SqlCommand sqlCommand = new SqlCommand();

                //return value
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@TaskId", SqlDbType.Int, 0, ParameterDirection.Input, taskId);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, estimateId);
                SQLHelper.AddParamToSQLCmd(sqlCommand, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyId);

                // Taking the company id from the identity keeps the delete to rows of the user's
                // own company.
                SQLHelper.SetCommandType(sqlCommand, CommandType.Text, "DELETE FROM rs_tblEstimateTask WHERE EstimateId=@EstimateId AND TaskId=@TaskId AND CompanyId=@CompanyId");
                SQLHelper.ExecuteScalarCmd(sqlCommand);

                int retValue = Convert.ToInt32(sqlCommand.Parameters["@ReturnValue"].Value);

                //provide a status message
                lblMessage.Text = "Task successfully removed from Estimate!";
                lblMessage.ForeColor = Color.DarkBlue;

                hfRedirectURL.Value = Request.RawUrl;
            }

            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;

                hfRedirectURL.Value = "";
            }


            //set visibility of btns
            btnEditTask.Visible = false;
            btnSaveTask.Visible = false;
            btnDeleteTask.Visible = false;

            SetControlEnabledState(false);

            
        }

        /// <summary>
        /// After a successful save or delete, redirects to the same path with the current query
        /// string and tabindex set to "1". For example, "?id=7&amp;tabindex=0" becomes
        /// "?id=7&amp;tabindex=1", and a query without tabindex gains it. Otherwise only the popup
        /// is hidden and no data is reloaded.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            if (hfRedirectURL.Value.Length > 0)
            {
                // The query string is parsed again into a writable collection because
                // Request.QueryString itself is read-only.
                NameValueCollection nameValueCollection = HttpUtility.ParseQueryString(Request.QueryString.ToString());

                nameValueCollection.Set("tabindex", "1");

                string url = Request.Url.AbsolutePath;
                string updatedQueryString = "?" + nameValueCollection.ToString();

                //redirect to same page
                Response.Redirect(url + updatedQueryString);
            }

            else
            {
                mpeModalEstimateTask.Hide();
            }
        }

    }
}
