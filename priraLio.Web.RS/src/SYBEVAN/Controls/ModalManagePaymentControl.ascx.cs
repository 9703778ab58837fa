/*
 * A modal pop-up for viewing, adding, editing and deleting one payment on an invoice. ShowModal is
 * the entry point: LoadPaymentData clears the form, refills the payment-type list and, when a
 * matching row exists, fills the fields from rs_tblPayment. A found payment opens read-only with
 * an Edit button, and anything else opens editable with only Save. Save sends the form to the
 * rs_uspSavePayment stored procedure, and Delete runs a DELETE command; both put the current URL
 * in hfRedirectURL so that Return reloads the page instead of just hiding the modal. Choosing a
 * payment type turns the card fields on or off.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalManagePaymentControl : RSBaseUserControl
    {
        /// <summary>
        /// Nothing is prepared on load; the form's state is set by ShowModal and the button
        /// handlers.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        //*******************************************************************
        //ddlPaymentType_OnSelectedIndexChanged
        protected void ddlPaymentType_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs again on every change of payment type, so the card fields follow the current
            // choice.
            CheckPaymentTypeSelected();
        }
        //*******************************************************************
        //CheckPaymentTypeSelected
        private void CheckPaymentTypeSelected()
        {
            // The match uses the item's display text, not its value, and string.Contains is
            // case-sensitive. Text containing "Check" or "Cash" disables the card fields. Every
            // other item, including the "< Please select >" placeholder, enables them.
            string sPaymentType = ddlPaymentType.SelectedItem.Text.Trim();

            if (sPaymentType.Contains("Check") || sPaymentType.Contains("Cash"))
            {
                SetCreditCardEnabledState(false);
                // The expiry validator is switched along with the fields, so a check or cash
                // payment can be saved without an expiry date.
                RequiredFieldValidator_txtCCExpireDT.Enabled = false;
            }
            else
            {
                SetCreditCardEnabledState(true);
                RequiredFieldValidator_txtCCExpireDT.Enabled = true;

            }
        }
        //*******************************************************************
        //ClearFields
        private void ClearFields()
        {
            // txtInvoiceId is not cleared here; LoadPaymentData sets it right after this call when
            // the invoice id is positive.
            txtPaymentAmount.Text = "";
            txtPaymentDT.Text = "";
            txtPaymentId.Text = "";
            txtPaymentNote.Text = "";
            txtCCExpireDT.Text = "";
            txtCCName.Text = "";
            txtCCNumber.Text = "";
            txtCVV.Text = "";
            ddlPaymentType.ClearSelection();
        }
        //*******************************************************************
        //SetCreditCardEnabledState
        private void SetCreditCardEnabledState(bool bstate)
        {
            // Disabled card inputs are grayed (Gainsboro) and enabled ones are white, so their
            // state is visible at a glance.
            txtCCExpireDT.Enabled = bstate;
            txtCCName.Enabled = bstate;
            txtCCNumber.Enabled = bstate;
            txtCVV.Enabled = bstate;


            if (!bstate)
            {
                txtCCExpireDT.BackColor = System.Drawing.Color.Gainsboro;
                txtCCName.BackColor = System.Drawing.Color.Gainsboro;
                txtCCNumber.BackColor = System.Drawing.Color.Gainsboro;
                txtCVV.BackColor = System.Drawing.Color.Gainsboro;
            }
            else
            {
                txtCCExpireDT.BackColor = System.Drawing.Color.White;
                txtCCName.BackColor = System.Drawing.Color.White;
                txtCCNumber.BackColor = System.Drawing.Color.White;
                txtCVV.BackColor = System.Drawing.Color.White;
            }
        }
        //*******************************************************************
        //SetControlEnabledState
        public void SetControlEnabledState(bool bstate = false)
        {
            // Switches every control inside the update panel's content template at once; with no
            // argument it makes the whole form read-only.
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelPayment.ContentTemplateContainer, bstate);
        }
        //*******************************************************************
        //btnReturn_Click
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            // A non-empty value means a save or delete has just stored the current URL, so
            // redirecting reloads the page with the change. An empty value just closes the modal.
            if (hfRedirectURL.Value.Length > 0)
                Response.Redirect(hfRedirectURL.Value);
            else
                mpeModalPayment.Hide();
        }
        //*******************************************************************
        //btnEditPayment_Click
        protected void btnEditPayment_Click(object sender, EventArgs e)
        {

            RSUserIdentity rsuser = GetRSUserIdentity();

            // Only users with write permission may switch to edit mode; the others get a message
            // and stay read-only.
            if (rsuser.RSCanWrite)
            {
                btnEditPayment.Visible = false;
                btnSavePayment.Visible = true;
                btnDeletePayment.Visible = true;
                SetControlEnabledState(true);
                // This must follow SetControlEnabledState(true), which enables every control
                // including the card fields; this call then disables those fields again for a
                // check or cash type.
                CheckPaymentTypeSelected();
            }
            else
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";

        }
        //*******************************************************************
        //btnSavePayment_Click
        protected void btnSavePayment_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            // Without write permission hfRedirectURL is cleared, so Return only hides the modal.
            if (!rsuser.RSCanWrite)
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                hfRedirectURL.Value = "";
                return;
            }
            int companyid = rsuser.RSCompanyId;
            // An empty box gives 0, while text that is not a number makes Convert.ToInt32 throw. A
            // payment that has not been saved yet has an empty id box, so 0 is sent as @PaymentId.
            int invoiceid = txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text);
            // The location comes from the invoice, not from the form; the save goes ahead only
            // when company, location and invoice are all positive.
            int locationid = RSSBMCommonFunctions.GetLocationIDByInvoiceID(companyid, invoiceid);
            int paymentid = txtPaymentId.Text == "" ? 0 : Convert.ToInt32(txtPaymentId.Text);

            if (companyid > 0 && locationid > 0 && invoiceid > 0)
            {
                string sPaymentDT = txtPaymentDT.Text.Trim();
                string sPaymentNote = txtPaymentNote.Text.Trim();
                // The placeholder item was loaded with value "0", so an unselected type converts
                // to 0 without error.
                int paymenttypeid = Convert.ToInt32(ddlPaymentType.SelectedValue);
                decimal fPaymentAmount = txtPaymentAmount.Text == "" ? 0.0m : Convert.ToDecimal(txtPaymentAmount.Text);
                string sCCName = txtCCName.Text.Trim();
                // For example, a 16-character number is stored as twelve '*' followed by its last
                // four characters; a number of four characters or fewer is stored as typed.
                string sCCNumber = txtCCNumber.Text.Trim();
                // Of the card number only the last four digits are kept; the security code is not stored.
                if (sCCNumber.Length > 4) sCCNumber = new string('*', sCCNumber.Length - 4) + sCCNumber.Substring(sCCNumber.Length - 4);
                // A blank expiry date is kept as an empty string, so the check below leaves
                // @CCExpireDT off the command.
                string sCCExpireDT = txtCCExpireDT.Text.Trim();

                SqlCommand cmd = new SqlCommand();
                //return value
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@PaymentId", SqlDbType.Int, 0, ParameterDirection.Input, paymentid);
                SQLHelper.AddParamToSQLCmd(cmd, "@InvoiceId", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
                SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);


                // The date parameters are added only when text is present; otherwise they are left
                // off the command entirely rather than sent as null. Text that cannot be parsed as
                // a date makes Convert.ToDateTime throw.
                if (sPaymentDT.Trim().Length > 0)
                    SQLHelper.AddParamToSQLCmd(cmd, "@PaymentDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(sPaymentDT));

                if (sCCExpireDT.Trim().Length > 0)
                    SQLHelper.AddParamToSQLCmd(cmd, "@CCExpireDT", SqlDbType.DateTime, 0, ParameterDirection.Input, Convert.ToDateTime(sCCExpireDT));

                SQLHelper.AddParamToSQLCmd(cmd, "@PaymentNote", SqlDbType.NVarChar, -1, ParameterDirection.Input, sPaymentNote);

                SQLHelper.AddParamToSQLCmd(cmd, "@PaymentAmount", SqlDbType.Money, 0, ParameterDirection.Input, fPaymentAmount);
                SQLHelper.AddParamToSQLCmd(cmd, "@PaymentTypeId", SqlDbType.Int, 0, ParameterDirection.Input, paymenttypeid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CCName", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCCName);
                SQLHelper.AddParamToSQLCmd(cmd, "@CCNumber", SqlDbType.NVarChar, 50, ParameterDirection.Input, sCCNumber);
                // The CVV is always sent as DBNull, whatever txtCVV holds.
                SQLHelper.AddParamToSQLCmd(cmd, "@CVV", SqlDbType.Int, 0, ParameterDirection.Input, DBNull.Value);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuser.RSCurrentUser);

                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSavePayment");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                lblMessage.Text = "Payment Successfully Saved.";
                lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                // After a successful save all three action buttons are hidden and the form is
                // locked, so the modal can only be closed.
                btnEditPayment.Visible = false;
                btnSavePayment.Visible = false;
                btnDeletePayment.Visible = false;
                SetControlEnabledState(false);
                // Storing the raw URL makes Return reload this same page.
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                // Any non-positive company, location or invoice id lands here, and the redirect is
                // cleared so Return only hides the modal.
                lblMessage.Text = "Invalid Parameter!";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                hfRedirectURL.Value = "";
            }

        }
        //*******************************************************************
        //btnDeletePayment_Click
        protected void btnDeletePayment_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            // Deleting needs both write and delete rights.
            if (rsuser.RSCanWrite && rsuser.RSCanDelete)
            {
                int companyid = rsuser.RSCompanyId;
                int paymentid = txtPaymentId.Text == "" ? 0 : Convert.ToInt32(txtPaymentId.Text);
                int invoiceid = txtInvoiceId.Text == "" ? 0 : Convert.ToInt32(txtInvoiceId.Text);

                // When any of the three ids is not positive, nothing is deleted and no message is
                // set.
                if (companyid > 0 && invoiceid > 0 && paymentid > 0)
                {
                    SqlCommand cmd = new SqlCommand();

                    //return value
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@paymentid", SqlDbType.Int, 0, ParameterDirection.Input, paymentid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@invoiceid", SqlDbType.Int, 0, ParameterDirection.Input, invoiceid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                    // The WHERE clause also filters on company id, so only a payment belonging to
                    // the user's company can match.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblPayment WHERE InvoiceId=@InvoiceId AND  PaymentId=@PaymentId AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    string sURLReferrer = string.Empty;

                    if (Session["PreviousURL"] != null)
                        sURLReferrer = Session["PreviousURL"].ToString();
                    else if (Request.UrlReferrer != null)
                        sURLReferrer = Request.UrlReferrer.ToString();

                    lblMessage.Text = "Payment deleted successfully.";

                    // As with Save, storing the current URL makes Return reload the page.
                    hfRedirectURL.Value = Request.RawUrl;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action.";
                hfRedirectURL.Value = "";
            }

            // The buttons are hidden on every path, including denied permission and invalid ids,
            // so after a delete attempt the modal can only be closed.
            btnEditPayment.Visible = false;
            btnSavePayment.Visible = false;
            btnDeletePayment.Visible = false;

        }
        //*******************************************************************
        //ShowModal
        public void ShowModal(int companyid, int invoiceid, int paymentid)
        {
            // The redirect is reset on each opening, so Return only hides the modal until a save
            // or delete sets it again.
            hfRedirectURL.Value = "";
            lblMessage.Text = "Payment";

            // True means a stored payment was found and is shown read-only with Edit. False
            // (payment id 0, or no matching row) opens an editable form with only Save, ready for
            // a new entry.
            if (LoadPaymentData(companyid, invoiceid, paymentid))
            {
                btnEditPayment.Visible = true;
                btnSavePayment.Visible = false;
                btnDeletePayment.Visible = false;
                SetControlEnabledState(false);
                CheckPaymentTypeSelected();
            }
            else
            {
                btnEditPayment.Visible = false;
                btnSavePayment.Visible = true;
                btnDeletePayment.Visible = false;
                // On the new-entry path CheckPaymentTypeSelected is not called, so the card fields
                // stay enabled while the list shows the placeholder.
                SetControlEnabledState(true);
            }

            mpeModalPayment.Show();
        }
        //*******************************************************************
        //LoadPaymentData
        private bool LoadPaymentData(int companyid, int invoiceid, int paymentid)
        {
            // Stays false unless a row is found and copied into the form.
            bool bresult = false;
            ClearFields();
            // The list is reloaded on every call, with placeholder value "0", before any stored
            // type is selected below.
            RSDataLookupLoader.LoadTypeDDL(companyid, "PAYMENT_CAT", ddlPaymentType, "< Please select >", "0");

            if (companyid > 0 && invoiceid > 0)
            {
                // The invoice id is kept in a text box so that Save and Delete can read it back on
                // a later postback.
                txtInvoiceId.Text = invoiceid.ToString();

                if (paymentid > 0)
                {
                    // The query filters on payment and company but not invoice; the invoice id is
                    // then taken from the row itself.
                    string sQuery = "SELECT * FROM [rs_tblPayment] WHERE paymentid=@paymentid AND companyid=@companyid";


                    SqlCommand cmd;
                    SqlParameter parm;
                    // The connection-string name comes from GetRSCompanyConnectionString and is
                    // looked up in the application's configuration.
                    SqlConnection DataConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                    cmd = new SqlCommand(sQuery, DataConnection);
                    parm = new SqlParameter();

                    parm.SqlDbType = System.Data.SqlDbType.Int;
                    parm.ParameterName = "@companyid";
                    parm.Value = companyid;
                    cmd.Parameters.Add(parm);

                    parm = new SqlParameter();

                    parm.SqlDbType = System.Data.SqlDbType.Int;
                    parm.ParameterName = "@paymentid";
                    parm.Value = paymentid;
                    cmd.Parameters.Add(parm);

                    DataConnection.Open();

                    // With CommandBehavior.CloseConnection, closing the reader also closes the
                    // connection.
                    SqlDataReader dbreader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                    if (dbreader.HasRows)
                    {
                        // Only the first row is read.
                        dbreader.Read();
                        txtInvoiceId.Text = dbreader["InvoiceId"].ToString();
                        txtPaymentId.Text = dbreader["PaymentId"].ToString();
                        txtPaymentAmount.Text = dbreader["PaymentAmount"].ToString();

                        if (dbreader["PaymentDT"] != DBNull.Value)
                        {
                            DateTime dtPaymentDT = Convert.ToDateTime(dbreader["PaymentDT"]);
                            // ToShortDateString uses the current culture, matching the
                            // Convert.ToDateTime parse done when saving.
                            txtPaymentDT.Text = dtPaymentDT.ToShortDateString();
                        }

                        if (dbreader["PaymentTypeId"] != DBNull.Value)
                            ddlPaymentType.SelectedValue = dbreader["PaymentTypeId"].ToString();

                        txtCCName.Text = dbreader["CCName"].ToString();
                        // The card number is shown as stored, which for numbers saved through this
                        // form is the masked form.
                        txtCCNumber.Text = dbreader["CCNumber"].ToString();

                        if (dbreader["CCExpireDT"] != DBNull.Value)
                        {
                            DateTime dtCCExpireDT = Convert.ToDateTime(dbreader["CCExpireDT"]);
                            txtCCExpireDT.Text = dtCCExpireDT.ToShortDateString();
                        }

                        txtCVV.Text = dbreader["CVV"].ToString();
                        txtPaymentNote.Text = dbreader["PaymentNote"].ToString();

                        bresult = true;
                    }

                    dbreader.Close();
                }
            }

            return bresult;
        }
    }
}
