/*
 * Code-behind for a modal popup that views, creates, edits and deletes a single work order task.
 * ShowModal loads the task into the form and picks which buttons and field states to show. The
 * Edit, Save and Delete handlers check the signed-in user's rights, write to the database and post
 * a message in lblMessage. The hidden field hfRedirectURL is the state they share: ShowModal and
 * permission failures clear it, and a successful save or delete sets it. Return reads it to decide
 * between a full page reload and simply hiding the popup.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using priraLio;
using priraLio.Web;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls {
    public partial class ModalWorkOrderTaskControl : RSBaseUserControl {
 
        #region Base Page Events

        protected void Page_Load(object sender, EventArgs e) {
        }
 
        #endregion

        #region Public Methods

        /// <summary>
        /// Hands the update panel's content container to a shared helper that enables or disables
        /// the fields inside it. The default of false means a call with no argument locks the form.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false) {
            RSCommonFunctions.SetControlsEnabledState(this.UpdatePanelWorkOrderTask.ContentTemplateContainer, bstate);
        }
        /// <summary>
        /// The redirect marker is cleared first, so Return only hides the popup unless a save or
        /// delete succeeds during this opening. When a task row is found, the form opens read-only
        /// with only Edit shown. Otherwise it opens editable with only Save shown and is treated as
        /// a new task. That happens when the ids are not positive, when taskid is 0, or when no row
        /// matches. For example, ShowModal(5, 12, 0) makes the load return false, so Save appears
        /// and the fields are enabled.
        /// </summary>
        public void ShowModal(int companyid, int WorkOrderid, int taskid) {
            hfRedirectURL.Value = "";

            lblMessage.Text = "Work Order Task";
            if (LoadWorkOrderTaskDataByID(companyid, WorkOrderid, taskid)) {
                btnEditTask.Visible = true;
                btnSaveTask.Visible = false;
                btnDeleteTask.Visible = false;
                SetControlEnabledState(false);
            } else {
                btnEditTask.Visible = false;
                btnSaveTask.Visible = true;
                btnDeleteTask.Visible = false;
                SetControlEnabledState(true);  // ensure controls are enabled when saving new task
            }
            // The popup is shown only after the fields, buttons and enabled state are settled, so
            // it never appears in a half-configured state.
            this.mpeModalWorkOrderTask.Show();
        }

        protected void btnReturn_Click(object sender, EventArgs e) {
            // A non-empty value here means a save or delete succeeded in this opening, so the page
            // behind the popup must be reloaded.
            if (hfRedirectURL.Value.Length > 0) {
                // deal with popup return
                System.Collections.Specialized.NameValueCollection nvc = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                nvc.Set("tabindex", "1");  // switch to tab index 1
                // The path is rebuilt with the modified query, so other parameters are kept. For
                // example, "?id=7&tabindex=0" becomes "?id=7&tabindex=1", because Set replaces the
                // existing key rather than adding a second one.
                string sUrl = Request.Url.AbsolutePath;
                string sQString = "?" + nvc.ToString();
                Response.Redirect(sUrl + sQString);
            } else {
                // Nothing was changed, so the popup is closed without a postback redirect.
                this.mpeModalWorkOrderTask.Hide();
            }
        }

        /// <summary>
        /// Returns true only when company, work order and task ids are all positive and a matching
        /// row was read. When company and work order are positive, it also loads the assign-to and
        /// status lookups and stores the location and work order id. Save later reads those back,
        /// even for a new task. The lookups are filled before the row is applied so the status
        /// selection and checkbox marks have items to match.
        /// </summary>
        private bool LoadWorkOrderTaskDataByID(int companyid, int WorkOrderid, int taskid) {
            bool result = false;
            int locationid = 0;
            // What an earlier opening showed is cleared first, so a new task starts empty.
            txtTaskId.Text = txtTaskName.Text = txtStartDate.Text = txtStartTime.Text = txtEndDate.Text = txtEndTime.Text = "";
            txtDescription.Text = txtResponse.Text = txtLaborCost.Text = txtDiscountPercent.Text = txtDiscountAmount.Text = "";

            // If either id is not positive, the form stays empty, no lookups are loaded and the
            // result is false.
            if ((companyid > 0) && (WorkOrderid > 0))
            {
                // load assignto checklist
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);

                // load status dropdown list
                RSDataLookupLoader.LoadStatusDDL(companyid, "TASK_CAT", ddlTaskStatus, "< Please select >", "0");

                // The work order's location goes into the hidden field, which Save converts back
                // to an int (blank becomes 0).
                locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(companyid, WorkOrderid);
                hfLocationId.Value = locationid.ToString();
                this.txtWorkOrderId.Text = WorkOrderid.ToString();

                if (taskid > 0)
                {
                    if (Request.QueryString["action"] == "edit")
                        btnDeleteTask.Visible = true;

                    // All three ids are passed as typed parameters rather than concatenated into
                    // the text. Only the first returned row is used.
                    string sql = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, t.LaborCost, t.DiscountPercent, t.DiscountAmount,";
                    sql += " t.WorkOrderId, t.AssignTo, t.LocationId, t.StatusId, t.CompanyId";
                    sql += " FROM rs_tblWorkOrderTask t WHERE t.workorderid=@WorkOrderId AND t.TaskId=@taskid";
                    sql += " AND t.CompanyId=@CompanyId ORDER BY t.StartDT DESC";

                    SqlCommand command;
                    SqlParameter paramCompanyid;
                    SqlParameter paramWorkOrderid;
                    SqlParameter paramTaskid;
                    // The connection string is looked up in the config connection strings under
                    // the name GetRSCompanyConnectionString returns.
                    SqlConnection yvbmsConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                    command = new SqlCommand(sql, yvbmsConn);
                    paramCompanyid = new SqlParameter();
                    paramCompanyid.SqlDbType = SqlDbType.Int;
                    paramCompanyid.ParameterName = "@Companyid";
                    paramCompanyid.Value = companyid;
                    command.Parameters.Add(paramCompanyid);

                    paramWorkOrderid = new SqlParameter();
                    paramWorkOrderid.SqlDbType = SqlDbType.Int;
                    paramWorkOrderid.ParameterName = "@WorkOrderid";
                    paramWorkOrderid.Value = WorkOrderid;
                    command.Parameters.Add(paramWorkOrderid);

                    paramTaskid = new SqlParameter();
                    paramTaskid.SqlDbType = SqlDbType.Int;
                    paramTaskid.ParameterName = "@Taskid";
                    paramTaskid.Value = taskid;
                    command.Parameters.Add(paramTaskid);

                    yvbmsConn.Open();
                    // CloseConnection ties the connection to the reader, so closing the reader
                    // also closes the connection.
                    SqlDataReader myReader = command.ExecuteReader(CommandBehavior.CloseConnection);
                    if (myReader.HasRows)
                    {
                        // HasRows was checked above, so this first Read lands on the matching row.
                        myReader.Read();
 
                        if (!(myReader["LocationId"] == DBNull.Value))
                            locationid = int.Parse(myReader["LocationId"].ToString());

                        // load task data
                        this.txtTaskId.Text = taskid.ToString();
                        this.txtTaskName.Text = myReader["TaskName"].ToString();
                        // Each stored date-time is split into separate date and time boxes using
                        // the server culture's short formats. Save rejoins them with a space. A
                        // null value leaves both boxes blank from the clearing done earlier.
                        if (!(myReader["StartDT"] == DBNull.Value)) {
                            DateTime myDate = System.Convert.ToDateTime(myReader["StartDT"].ToString());
                            this.txtStartTime.Text = myDate.ToShortTimeString();
                            this.txtStartDate.Text = myDate.ToShortDateString();
                        }
                        if (!(myReader["EndDT"] == DBNull.Value)) {
                            DateTime myDate = System.Convert.ToDateTime(myReader["EndDT"].ToString());
                            this.txtEndTime.Text = myDate.ToShortTimeString();
                            this.txtEndDate.Text = myDate.ToShortDateString();
                        }
                        this.txtDescription.Text = myReader["Description"].ToString();
                        this.txtResponse.Text = myReader["Response"].ToString();
                        // This must match a value in the status list loaded above, which is why
                        // that list is filled before the row is read.
                        this.ddlTaskStatus.SelectedValue = myReader["StatusId"].ToString();
                        this.txtLaborCost.Text = myReader["LaborCost"].ToString();
                        this.txtDiscountPercent.Text = myReader["DiscountPercent"].ToString();
                        this.txtDiscountAmount.Text = myReader["DiscountAmount"].ToString();

                        //set multiselect values for assigned users
                        RSCommonFunctions.SetMultiSelectList(myReader["AssignTo"].ToString(), chkAssignTo);

                        result = true;
                    }
                    yvbmsConn.Close();
                }
            }

            return result;
        }
 
        /// <summary>
        /// Editing needs write rights: it unlocks the fields and shows Save and Delete. Without
        /// those rights, all three action buttons are hidden and the fields stay locked, leaving
        /// only Return.
        /// </summary>
        protected void btnEditTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSUser = this.GetRSUserIdentity();

            if (RSUser.RSCanWrite)
            {
                btnEditTask.Visible = false;
                btnSaveTask.Visible = true;
                btnDeleteTask.Visible = true;
                SetControlEnabledState(true);
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                btnEditTask.Visible = false;
                btnSaveTask.Visible = false;
                btnDeleteTask.Visible = false;
                SetControlEnabledState(false);
            }
        }

        /// <summary>
        /// The company id comes from the signed-in user, not from the loaded task. Work order, task
        /// and location ids come from the boxes and hidden field that the load filled. A new task
        /// passes taskid 0 to rs_uspSaveWorkOrderTask.
        /// </summary>
        protected void btnSaveTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSUser = this.GetRSUserIdentity();
            int companyid = RSUser.RSCompanyId;

            if (RSUser.RSCanWrite)
            {
                int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);
                int taskid = txtTaskId.Text == "" ? 0 : Convert.ToInt32(txtTaskId.Text);
                string taskname = txtTaskName.Text.Trim();
                // Date and time are joined with a space and then trimmed. With both end boxes
                // blank, " " becomes "", so the end-date check below leaves @EndDT out of the
                // call.
                string startdt = txtStartDate.Text + " " + txtStartTime.Text.Trim();
                string enddt = txtEndDate.Text + " " + txtEndTime.Text.Trim();
                startdt = startdt.Trim();
                enddt = enddt.Trim();
                string des = txtDescription.Text.Trim();
                string response = txtResponse.Text.Trim();
                // Numeric text boxes must hold a number or be blank; otherwise nothing is saved and a
                // message is shown.
                decimal checkDecimal;
                int checkInt;
                // Discount percent must parse as a whole number, so a value like "12.5" is
                // rejected here. Labor cost and discount amount accept decimals.
                if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out checkDecimal))
                    || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out checkInt))
                    || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out checkDecimal)))
                {
                    lblMessage.Text = "Please Enter Valid Numbers For Labor Cost, Discount Percent And Discount Amount!";
                    lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                    return;
                }
                // The check above guarantees these conversions see either a blank (giving 0) or
                // parseable text.
                decimal laborcost = txtLaborCost.Text == "" ? 0 : Convert.ToDecimal(txtLaborCost.Text);
                int discountpercent = txtDiscountPercent.Text == "" ? 0 : Convert.ToInt32(txtDiscountPercent.Text);
                decimal discountamount = txtDiscountAmount.Text == "" ? 0 : Convert.ToDecimal(txtDiscountAmount.Text);
                string assignto = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
                int statusid = Convert.ToInt32(ddlTaskStatus.SelectedValue);

                SqlCommand command = new SqlCommand();
                // This return-value parameter receives the stored procedure's return code, which
                // is read after the command runs.
                SQLHelper.AddParamToSQLCmd(command, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(command, "@TaskName", SqlDbType.NVarChar, 100, ParameterDirection.Input, taskname);
                SQLHelper.AddParamToSQLCmd(command, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, des);
                SQLHelper.AddParamToSQLCmd(command, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, response);
                // StartDT is always sent. EndDT is added only when some end text was entered.
                SQLHelper.AddParamToSQLCmd(command, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(startdt));
                if (enddt.Length > 0) SQLHelper.AddParamToSQLCmd(command, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(enddt));
                SQLHelper.AddParamToSQLCmd(command, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, laborcost);
                SQLHelper.AddParamToSQLCmd(command, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, discountpercent);
                SQLHelper.AddParamToSQLCmd(command, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, discountamount);
                SQLHelper.AddParamToSQLCmd(command, "@TaskID", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
                SQLHelper.AddParamToSQLCmd(command, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, assignto);
                SQLHelper.AddParamToSQLCmd(command, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, statusid);
                SQLHelper.AddParamToSQLCmd(command, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                SQLHelper.AddParamToSQLCmd(command, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(command, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(command, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, RSUser.RSCurrentUser);
                // The procedure name and command type are set after all parameters are attached.
                SQLHelper.SetCommandType(command, CommandType.StoredProcedure, "rs_uspSaveWorkOrderTask");
                SQLHelper.ExecuteScalarCmd(command);
                int returnValue = Convert.ToInt32(command.Parameters["@ReturnValue"].Value);
                lblMessage.Text = "Task successfully saved!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;

                // After a successful save, the fields are locked. Storing the current raw URL
                // makes the next Return click reload the page instead of just hiding the popup.
                SetControlEnabledState(false);
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                hfRedirectURL.Value = "";
            }

            // The action buttons are hidden in both outcomes, so after a save attempt only Return
            // is available.
            btnEditTask.Visible = false;
            btnSaveTask.Visible = false;
            btnDeleteTask.Visible = false;
        }

        /// <summary>
        /// Deleting requires both write and delete rights. It removes the row matching work order,
        /// task and company, using the ids held in the form and the signed-in user's company.
        /// </summary>
        protected void btnDeleteTask_Click(object sender, EventArgs e) {
            RSUserIdentity RSUser = this.GetRSUserIdentity();

            if (RSUser.RSCanWrite && RSUser.RSCanDelete)
            {
                int companyid = RSUser.RSCompanyId;
                int taskid = txtTaskId.Text == "" ? 0 : Convert.ToInt32(txtTaskId.Text);
                int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);

                SqlCommand command = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(command, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(command, "@TaskId", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
                SQLHelper.AddParamToSQLCmd(command, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                SQLHelper.AddParamToSQLCmd(command, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.SetCommandType(command, CommandType.Text, "DELETE FROM rs_tblWorkOrderTask WHERE workorderid=@WorkOrderId AND TaskId=@TaskId AND CompanyId=@CompanyId");
                SQLHelper.ExecuteScalarCmd(command);
                int returnValue = Convert.ToInt32(command.Parameters["@ReturnValue"].Value);

                string returnURL = string.Empty;
                if (Session["PreviousURL"] != null)
                    returnURL = Session["PreviousURL"].ToString();
                else
                    returnURL = Request.UrlReferrer.ToString();

                lblMessage.Text = "Task successfully deleted from Work Order!";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                SetControlEnabledState(false);
                // As with save, a non-empty redirect value makes Return reload the page so the
                // deletion is reflected.
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                // Clearing the marker keeps Return from reloading when nothing was deleted.
                hfRedirectURL.Value = "";
            }

            btnEditTask.Visible = false;
            btnSaveTask.Visible = false;
            btnDeleteTask.Visible = false;
        }

        #endregion

    }
}
