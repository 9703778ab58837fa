// Data object of the CRM client report (dataset tblClient): the clients of one agent, read over the Connection the page sets.
using System.Data;
using System.Data.SqlClient;

namespace priraLio.Web.RS.CRM.AppCode.Lib
{
    public class RSCRMClientTableAdapter
    {
        public SqlConnection Connection { get; set; }

        public DataTable GetData(int companyid, int agentid)
        {
            SqlCommand cmd = new SqlCommand("SELECT * FROM rs_tblClient WHERE CompanyID=@companyid AND AgentID=@agentid ORDER BY LastName, FirstName", Connection);
            cmd.Parameters.Add("@companyid", SqlDbType.Int).Value = companyid;
            cmd.Parameters.Add("@agentid", SqlDbType.Int).Value = agentid;
            DataTable table = new DataTable("tblClient");
            new SqlDataAdapter(cmd).Fill(table);
            return table;
        }
    }
}
