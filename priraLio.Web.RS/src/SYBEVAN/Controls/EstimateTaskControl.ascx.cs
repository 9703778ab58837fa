/*
 * Shows one task of an estimate in a form. A user with write rights can save it through the
 * rs_uspSaveEstimateTask procedure, and a user with both write and delete rights can remove it.
 * The host page calls LoadEstimateTaskDataByID, which fills the lookups, copies the task row into
 * the text boxes and loads the location header. The save and delete handlers later read their keys
 * back from txtTaskId, txtEstimateId and the header's LocationId, so that call must come first.
 * The query string action value sets the mode: edit or add shows the save button, and only edit
 * keeps a loaded task's fields enabled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.Controls;
using priraLio.Web.RS.SYBEVAN.Controls;
using priraLio.Web.RS.Business;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimateTaskControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Button visibility is switched only on the first request; postbacks skip this step.
            if (!Page.IsPostBack)
            {
                // With action edit or add the form is meant to be filled in, so the save button
                // replaces the edit button. Any other action, or none, leaves the buttons as the
                // markup declares them.
                if (Request.QueryString["action"] == "edit" || Request.QueryString["action"] == "add")
                {
                    btnEditTask.Visible = false;
                    btnSaveTask.Visible = true;
                }
            }
        }

        /// <summary>
        /// Passes this whole control to RSCommonFunctions.SetControlsEnabledState with the given
        /// state. It is called with false to show a loaded task read-only.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }

        /// <summary>
        /// Returns true only when companyid, Estimateid and taskid are all positive and a matching
        /// row exists for that company; every other case returns false. The lookups and location
        /// header may still be loaded when it returns false. A companyid of 0 or less skips
        /// everything, including the lookups.
        /// </summary>
        public bool LoadEstimateTaskDataByID(int companyid, int Estimateid, int taskid)
        {
            bool blnSuccess = false;
            int locationid = 0;
            if (companyid > 0)
            {
                //load ddl's
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                // The lookups are filled before the row is read, because the status selection and
                // the assigned-to ticks set below need their items already present.
                RSDataLookupLoader.LoadStatusDDL(companyid, "TASK_CAT", ddlTaskStatus, "< Please select >", "0");

                if (Estimateid > 0)
                {
                    
                    // The estimate id is written even when no task is loaded, so a new task saved
                    // later carries it.
                    txtEstimateId.Text = Estimateid.ToString();
                    if (taskid > 0)
                    {
                        //make delete button active
                        btnDeleteTask.Enabled = true;

                        string sql = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, t.LaborCost, t.DiscountPercent, t.DiscountAmount,";
                        sql += " t.EstimateId, t.AssignTo, t.LocationId, t.StatusId, t.CompanyId";
                        // The inner join means a task whose estimate row is absent is not found.
                        // Only the first row is read below, so if several rows matched, the one
                        // with the latest StartDT would be shown.
                        sql += " FROM rs_tblEstimateTask t INNER JOIN rs_tblEstimate p ON t.EstimateId=p.EstimateId WHERE t.EstimateId=@EstimateId AND t.TaskId=@taskid";
                        sql += " AND t.CompanyId=@CompanyId ORDER BY t.StartDT DESC";
                        

                        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                        SqlCommand cmd = new SqlCommand(sql, conn);
                        SqlParameter param = new SqlParameter(); param.SqlDbType = SqlDbType.Int; param.ParameterName = "@Companyid"; param.Value = companyid;
                        cmd.Parameters.Add(param);
                        param = new SqlParameter(); param.SqlDbType = SqlDbType.Int; param.ParameterName = "@Estimateid"; param.Value = Estimateid;
                        cmd.Parameters.Add(param);
                        param = new SqlParameter(); param.SqlDbType = SqlDbType.Int; param.ParameterName = "@Taskid"; param.Value = taskid;
                        cmd.Parameters.Add(param);
                        conn.Open();
                        // CloseConnection ties the connection's lifetime to the reader; conn.Close
                        // below closes it as well.
                        SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                        if (reader.HasRows)
                        {
                            reader.Read();
                            //set location address
                            if (reader["LocationId"] != DBNull.Value)
                                locationid = int.Parse(reader["LocationId"].ToString());
                            txtTaskId.Text = taskid.ToString();
                            txtEstimateId.Text = reader["EstimateId"].ToString();
                            txtTaskName.Text = reader["TaskName"].ToString();

                            //start date
                            if (reader["StartDT"] != DBNull.Value)
                            {
                                // Each timestamp is split into date and time boxes using the
                                // current culture's short formats; under en-US a value at 14:30
                                // shows 2:30 PM in the time box. btnSaveTask_Click joins the two
                                // boxes back with a space.
                                DateTime thedate = Convert.ToDateTime(reader["StartDT"].ToString());
                                txtStartTime.Text = thedate.ToShortTimeString();
                                txtStartDate.Text = thedate.ToShortDateString();
                            }
                            //end date
                            if (reader["EndDT"] != DBNull.Value)
                            {
                                DateTime thedate = Convert.ToDateTime(reader["EndDT"].ToString());
                                txtEndTime.Text = thedate.ToShortTimeString();
                                txtEndDate.Text = thedate.ToShortDateString();
                            }

                            txtDescription.Text = reader["Description"].ToString();
                            txtResponse.Text = reader["Response"].ToString();
                            // Setting SelectedValue needs the status items loaded above. The
                            // AssignTo text is handed to SetMultiSelectList so it can tick the
                            // matching chkAssignTo items.
                            ddlTaskStatus.SelectedValue = reader["StatusId"].ToString();
                            txtLaborCost.Text = reader["LaborCost"].ToString();
                            txtDiscountPercent.Text = reader["DiscountPercent"].ToString();
                            txtDiscountAmount.Text = reader["DiscountAmount"].ToString();

                            //Set Checkboxlist
                            RSCommonFunctions.SetMultiSelectList(reader["AssignTo"].ToString(), chkAssignTo);

                            blnSuccess = true;
                            // Only an edit request leaves the fields enabled. A plain view, or an
                            // add that points at an existing task, shows the task read-only.
                            if (Request.QueryString["action"] != "edit")
                            {
                                SetControlEnabledState(false);
                            }
                        }
                        conn.Close();
                    }                    
                }
                //attempt to get the Estimate id from the query string if its there
                if (Request.QueryString["EstimateId"] != null)
                {
                    // When the query string carries EstimateId, the location is looked up from the
                    // estimate and overrides the task row's LocationId, so the header appears even
                    // when no task row was loaded. A non-numeric value makes Convert.ToInt32
                    // throw.
                    Estimateid = Convert.ToInt32(Request.QueryString["EstimateId"].ToString());
                    locationid = RSSBMCommonFunctions.GetLocationIDByEstimateID(companyid, Estimateid);
                }
                // The header is loaded only for a positive location; btnSaveTask_Click later reads
                // LocationId back from this header.
                if (companyid > 0 && locationid > 0)
                {
                    ucLocationHeaderControl.LoadLocationHeader(companyid, locationid, true, true);
                }
            }
            return blnSuccess;
        }

        protected void btnEditTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            if (rsIdentity.RSCanWrite)
            {
                
                // Reloads the same URL with action=edit appended, so Page_Load shows the save
                // button and LoadEstimateTaskDataByID leaves the fields enabled. The & assumes the
                // URL already has a query string.
                Response.Redirect(Request.Url.ToString() + "&action=edit");
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnSaveTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            if (rsIdentity.RSCanWrite)
            {
                int companyid = rsIdentity.RSCompanyId;
                int locationid = ucLocationHeaderControl.LocationId;
                // The keys come from the boxes filled by LoadEstimateTaskDataByID. A blank task id
                // sends 0, which is what a task that was never loaded carries.
                int Estimateid = txtEstimateId.Text == "" ? 0 : Convert.ToInt32(txtEstimateId.Text);
                int taskid = txtTaskId.Text == "" ? 0 : Convert.ToInt32(txtTaskId.Text);
                string taskname = txtTaskName.Text.Trim();
                // Date and time are joined with a space and then trimmed as a whole. A blank date
                // and time therefore give an empty string, while a date alone gives just the date.
                string startdatetime = txtStartDate.Text + " " + txtStartTime.Text.Trim();
                string enddatetime = txtEndDate.Text + " " + txtEndTime.Text.Trim();
                //trim
                startdatetime = startdatetime.Trim();
                enddatetime = enddatetime.Trim();
                string desc = txtDescription.Text.Trim();
                string resp = txtResponse.Text.Trim();
                // Numeric text boxes must hold a number or be blank; otherwise nothing is saved and a
                // message is shown.
                decimal checkDecimal;
                int checkInt;
                // For example, 12.5 is rejected as a discount percent because that box must hold a
                // whole number, while 12.5 is accepted as labor cost or discount amount.
                if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out checkDecimal))
                    || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out checkInt))
                    || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out checkDecimal)))
                {
                    ucModalActionMessageControl.ShowModal("Please Enter Valid Numbers For Labor Cost, Discount Percent And Discount Amount!", "", false);
                    return;
                }
                // Blank boxes become 0. These conversions parse the same strings that passed
                // TryParse above.
                decimal laborcost = txtLaborCost.Text == "" ? 0 : Convert.ToDecimal(txtLaborCost.Text);
                int discountpercent = txtDiscountPercent.Text == "" ? 0 : Convert.ToInt32(txtDiscountPercent.Text);
                decimal discountamount = txtDiscountAmount.Text == "" ? 0 : Convert.ToDecimal(txtDiscountAmount.Text);
                //get Assign to
                string assignto = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
                // The placeholder item has value "0", so leaving the status unselected sends 0.
                int statusid = Convert.ToInt32(ddlTaskStatus.SelectedValue);

                SqlCommand spCmd = new SqlCommand();
                // The ReturnValue parameter receives the procedure's return code, which is read
                // into uRows after execution.
                SQLHelper.AddParamToSQLCmd(spCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(spCmd, "@TaskName", SqlDbType.NVarChar, 100, ParameterDirection.Input, taskname);
                SQLHelper.AddParamToSQLCmd(spCmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, desc);
                SQLHelper.AddParamToSQLCmd(spCmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, resp);
                // Start and end are sent as NVarChar(20), room for "MM/dd/yyyy hh:mm AM".
                SQLHelper.AddParamToSQLCmd(spCmd, "@StartDT", SqlDbType.NVarChar, 20, ParameterDirection.Input, startdatetime);
                // With no end date and time, @EndDT is left off the command entirely, so the
                // procedure gets no value for it from here.
                if(enddatetime.Length > 0)
                    SQLHelper.AddParamToSQLCmd(spCmd, "@EndDT", SqlDbType.NVarChar, 20, ParameterDirection.Input, enddatetime);
                SQLHelper.AddParamToSQLCmd(spCmd, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, laborcost);
                SQLHelper.AddParamToSQLCmd(spCmd, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, discountpercent);
                SQLHelper.AddParamToSQLCmd(spCmd, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, discountamount);
                SQLHelper.AddParamToSQLCmd(spCmd, "@TaskID", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, assignto);
                SQLHelper.AddParamToSQLCmd(spCmd, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, statusid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, Estimateid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsIdentity.RSCurrentUser);
                SQLHelper.SetCommandType(spCmd, CommandType.StoredProcedure, "rs_uspSaveEstimateTask");
                SQLHelper.ExecuteScalarCmd(spCmd);
                int uRows = Convert.ToInt32(spCmd.Parameters["@ReturnValue"].Value);

                string gotourl = string.Empty;
                // The return target is the session's PreviousURL when it is set, otherwise the
                // referrer; the modal is handed that URL together with true.
                if (Session["PreviousURL"] != null)
                    gotourl = Session["PreviousURL"].ToString();
                else
                    gotourl = Request.UrlReferrer.ToString();
                ucModalActionMessageControl.ShowModal("Task successfully saved!", gotourl, true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnDeleteTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            // Deleting needs both write and delete rights, while saving needs only write.
            if (rsIdentity.RSCanWrite && rsIdentity.RSCanDelete)
            {
                int companyid = rsIdentity.RSCompanyId;
                int taskid = txtTaskId.Text == "" ? 0 : Convert.ToInt32(txtTaskId.Text);
                int Estimateid = txtEstimateId.Text == "" ? 0 : Convert.ToInt32(txtEstimateId.Text);
                
                SqlCommand spCmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(spCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(spCmd, "@TaskId", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@EstimateId", SqlDbType.Int, 0, ParameterDirection.Input, Estimateid);
                SQLHelper.AddParamToSQLCmd(spCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);                
                // The delete is limited by estimate, task and company together, so a task id under
                // another estimate or company removes nothing.
                SQLHelper.SetCommandType(spCmd, CommandType.Text, "DELETE FROM rs_tblEstimateTask WHERE EstimateId=@EstimateId AND TaskId=@TaskId AND CompanyId=@CompanyId");
                SQLHelper.ExecuteScalarCmd(spCmd);
                int uRows = Convert.ToInt32(spCmd.Parameters["@ReturnValue"].Value);

                string gotourl = string.Empty;
                if (Session["PreviousURL"] != null)
                    gotourl = Session["PreviousURL"].ToString();
                else
                    gotourl = Request.UrlReferrer.ToString();
                ucModalActionMessageControl.ShowModal("Task successfully removed from Estimate!", gotourl, true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string gotourl = string.Empty;
            if (Session["PreviousURL"] != null)
                gotourl = Session["PreviousURL"].ToString();
            else
                gotourl = Request.UrlReferrer.ToString();
            // When the control sits on RSManageEstimateTask.aspx, Return goes to that estimate's
            // task list using the id in txtEstimateId. On any other page it goes to PreviousURL or
            // the referrer computed above.
            if (Request.Url.ToString().Contains("RSManageEstimateTask.aspx"))
                Response.Redirect("~/RS/SYBEVAN/RSEstimateTasks.aspx?Estimateid=" + txtEstimateId.Text);
            else
                Response.Redirect(gotourl);
            
        }
    }
}
