/*
 * Lists an invoice's payments in a grid and opens a payment modal for adding or editing one.
 * LoadInvoicePaymentList must be called first. It stores the invoice id in a hidden field, which
 * both handlers read back on postback together with the company from the user identity. The modal
 * receives payment id 0 for a new payment and the grid's selected value for an edit.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class PaymentListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnAddPayment_Click(object sender, EventArgs e)
        {
            // Adding needs write permission. Without it, a message modal is shown instead.
            RSUserIdentity userIdentity = GetRSUserIdentity();
            if (userIdentity.RSCanWrite)
            {
                // Convert.ToInt32 throws if the hidden field is still empty, so this depends on
                // LoadInvoicePaymentList having run.
                int invoiceid = Convert.ToInt32(hfInvoiceId.Value);
                ucModalManagePaymentControl.ShowModal(userIdentity.RSCompanyId,invoiceid,0);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void gvPayment_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity userIdentity = GetRSUserIdentity();            
            int companyid = userIdentity.RSCompanyId;            
            // SelectedValue comes from the selected grid row and is passed to the modal as the
            // payment id to edit.
            int paymentid = Convert.ToInt32(gvPayment.SelectedValue.ToString());
            int invoiceid = Convert.ToInt32(hfInvoiceId.Value);

            //edit
            ucModalManagePaymentControl.ShowModal(companyid, invoiceid, paymentid);          
          
        }

        public void LoadInvoicePaymentList(int companyid, int invoiceid)
        {
            hfInvoiceId.Value = invoiceid.ToString();
            // Payments are filtered by invoice and company and sorted newest first. The type name
            // comes from a subquery on the type table.
            string SQL = "SELECT PaymentId,InvoiceId,CompanyId,LocationId,PaymentAmount,PaymentDT, " +
                        "(select t.typename from rs_tblType t where t.typeid=PaymentTypeId) as PaymentType " +
                        "FROM rs_tblPayment WHERE InvoiceId=@InvoiceId AND CompanyId=@CompanyId " +
                        "ORDER BY PaymentDT DESC";
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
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

            System.Data.SqlClient.SqlDataAdapter adp = new SqlDataAdapter(myCommand);
            myConnection.Open();
            DataSet ds = new DataSet();
            // Fill runs the query and loads the rows into the data set's first table, which the
            // grid then binds to.
            adp.Fill(ds);
            gvPayment.DataSource = ds;
            gvPayment.DataBind();
            myConnection.Close();
        }
    }
}
