/*
 * Shows, edits, saves, deletes and invoices a single work order for the signed-in user's company,
 * and can roll one back into an estimate. A caller invokes LoadWorkOrderDataByID, which fills the
 * lookup lists, copies the database row into the form and locks the form unless the query string
 * says action=add. The work order id (txtWorkOrderId), location id (hfLocationId) and project id
 * (hfProjectId) are kept in controls so they survive postbacks, and every button handler reads
 * them back from there rather than from the query string. Each write action first checks the
 * RSUserIdentity permissions, then calls a stored procedure through SQLHelper, and finishes with a
 * modal message that carries a follow-up URL.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Business.WebHelpers;
using priraLio.Data;
using priraLio.Web;
using priraLio.Web.Components;
using priraLio.Web.Framework;
using priraLio.Business;


using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Utilities;
using priraLio.Web.RS.SYBEVAN.AppCode.Utilities;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderControl : RSBaseUserControl
    {
        /// <summary>
        /// Defaults are applied only on the first request; on a postback the controls already hold
        /// the user's values from view state, and resetting them here would overwrite those edits.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                SetDefaultState();
            }

        }
        /// <summary>
        /// In add mode, only Save is left visible among the edit, save, remove and rollback
        /// buttons, and the start fields are pre-filled. For any other action nothing is changed
        /// here, so the buttons keep the state set by the markup or by LoadWorkOrderDataByID.
        /// </summary>
        private void SetDefaultState()
        {
            if (Request.QueryString["action"] == "add")
            {
                btnEditWorkOrder.Visible = false;
                btnSaveWorkOrder.Visible = true;
                btnRemoveWorkOrder.Visible = false;

                // DateTime.Now is read once so that the date and time boxes describe the same
                // instant; two separate reads taken just before and after midnight could disagree
                // by a day. Both strings use the server's current culture, which is also the
                // culture the save handler uses to parse them.
                DateTime now = DateTime.Now;
                txtStartTime.Text = now.ToShortTimeString();
                txtStartDate.Text = now.ToShortDateString();
                btnRollbackWorkOrderIntoEstimate.Visible = false;

            }

        }
        /// <summary>
        /// Picks the page to go back to. A URL saved in Session["PreviousURL"] takes priority over
        /// the browser's referrer.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string return_url = string.Empty;
            // A blank hidden field becomes location 0, and that 0 is still placed in the redirect
            // URL.
            int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            if (Session["PreviousURL"] != null)
                return_url = Session["PreviousURL"].ToString();
            else
                return_url = Request.UrlReferrer.ToString();

            // Contains is case-sensitive. For example, a saved URL for RSWorkOrderDetail.aspx with
            // hfLocationId "12" sends the user to RSLocationHistoryWorkOrders.aspx?locationid=12
            // instead of back to a detail page. Any other URL is followed exactly as stored.
            if ((return_url.Contains("RSLocationHistory")) || (return_url.Contains("RSWorkOrderDetail")))
                Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryWorkOrders.aspx?locationid=" + locationid);
            else
                Response.Redirect(return_url);


        }
        /// <summary>
        /// Enables or disables the controls in the update panel's content template by passing its
        /// container to RSCommonFunctions. Calling it with no argument locks the form.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(this.upnlWorkOrderControl.ContentTemplateContainer, bstate);
        }
        /// <summary>
        /// With write permission, this unlocks the form and swaps the buttons so Save and Remove
        /// replace Edit. Without it, the form stays locked and only a message is shown.
        /// </summary>
        protected void btnEditWorkOrder_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            if (rsuser.RSCanWrite)
            {
                SetControlEnabledState(true);
                btnEditWorkOrder.Visible = false;
                btnSaveWorkOrder.Visible = true;
                btnRemoveWorkOrder.Visible = true;
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");

        }
        /// <summary>
        /// Asks rs_uspPushWorkOrderToScheduler to handle the given work order for the company. The
        /// save handler calls it with the id returned by the save procedure, not the id typed in
        /// the form.
        /// </summary>
        private void PushWorkOrderToScheduler(int companyid, int WorkOrderid)
        {
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspPushWorkOrderToScheduler");
            SQLHelper.ExecuteScalarCmd(cmd);
            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);


        }
        /// <summary>
        /// Reads every field from the form, checks the numbers, saves through rs_uspSaveWorkOrder,
        /// pushes the result to the scheduler and then shows a message linking to the saved order.
        /// A user without write permission gets a message and nothing is read or saved.
        /// </summary>
        protected void btnSaveWorkOrder_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            if (!rsuser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");
                return;
            }
            int companyid = rsuser.RSCompanyId;
            // A blank work order id becomes 0 and is sent as @WorkOrderId. That is the add-mode
            // case, because SetDefaultState leaves the box empty.
            int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);
            int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            int projectid = hfProjectId.Value == "" ? 0 : Convert.ToInt32(hfProjectId.Value);
            string invoiceno = txtInvoiceNo.Text;
            string ticketno = txtTicketNo.Text;
            // The billing contact list has a "0" placeholder at the top, so choosing "< Please
            // select >" sends 0, the same value as an empty selection.
            int billingcontactid = ddlBillingContactId.SelectedValue == "" ? 0 : Convert.ToInt32(ddlBillingContactId.SelectedValue);
            string terms = txtTerm.Text.Trim();
            string ponumber = txtPONumber.Text.Trim();
            string additionalinstructions = txtAdditionalInstruction.Text.Trim();

            string workordername = txtWorkOrderName.Text.Trim();
            // Date and time text are joined with a space. When both boxes are blank the result is
            // a single space, which trims to nothing, so the @StartDT or @EndDT parameter is left
            // off below.
            string starttime = txtStartDate.Text + " " + txtStartTime.Text.Trim();
            string endtime = txtEndDate.Text + " " + txtEndTime.Text.Trim();            
            string description = txtDescription.Text.Trim();
            string response = txtResponse.Text.Trim();
            // Numeric text boxes must hold a number or be blank; otherwise nothing is saved and a
            // message is shown.
            decimal checkDecimal;
            int checkInt;
            // Discount percent must be a whole number, while the three money fields accept
            // decimals. Both checks use the current culture, matching the Convert calls that
            // follow.
            if ((txtLaborCost.Text != "" && !decimal.TryParse(txtLaborCost.Text, out checkDecimal))
                || (txtDiscountPercent.Text != "" && !int.TryParse(txtDiscountPercent.Text, out checkInt))
                || (txtDiscountAmount.Text != "" && !decimal.TryParse(txtDiscountAmount.Text, out checkDecimal))
                || (txtDepositAmount.Text != "" && !decimal.TryParse(txtDepositAmount.Text, out checkDecimal)))
            {
                ucModalActionMessageControl.ShowModal("Please Enter Valid Numbers For Labor Cost, Discount Percent, Discount Amount And Deposit Amount!");
                return;
            }
            // Because the validation above has passed, these conversions parse the same text under
            // the same rules. Blank boxes become 0, so an order saved with an empty labor cost
            // stores 0.
            decimal laborcost = txtLaborCost.Text == "" ? 0 : Convert.ToDecimal(txtLaborCost.Text);
            int discountpercent = txtDiscountPercent.Text == "" ? 0 : Convert.ToInt32(txtDiscountPercent.Text);
            decimal discountamount = txtDiscountAmount.Text == "" ? 0 : Convert.ToDecimal(txtDiscountAmount.Text);
            decimal depositamount = txtDepositAmount.Text == "" ? 0 : Convert.ToDecimal(txtDepositAmount.Text);
            // The checked items of chkAssignTo are flattened into one string by RSCommonFunctions
            // and sent as an NVarChar(100).
            string assigneds = RSCommonFunctions.GetMultiSelectValue(chkAssignTo);
            // These dropdowns are loaded with a "0" placeholder, so an unchosen type, schedule or
            // status is sent as 0.
            int worktype = Convert.ToInt32(ddlWorkOrderType.SelectedValue);
            int schedtype = Convert.ToInt32(ddlScheduleType.SelectedValue);
            int statustype = Convert.ToInt32(ddlWorkOrderStatus.SelectedValue);

            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderName", SqlDbType.NVarChar, 150, ParameterDirection.Input, workordername);
            // A size of -1 is the SqlClient convention for an nvarchar(max) parameter, so
            // Description and Response have no length limit here.
            SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, description);
            SQLHelper.AddParamToSQLCmd(cmd, "@Response", SqlDbType.NVarChar, -1, ParameterDirection.Input, response);
            // A date with a blank time parses as midnight on that date, because the joined string
            // becomes "date " plus nothing. A time with a blank date parses against today's date.
            // Text that is not a date or time throws here, since it is not pre-checked like the
            // numbers.
            if (starttime.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(cmd, "@StartDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(starttime));
            if (endtime.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(cmd, "@EndDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(endtime));
            SQLHelper.AddParamToSQLCmd(cmd, "@LaborCost", SqlDbType.Money, 0, ParameterDirection.Input, laborcost);
            SQLHelper.AddParamToSQLCmd(cmd, "@DiscountPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, discountpercent);
            SQLHelper.AddParamToSQLCmd(cmd, "@DiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, discountamount);
            SQLHelper.AddParamToSQLCmd(cmd, "@DepositAmount", SqlDbType.Money, 0, ParameterDirection.Input, depositamount);
            SQLHelper.AddParamToSQLCmd(cmd, "@AssignTo", SqlDbType.NVarChar, 100, ParameterDirection.Input, assigneds);
            SQLHelper.AddParamToSQLCmd(cmd, "@AdditionalInstructions", SqlDbType.NVarChar, 250, ParameterDirection.Input, additionalinstructions);
            SQLHelper.AddParamToSQLCmd(cmd, "@Terms", SqlDbType.NVarChar, 250, ParameterDirection.Input, terms);
            SQLHelper.AddParamToSQLCmd(cmd, "@PONumber", SqlDbType.NVarChar, 50, ParameterDirection.Input, ponumber);
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingContactId", SqlDbType.Int, 0, ParameterDirection.Input, billingcontactid);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderTypeId", SqlDbType.Int, 0, ParameterDirection.Input, worktype);
            SQLHelper.AddParamToSQLCmd(cmd, "@AppointmentTypeId", SqlDbType.Int, 0, ParameterDirection.Input, schedtype);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderStatusId", SqlDbType.Int, 0, ParameterDirection.Input, statustype);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
            SQLHelper.AddParamToSQLCmd(cmd, "@ProjectId", SqlDbType.Int, 0, ParameterDirection.Input, projectid);
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceNo", SqlDbType.NVarChar, 10, ParameterDirection.Input, invoiceno);
            SQLHelper.AddParamToSQLCmd(cmd, "@TicketNo", SqlDbType.NVarChar, 10, ParameterDirection.Input, ticketno);
            // The current user name is passed so the procedure can record who made the save.
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuser.RSCurrentUser);
            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveWorkOrder");
            SQLHelper.ExecuteScalarCmd(cmd);
            // The procedure's RETURN value is read from the ReturnValue parameter, and everything
            // after this line treats it as the id of the saved work order.
            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

            // Using the returned id means a new order, which was sent with id 0, is pushed to the
            // scheduler under the id it was just given.
            PushWorkOrderToScheduler(companyid,  returnvalue);

            // The message links to the detail page for the saved order, built from the hidden
            // location id and the returned work order id.
            ucModalActionMessageControl.ShowModal("WorkOrder Successfully Saved!", "RSWorkOrderDetail.aspx?locationid=" + locationid + "&workorderid=" + returnvalue, true );

        }
        /// <summary>
        /// Deleting requires both write and delete permission. When permission is granted but the
        /// company, work order or location id is not positive, nothing is deleted and no message is
        /// shown.
        /// </summary>
        protected void btnRemoveWorkOrder_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            if (rsuser.RSCanWrite && rsuser.RSCanDelete) //can write
            {
                int companyid = rsuser.RSCompanyId;
                int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);
                int projectid = hfProjectId.Value == "" ? 0 : Convert.ToInt32(hfProjectId.Value);

                // For example, a blank hfLocationId gives location 0, so the click silently does
                // nothing even when a work order id is present.
                if (companyid > 0 && workorderid > 0 && locationid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);

                    SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "[rs_uspDeleteWorkOrder]");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    // After a delete the message leads back to the location's work order list,
                    // because the detail page for the removed order no longer applies.
                    ucModalActionMessageControl.ShowModal("WorkOrder and Associated Tasks Deleted Successfully!", "~/RS/SYBEVAN/RSLocationHistoryWorkOrders.aspx?locationid=" + locationid, true);


                }

            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");

        }
        /// <summary>
        /// Marks the work order as invoiced and then creates the invoice, in that order, each as
        /// its own database command. The ids are read before the permission check, but they are
        /// used only when write permission is present.
        /// </summary>
        protected void btnGenerateInvoice_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            int companyid = rsuser.RSCompanyId;
            int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);

            if (rsuser.RSCanWrite)
            {
                UpdateWorkOrderInvoiceStatus(companyid, locationid, workorderid);
                // The id returned by rs_uspSaveInvoice is taken into invoiceid.
                int invoiceid = CreateNewInvoice(companyid, locationid, workorderid, rsuser.RSCurrentUser);

                //to reload the page to disable the Generate invoice button after completing all the save transaction
                int returnlocationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int returnworkorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);
                // The reload passes tabindex=5 to the detail page along with the same location and
                // work order ids, so the page opens on that tab.
                ucModalActionMessageControl.ShowModal("Invoice Generated Successfully!", "RSWorkOrderDetail.aspx?tabindex=5&locationid=" + returnlocationid + "&workorderid=" + returnworkorderid, true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");

        }
        /// <summary>
        /// Sets IsInvoiced=1 on the row matching all three ids through a parameterized text
        /// command. If no row matches, nothing changes and no error is raised.
        /// </summary>
        private void UpdateWorkOrderInvoiceStatus(int CompanyId, int LocationId, int WorkOrderId)
        {
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, LocationId);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderId);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
            SQLHelper.SetCommandType(cmd, CommandType.Text, "UPDATE rs_tblWorkOrder SET IsInvoiced=1 WHERE workorderid=@WorkOrderid AND LocationId=@locationid AND CompanyId=@companyid");

            SQLHelper.ExecuteScalarCmd(cmd);
            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
        }
        /// <summary>
        /// Runs rs_uspSaveInvoice for the work order, passing the current user name, and returns
        /// the procedure's RETURN value to the caller.
        /// </summary>
        private int CreateNewInvoice(int CompanyId, int LocationId, int WorkOrderId, string CurrentUser)
        {
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderId);
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, LocationId);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, CompanyId);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, CurrentUser);

            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveInvoice");
            SQLHelper.ExecuteScalarCmd(cmd);
            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            return returnvalue;
        }
        /// <summary>
        /// Returns true only when a row with this work order id exists for this company. When
        /// companyid is not positive, nothing is loaded, the rollback button is hidden and the
        /// result is false. When WorkOrderid is not positive, only the location-based lists are
        /// filled and the result is also false.
        /// </summary>
        public bool LoadWorkOrderDataByID(int companyid, int WorkOrderid)
        {
            bool bloaded = false;
            // The rollback button is hidden at the start of every load, so it appears only when
            // the row below qualifies.
            btnRollbackWorkOrderIntoEstimate.Visible = false;
            if (companyid > 0)
            {

                // The lookup lists are filled before any row is read so that the SelectedValue
                // assignments further down have items to match.
                RSSBMDataLookupLoader.LoadAssignToCHK(companyid, chkAssignTo);
                RSDataLookupLoader.LoadTypeDDL(companyid, "WORKORDER_CAT", ddlWorkOrderType, "< Please select >", "0");
                RSDataLookupLoader.LoadTypeDDL(companyid, "SCHEDULE_CAT", ddlScheduleType, "< Please select >", "0");
                RSDataLookupLoader.LoadStatusDDL(companyid, "WORKORDER_CAT", ddlWorkOrderStatus, "< Please select >", "0");

                // The query-string location is stored first. It is overwritten if the work order
                // row has its own LocationId.
                if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                {
                    int locationid1 = 0;
                    locationid1 = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                    hfLocationId.Value = locationid1.ToString();
                }
                if (WorkOrderid > 0)
                {
                    // The left join keeps a work order that has no invoice, in which case
                    // InvoiceId is null. If several invoices point to the same work order, several
                    // rows come back and only the first one is read below.
                    string sqlstr = "SELECT p.WorkOrderId,i.invoiceid, p.WorkOrderName,p.Description,p.Response,p.Active,p.StartDT,p.EndDT,p.WorkOrderTypeId,p.AppointmentTypeId, p.InvoiceNo, p.TicketNo, p.AssignTo," +
                                    "p.LaborCost,p.DiscountPercent,p.DiscountAmount,p.DepositAmount,p.BillingContactId,p.WorkOrderStatusId, p.ProjectId,p.LocationId,p.CompanyId,p.IsInvoiced,p.AdditionalInstructions,p.PONumber,p.Terms, p.EstimateId" +
                                    " FROM dbo.rs_tblWorkOrder p left join rs_tblinvoice i on p.workorderid=i.WorkOrderid WHERE p.workorderid=@WorkOrderid AND p.CompanyId=@companyid";

                    SqlCommand cmd;
                    SqlParameter param;
                    // GetRSCompanyConnectionString returns the name of an entry in the
                    // connectionStrings configuration section, not the connection string itself.
                    SqlConnection mojoCn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                    cmd = new SqlCommand(sqlstr, mojoCn);
                    param = new SqlParameter();
                    param.SqlDbType = SqlDbType.Int;

                    param.ParameterName = "@WorkOrderid";
                    param.Value = WorkOrderid;
                    cmd.Parameters.Add(param);

                    param = new SqlParameter();
                    param.SqlDbType = SqlDbType.Int;

                    param.ParameterName = "@Companyid";
                    param.Value = companyid;
                    cmd.Parameters.Add(param);


                    mojoCn.Open();
                    // CommandBehavior.CloseConnection ties the connection to the reader, and the
                    // explicit Close after the row is read ends it.
                    SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    if (reader.HasRows)
                    {
                        reader.Read();
                        // Each dropdown is reset to its placeholder first, so a null type,
                        // schedule or status column leaves "< Please select >" selected instead of
                        // a value from an earlier load.
                        ddlWorkOrderType.SelectedIndex = 0;
                        ddlScheduleType.SelectedIndex = 0;
                        ddlWorkOrderStatus.SelectedIndex = 0;

                        // The project and billing contact lists are reloaded for the row's own
                        // location before ProjectId and BillingContactId are selected from them
                        // further down.
                        if (reader["LocationId"] != DBNull.Value)
                        {
                            int locationid = 0;
                            locationid = int.Parse(reader["LocationId"].ToString());
                            hfLocationId.Value = locationid.ToString();
                            LoadTicketDDL(companyid, locationid);
                            LoadBillingContactByLocationID(companyid, locationid);
                        }
                        txtInvoiceNo.Text = reader["InvoiceNo"].ToString();
                        txtTicketNo.Text = reader["TicketNo"].ToString();
                        txtWorkOrderId.Text = reader["workorderid"].ToString();
                        txtWorkOrderName.Text = reader["WorkOrderName"].ToString();
                        // The stored dates are split into separate date and time text using the
                        // server's culture. These are the same short formats that the save handler
                        // joins and parses again.
                        if (reader["StartDT"] != DBNull.Value)
                        {
                            DateTime starttime = Convert.ToDateTime(reader["StartDT"].ToString());
                            txtStartTime.Text = starttime.ToShortTimeString();
                            txtStartDate.Text = starttime.ToShortDateString();
                        }
                        if (reader["EndDT"] != DBNull.Value)
                        {
                            DateTime endtime = Convert.ToDateTime(reader["EndDT"].ToString());
                            txtEndTime.Text = endtime.ToShortTimeString();
                            txtEndDate.Text = endtime.ToShortDateString();
                        }
                        txtDescription.Text = reader["Description"].ToString();
                        txtResponse.Text = reader["Response"].ToString();

                        if (reader["WorkOrderTypeID"] != DBNull.Value)
                            ddlWorkOrderType.SelectedValue = reader["WorkOrderTypeID"].ToString();
                        if (reader["AppointmentTypeID"] != DBNull.Value)
                            ddlScheduleType.SelectedValue = reader["AppointmentTypeID"].ToString();
                        if (reader["WorkOrderStatusId"] != DBNull.Value)
                            ddlWorkOrderStatus.SelectedValue = reader["WorkOrderStatusId"].ToString();
                        // ProjectId is copied both to the dropdown and to hfProjectId, and the
                        // save and delete handlers read the hidden field, not the dropdown.
                        ddlProjectId.SelectedValue = reader["ProjectId"].ToString();
                        if (reader["BillingContactId"] != DBNull.Value)
                            ddlBillingContactId.SelectedValue = reader["BillingContactId"].ToString();
                        txtAdditionalInstruction.Text = reader["AdditionalInstructions"].ToString();
                        txtPONumber.Text = reader["PONumber"].ToString();
                        txtTerm.Text = reader["Terms"].ToString();
                        txtLaborCost.Text = reader["LaborCost"].ToString();
                        txtDiscountPercent.Text = reader["DiscountPercent"].ToString();
                        txtDiscountAmount.Text = reader["DiscountAmount"].ToString();
                        txtDepositAmount.Text = reader["DepositAmount"].ToString();
                        // The stored AssignTo string is spread back over the checkbox list, which
                        // is the reverse of the GetMultiSelectValue call made on save.
                        RSCommonFunctions.SetMultiSelectList(reader["AssignTo"].ToString(), chkAssignTo);
                        hfProjectId.Value = reader["ProjectId"].ToString();
                        bloaded = true;

                        // A null IsInvoiced column is treated as not invoiced.
                        bool IsInvoiced = false;
                        if (reader["IsInvoiced"] != DBNull.Value)
                        {
                            IsInvoiced = Convert.ToBoolean(reader["IsInvoiced"]);
                        }


                        // The status is matched by its display text, ignoring case. A completed,
                        // uninvoiced order enables Generate Invoice, while a completed, invoiced
                        // order keeps its invoice id in hfInvoiceId. A null status leaves the
                        // placeholder selected, so neither branch runs.
                        if (ddlWorkOrderStatus.SelectedItem.Text.ToLower() == "completed")
                        {
                            if (!IsInvoiced)
                                btnGenerateInvoice.Enabled = true;

                            if (IsInvoiced)
                            {
                                hfInvoiceId.Value = reader["InvoiceId"].ToString();
                            }
                        }
                        // The rollback button becomes visible only when the row's EstimateId is
                        // greater than 0. A null or 0 EstimateId leaves it hidden from the reset
                        // at the top of the method.
                        if (reader["EstimateId"] != DBNull.Value)
                        {
                            int estimateid = Convert.ToInt32(reader["EstimateId"].ToString());
                            if (estimateid > 0)
                                btnRollbackWorkOrderIntoEstimate.Visible = true;
                        }
                        // Being enabled is decided separately from being visible: an invoiced
                        // order can show the button, but this line does not enable it.
                        if (!IsInvoiced)
                        {
                            btnRollbackWorkOrderIntoEstimate.Enabled = true;
                        }
                        // In add mode the form stays editable. Every other load locks it until the
                        // user clicks Edit.
                        if (Request.QueryString["action"] == "add")
                        {
                        }
                        else
                        {
                            SetControlEnabledState(false);
                        }
                    }
                    mojoCn.Close();
                }
                else
                {
                    // Without a work order id, the location from the query string still fills the
                    // project and billing contact lists, so a new order can choose from them.
                    if (Request.QueryString["locationid"] != null)
                    {
                        //Retrieve data for the specified locationid
                        int locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                        int localchildlocationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                        LoadTicketDDL(companyid, locationid);
                        LoadBillingContactByLocationID(companyid, locationid);
                    }
                }
            }
            return bloaded;
        }
        /// <summary>
        /// Builds the text "Street, City, State Zip" from the location row, or returns an empty
        /// string when no row matches. A null column becomes an empty piece, so a missing city
        /// gives "Street, , State Zip".
        /// </summary>
        private string GetLocationFullAddress(int companyid, int locationid)
        {
            string fulladdress = string.Empty;
            string sqlstr = "select LocationId,LocationName,Street,City,County,State,Country,Zip,Active,Note,CompanyId from rs_tblLocation where locationid=@locationid and companyid=@companyid";

            SqlCommand cmd;
            SqlParameter param;
            SqlConnection mojoCn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sqlstr, mojoCn);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;

            param.ParameterName = "@locationid";
            param.Value = locationid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;

            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            mojoCn.Open();
            SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            if (reader.HasRows)
            {
                reader.Read();
                fulladdress = reader["Street"].ToString() + ", ";
                fulladdress += reader["City"].ToString() + ", ";
                fulladdress += reader["State"].ToString() + " " + reader["Zip"].ToString();

            }
            mojoCn.Close();
            return fulladdress;
        }

        /// <summary>
        /// Lists the contacts linked to the location through rs_tblContactLocation. Each item shows
        /// the contact id, a dash and the first and last name, and uses the contact id as its
        /// value.
        /// </summary>
        private void LoadBillingContactByLocationID(int companyid, int locationid)
        {
            SqlCommand cmd;
            SqlDataReader reader;
            string sqlstr = "select c.ContactId, cast(c.ContactId as varchar(5)) + ' - ' + c.FirstName + ' ' + c.lastname as ContactName, c.BillingLocationId from rs_tblContact c inner join rs_tblContactLocation cl " +
                            "on c.contactid=cl.contactid where cl.LocationId=@locationid and cl.CompanyId=@companyid";
            SqlParameter param;
            SqlConnection mojoCn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            cmd = new SqlCommand(sqlstr, mojoCn);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;

            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;

            param.ParameterName = "@locationid";
            param.Value = locationid;
            cmd.Parameters.Add(param);


            mojoCn.Open();
            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            // The list is cleared before binding so that reloading for another location does not
            // pile up old items.
            ddlBillingContactId.Items.Clear();
            ddlBillingContactId.DataSource = reader;
            ddlBillingContactId.DataTextField = "contactname";
            ddlBillingContactId.DataValueField = "contactid";
            ddlBillingContactId.DataBind();

            // The placeholder is inserted after DataBind so it stays at the top with value "0",
            // which the save handler treats the same as no contact.
            ddlBillingContactId.Items.Insert(0, new ListItem("< Please select >", "0"));
            mojoCn.Close();
        }
        /// <summary>
        /// Fills ddlProjectId with the project ids for the location, highest id first, and the id
        /// serves as both the text and the value.
        /// </summary>
        private void LoadTicketDDL(int companyid, int locationid)
        {
            SqlCommand cmd;
            SqlDataReader reader;
            string sqlstr = "SELECT ProjectId FROM rs_tblProject WHERE CompanyID=@companyid AND LocationID=@locationid ORDER BY ProjectId Desc";
            SqlParameter param;
            SqlConnection mojoCn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            cmd = new SqlCommand(sqlstr, mojoCn);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;

            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;

            param.ParameterName = "@locationid";
            param.Value = locationid;
            cmd.Parameters.Add(param);


            mojoCn.Open();
            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            ddlProjectId.Items.Clear();
            ddlProjectId.DataSource = reader;
            ddlProjectId.DataTextField = "ProjectId";
            ddlProjectId.DataValueField = "ProjectId";
            ddlProjectId.DataBind();

            // A blank-text item with value "0" is inserted at the top after binding, so an empty
            // choice is available.
            ddlProjectId.Items.Insert(0, new ListItem(" ", "0"));
            mojoCn.Close();
        }        
        /// <summary>
        /// Asks rs_uspRollbackWorkOrderToEstimate to turn the work order back into an estimate. It
        /// needs write permission and positive company, work order and location ids, and if any id
        /// is 0 nothing happens and no message is shown.
        /// </summary>
        protected void btnRollbackWorkOrderIntoEstimate_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            if (!rsuser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!");
                return;
            }
            int companyid = rsuser.RSCompanyId;
            int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            int workorderid = txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text);

            if (companyid > 0 && workorderid > 0 && locationid > 0)
            {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspRollbackWorkOrderToEstimate");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // Only a positive return value produces the success message and the link back to
                // the location's work order list. A return of 0 or less leaves the page as it is,
                // with no message.
                if (returnvalue > 0)
                    ucModalActionMessageControl.ShowModal("WorkOrder Successfully Rollback Into Estimate!", "RSLocationHistoryWorkOrders.aspx?locationid=" + locationid, true);

            }
        }

    }
}
