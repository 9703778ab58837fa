/*
 * Drives a popup dialog for one invoice. ShowModal loads the invoice and opens the popup:
 * read-only with an Edit button when a record is found, or editable with only Save when none is
 * found. Edit unlocks the fields for users with write rights. Save passes the field values to the
 * rs_uspSaveInvoice stored procedure, and Remove deletes the invoice row for users who may also
 * delete. Both end with every action button hidden and the fields disabled; on success they store
 * the current raw URL in hfRedirectURL, which a refusal clears. Return closes the popup and
 * reloads the page on tab 5.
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
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using System.Drawing;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    /// <summary>
    /// Modal dialog for viewing, editing and removing an invoice.
    /// </summary>
    public partial class ModalManageInvoiceControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called with no argument, this disables every input in the update panel's content;
        /// passing true enables them all again.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.SetControlsEnabledState(UpdatePanelInvoice.ContentTemplateContainer, bstate);
        }

        /// <summary>
        /// Keeps the current query string and sets tabindex to 5; for example ?id=4&amp;tabindex=2
        /// becomes ?id=4&amp;tabindex=5 before the redirect.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            mpeModalInvoice.Hide();

            NameValueCollection queries = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queries.Set("tabindex", "5");
            string url = this.Request.Url.AbsolutePath;
            string new_querystring = "?" + queries.ToString();
            Response.Redirect(url + new_querystring);
        }

        /// <summary>
        /// Edit only switches modes: it shows Save and Remove and enables the fields without
        /// reloading any data. Without write rights every button is hidden and the fields stay
        /// locked.
        /// </summary>
        protected void btnEditInvoice_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            if (rsIdentity.RSCanWrite == true)
            {
                btnEditInvoice.Visible = false;
                btnSaveInvoice.Visible = true;
                btnRemoveInvoice.Visible = true;
                SetControlEnabledState(true);
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;

                btnEditInvoice.Visible = false;
                btnSaveInvoice.Visible = false;
                btnRemoveInvoice.Visible = false;
                SetControlEnabledState(false);
            }
        }

        protected void btnSaveInvoice_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            if (rsIdentity.RSCanWrite == true)
            {
                int userCompanyId = rsIdentity.RSCompanyId;

                // Blank fields fall back to 0, but non-numeric text makes Convert.ToInt32 throw;
                // this and the next conversions have the same rule.
                int locationID = (hfLocationId.Value == "") ? 0 : Convert.ToInt32(hfLocationId.Value);

                //get invoiceid
                int invoiceid = (txtInvoiceId.Text == "") ? 0 : Convert.ToInt32(txtInvoiceId.Text);

                //get workorderid
                int workorderid = (txtWorkOrderId.Text == "") ? 0 : Convert.ToInt32(txtWorkOrderId.Text);

                // The dates stay strings here, so that a blank one can be left off the command
                // below instead of being parsed.
                string CreateDt = txtCreateDate.Text.Trim();
                string DueDt = txtDueDate.Text.Trim();
                string SentDt = txtSentDate.Text.Trim();

                //get comment
                string comment = txtComment.Text.Trim();

                //get decimal addDiscAmt
                decimal addDiscAmt = (txtAdditionalDiscountAmount.Text == "") ? 0 : Convert.ToDecimal(txtAdditionalDiscountAmount.Text);

                //get decimal addfeeAmt
                decimal addfeeAmt = (txtAdditionalFeeAmount.Text == "") ? 0 : Convert.ToDecimal(txtAdditionalFeeAmount.Text);

                //get taxPercent
                int taxPercent = (txtTaxPercent.Text == "") ? 0 : Convert.ToInt32(txtTaxPercent.Text);

                //get status
                int status = Convert.ToInt32(this.ddlInvoiceStatus.SelectedValue);

                //using stored procedure to execute this insert
                SqlCommand cmdExecSP = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);

                // The stored procedure receives every value by parameter name, so the order of
                // these calls does not matter.
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@Comment", SqlDbType.NVarChar, -1, ParameterDirection.Input, comment);
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@AdditionalDiscountAmount", SqlDbType.Money, 0, ParameterDirection.Input, addDiscAmt);
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@AdditionalFeeAmount", SqlDbType.Money, 0, ParameterDirection.Input, addfeeAmt);
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@TaxPercent", SqlDbType.SmallInt, 0, ParameterDirection.Input, taxPercent);

                // Each date is added only when non-blank; it is parsed in the current culture, the
                // same one ToShortDateString used when the field was filled.
                if (CreateDt.Trim().Length > 0) SQLHelper.AddParamToSQLCmd(cmdExecSP, "@CreateDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(CreateDt));
                if (DueDt.Trim().Length > 0) SQLHelper.AddParamToSQLCmd(cmdExecSP, "@DueDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(DueDt));
                if (SentDt.Trim().Length > 0) SQLHelper.AddParamToSQLCmd(cmdExecSP, "@SentDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(SentDt));

                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@StatusId", SqlDbType.Int, 0, ParameterDirection.Input, status);
                // An invoice id of 0 comes from a blank field, which is the case when ShowModal
                // opened the dialog for an invoice it could not load.
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@InvoiceId", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@WorkOrderId", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationID);
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, userCompanyId);
                // The current user name is sent with a declared size of 25.
                SQLHelper.AddParamToSQLCmd(cmdExecSP, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsIdentity.RSCurrentUser);

                SQLHelper.SetCommandType(cmdExecSP, CommandType.StoredProcedure, "rs_uspSaveInvoice");
                SQLHelper.ExecuteScalarCmd(cmdExecSP);
                // The return value is read, but the success message below is set whatever it
                // holds.
                int sp_result = Convert.ToInt32(cmdExecSP.Parameters["@ReturnValue"].Value);

                lblMessage.Text = "Invoice Successfully Saved!";
                lblMessage.ForeColor = Color.DarkBlue;
                // On success the current raw URL is kept in hfRedirectURL; a refusal clears it.
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
                hfRedirectURL.Value = "";
            }

            //activate buttons
            btnEditInvoice.Visible = false;
            btnSaveInvoice.Visible = false;
            btnRemoveInvoice.Visible = false;
            // After a save or a refusal all three buttons are hidden and the fields locked, so the
            // dialog stays read-only until ShowModal runs again.
            SetControlEnabledState(false);
        }

        protected void btnRemoveInvoice_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            // Removing needs both the write right and the delete right.
            if (rsIdentity.RSCanWrite == true && rsIdentity.RSCanDelete == true)
            {
                int userCompanyId = rsIdentity.RSCompanyId;
                int locationID = (hfLocationId.Value == "") ? 0 : Convert.ToInt32(hfLocationId.Value);

                //get the item to delete
                int invoiceid = (txtInvoiceId.Text == "") ? 0 : Convert.ToInt32(txtInvoiceId.Text);
                int workorderid = (txtWorkOrderId.Text == "") ? 0 : Convert.ToInt32(txtWorkOrderId.Text);

                // The invoice, its work order and the company must all be positive. Otherwise
                // nothing is deleted and the message is not changed, but the buttons below are
                // still hidden.
                if (userCompanyId > 0 && invoiceid > 0 && workorderid > 0)
                {
                    SqlCommand cmdDelete = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmdDelete, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmdDelete, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, userCompanyId);
                    SQLHelper.AddParamToSQLCmd(cmdDelete, "@invoiceid", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
                    SQLHelper.AddParamToSQLCmd(cmdDelete, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, workorderid);
                    // The row must match the work order and company as well as the invoice id, so
                    // a mismatched pair deletes nothing.
                    SQLHelper.SetCommandType(cmdDelete, CommandType.Text,
                            "DELETE FROM rs_tblInvoice WHERE InvoiceId=@InvoiceId AND workorderid=@WorkOrderId AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmdDelete);
                    int sp_result = Convert.ToInt32(cmdDelete.Parameters["@ReturnValue"].Value);

                    lblMessage.Text = "Invoice Successfully Deleted!";
                    lblMessage.ForeColor = Color.DarkBlue;
                    hfRedirectURL.Value = Request.RawUrl;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
                hfRedirectURL.Value = "";
            }


            //activate buttons
            btnEditInvoice.Visible = false;
            btnSaveInvoice.Visible = false;
            btnRemoveInvoice.Visible = false;
            // As after a save, the dialog ends read-only with no action buttons.
            SetControlEnabledState(false);
        }

        /// <summary>
        /// Entry point for hosts: clears any redirect left from an earlier action, loads the
        /// invoice, then sets the mode from whether a record was found before showing the popup.
        /// </summary>
        public void ShowModal(int companyid, int invoiceid)
        {
            //reset redirecturl
            hfRedirectURL.Value = "";

            //display state
            lblMessage.Text = "Invoice";
            // Found means a row was read. A zero invoice id, an invoice with no location, or a
            // missing row all open the dialog editable, with Save as the only action.
            if (LoadInvoiceDataByID(companyid, invoiceid))
            {
                //activate buttons
                btnEditInvoice.Visible = true;
                btnSaveInvoice.Visible = false;
                btnRemoveInvoice.Visible = false;
                SetControlEnabledState(false);
               
            }
            else
            {
                //activate buttons
                btnEditInvoice.Visible = false;
                btnSaveInvoice.Visible = true;
                btnRemoveInvoice.Visible = false;
                SetControlEnabledState(true);
              
            }

            //show popup
            this.mpeModalInvoice.Show();
                
            
        }

        /// <summary>
        /// Returns true only when the company id and the location found for the invoice are
        /// positive, the invoice id is positive and the query returns a row. It fills the dialog's
        /// fields from that row.
        /// </summary>
        private bool LoadInvoiceDataByID(int companyid, int invoiceid)
        {
            bool bfound = false;

            // The location is looked up from the invoice first; when none is found, even the
            // status dropdown is not loaded.
            int locationid = RSSBMCommonFunctions.GetLocationIDByInvoiceID(companyid, invoiceid);

            if (companyid > 0 && locationid > 0)
            {
                //load the DDLs
                RSDataLookupLoader.LoadStatusDDL(companyid, "INVOICE_CAT", this.ddlInvoiceStatus, "< Please select >", "0");

                if (invoiceid > 0)
                {
                    // DepositAmount comes from the invoice's work order through a subselect. The
                    // _CF cost and balance columns are only shown and are never sent back on save.
                    string sql = "SELECT i.InvoiceId,i.WorkOrderTotalMaterialCost_CF,i.WorkOrderTotalLaborCost_CF,i.WorkOrderTotalCost_CF,"
                        + "i.AdditionalFeeAmount,i.AdditionalDiscountAmount,i.BalanceDue_CF,i.TaxPercent,i.StatusId,i.WorkOrderId,i.LocationId,"
                        + "i.BillingContactId,i.CompanyId,i.CreateDT,i.DueDT,i.SentDT,i.Comment, (select p.DepositAmount from rs_tblWorkOrder p where p.workorderid=i.WorkOrderId) AS DepositAmount "
                        + " FROM rs_tblInvoice i WHERE i.InvoiceId=@InvoiceId AND i.CompanyId=@CompanyId";

                    SqlCommand selectCommand = new SqlCommand(sql, new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
                    SqlParameter paran;
                    paran = new SqlParameter();
                    paran.SqlDbType = SqlDbType.Int;
                    paran.ParameterName = "@Invoiceid";
                    paran.Value = invoiceid;
                    selectCommand.Parameters.Add(paran);

                    paran = new SqlParameter();
                    paran.SqlDbType = SqlDbType.Int;
                    paran.ParameterName = "@Companyid";
                    paran.Value = companyid;
                    selectCommand.Parameters.Add(paran);

                    selectCommand.Connection.Open();
                    // CloseConnection ties the connection to the reader; the explicit Close after
                    // the block shuts it on both the found and empty paths.
                    SqlDataReader dr = selectCommand.ExecuteReader(CommandBehavior.CloseConnection);
                    if (dr.HasRows == true)
                    {
                        // The query filters on invoice id and company, so at most the first row is
                        // used.
                        dr.Read(); //read only the first row
                        this.txtInvoiceId.Text = dr["InvoiceId"].ToString();

                        //dates
                        if (dr["CreateDT"] != System.DBNull.Value)
                        {
                            // Each date is shown in short date form, which Save parses back with
                            // Convert.ToDateTime.
                            DateTime tempDate = Convert.ToDateTime(dr["CreateDT"].ToString());
                            this.txtCreateDate.Text = tempDate.ToShortDateString(); ;
                        }

                        if (dr["SentDT"] != System.DBNull.Value)
                        {
                            DateTime tempDate = Convert.ToDateTime(dr["SentDT"].ToString());
                            this.txtSentDate.Text = tempDate.ToShortDateString();
                        }

                        if (dr["DueDT"] != System.DBNull.Value)
                        {
                            DateTime tempDate = Convert.ToDateTime(dr["DueDT"].ToString());
                            this.txtDueDate.Text = tempDate.ToShortDateString();
                        }


                        this.txtComment.Text = dr["Comment"].ToString();

                        //status
                        if (dr["StatusId"] != System.DBNull.Value) this.ddlInvoiceStatus.SelectedValue = dr["StatusId"].ToString();

                        //procurement
                        this.txtTotalLaborCost.Text = dr["WorkOrderTotalLaborCost_CF"].ToString();
                        this.txtTotalMaterialCost.Text = dr["WorkOrderTotalMaterialCost_CF"].ToString();
                        this.txtTotalCost.Text = dr["WorkOrderTotalCost_CF"].ToString();

                        this.txtAdditionalDiscountAmount.Text = dr["AdditionalDiscountAmount"].ToString();
                        this.txtAdditionalFeeAmount.Text = dr["AdditionalFeeAmount"].ToString();
                        this.txtTaxPercent.Text = dr["TaxPercent"].ToString();
                        this.txtBalanceDue.Text = dr["BalanceDue_CF"].ToString();

                        // Null ids and deposit leave these text boxes as they were, not blanked.
                        if (dr["workorderid"] != System.DBNull.Value) this.txtWorkOrderId.Text = dr["workorderid"].ToString();
                        if (dr["BillingContactId"] != System.DBNull.Value) this.txtBillingContactId.Text = dr["BillingContactId"].ToString();
                        if (dr["DepositAmount"] != System.DBNull.Value) this.txtDepositAmount.Text = dr["DepositAmount"].ToString();

                        bfound = true;
                    }
                    selectCommand.Connection.Close();
                }
            }

            return bfound;
        }

    }
}
