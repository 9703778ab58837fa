// Data objects of the estimate report (datasets vwEstimate, vwEstimateItem, tblCompany), read over the Connection the page sets.
using System.Data;
using System.Data.SqlClient;

namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    /// <summary>
    /// Fetches the estimate header; the caller must set Connection first, since Fill hands it
    /// straight to the SqlCommand.
    /// </summary>
    public class RSEstimateTableAdapter
    {
        public SqlConnection Connection { get; set; }

        public DataTable GetData(int Estimateid, int companyid)
        {
            // Both ids filter the view, so an estimate id that belongs to another company gives an
            // empty table rather than that estimate's rows.
            return RSCompanyTableAdapter.Fill(Connection, "vwEstimate", "SELECT * FROM vw_Estimate WHERE EstimateId=@Estimateid AND CompanyId=@companyid", Estimateid, companyid);
        }
    }

    public class RSEstimateItemTableAdapter
    {
        public SqlConnection Connection { get; set; }

        public DataTable GetData(int Estimateid, int companyid)
        {
            return RSCompanyTableAdapter.Fill(Connection, "vwEstimateItem", "SELECT * FROM vw_EstimateItem WHERE EstimateId=@Estimateid AND CompanyId=@companyid", Estimateid, companyid);
        }
    }

    public class RSCompanyTableAdapter
    {
        public SqlConnection Connection { get; set; }

        public DataTable GetData(int companyid)
        {
            // The 0 passed as the estimate id is never sent: this query has no @Estimateid, so
            // Fill binds only @companyid.
            return Fill(Connection, "tblCompany", "SELECT * FROM rs_tblCompany WHERE CompanyId=@companyid", 0, companyid);
        }

        internal static DataTable Fill(SqlConnection connection, string name, string sql, int estimateid, int companyid)
        {
            SqlCommand cmd = new SqlCommand(sql, connection);
            if (sql.Contains("@Estimateid")) cmd.Parameters.Add("@Estimateid", SqlDbType.Int).Value = estimateid;
            cmd.Parameters.Add("@companyid", SqlDbType.Int).Value = companyid;
            DataTable table = new DataTable(name);
            // SqlDataAdapter.Fill opens a closed connection for the call and closes it again
            // afterwards, so the caller need not open it.
            new SqlDataAdapter(cmd).Fill(table);
            return table;
        }
    }
}
