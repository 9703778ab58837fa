// Data objects of the invoice report (datasets vwWorkOrderInvoice, vwWorkOrderInvoiceItem; tblCompany comes from RSCompanyTableAdapter), read over the Connection the page sets.
using System.Data;
using System.Data.SqlClient;

namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    /// <summary>
    /// Fetches the invoice header over Connection; all three ids must match a row, so a work order
    /// paired with another work order's invoice id gives an empty table.
    /// </summary>
    public class RSWorkOrderInvoiceTableAdapter
    {
        public SqlConnection Connection { get; set; }

        public DataTable GetData(int workorderid, int invoiceid, int companyid)
        {
            SqlCommand cmd = new SqlCommand("SELECT * FROM vw_WorkOrderInvoice WHERE WorkOrderId=@workorderid AND InvoiceId=@invoiceid AND CompanyId=@companyid", Connection);
            cmd.Parameters.Add("@workorderid", SqlDbType.Int).Value = workorderid;
            cmd.Parameters.Add("@invoiceid", SqlDbType.Int).Value = invoiceid;
            cmd.Parameters.Add("@companyid", SqlDbType.Int).Value = companyid;
            DataTable table = new DataTable("vwWorkOrderInvoice");
            // SqlDataAdapter.Fill opens a closed Connection for this call and closes it again; a
            // connection that is already open is left open.
            new SqlDataAdapter(cmd).Fill(table);
            return table;
        }
    }

    public class RSWorkOrderInvoiceItemTableAdapter
    {
        public SqlConnection Connection { get; set; }

        /// <summary>
        /// Items are selected by work order and company only, not by invoice, so every item of the
        /// work order is returned, whichever invoice is being printed.
        /// </summary>
        public DataTable GetData(int workorderid, int companyid)
        {
            SqlCommand cmd = new SqlCommand("SELECT * FROM vw_WorkOrderInvoiceItem WHERE WorkOrderId=@workorderid AND CompanyId=@companyid", Connection);
            cmd.Parameters.Add("@workorderid", SqlDbType.Int).Value = workorderid;
            cmd.Parameters.Add("@companyid", SqlDbType.Int).Value = companyid;
            DataTable table = new DataTable("vwWorkOrderInvoiceItem");
            new SqlDataAdapter(cmd).Fill(table);
            return table;
        }
    }
}
