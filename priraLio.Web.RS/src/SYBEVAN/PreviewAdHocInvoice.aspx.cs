/*
 * Shows a printable preview of one ad hoc invoice and can email or print it. On the first request,
 * Page_Load reads invoiceid, and GetInvoiceDetailByID loads the invoice header and totals into
 * private fields and returns the work order id. LoadWorkOrderList then binds that work order's
 * line items to the repeater. The ItemDataBound handler copies the stored fields into the header
 * and footer templates, so the fields must be filled before the bind. Sending renders the repeater
 * to HTML and mails that markup. Printing hides the button and email areas and registers a script
 * that calls window.print.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class PreviewAdHocInvoice : System.Web.UI.Page
    {
        /// <summary>
        /// Invoice totals for the repeater footer, filled by GetInvoiceDetailByID. Being instance
        /// fields, they start at 0 again on every request.
        /// </summary>
        decimal _taxAmount=0;
        decimal _additionalFee = 0;
        decimal _subTotal = 0;
        decimal _additionalDiscount = 0;        
        decimal _balanceDue = 0;

        /// <summary>
        /// Header values for the repeater header template, filled on the same request as the bind.
        /// </summary>
        string _invoiceNum; string _PONum; string _email; string _dueDate; string _additionalInstruction; string _terms;
        int _locationid; int _billcontactid;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected void Page_Load(object sender, EventArgs e)
        {           
            if (!Page.IsPostBack)
            {
                int invoiceid = 0;
                // Convert.ToInt32 throws on a non-numeric invoiceid. A missing one leaves 0, and
                // nothing is loaded.
                if (Request.QueryString["invoiceid"] != null) invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());
                if (invoiceid > 0)
                {
                    RSUserIdentity userIdentity = new RSUserIdentity();
                    
                    // This call also puts the invoice's email into txtTo. When no invoice row is
                    // found it returns 0, so the list below queries work order 0.
                    int workorderid = GetInvoiceDetailByID(userIdentity.RSCompanyId, invoiceid);
                    LoadWorkOrderList(userIdentity.RSCompanyId, workorderid);
                    txtFrom.Text = userIdentity.RSCompanyEmail;
                    txtSubject.Text="Invoice";
                    
                }
            }
        }

        protected void btnEmail_Click(object sender, EventArgs e)
        {
            // Shows the email fields in place of the buttons; the actual send happens in
            // btnSend_Click.
            divEmailFields.Visible = true;
            divButtons.Visible = false;
        }
        protected void btnSend_Click(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = new RSUserIdentity();

            System.IO.StringWriter sw = new System.IO.StringWriter();
            System.Web.UI.HtmlTextWriter tw = new System.Web.UI.HtmlTextWriter(sw);          
            // The repeater is rendered to a string, and that HTML becomes the mail body.
            repeatInvoiceList.RenderControl(tw);
            string temp = sw.GetStringBuilder().ToString();

            string subject = txtSubject.Text;
            string mailto = txtTo.Text;
            string mailfrom = txtFrom.Text;
            string mailcc = txtCC.Text; 
                 
            // Mail is sent only when both the from and to fields are filled. Otherwise nothing
            // happens and no message is shown.
            if (mailfrom.Length > 0 && mailto.Length > 0)
            {
                priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.SendEmail(temp, subject, mailfrom, mailto, mailcc);
                lblMessage.Text = "Email Successfully Sent.";
                divButtons.Visible = false;
                divEmailFields.Visible = false;
            }
        }
        private void LoadWorkOrderList(int companyid, int workorderid)
        {
            // Reads the line items of one work order from the invoice item view, scoped to the
            // company.
            string SQL = "SELECT workorderid,companyid,quantity, workordername as description,rate,LaborCost FROM vw_WorkOrderInvoiceItem " +
                        "WHERE companyid=@companyid AND workorderid=@workorderid";

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(SQL, myConnection);

            SqlParameter myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@companyid";
            myParm.Value = companyid;
            myCommand.Parameters.Add(myParm);

            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@workorderid";
            myParm.Value = workorderid;
            myCommand.Parameters.Add(myParm);

            myConnection.Open();
            // With CloseConnection, closing the reader also closes the connection. The reader is
            // bound directly, so the connection stays open until DataBind has read it.
            SqlDataReader reader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            repeatInvoiceList.DataSource = reader;
            repeatInvoiceList.DataBind();
            myConnection.Close();
        }

        public int GetInvoiceDetailByID(int companyid, int invoiceid)
        {
            int workorderid = 0;
            // Reads the invoice row, and only the first matching row is used.
            string SQL = "select * from vw_workorderinvoice where companyid=@companyid and invoiceid=@invoiceid";
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(SQL, myConnection);

            SqlParameter myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@companyid";
            myParm.Value = companyid;
            myCommand.Parameters.Add(myParm);

            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@invoiceid";
            myParm.Value = invoiceid;
            myCommand.Parameters.Add(myParm);

            myConnection.Open();
            SqlDataReader reader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            // With no row, every field keeps its default and 0 is returned.
            if (reader.HasRows)
            {
                reader.Read();
                _invoiceNum = reader["InvoiceNo"].ToString();
                _PONum = reader["PONumber"].ToString();
                _email = reader["Email"].ToString();
                txtTo.Text = _email;
                // A null due date leaves _dueDate null, so the label shows nothing. Otherwise
                // ToShortDateString formats the date in the server's current culture.
                if (reader["DueDt"] != System.DBNull.Value)
                {
                    DateTime enteredDate = System.Convert.ToDateTime(reader["DueDt"].ToString());
                    _dueDate = enteredDate.ToShortDateString();
                }
                _additionalInstruction = reader["AdditionalInstructions"].ToString();
                _terms = reader["Terms"].ToString();
                // These ids are expected to be non-null. A database null converts to an empty
                // string, and Convert.ToInt32 throws on it.
                _locationid = Convert.ToInt32(reader["LocationId"].ToString());
                _billcontactid = Convert.ToInt32(reader["BillingContactId"].ToString());

                workorderid = Convert.ToInt32(reader["WorkOrderId"].ToString()); 
                // The totals round-trip through strings in the current culture, so a null column
                // throws here as well.
                _taxAmount = Convert.ToDecimal(reader["TaxAmount_CF"].ToString());
                _additionalFee = Convert.ToDecimal(reader["AdditionalFeeAmount"].ToString());
                _subTotal = Convert.ToDecimal(reader["SubTotal"].ToString());
                _additionalDiscount = Convert.ToDecimal(reader["AdditionalDiscountAmount"].ToString());
                _balanceDue = Convert.ToDecimal(reader["BalanceDue_CF"].ToString());


            }
            myConnection.Close();
            return workorderid;
        }
        protected void repeatInvoiceList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            RSUserIdentity userIdentity;
            // The header receives the invoice and party details. Each FindControl cast expects the
            // named control to exist in the header template.
            if (e.Item.ItemType == ListItemType.Header)
            {
                userIdentity = new RSUserIdentity();
                Label lblInvoiceNum = (Label)e.Item.FindControl("lblInvoiceNum");
                lblInvoiceNum.Text = _invoiceNum;

                Label lblPONum = (Label)e.Item.FindControl("lblPONum");
                lblPONum.Text = _PONum;

                Label lblDueDate = (Label)e.Item.FindControl("lblDueDate");
                lblDueDate.Text = _dueDate;

                Label lblAdditionalInstruction = (Label)e.Item.FindControl("lblAdditionalInstruction");
                lblAdditionalInstruction.Text = _additionalInstruction;

                Label lblTerms = (Label)e.Item.FindControl("lblTerms");
                lblTerms.Text = _terms;

                Label lblJobAddress = (Label)e.Item.FindControl("lblJobAddress");
                // The addresses and the contact name are looked up from the stored location and
                // billing contact ids.
                lblJobAddress.Text = priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSSBMCommonFunctions.GetLocationFullAddressByID(userIdentity.RSCompanyId, _locationid);

                Label lblBillingContact = (Label)e.Item.FindControl("lblBillingContact");
                lblBillingContact.Text = priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSSBMCommonFunctions.GetContactFullNameByID(userIdentity.RSCompanyId, _billcontactid);

                Label lblBillingAddress = (Label)e.Item.FindControl("lblBillingAddress");
                lblBillingAddress.Text = priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSSBMCommonFunctions.GetBillingLocationFullAddress(userIdentity.RSCompanyId, _billcontactid);
                               
                Label lblCompanyName = (Label)e.Item.FindControl("lblCompanyName");
                lblCompanyName.Text = userIdentity.RSCompanyName;

                Literal litCompanyFullAddress = (Literal)e.Item.FindControl("litCompanyFullAddress");
                // The company address is wrapped in bold tags on a Literal, so it renders as
                // markup.
                litCompanyFullAddress.Text = "<b>" + priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.GetCompanyFullAddress(userIdentity.RSCompanyId) + "</b>";

                // A balance of exactly 0 shows the paid image. Any other value, including a
                // negative one, leaves the image as the template sets it.
                if (_balanceDue == 0)
                {
                    Image imgPaid = (Image)e.Item.FindControl("imgPaid");
                    imgPaid.Visible = true;
                }
            }

            // The footer prints the totals with decimal.ToString, which keeps the stored scale, so
            // 1234.50 prints as 1234.50, with no rounding or currency sign.
            if (e.Item.ItemType == ListItemType.Footer)
            {
                userIdentity = new RSUserIdentity();
                Label lblTaxAmount = (Label)e.Item.FindControl("lblTaxAmount");
                lblTaxAmount.Text = _taxAmount.ToString();
                Label lblAdditionalFee = (Label)e.Item.FindControl("lblAdditionalFee");
                lblAdditionalFee.Text = _additionalFee.ToString();
                Label lblSubTotal = (Label)e.Item.FindControl("lblSubTotal");
                lblSubTotal.Text = _subTotal.ToString();
                Label lblAdditionalDiscount = (Label)e.Item.FindControl("lblAdditionalDiscount");
                lblAdditionalDiscount.Text = _additionalDiscount.ToString();
                Label lblBalanceDue = (Label)e.Item.FindControl("lblBalanceDue");
                lblBalanceDue.Text = _balanceDue.ToString();
                

            }
        }

        protected void btnPrint_Click(object sender, EventArgs e)
        {
            // Hiding the button and email areas before rendering keeps them off the printed page.
            divEmailFields.Visible = false;
            divButtons.Visible = false;
            //client side script to print
            String csname1 = "PrintPageScript";
            if (!ClientScript.IsClientScriptBlockRegistered(csname1))
            {
                // the actual script
                string ScriptBlock = "<script type=\"text/javascript\">window.print();</script>";
                // RegisterStartupScript places the script at the end of the form, so window.print
                // runs once the rendered page has loaded.
                ClientScript.RegisterStartupScript(this.GetType(), csname1, ScriptBlock);
            }
        }

    }
}
