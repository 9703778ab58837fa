/*
 * Shows one invoice with its work order costs, balance and dates, starting read-only and switching
 * to an edit mode. LoadInvoiceDataByID fills the status list and reads the invoice row together
 * with the deposit of its work order. It marks the invoice paid when the balance is zero or below
 * and, unless the query string asks for editing, disables the inputs. The location id it keeps in
 * a hidden field is reused by Save, Remove and Return to build the link to the location's invoice
 * history. Save needs write permission and Remove needs write and delete permission before either
 * touches the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
  {
    public partial class InvoiceControl : RSBaseUserControl
      {

        #region Events
        protected void Page_Load(object sender, EventArgs e)
          {
          }
        #endregion

        #region Methods
        /// <summary>
        /// Acts only on the controls inside the update panel's content template rather than the
        /// whole user control; called without an argument it disables them.
        /// </summary>
        public void SetControlEnabledState(Boolean bstate = false)
        {
          RSCommonFunctions.SetControlsEnabledState(this.upnlInvoiceControl.ContentTemplateContainer, bstate);
        }

        #endregion

        #region Button Events
        protected void btnViewInvoiceReport_Click(object sender, EventArgs e)
          {

          RSUserIdentity sd = GetRSUserIdentity();
          // An empty invoice id text opens the report with invoiceid=0.
          int invoice = txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text);
          Response.Redirect("RSInvoiceReport.aspx?invoiceid="+invoice);
          }

          protected void btnReturn_Click(object sender, EventArgs e)
          {
            string returl = string.Empty;
            if (Session["PreviousURL"] != null)
              returl = Session["PreviousURL"].ToString();
            else
              returl = Request.UrlReferrer.ToString();

            // The location id comes from the hidden field that LoadInvoiceDataByID fills; an empty
            // value gives 0.
            int locid = (hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value));

            // On the invoice detail page Return always goes to that location's invoice history,
            // e.g. location 15 gives RSLocationHistoryInvoices.aspx?locationid=15; elsewhere it
            // goes back to the session URL or referrer worked out above.
            if(Request.Url.ToString().Contains("RSInvoiceDetail"))
              Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryInvoices.aspx?locationid="+locid);
            else
              Response.Redirect(returl);
          }

          protected void btnEditInvoice_Click(object sender, EventArgs e)
          {
            RSUserIdentity rs = GetRSUserIdentity();
            if (rs.RSCanWrite)
            {
              // Switches the buttons to edit mode and enables the panel's inputs; the save handler
              // switches them back.
              btnEditInvoice.Visible = false;
              btnSaveInvoice.Visible = true;
              btnRemoveInvoice.Visible = true;
              SetControlEnabledState(true);
            }
            else
              ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
      }

          protected void btnSaveInvoice_Click(object sender, EventArgs e)
          {
            RSUserIdentity rs = GetRSUserIdentity();
            if (rs.RSCanWrite)
            {

              int companyId = rs.RSCompanyId;
              // Each numeric box falls back to 0 only when exactly empty; other text that does not
              // parse, such as "7.5" in the integer tax percent box, throws a FormatException.
              int locationId = (hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value));
              int invoiceid = (txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text));
              int workorderid = (txtWorkOrderId.Text == "" ? 0 : Convert.ToInt32(txtWorkOrderId.Text));
              // Invoice and ticket numbers are sent untrimmed as NVarChar(10), while the other
              // text fields are trimmed.
              string invoiceno = txtInvoiceNo.Text;
              string ticketno = txtTicketNo.Text;

              string createdt = txtCreateDate.Text.Trim();
              string duedt = txtDueDate.Text.Trim();
              string sentdt = txtSentDate.Text.Trim();

              string comment = txtComment.Text.Trim();
              decimal discount = (txtAdditionalDiscountAmount.Text == "" ? 0 : Convert.ToDecimal(txtAdditionalDiscountAmount.Text));
              decimal additionalfee = (txtAdditionalFeeAmount.Text == "" ? 0 : Convert.ToDecimal(txtAdditionalFeeAmount.Text));
              int taxpercent = (txtTaxPercent.Text == "" ? 0 : Convert.ToInt32(txtTaxPercent.Text));
              // The status list's placeholder has value "0", so no selection sends 0.
              int statusid = Convert.ToInt32(ddlInvoiceStatus.SelectedValue);


              SqlCommand cmd = new SqlCommand();
              SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
              SQLHelper.AddParamToSQLCmd(cmd, "@Comment", SqlDbType.NVarChar, -1, ParameterDirection.Input, comment);
              SQLHelper.AddParamToSQLCmd(cmd, "@AdditionalDiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, discount);

              SQLHelper.AddParamToSQLCmd(cmd, "@AdditionalFeeAmount", SqlDbType.Money, 0, ParameterDirection.Input, additionalfee);
              // Tax is passed as a SmallInt whole percentage.
              SQLHelper.AddParamToSQLCmd(cmd, "@TaxPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, taxpercent);

              // Each date parameter is added only when its box has text, so a blank date leaves
              // that parameter out of the procedure call altogether; filled boxes are parsed with
              // Convert.ToDateTime in the server's culture.
              if (createdt.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(cmd, "@CreateDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(createdt));

              if (duedt.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(cmd, "@DueDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(duedt));

              if (sentdt.Trim().Length > 0)
                SQLHelper.AddParamToSQLCmd(cmd, "@SentDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(sentdt));

              SQLHelper.AddParamToSQLCmd(cmd, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, statusid);
              SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceId", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
              SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
              SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationId);
              SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyId);
              SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceNo", SqlDbType.NVarChar, 10, ParameterDirection.Input, invoiceno);
              SQLHelper.AddParamToSQLCmd(cmd, "@TicketNo", SqlDbType.NVarChar, 10, ParameterDirection.Input, ticketno);
              SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rs.RSCurrentUser);


              SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveInvoice");
              SQLHelper.ExecuteScalarCmd(cmd);
              int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

              ucModalActionMessageControl.ShowModal("Invoice Successfully Saved!", "", true);
            }
            else
              ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);


            // These resets sit after the permission check, so the form returns to read-only mode
            // whether the save ran or was refused.
            btnEditInvoice.Visible = true;
            btnSaveInvoice.Visible = false;
            btnRemoveInvoice.Visible = false;
            SetControlEnabledState();
          }

          protected void btnRemoveInvoice_Click(object sender, EventArgs e)
          {
            RSUserIdentity rs = GetRSUserIdentity();
            // Removing needs both write and delete rights; an empty or zero invoice id skips the
            // delete without any message.
            if (rs.RSCanWrite && rs.RSCanDelete)
            {
              int companyId = rs.RSCompanyId;
              int locationId = (hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value));
              int invoiceid = (txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text));

              if (companyId > 0 && invoiceid > 0)
              {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyId);
                SQLHelper.AddParamToSQLCmd(cmd, "@invoiceid", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);

                // Payments for the invoice are deleted before the invoice row, both scoped to the
                // company, in one text batch.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblPayment WHERE InvoiceId=@InvoiceId AND CompanyId=@companyid; DELETE FROM rs_tblInvoice WHERE InvoiceId=@InvoiceId AND CompanyId=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // The modal receives the location's invoice history page as its target, built from
                // the hidden location id.
                ucModalActionMessageControl.ShowModal("Invoice Successfully Deleted!", ("RSLocationHistoryInvoices.aspx?locationid="+locationId), true);
              }
            }
            else
              ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
          }
        #endregion

        #region Load Data
        /// <summary>
        /// Returns true only when an invoice row matches both ids; a company id of 0 or less skips
        /// everything, and an invoice id of 0 or less fills only the status list.
        /// </summary>
        public Boolean LoadInvoiceDataByID(int companyid, int invoiceid)
          {
          Boolean isvalidRow = false;
          if (companyid > 0)
          {
            // The status list is filled first so that the row's StatusId can be selected from it
            // further down.
            RSDataLookupLoader.LoadStatusDDL(companyid, "INVOICE_CAT", ddlInvoiceStatus, "< Please select >", "0");

            if (invoiceid > 0)
            {
              // DepositAmount is not an invoice column: a subquery takes it from the invoice's
              // work order, and it is null when there is no such order.
              string query = "SELECT i.InvoiceId,i.WorkOrderTotalMaterialCost_CF,i.WorkOrderTotalLaborCost_CF,i.WorkOrderTotalCost_CF,i.AdditionalFeeAmount,i.AdditionalDiscountAmount,i.BalanceDue_CF,i.TaxPercent,i.StatusId,i.WorkOrderId,i.LocationId,i.BillingContactId,i.CompanyId,i.CreateDT,i.DueDT,i.SentDT,i.Comment,i.invoiceno,i.ticketno, (select p.DepositAmount from rs_tblWorkOrder p where p.workorderid=i.WorkOrderId) AS DepositAmount  FROM rs_tblInvoice i WHERE i.InvoiceId=@InvoiceId AND i.CompanyId=@CompanyId";
              SqlCommand cmd = new SqlCommand(query, new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));

              SqlParameter param = new SqlParameter();
              param.SqlDbType = SqlDbType.Int;
              param.ParameterName = "@Invoiceid";
              param.Value = invoiceid;
              cmd.Parameters.Add(param);

              param = new SqlParameter();
              param.SqlDbType = SqlDbType.Int;
              param.ParameterName = "@Companyid";
              param.Value = companyid;
              cmd.Parameters.Add(param);

              cmd.Connection.Open();
              SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
              if (dr.HasRows)
              {
                dr.Read();
                txtInvoiceId.Text = dr["InvoiceId"].ToString();
                // Kept in the hidden field because the save, remove and return handlers need the
                // location after a postback.
                hfLocationId.Value = dr["LocationId"].ToString();
                txtInvoiceNo.Text = dr["InvoiceNo"].ToString();
                txtTicketNo.Text = dr["TicketNo"].ToString();

                // Each date is shown in short date format only when present; a null date leaves
                // its box as it was.
                if (dr["CreateDT"] != DBNull.Value)
                {
                  DateTime d = Convert.ToDateTime(dr["CreateDT"].ToString());
                  txtCreateDate.Text = d.ToShortDateString();
                }

                if (dr["SentDT"] != DBNull.Value)
                {
                  DateTime d = Convert.ToDateTime(dr["SentDT"].ToString());
                  txtSentDate.Text = d.ToShortDateString();
                }

                if (dr["DueDT"] != DBNull.Value)
                {
                  DateTime d = Convert.ToDateTime(dr["DueDT"].ToString());
                  txtDueDate.Text = d.ToShortDateString();
                }

                txtComment.Text = dr["Comment"].ToString();

                if (dr["StatusId"] != DBNull.Value)
                  ddlInvoiceStatus.SelectedValue = dr["StatusId"].ToString();

                // The cost and balance columns are copied as the database formats them; of the
                // amounts, this control sends only discount, fee and tax back on save.
                txtTotalLaborCost.Text = dr["WorkOrderTotalLaborCost_CF"].ToString();
                txtTotalMaterialCost.Text = dr["WorkOrderTotalMaterialCost_CF"].ToString();
                txtTotalCost.Text = dr["WorkOrderTotalCost_CF"].ToString();
                txtAdditionalDiscountAmount.Text = dr["AdditionalDiscountAmount"].ToString();
                txtAdditionalFeeAmount.Text = dr["AdditionalFeeAmount"].ToString();
                txtTaxPercent.Text = dr["TaxPercent"].ToString();
                txtBalanceDue.Text = dr["BalanceDue_CF"].ToString();

                if (txtBalanceDue.Text.Length > 0)
                {
                  double balance = Convert.ToDouble(txtBalanceDue.Text);
                  if (balance <= 0)
                    imgPaid.Visible = true;
                }

                if (dr["workorderid"] != DBNull.Value)
                  txtWorkOrderId.Text = dr["workorderid"].ToString();
                if (dr["BillingContactId"] != DBNull.Value)
                  txtBillingContactId.Text = dr["BillingContactId"].ToString();

                if (dr["DepositAmount"] != DBNull.Value)
                  txtDepositAmount.Text = dr["DepositAmount"].ToString();

                    btnEditInvoice.Visible = true;
                isvalidRow = true;


                // An action of "edit" or "action" in the query string keeps the inputs enabled;
                // any other value, or none, disables them.
                if (Request.QueryString["action"] == "edit" ||
                    Request.QueryString["action"] == "action"
                    )
                  {
                    }
                  else
                    {
                    SetControlEnabledState();
                    }
                }

              cmd.Connection.Close();
              }

            }

          return isvalidRow;
          }
        #endregion
      }
  }
