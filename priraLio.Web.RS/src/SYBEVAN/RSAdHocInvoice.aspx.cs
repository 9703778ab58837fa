/*
 * Builds an ad hoc invoice on an ASP.NET Web Forms page from a list of items kept in session, then
 * saves it as a work order with its tasks and parts and an invoice row. On first load it fills the
 * company header and the due date. It also fixes the job address from the "locationid" query
 * string or offers every company location in a dropdown. Items build up in
 * Session["INVOICE_ITEMLIST"]: Work order and Task entries come from the entry controls. Parts
 * come from Session["SHOPPING_PARTLIST"], which is merged on the next list update after the Part
 * option redirects to RSShoppingPart.aspx. Creating the invoice saves the first work order item
 * and then, under its returned id, every task and part followed by the invoice, before posting a
 * message through the post service.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLioRSLocation = priraLio.Web.RS.SYBEVAN.AppCode.Lib.LocationAddress;
using priraLio.Web.RS.AppCode.Emailer;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using geo = Artem.Google.UI;
using com.Bliss.ServiceFacade.User;
using com.Bliss.ServiceFacade.User.Request;
using com.Bliss.Services;
using com.Bliss;
using com.Bliss.Infrastructure;
using com.Bliss.ServiceFacade.Post.Request;



namespace priraLio.Web.RS.SYBEVAN
{
    /// <summary>
    /// Page class that relies on GetRSUserIdentity for the company id, the write permission and the
    /// current user name in every handler and save step.
    /// </summary>
    public class RSAdHocInvoice : RSBasePage
    {
        /// <summary>
        /// Controls for the company header, the item entry row (type, name, amount, add button) and
        /// the grid that shows the session item list.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label lblCompanyName;
        protected global::System.Web.UI.WebControls.Literal litCompanyFullAddress;
        protected global::System.Web.UI.WebControls.DropDownList ddlItemType;
        protected global::System.Web.UI.WebControls.TextBox txtItemName;
        protected global::System.Web.UI.WebControls.TextBox txtAmount;
        protected global::System.Web.UI.WebControls.Button btnAddInvoiceItem;
        protected global::System.Web.UI.WebControls.GridView gvInvoiceItems;

        /// <summary>
        /// Only one of the job address dropdown and the job address text box is visible at a time,
        /// chosen in Page_Load by the query string, while the billing contact dropdown fills the
        /// billing address box.
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlJobAddress;
        protected global::System.Web.UI.WebControls.TextBox txtJobAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_ddlJobAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_txtJobAddress;
        protected global::System.Web.UI.WebControls.DropDownList ddlBillingContact;
        protected global::System.Web.UI.WebControls.TextBox txtBillingAddress;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_txtBillingAddress;
        
        /// <summary>
        /// Invoice header inputs that are read only when saving, by SaveWorkOrder (instructions,
        /// terms, invoice and PO numbers) and CreateAdHocInvoice (due date, tax, invoice number).
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtAdditionalInstruction;
        protected global::System.Web.UI.WebControls.TextBox txtTerms;
        protected global::System.Web.UI.WebControls.TextBox txtDueDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_txtDueDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::System.Web.UI.WebControls.TextBox txtInvoiceNum;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_txtInvoiceNum;
        protected global::System.Web.UI.WebControls.TextBox txtPONum;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_txtPONum;
        protected global::System.Web.UI.WebControls.TextBox txtTax;
        protected global::System.Web.UI.WebControls.Button btnCreateInvoice;
        protected global::System.Web.UI.WebControls.Button btnResetInvoiceItem;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_DueDate;
        /// <summary>
        /// Modal used for permission refusals and for the success or failure message after creating
        /// the invoice.
        /// </summary>
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;




        /// <summary>
        /// Sets up the page on the first request only; on postbacks the controls keep their values
        /// through view state and the handlers do the work.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without this guard every postback would reset the due date, rebind the job address
            // dropdown and lose the user's selection.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Create Invoice");

                DateTime dt = DateTime.Now;

                // Short date text in the server culture, which CreateAdHocInvoice later turns back
                // into a DateTime with Convert.ToDateTime.
                txtDueDate.Text = dt.ToShortDateString();

                // Merges any parts waiting in SHOPPING_PARTLIST, runs the add-item step with
                // whatever the entry controls hold, and binds the grid, so a list built on earlier
                // requests reappears.
                UpdateInvoiceItemList();
                
                RSUserIdentity rsUserIdentity = GetRSUserIdentity();
                this.lblCompanyName.Text = rsUserIdentity.RSCompanyName;
                // The Literal writes its text unencoded, so the bold tags render as markup around
                // the company address.
                this.litCompanyFullAddress.Text = "<b>" + RSCommonFunctions.GetCompanyFullAddress(rsUserIdentity.RSCompanyId) + "</b>";


                //comes from location modal
                if (Request.QueryString["locationid"] != null)
                {
                    this.txtJobAddress.Visible = true;
                    // A non-numeric query string value makes Convert.ToInt32 throw a
                    // FormatException here.
                    int locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                    // With a fixed location there is no dropdown change to trigger loading, so the
                    // billing contacts for that location are loaded straight away.
                    LoadBillingContactDDL(rsUserIdentity.RSCompanyId,locationid);
                    this.txtJobAddress.Text = RSSBMCommonFunctions.GetLocationFullAddressByID(rsUserIdentity.RSCompanyId, locationid);
                    this.txtJobAddress.Visible = true;
                    this.ddlJobAddress.Visible = false;
                }
                else
                {
                    // Each location supplies its full address as the visible text and its id as
                    // the value.
                    List<LocationAddress> listLocationAddress=RSSBMCommonFunctions.GetLocationFullAddress(rsUserIdentity.RSCompanyId);
                    this.ddlJobAddress.Items.Clear();
                    this.ddlJobAddress.DataSource = listLocationAddress;
                    this.ddlJobAddress.DataTextField = "fulladdress";
                    this.ddlJobAddress.DataValueField = "locationid";
                    this.ddlJobAddress.DataBind();
                    // The placeholder is inserted after DataBind so it stays first; its value "0"
                    // means no location and fails the locationid > 0 checks in the add and create
                    // handlers.
                    this.ddlJobAddress.Items.Insert(0, new ListItem("< Please Select >", "0"));
                    this.ddlJobAddress.Visible = true;
                    this.txtJobAddress.Visible = false;
                }
            }
        }

        protected void LoadBillingContactDDL(int companyid, int locationid)
        {
            string sql = "select c.contactid, c.lastname + ', ' + c.firstName as name from rs_tblContact c where c.companyid=@companyid and c.contactid in(select cl.contactid from rs_tblcontactlocation cl where cl.locationid=@locationid and cl.companyid=@companyid)  order by LastName, firstname";

            SqlCommand cmd;
            SqlDataReader reader = null;


            // One variable is reused for both parameters, but each time it gets a new
            // SqlParameter, so @companyid and @locationid stay separate objects.
            SqlParameter prmStoreID;
            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sql, cn);

            prmStoreID = new SqlParameter();
            prmStoreID.SqlDbType = SqlDbType.Int;
            prmStoreID.ParameterName = "@companyid";
            prmStoreID.Value = companyid;
            cmd.Parameters.Add(prmStoreID);

            prmStoreID = new SqlParameter();
            prmStoreID.SqlDbType = SqlDbType.Int;
            prmStoreID.ParameterName = "@locationid";
            prmStoreID.Value = locationid;
            cmd.Parameters.Add(prmStoreID);

            cn.Open();
            // CloseConnection ties the connection to the reader, so the connection closes when the
            // reader does, in addition to the explicit Close below.
            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            this.ddlBillingContact.Items.Clear();
            this.ddlBillingContact.DataSource = reader;
            this.ddlBillingContact.DataTextField = "name";
            this.ddlBillingContact.DataValueField = "contactid";
            this.ddlBillingContact.DataBind();
            // The placeholder value "0" is what SaveWorkOrder converts to billing contact id 0
            // when the user picks no contact.
            this.ddlBillingContact.Items.Insert(0, new ListItem("< Please Select >", "0"));

            cn.Close();
        }

        /// <summary>
        /// Reloads the billing contacts whenever a job address is chosen; picking the placeholder
        /// passes location id 0 into the query.
        /// </summary>
        protected void ddlJobAddress_OnSelectedIndexChanged(Object sender, EventArgs e)
        {
            RSUserIdentity rsUserIdentity = GetRSUserIdentity();
            int locationid = Convert.ToInt32(this.ddlJobAddress.SelectedValue);

            LoadBillingContactDDL(rsUserIdentity.RSCompanyId,locationid);
            
        }

        /// <summary>
        /// Fills the billing address box from the chosen contact's billing location; the
        /// placeholder passes contact id 0.
        /// </summary>
        protected void ddlBillingContact_OnSelectedIndexChanged(Object sender, EventArgs e)
        {
            int contactid = Convert.ToInt32(this.ddlBillingContact.SelectedValue);
            RSUserIdentity rsUserIdentity = GetRSUserIdentity();
            this.txtBillingAddress.Text = RSSBMCommonFunctions.GetBillingLocationFullAddress(rsUserIdentity.RSCompanyId, contactid);
        }
       
        /// <summary>
        /// Order matters: pending shopping parts are appended first, then the typed Work order or
        /// Task entry, then the grid is rebound, so with two parts waiting and a Task typed the
        /// list grows by part, part, task.
        /// </summary>
        private void UpdateInvoiceItemList()
        {
            AddShoppingPartItemToList();
            AddNewInvoiceItemToList();
            DisplayInvoiceItem();
        }

        /// <summary>
        /// Binds the grid to the session list, or to an empty list when none exists, and turns the
        /// WorkOrder option on or off, so at most one work order can normally be added.
        /// </summary>
        private void DisplayInvoiceItem()
        {
            List<InvoiceItem> itemList = new List<InvoiceItem>();
            if (Session["INVOICE_ITEMLIST"] != null)
                itemList = (List<InvoiceItem>)Session["INVOICE_ITEMLIST"];
            
            this.gvInvoiceItems.DataSource = itemList;
            this.gvInvoiceItems.DataBind();

            //if work order is present then disable work order, service- cant create two services, with the ddl
            bool hasWorkOrder = false;
            // Stops at the first item whose ItemType is exactly "WorkOrder"; an empty list leaves
            // the flag false, which re-enables the option, for example after a reset.
            if (itemList.Count > 0)
            {
                for(int i=0;i<itemList.Count;i++)
                {
                    if (itemList[i].ItemType == "WorkOrder")
                    {
                        hasWorkOrder = true;
                        break;
                    }
                }
            }
            // The option is found by its display text "WorkOrder", not by its value; if no such
            // text exists the enabling step is skipped.
            ListItem workOrderItem = this.ddlItemType.Items.FindByText("WorkOrder");
            if (workOrderItem != null)
                workOrderItem.Enabled = !hasWorkOrder;
        }

        /// <summary>
        /// Adds an item for users with write permission, and refuses others with the modal.
        /// </summary>
        protected void btnAddInvoiceItem_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();
            if (rsUser.RSCanWrite)
            {
                // Parts are not typed in here; the user is sent to the shopping page for the
                // chosen location, and the picked parts return through SHOPPING_PARTLIST.
                if (this.ddlItemType.SelectedValue == "Part")
                {
                    int locationid = 0;
                    if (Request.QueryString["locationid"] != null)
                        locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                    else
                        locationid = Convert.ToInt32(ddlJobAddress.SelectedValue);
                
                    // With the placeholder location (0) nothing happens, and Response.Redirect
                    // ends the current response when it does run.
                    if(locationid>0)
                        Response.Redirect("~/RS/SYBEVAN/RSShoppingPart.aspx?locationid=" + locationid);
                    
                }
                else
                {
                    // Work order and Task entries are added from the entry controls, along with
                    // any parts still waiting in session.
                    UpdateInvoiceItemList();
                }
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Appends one Work order or Task item from the entry controls to the session list, then
        /// clears the entry controls in every case.
        /// </summary>
        private void AddNewInvoiceItemToList()
        {
            string itemType = this.ddlItemType.SelectedValue;
            string itemName = this.txtItemName.Text;
           
            // An empty amount becomes 0; other text is parsed by Convert.ToDecimal in the current
            // culture and throws on non-numeric input.
            decimal amount = this.txtAmount.Text == "" ? 0 : Convert.ToDecimal(this.txtAmount.Text);
            // Contains matches substrings, so any selected value that includes "WorkOrder" or
            // "Task" is accepted; the quantity, unit price and product id are all stored as 0 for
            // these items.
            if (itemType.Contains("WorkOrder") || itemType.Contains("Task"))
            {
                List<InvoiceItem> itemList = new List<InvoiceItem>();
                if (Session["INVOICE_ITEMLIST"] != null)
                    itemList = (List<InvoiceItem>)Session["INVOICE_ITEMLIST"];
                itemList.Add(new InvoiceItem(itemType, itemName, amount,0,0,0));
                Session["INVOICE_ITEMLIST"] = itemList;
            }

            // Assumes the type list has an item whose value is the empty string, which becomes the
            // selected entry after each add.
            this.ddlItemType.SelectedValue = "";
            this.txtItemName.Text = "";
            this.txtAmount.Text = "";
        }

        /// <summary>
        /// Turns each ShoppingPart waiting in session into a "Part" invoice item whose amount is
        /// quantity times unit price, for example 3 at 12.50 gives 37.50.
        /// </summary>
        private void AddShoppingPartItemToList()
        {
            List<ShoppingPart> shoppingpartlist = new List<ShoppingPart>();
            if (Session["SHOPPING_PARTLIST"] != null)
                shoppingpartlist = (List<ShoppingPart>)Session["SHOPPING_PARTLIST"];
            if (shoppingpartlist.Count > 0)
            {
                string productname;
                decimal unitprice;
                decimal totalamt;
                int productid = 0;
                int quantity = 0;

                List<InvoiceItem> itemList = new List<InvoiceItem>();
                if (Session["INVOICE_ITEMLIST"] != null)
                    itemList = (List<InvoiceItem>)Session["INVOICE_ITEMLIST"];
                for (int i = 0; i < shoppingpartlist.Count; i++)
                {
                    productname = shoppingpartlist[i].ProductName;
                    unitprice = shoppingpartlist[i].UnitPrice;
                    productid=Convert.ToInt32(shoppingpartlist[i].ProductId);
                    quantity = Convert.ToInt32(shoppingpartlist[i].Quantity);

                    totalamt = quantity * unitprice;

                    itemList.Add(new InvoiceItem("Part", productname, totalamt,quantity,unitprice,productid));
                }
                Session["INVOICE_ITEMLIST"] = itemList;
            }
            // The shopping list is cleared even when it was empty or missing, so the same parts
            // are never appended twice on later updates.
            Session["SHOPPING_PARTLIST"] = null;
        }

        /// <summary>
        /// Work order and Task need a name and amount, so those boxes turn white and editable; any
        /// other type greys them out, and only a Part value still enables the add button.
        /// </summary>
        protected void ddlItemType_OnSelectedIndexChanged(Object sender, EventArgs e)
        {
            string selecteditemtype = ddlItemType.SelectedValue;

            if (selecteditemtype.Contains("WorkOrder") || selecteditemtype.Contains("Task"))
            {
                txtItemName.Enabled = true;
                txtAmount.Enabled = true;
                txtItemName.BackColor = System.Drawing.Color.White;
                txtAmount.BackColor = System.Drawing.Color.White;
                btnAddInvoiceItem.Enabled = true;
            }
            else
            {
                txtItemName.Enabled = false;
                txtAmount.Enabled = false;
                txtItemName.BackColor = System.Drawing.Color.Gainsboro;
                txtAmount.BackColor = System.Drawing.Color.Gainsboro;

                if (selecteditemtype.Contains("Part"))
                    btnAddInvoiceItem.Enabled = true;
                else
                    btnAddInvoiceItem.Enabled = false;
            }

        }

        /// <summary>
        /// Empties the session item list; the redisplay then re-enables the WorkOrder option.
        /// </summary>
        protected void btnResetInvoiceItem_OnClick(Object sender, EventArgs e)
        {
            Session["INVOICE_ITEMLIST"] = null;
            DisplayInvoiceItem();
        }

        /// <summary>
        /// Uses the row's command argument as the item name to remove.
        /// </summary>
        protected void gvInvoiceItems_Remove(object sender, CommandEventArgs e)
        {
            string itemtoremove=e.CommandArgument.ToString();
            RemoveSelectedItemFromList(itemtoremove);
            DisplayInvoiceItem();
        }

        /// <summary>
        /// Removes only the first item whose ItemName equals the given text, so with two tasks both
        /// named "Labor" one click removes just the earlier one.
        /// </summary>
        private void RemoveSelectedItemFromList(string item)
        {
            List<InvoiceItem> itemList = new List<InvoiceItem>();
            if (Session["INVOICE_ITEMLIST"] != null)
                itemList = (List<InvoiceItem>)Session["INVOICE_ITEMLIST"];
            if (itemList.Count > 0)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].ItemName == item)
                    {
                        itemList.RemoveAt(i);
                        break;
                    }
                }
            }
            Session["INVOICE_ITEMLIST"] = itemList;
        }

        /// <summary>
        /// Saves the session items for users with write permission: first the work order, then its
        /// tasks and parts under the new id, then the invoice.
        /// </summary>
        protected void btnCreateInvoice_OnClick(Object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();
            if (!rsUser.RSCanWrite)
            {
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            List<InvoiceItem> itemList = new List<InvoiceItem>();
            if (Session["INVOICE_ITEMLIST"] != null)
                itemList = (List<InvoiceItem>)Session["INVOICE_ITEMLIST"];

            // An empty item list does nothing at all, not even the wall post below.
            if (itemList.Count > 0)
            {

                int locationid = 0;
                if (Request.QueryString["locationid"] != null)
                    locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                else
                    locationid = Convert.ToInt32(ddlJobAddress.SelectedValue);

                // With no location (placeholder 0) nothing is saved, but the wall post further
                // down still runs.
                if (locationid > 0)
                {
                    int workorderid = 0;
                    string workordername = string.Empty;
                    string taskname = string.Empty;

                    int quantity = 0;
                    int productid = 0;

                    decimal amt = 0;

                    for (int i = 0; i < itemList.Count; i++)
                    {
                        // Only the first "WorkOrder" item in the list is saved; the loop breaks
                        // after it, so any later work order entries are ignored.
                        // DisplayInvoiceItem disables the option in the type list once one
                        // exists, so normally there is just one.
                        if (itemList[i].ItemType == "WorkOrder")
                        {
                            workordername = itemList[i].ItemName;
                            amt = itemList[i].Amount;
                            workorderid = SaveWorkOrder(locationid, workordername, amt);
                            break;
                        }
                    }

                    // A positive return from SaveWorkOrder is taken as the new work order id;
                    // without a WorkOrder item, or with a zero return, no task, part or invoice is
                    // saved and no message is shown.
                    if (workorderid > 0)
                    {
                        // Second pass over the whole list in order, saving every Task as a task
                        // and every Part as a work order part under the same work order id.
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            if (itemList[i].ItemType == "Task")
                            {
                                taskname =itemList[i].ItemName;
                                amt=itemList[i].Amount;
                                SaveWorkOrderTask(locationid, workorderid, taskname, amt);
                            }

                            //part saved is accessory work order part
                            if (itemList[i].ItemType == "Part")
                            {
                                quantity = itemList[i].Quantity;
                                productid = itemList[i].ProductId;                                 
                                SaveWorkOrderPart(locationid,workorderid, quantity, productid);
                            }
                        }

                        //save the invoice
                        if (CreateAdHocInvoice(locationid, workorderid) > 0)
                        {
                            // The session list is cleared only on success, so after a failure the
                            // items stay in place for another attempt.
                            Session["INVOICE_ITEMLIST"] = null;
                            // The modal receives the location's invoice history page as its target
                            // URL, with true as its final argument.
                            this.ucModalActionMessageControl.ShowModal("Invoice Created Successfully!", "~/RS/SYBEVAN/RSLocationHistoryInvoices.aspx?locationid=" + locationid, true);
                        }
                        else
                            this.ucModalActionMessageControl.ShowModal("Invoice Could Not Be Created.  Please Check With System Administrator.", "", false);

                    }
                }

                //start- Sample Scrap
                int BotUserId = 0;
                // This block runs for any non-empty item list, whether or not the work order and
                // invoice were saved, and posts a fixed message from the company's bot user.
                RSUserIdentity rsUserIdentity = GetRSUserIdentity();          
                IUserService userService = new UserService();
                TypedResponse<IUser> request = userService.GetBotUser(new GetUsersRequest { CompanyId = rsUserIdentity.RSCompanyId });
                // Without a bot user for the company the method returns without posting.
                if (request.Data == null) return;
                BotUserId = request.Data.ID;
                string msg;
                msg = "Sample Scrap for new Invoice created To the selected Company's Wall";
                IPostService postService = new PostService();
                // ToPostID and GroupId are null, so the message is sent with no parent post and no
                // group.
                postService.Post(new PostRequest { FromUserID = BotUserId, ToPostID = null, Message = msg, GroupId = null });
                //end- Sample Scrap
            }
        }

        /// <summary>
        /// Inserts the work order through rs_uspSaveWorkOrder, passing the given name and labor
        /// cost together with the header fields and the chosen billing contact. Returns the
        /// procedure's RETURN value, which the caller treats as the new work order id when
        /// positive.
        /// </summary>
        private int SaveWorkOrder(int locationid, string workordername, decimal laborcost)
        {
            RSUserIdentity user = GetRSUserIdentity();
            string addinstruction = this.txtAdditionalInstruction.Text;
            string terms = this.txtTerms.Text;
            string invoiceno = this.txtInvoiceNum.Text;
            string ponumber = this.txtPONum.Text;
            // The placeholder contact gives 0 here, since its value is "0".
            int billingcontactid=Convert.ToInt32(this.ddlBillingContact.SelectedValue);

            string processname = "rs_uspSaveWorkOrder";
            SqlCommand cmd = new SqlCommand();

            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderName", System.Data.SqlDbType.NVarChar, 150,
                System.Data.ParameterDirection.Input, workordername);

            SQLHelper.AddParamToSQLCmd(cmd, "@LaborCost", System.Data.SqlDbType.Decimal, 0,
                System.Data.ParameterDirection.Input, laborcost);

            SQLHelper.AddParamToSQLCmd(cmd, "@AdditionalInstructions", System.Data.SqlDbType.NVarChar, 250,
                System.Data.ParameterDirection.Input, addinstruction);

            SQLHelper.AddParamToSQLCmd(cmd, "@Terms", System.Data.SqlDbType.NVarChar, 250,
                System.Data.ParameterDirection.Input, terms);

            // The invoice number is limited to NVarChar(10), the same size CreateAdHocInvoice uses
            // for the same text box.
            SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceNo", System.Data.SqlDbType.NVarChar, 10,
                System.Data.ParameterDirection.Input, invoiceno);

            SQLHelper.AddParamToSQLCmd(cmd, "@PONumber", System.Data.SqlDbType.NVarChar, 50,
                System.Data.ParameterDirection.Input, ponumber);
            
           
            SQLHelper.AddParamToSQLCmd(cmd, "@BillingContactId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, billingcontactid);

            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, locationid);

            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, user.RSCompanyId);

            // Both flags are sent as 1, marking the work order as ad hoc.
            SQLHelper.AddParamToSQLCmd(cmd, "@IsAdHoc", System.Data.SqlDbType.Bit, 0,
                System.Data.ParameterDirection.Input, 1);

            SQLHelper.AddParamToSQLCmd(cmd, "@IsInvoiced", System.Data.SqlDbType.Bit, 0,
                System.Data.ParameterDirection.Input, 1);
            //IsInvoiced=true avoids this workorder to be invoiced again with normal process

            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", System.Data.SqlDbType.NVarChar, 25,
                System.Data.ParameterDirection.Input, user.RSCurrentUser);

            SQLHelper.SetCommandType(cmd, System.Data.CommandType.StoredProcedure, processname);

            // Any scalar result is ignored; the id comes only from the return-value parameter,
            // which is read after execution.
            SQLHelper.ExecuteScalarCmd(cmd);

            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

            return returnvalue;
        }

        /// <summary>
        /// Adds one task with its labor cost to the given work order through
        /// rs_uspSaveWorkOrderTask, for the current company and user.
        /// </summary>
        private void SaveWorkOrderTask(int locationid, int workorderid,string taskname,decimal laborcost)
        {
            RSUserIdentity user = GetRSUserIdentity();

            string processname = "rs_uspSaveWorkOrderTask";
            SqlCommand cmd = new SqlCommand();

            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@TaskName", System.Data.SqlDbType.NVarChar, 100,
                System.Data.ParameterDirection.Input, taskname);

            SQLHelper.AddParamToSQLCmd(cmd, "@LaborCost", System.Data.SqlDbType.Decimal, 0,
                System.Data.ParameterDirection.Input, laborcost);

            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, workorderid);

            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, locationid);

            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, user.RSCompanyId);
            
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", System.Data.SqlDbType.NVarChar, 25,
                System.Data.ParameterDirection.Input, user.RSCurrentUser);

            SQLHelper.SetCommandType(cmd, System.Data.CommandType.StoredProcedure, processname);

            SQLHelper.ExecuteScalarCmd(cmd);

            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Inserts one part row for the work order through a plain SQL statement. The unit price is
        /// looked up in rs_tblInventory for the product and company rather than taken from the
        /// invoice item, so the saved price follows inventory and not the shopping-time price.
        /// </summary>
        private void SaveWorkOrderPart(int locationid, int workorderid,int quantity,int productid)
        {
            RSUserIdentity user = GetRSUserIdentity();

            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                 System.Data.ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@quantity", System.Data.SqlDbType.Int, 0,
               ParameterDirection.Input, quantity);

            SQLHelper.AddParamToSQLCmd(cmd, "@productid", System.Data.SqlDbType.Int, 0,
               ParameterDirection.Input, productid);

            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", System.Data.SqlDbType.Int, 0,
              ParameterDirection.Input, workorderid);

            SQLHelper.AddParamToSQLCmd(cmd, "@companyid", System.Data.SqlDbType.Int, 0,
              ParameterDirection.Input, user.RSCompanyId);

            // If no inventory row matches the product and company, the subquery yields NULL for
            // unitprice.
            SQLHelper.SetCommandType(cmd, System.Data.CommandType.Text, @"INSERT INTO rs_tblWorkOrderPart (WorkOrderid, productid, quantity, companyid, unitprice) VALUES(@WorkOrderid, @productid, @quantity, @companyid, (select i.unitprice from rs_tblInventory i where i.productid=@productid and i.companyid=@companyid))");

            SQLHelper.ExecuteScalarCmd(cmd);

            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

        }

        /// <summary>
        /// Creates the ad hoc invoice row for the work order through rs_uspSaveInvoice and returns
        /// the procedure's RETURN value, which the caller treats as success when greater than zero.
        /// </summary>
        private int CreateAdHocInvoice(int locationid, int workorderid)
        {
            RSUserIdentity user = GetRSUserIdentity();
            string invoiceno = this.txtInvoiceNum.Text;
            string duedate = this.txtDueDate.Text;
            // An empty tax box means 0 percent; the text must be a whole number, since int.Parse
            // throws a FormatException on values such as "7.5".
            int tax = this.txtTax.Text == "" ? 0 : int.Parse(this.txtTax.Text);

            string processname = "rs_uspSaveInvoice";
            SqlCommand cmd = new SqlCommand();

            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, workorderid);
           
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, locationid);

            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, user.RSCompanyId);

            SQLHelper.AddParamToSQLCmd(cmd, "@IsAdHoc", System.Data.SqlDbType.Bit, 0,
                System.Data.ParameterDirection.Input, 1);

            SQLHelper.AddParamToSQLCmd(cmd, "@TaxPercent", System.Data.SqlDbType.Int, 0,
                System.Data.ParameterDirection.Input, tax);

            // The due date text is parsed in the current culture, matching the short date string
            // Page_Load wrote, and throws a FormatException if the user typed an unparsable date.
            SQLHelper.AddParamToSQLCmd(cmd, "@DueDt", System.Data.SqlDbType.DateTime, 0,
                System.Data.ParameterDirection.Input, Convert.ToDateTime(duedate));

            SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceNo", System.Data.SqlDbType.NVarChar, 10,
                System.Data.ParameterDirection.Input, invoiceno);

            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", System.Data.SqlDbType.NVarChar, 25,
                System.Data.ParameterDirection.Input, user.RSCurrentUser);

            SQLHelper.SetCommandType(cmd, System.Data.CommandType.StoredProcedure, processname);

            SQLHelper.ExecuteScalarCmd(cmd);

            int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            return returnvalue;
        }

        
    }
}
