/*
 * A user control that shows, adds, edits and deletes one payment row belonging to an invoice,
 * location and company. Page_Load picks read-only or editable mode from the "action" query value,
 * and the host calls LoadPaymentData to fill the payment-type list and the fields from
 * rs_tblPayment. The location hidden field and the invoice and payment id text boxes carry the
 * record keys across postbacks, and every button handler reads them back. Saving goes through a
 * stored procedure, deleting runs a direct DELETE, and the edit button only redirects to the same
 * page in edit mode.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Configuration;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class PaymentControl : RSBaseUserControl
    {

        //Page Load 
        protected void Page_Load(object sender, EventArgs e)
        {
            // Mode setup runs only on the first request, so postbacks from the buttons or the
            // dropdown do not reset visibility or re-read the query string.
            if (!Page.IsPostBack)
            {
                // Both "edit" and "add" make the form editable with a save button; any other
                // value, including no action at all, gives a read-only view with only the edit
                // button.
                if (Request.QueryString["action"] == "edit" || Request.QueryString["action"] == "add")
                {
                    btnSavePayment.Visible = true;
                }
                else
                {
                    btnEditPayment.Visible = true;
                    // Disables every control in the update panel, which is what makes the non-edit
                    // view read-only.
                    SetControlEnabledState(false);
                }

                // In add mode only the invoice and location come from the query string; the
                // payment id box stays empty, and the save handler turns that into 0.
                if (Request.QueryString["action"] == "add")
                {
                    txtInvoiceId.Text = Request.QueryString["invoiceid"];
                    hfLocationId.Value = Request.QueryString["locationid"];
                }
            }
        }

        protected void ddlPaymentType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // if check or cash is selected, disable all credit card columns
            string lPaymentType = ddlPaymentType.SelectedItem.Text.Trim();
            // The match is a substring test on the displayed text, so any type whose name contains
            // "Check" or "Cash" counts, and the "< Please select >" entry re-enables the card
            // fields.
            if (lPaymentType.Contains("Check") || lPaymentType.Contains("Cash"))
            {
                SetCreditCardEnabledState(false);
                // Turning the expiry validator off with the fields stops a check or cash payment
                // from failing validation on an empty, disabled expiry box.
                RequiredFieldValidator_txtCCExpireDT.Enabled = false;
            }
            else
            {
                SetCreditCardEnabledState(true);
                RequiredFieldValidator_txtCCExpireDT.Enabled = true;
            }
        }

        /// <summary>
        /// The grey or white background gives a visual cue that matches the enabled flag, so both
        /// are always set together.
        /// </summary>
        private void SetCreditCardEnabledState(bool bstate)
        {
            txtCCExpireDT.Enabled = bstate;
            txtCCName.Enabled = bstate;
            txtCCNumber.Enabled = bstate;
            txtCVV.Enabled = bstate;
            if (!bstate)
            {
                txtCCExpireDT.BackColor = Color.Gainsboro;
                txtCCName.BackColor = Color.Gainsboro;
                txtCCNumber.BackColor = Color.Gainsboro;
                txtCVV.BackColor = Color.Gainsboro;
            }
            else
            {
                txtCCExpireDT.BackColor = Color.White;
                txtCCName.BackColor = Color.White;
                txtCCNumber.BackColor = Color.White;
                txtCVV.BackColor = Color.White;
            }
        }

        public void SetControlEnabledState(bool bstate = false)
        {
            // Applies the flag to the whole content container of the payment update panel through
            // the shared helper, not just the card fields.
            RSCommonFunctions.SetControlsEnabledState(this.upnlPayment.ContentTemplateContainer, bstate);
        }


        protected void btnReturn_Click(object sender, EventArgs e)
        {
            string lURL = string.Empty;
            // A PreviousURL stored in session takes precedence over the browser's referrer when
            // choosing where to go back to.
            if (Session["PreviousURL"] != null)
                lURL = Session["PreviousURL"].ToString();
            else
                lURL = Request.UrlReferrer.ToString();
            Response.Redirect(lURL);
        }

        /// <summary>
        /// Lists only this company's types in the PAYMENT_CAT category, with the type name as text
        /// and the type id as value.
        /// </summary>
        private void LoadPaymentTypeDDL(int companyid)
        {
            //get data from database//
            string sql = "SELECT TypeID, TypeName FROM [rs_tblType] WHERE CompanyID=@companyid AND Category='PAYMENT_CAT'";
            SqlParameter param = new SqlParameter();

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            myCommand.Parameters.Add(param);

            myConnection.Open();

            // With CloseConnection, closing the reader would also close the connection; here the
            // connection is closed explicitly once binding has consumed the rows.
            SqlDataReader reader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            ddlPaymentType.Items.Clear();
            ddlPaymentType.DataSource = reader;
            ddlPaymentType.DataTextField = "TypeName";
            ddlPaymentType.DataValueField = "TypeID";
            ddlPaymentType.DataBind();
            // The placeholder is inserted after DataBind so it sits first in the bound list, and
            // its value "0" is what the save handler converts if no type is picked.
            ddlPaymentType.Items.Insert(0, new ListItem("< Please select >", "0"));
            
            // close database connection
            myConnection.Close();
        }

        protected void btnEditPayment_Click(object sender, EventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            if (lRSUserIdentity.RSCanWrite)
            {
                // Blank keys become 0, for example location 5, invoice 12 and an empty payment id
                // redirect with paymentid=0.
                int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
                int invoiceid = txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text);
                int paymentid = txtPaymentId.Text == "" ? 0 : Convert.ToInt32(txtPaymentId.Text);

                Response.Redirect("~/RS/SYBEVAN/RSManagePayment.aspx?action=edit&locationid=" + locationid + "&invoiceid=" + invoiceid + "&paymentid=" + paymentid);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void btnSavePayment_Click(object sender, EventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            // Writing requires only RSCanWrite; deleting below also needs RSCanDelete.
            if (!lRSUserIdentity.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            // The company always comes from the signed-in identity, never from the form or the
            // query string.
            int lcompanyid = lRSUserIdentity.RSCompanyId;

            int locationid = hfLocationId.Value == "" ? 0 : Convert.ToInt32(hfLocationId.Value);
            int invoiceid = txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text);
            int paymentid = txtPaymentId.Text == "" ? 0 : Convert.ToInt32(txtPaymentId.Text);

            string paymentdt = txtPaymentDT.Text.Trim();
            string paymentnote = txtPaymentNote.Text.Trim();
            int paymenttypeid = Convert.ToInt32(ddlPaymentType.SelectedValue);
            // A blank amount is saved as 0; text that is not a number makes the conversion throw
            // before anything reaches the database.
            decimal paymentamount = txtPaymentAmount.Text == "" ? 0 : Convert.ToDecimal(txtPaymentAmount.Text);
            string ccname = txtCCName.Text.Trim();
            string ccnumber = txtCCNumber.Text.Trim();
            // Of the card number only the last four digits are kept; the security code is not stored.
            if (ccnumber.Length > 4) ccnumber = new string('*', ccnumber.Length - 4) + ccnumber.Substring(ccnumber.Length - 4);
            string ccexpiredt = txtCCExpireDT.Text.Trim();

            // prepare stored procedure call
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@PaymentId", SqlDbType.Int, 0, ParameterDirection.Input, paymentid);
            SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceId", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
            SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, lcompanyid);
            // A blank date omits the parameter from the call entirely rather than sending a null,
            // and any non-blank text must parse as a date or Convert throws.
            if (paymentdt.Trim().Length > 0) SQLHelper.AddParamToSQLCmd(cmd, "@PaymentDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(paymentdt));
            if (ccexpiredt.Trim().Length > 0) SQLHelper.AddParamToSQLCmd(cmd, "@CCExpireDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(ccexpiredt));
            // Size -1 declares the note as NVARCHAR(MAX), so its length is not capped on the
            // client side.
            SQLHelper.AddParamToSQLCmd(cmd, "@PaymentNote", SqlDbType.NVarChar, -1, ParameterDirection.Input, paymentnote);
            SQLHelper.AddParamToSQLCmd(cmd, "@PaymentAmount", SqlDbType.Money, 0, ParameterDirection.Input, paymentamount);
            SQLHelper.AddParamToSQLCmd(cmd, "@PaymentTypeId", SqlDbType.Int, 0, ParameterDirection.Input, paymenttypeid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CCName", SqlDbType.NVarChar, 50, ParameterDirection.Input, ccname);
            SQLHelper.AddParamToSQLCmd(cmd, "@CCNumber", SqlDbType.NVarChar, 50, ParameterDirection.Input, ccnumber);
            // The CVV text box is never read here; the parameter is always sent as a database
            // null.
            SQLHelper.AddParamToSQLCmd(cmd, "@CVV", SqlDbType.Int, 0, ParameterDirection.Input, DBNull.Value);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, lRSUserIdentity.RSCurrentUser);

            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSavePayment");
            SQLHelper.ExecuteScalarCmd(cmd);
            int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

            // On success the modal leads back to the invoice detail page for the same location and
            // invoice.
            ucModalActionMessageControl.ShowModal("Payment Successfully Saved!", "RSInvoiceDetail.aspx?locationid=" + locationid + "&invoiceid=" + invoiceid, true);
        }

        protected void btnDeletePayment_Click(object sender, EventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            // Both write and delete rights are required; otherwise only the permission message is
            // shown.
            if (lRSUserIdentity.RSCanWrite && lRSUserIdentity.RSCanDelete)
            {
                int companyid = lRSUserIdentity.RSCompanyId;
                int paymentid = txtPaymentId.Text == "" ? 0 : Convert.ToInt32(txtPaymentId.Text);
                int invoiceid = txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text);
                // Nothing is deleted unless company, invoice and payment ids are all positive, so
                // a blank form silently does nothing.
                if (companyid > 0 && invoiceid > 0 && paymentid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@paymentid", SqlDbType.Int, 0, ParameterDirection.Input, paymentid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@invoiceid", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    // The company condition limits the delete to the signed-in user's company even
                    // if another company has matching invoice and payment ids.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblPayment WHERE InvoiceId=@InvoiceId AND  PaymentId=@PaymentId AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    // After deleting, the user goes back the same way btnReturn_Click does,
                    // preferring the session URL over the referrer.
                    string lURL = string.Empty;
                    if (Session["PreviousURL"] != null)
                        lURL = Session["PreviousURL"].ToString();
                    else
                        lURL = Request.UrlReferrer.ToString();
                    ucModalActionMessageControl.ShowModal("Payment deleted successfully!", lURL, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        /// <summary>
        /// Public entry point for the hosting page. The dropdown is loaded first so the stored
        /// PaymentTypeId can be selected among its items.
        /// </summary>
        public void LoadPaymentData(int companyid, int locationid, int invoiceid, int paymentid)
        {
            LoadPaymentTypeDDL(companyid);

            string sql = "SELECT * FROM [rs_tblPayment] WHERE paymentid=@paymentid AND invoiceid=@invoiceid AND companyid=@companyid";
            SqlParameter param;

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            myCommand.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@invoiceid";
            param.Value = invoiceid;
            myCommand.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@paymentid";
            param.Value = paymentid;
            myCommand.Parameters.Add(param);

            myConnection.Open();
            SqlDataReader reader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            // Only the first matching row is read; if none matches, the fields keep their current
            // values and the delete button stays hidden.
            if (reader.HasRows)
            {
                reader.Read();
                hfLocationId.Value = reader["LocationId"].ToString();
                txtInvoiceId.Text = reader["InvoiceId"].ToString();
                txtPaymentId.Text = reader["PaymentId"].ToString();
                txtPaymentAmount.Text = reader["PaymentAmount"].ToString();
                if (reader["PaymentDT"] != DBNull.Value)
                {
                    DateTime wdt = Convert.ToDateTime(reader["PaymentDT"]);
                    // Dates are shown in the current culture's short date format, which the save
                    // handler parses back with Convert.ToDateTime.
                    txtPaymentDT.Text = wdt.ToShortDateString();
                }
                if (reader["PaymentTypeId"] != DBNull.Value)
                    ddlPaymentType.SelectedValue = reader["PaymentTypeId"].ToString();
                txtCCName.Text = reader["CCName"].ToString();
                txtCCNumber.Text = reader["CCNumber"].ToString();
                if (reader["CCExpireDT"] != DBNull.Value)
                {
                    DateTime wdt = Convert.ToDateTime(reader["CCExpireDT"]);
                    txtCCExpireDT.Text = wdt.ToShortDateString();
                }
                txtCVV.Text = reader["CVV"].ToString();
                txtPaymentNote.Text = reader["PaymentNote"].ToString();
                // Delete is offered only in edit mode and only after a matching row was found.
                if (Request.QueryString["action"] == "edit")
                    btnDeletePayment.Visible = true;
            }
        }

    }
}
