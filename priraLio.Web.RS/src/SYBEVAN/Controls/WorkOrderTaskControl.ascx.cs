/*
 * Form for viewing, adding, editing and deleting a single work order task, with the "action"
 * query-string value choosing the mode. LoadWorkOrderTaskDataByID fills the assign-to checkbox
 * list and the status drop-down, reads the task row when both a work order id and a task id are
 * given, and shows the location header. Outside edit mode the filled form is disabled. The
 * txtTaskId and txtWorkOrderId boxes carry the ids from that load to the save and delete handlers.
 * Those handlers call rs_uspSaveWorkOrderTask or run a direct delete, then show a modal that is
 * given Session["PreviousURL"] or the referrer.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.Validation;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class WorkOrderTaskControl : RSBaseUserControl
    {
        protected LocationHeaderControl ucLocationHeaderControl;
        protected TextBox txtWorkOrderId;
        protected TextBox txtTaskId;
        protected DropDownList ddlTaskStatus;
        protected RequiredFieldValidator RequiredFieldValidator6;
        protected TextBox txtStartDate;
        protected TextBox txtStartTime;
        protected RequiredFieldValidator RequiredField_StartDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender_StartDate;
        protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_StartTime;
        protected AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_StartTime;
        protected TextBox txtEndDate;
        protected TextBox txtEndTime;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender_EndDate;
        protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_EndTime;
        protected AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_EndTime;
        protected TextBox txtLaborCost;
        protected TextBox txtDiscountPercent;
        protected TextBox txtDiscountAmount;
        protected TextBox txtAssignTo;
        protected CheckBoxList chkAssignTo;
        protected TextBox txtTaskName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtDescription;
        protected TextBox txtResponse;
        protected Button btnEditTask;
        protected Button btnSaveTask;
        protected Button btnDeleteTask;
        protected Button btnReturn;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender_txtStartDate;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender_txtEndDate;
        protected AjaxControlToolkit.ConfirmButtonExtender cbeSaveConfirm;
        protected AjaxControlToolkit.ConfirmButtonExtender cbeRemoveConfirm;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
               // Only on the first request in edit or add mode: the assign-to text box and the
               // edit button are hidden and the save button is shown. In any other mode their
               // markup settings stand.
               if (Request.QueryString["action"] == "edit" || Request.QueryString["action"] == "add")
               {
                   txtAssignTo.Visible = false;
                   btnEditTask.Visible = false;
                   btnSaveTask.Visible = true;
                  
               }
            }
        }
       
        /// <summary>
        /// With the default of false, calling this without an argument disables the controls inside
        /// this user control through the shared helper.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
             
        }
        /// <summary>
        /// Returns true only when a row matching company, work order and task was found and shown;
        /// with companyid 0 nothing is loaded and false is returned. The lookups are filled first,
        /// so the status selection and the assign-to checks set from the row have items to match.
        /// </summary>
        public bool LoadWorkOrderTaskDataByID(int companyid, int WorkOrderid,int taskid)
        {
            bool isResult = false;
            int locationid = 0;
            if (companyid > 0)
            { 
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                RSDataLookupLoader.LoadStatusDDL(companyid, "TASK_CAT", ddlTaskStatus, "< Please select >", "0");
                
                if (WorkOrderid > 0)
                {
                    // The work order id is shown even without a task id, so an add form keeps it
                    // for the save.
                    txtWorkOrderId.Text = WorkOrderid.ToString();
                     
                    if (taskid > 0)
                    {
                        if (Request.QueryString["action"] == "edit")
                            btnDeleteTask.Visible = true;
                     string sql = "SELECT t.TaskId, t.TaskName, t.Description, t.Response, t.StartDT, t.EndDT, t.LaborCost, t.DiscountPercent, t.DiscountAmount,";
                     sql+=" t.WorkOrderId, t.AssignTo, t.LocationId, t.StatusId, t.CompanyId";
                     sql+=" FROM rs_tblWorkOrderTask t WHERE t.workorderid=@WorkOrderId AND t.TaskId=@taskid";
                     sql+=" AND t.CompanyId=@CompanyId ORDER BY t.StartDT DESC";
                         SqlCommand sqlComm;
                    SqlParameter objParam;
                    SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                    sqlComm = new SqlCommand(sql, con);

                    objParam = new SqlParameter();
                    objParam.SqlDbType = SqlDbType.Int;
                    objParam.ParameterName = "@Companyid";
                    objParam.Value = companyid;
                    sqlComm.Parameters.Add(objParam);

                    objParam = new SqlParameter();
                    objParam.SqlDbType = SqlDbType.Int;
                    objParam.ParameterName = "@WorkOrderid";
                    objParam.Value = WorkOrderid;
                    sqlComm.Parameters.Add(objParam);


                    objParam = new SqlParameter();
                    objParam.SqlDbType = SqlDbType.Int;
                    objParam.ParameterName = "@Taskid";
                    objParam.Value = taskid;
                    sqlComm.Parameters.Add(objParam);

                    con.Open();
                    // CloseConnection closes the connection when the reader is closed.
                    SqlDataReader dr = sqlComm.ExecuteReader(CommandBehavior.CloseConnection);
                    // Only the first row is read, since the query is narrowed to a single task id.
                    if (dr.HasRows)
                    {
                        dr.Read();

                        // locationid stays 0 when the row has no LocationId.
                        if (dr["LocationId"] != DBNull.Value)
                            locationid = Int32.Parse(dr["LocationId"].ToString());

                        txtTaskId.Text = taskid.ToString();
                            
                        txtWorkOrderId.Text = dr["workorderid"].ToString();

                        txtTaskName.Text=dr["TaskName"].ToString();
                        
                          
                        if (dr["StartDT"] != DBNull.Value)
                        {
                            // Each stored date-time is split into a date box and a time box in the
                            // current culture's short formats, and the save handler joins them
                            // again.
                            DateTime startdate = Convert.ToDateTime(dr["StartDT"].ToString());
                             txtStartTime.Text = startdate.ToShortTimeString();
                            txtStartDate.Text = startdate.ToShortDateString();
                        }
                        if (dr["EndDT"] != DBNull.Value)
                        {
                            DateTime enddate = Convert.ToDateTime(dr["EndDT"].ToString());
                                 txtEndTime.Text = enddate.ToShortTimeString();
                                txtEndDate.Text= enddate.ToShortDateString();
                        }
                        txtDescription.Text=dr["Description"].ToString();
                        txtResponse.Text=dr["Response"].ToString();
                        // The row's StatusId must match an item loaded above, since setting
                        // SelectedValue to a value that is not in the list throws.
                        ddlTaskStatus.SelectedValue = dr["StatusId"].ToString();
                        txtLaborCost.Text=dr["LaborCost"].ToString();
                        txtDiscountPercent.Text=dr["DiscountPercent"].ToString();
                        txtDiscountAmount.Text=dr["DiscountAmount"].ToString();
                        txtAssignTo.Text=dr["AssignTo"].ToString();
                        // The single AssignTo string both fills the text box and checks the
                        // matching items in the checkbox list.
                        RSCommonFunctions.SetMultiSelectList(dr["AssignTo"].ToString(), chkAssignTo);
                        isResult = true;
                        // In every mode except edit, for example when viewing, the form is
                        // disabled once it has been filled.
                        if (Request.QueryString["action"] == "edit")
                        { btnDeleteTask.Visible = true; }
                        else
                        {SetControlEnabledState(false);
                        }
                    }//end if HasRows
                    con.Close();

                    }//end if taskid
                }//end if WorkOrderId
                // A workorderid in the query string replaces the location taken from the task row
                // with the location of that work order. A non-numeric value throws here.
                if (Request.QueryString["workorderid"] != null)
                {
                    WorkOrderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                    locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(companyid, WorkOrderid);
                }

                // The location header is loaded only when a location was found by one of the two
                // routes.
                if (companyid > 0 && locationid > 0)
                {
                    ucLocationHeaderControl.LoadLocationHeader(companyid, locationid, true, true);
                }
            }
            return isResult;
        }

        protected void btnEditTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rs_user = GetRSUserIdentity();
            //Check User Permissions
            if (rs_user.RSCanWrite)
            {
                // The query string is extended with "&action=edit", so the current URL must
                // already have one; for example, "...?workorderid=5&taskid=9" becomes
                // "...&taskid=9&action=edit".
                Response.Redirect(Request.Url.ToString() + "&action=edit");
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnSaveTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rs_user = GetRSUserIdentity();
            // Saving needs only write rights, not delete rights.
            if (!rs_user.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int companyid = rs_user.RSCompanyId;
            int locationid = ucLocationHeaderControl.LocationId;
            int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);
            // An empty task box sends task id 0 to the procedure.
            int taskid = txtTaskId.Text == "" ? 0 : Convert.ToInt32(txtTaskId.Text);
            string taskname = txtTaskName.Text.Trim();
            string startdate = txtStartDate.Text + " " + txtStartTime.Text.Trim();
            string enddate = txtEndDate.Text + " " + txtEndTime.Text.Trim();
            // Trimming after the join means an empty end date and an empty end time leave an empty
            // string, so @EndDT is not added below.
            startdate = startdate.Trim();
            enddate = enddate.Trim();    
            string description=txtDescription.Text.Trim();
            string response=txtResponse.Text.Trim();
            // Numeric text boxes must hold a number or be blank; otherwise nothing is saved and a
            // message is shown.
            decimal checkDecimal;
            int checkInt;
            // Discount percent must be a whole number: "12" passes, "12.5" is rejected, while
            // labor cost and discount amount accept decimals.
            if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out checkDecimal))
                || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out checkInt))
                || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out checkDecimal)))
            {
                ucModalActionMessageControl.ShowModal("Please Enter Valid Numbers For Labor Cost, Discount Percent And Discount Amount!", "", false);
                return;
            }
           // An empty box becomes 0.
           decimal laborcost=txtLaborCost.Text==""?0:Convert.ToDecimal(txtLaborCost.Text);
            int discountpercent=txtDiscountPercent.Text==""?0:Convert.ToInt32(txtDiscountPercent.Text);
            decimal discountamount = txtDiscountAmount.Text == "" ? 0 : Convert.ToDecimal(txtDiscountAmount.Text);
            // The checked assign-to items are combined by the helper into one string and sent in a
            // 100-character parameter.
            string assignto = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
            int StatusId = Convert.ToInt32(ddlTaskStatus.SelectedValue);
            
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@TaskName", SqlDbType.NVarChar, 100, ParameterDirection.Input, taskname);
            SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, description);
            SQLHelper.AddParamToSQLCmd(cmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, response);
            // The joined start date and time are parsed with the current culture; text that cannot
            // be parsed throws a FormatException.
            SQLHelper.AddParamToSQLCmd(cmd, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(startdate));
            // When no end date or time was entered, @EndDT is left out of the command entirely.
            if(enddate.Length>0)
                SQLHelper.AddParamToSQLCmd(cmd, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(enddate));
            SQLHelper.AddParamToSQLCmd(cmd, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, laborcost);
            SQLHelper.AddParamToSQLCmd(cmd, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, discountpercent);
            SQLHelper.AddParamToSQLCmd(cmd, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, discountamount);
            SQLHelper.AddParamToSQLCmd(cmd, "@TaskID", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
            SQLHelper.AddParamToSQLCmd(cmd, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, assignto);
            SQLHelper.AddParamToSQLCmd(cmd, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, StatusId);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rs_user.RSCurrentUser);
            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveWorkOrderTask");
            SQLHelper.ExecuteScalarCmd(cmd);
            Int32 iResult = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            string returnUrl=string.Empty;
            // Session["PreviousURL"] is used when set; otherwise the referrer is used, and that is
            // read without a null check.
            if (Session["PreviousURL"] != null) returnUrl = Session["PreviousURL"].ToString();
            else returnUrl = Request.UrlReferrer.ToString();
            ucModalActionMessageControl.ShowModal("Task successfully saved!", returnUrl, true);   
        }

        protected void btnDeleteTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rs_user = GetRSUserIdentity();
            // Deleting needs both write and delete rights. The delete must match work order, task
            // and company together.
            if (rs_user.RSCanWrite && rs_user.RSCanDelete)
            {
                //Get Post Back Form Values
                int companyid = rs_user.RSCompanyId;
                int taskid = txtTaskId.Text == "" ? 0 : Convert.ToInt32(txtTaskId.Text);
                int workorderid=txtWorkOrderId.Text==""?0:Convert.ToInt32(txtWorkOrderId.Text);
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@TaskId", SqlDbType.Int, 0, ParameterDirection.Input, taskid);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrderTask WHERE workorderid=@WorkOrderId AND TaskId=@TaskId AND CompanyId=@CompanyId");
                SQLHelper.ExecuteScalarCmd(cmd);
                Int32 iResult = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                string returnUrl = string.Empty;
                if (Session["PreviousURL"] != null) returnUrl = Session["PreviousURL"].ToString();
                else returnUrl = Request.UrlReferrer.ToString();
                ucModalActionMessageControl.ShowModal("Task successfully deleted from WorkOrder!", returnUrl, true);
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        /// <summary>
        /// On the manage-task page this goes to the detail page of the work order held in
        /// txtWorkOrderId; on any other page it goes to the previous URL or to the referrer.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string returnUrl = string.Empty;
            if (Session["PreviousURL"] != null) returnUrl = Session["PreviousURL"].ToString();
            else returnUrl = Request.UrlReferrer.ToString();
            if (Request.Url.ToString().Contains("RSManageWorkOrderTask.aspx"))
                Response.Redirect("~/RS/SYBEVAN/RSWorkOrderDetail.aspx?workorderid="+txtWorkOrderId.Text);
        
            else
            Response.Redirect(returnUrl);
        }
    }
}
