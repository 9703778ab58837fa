/*
 * Static lookups that each read one value from the company database: an owner or tenant full name,
 * a lease status name, or a property's owner id. Every method builds a SqlConnection from the
 * connection-string name returned by RSCommonFunctions.GetRSCompanyConnectionString(). Each one
 * filters by the given company id as well as the record id through typed parameters, and reads at
 * most the first row. When no row matches, the string methods return string.Empty and the id
 * method returns 0.
 */
using System.Data;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Models.Core;
using System.Data.SqlClient;
using System.Configuration;

namespace priraLio.Web.RS.PRM.AppCode.Lib
{
	/// <summary>
	/// Summary description for RSPRMCommonFunctions.
	/// </summary>
	public class RSPRMCommonFunctions : RSCommonFunctions
	{
		public static string GetPropertyOwnerNameByID(int companyid, int ownerid)
		{
			string result = string.Empty;
			// In SQL Server with default settings, firstname + ' ' + lastname is NULL when either
			// part is NULL; DBNull.ToString() then gives an empty string, so a missing last name
			// yields "" rather than just the first name.
			string rProc = "select firstname + ' ' + lastname as ownername from rs_tblowner where ownerid=@ownerid and companyid=@companyid";
			SqlCommand cmdSelect = default(SqlCommand);
			SqlParameter param;
			// A new connection is created on each call, opened just before executing and closed
			// before returning.
			SqlConnection con = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
			cmdSelect = new SqlCommand(rProc, con);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@companyid";
			param.Value = companyid;
			cmdSelect.Parameters.Add(param);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@ownerid";
			param.Value = ownerid;
			cmdSelect.Parameters.Add(param);

			con.Open();
			SqlDataReader sqlDataReader = cmdSelect.ExecuteReader(CommandBehavior.CloseConnection);
			if (sqlDataReader.HasRows)
			{
				// Only the first row is read; if several rows match, the rest are ignored.
				sqlDataReader.Read();
				result = sqlDataReader["ownername"].ToString();
			}
			con.Close();
			return result;
		}

		/// <summary>
		/// Works like GetPropertyOwnerNameByID, but reads from rs_tblTenant and has the same
		/// NULL-name behaviour.
		/// </summary>
		public static string GetPropertyHeadTenantNameByID(int companyid, int tenantid)
		{
			string result = string.Empty;
			string rProc = "select firstname + ' ' + lastname as tenantname from rs_tblTenant where tenantid=@tenantid and companyid=@companyid";
			SqlCommand cmdSelect = default(SqlCommand);
			SqlParameter param;
			SqlConnection con = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
			cmdSelect = new SqlCommand(rProc, con);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@companyid";
			param.Value = companyid;
			cmdSelect.Parameters.Add(param);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@tenantid";
			param.Value = tenantid;
			cmdSelect.Parameters.Add(param);

			con.Open();
			SqlDataReader sqlDataReader = cmdSelect.ExecuteReader(CommandBehavior.CloseConnection);
			if (sqlDataReader.HasRows)
			{
				sqlDataReader.Read();
				result = sqlDataReader["tenantname"].ToString();
			}
			con.Close();
			return result;
		}

		/// <summary>
		/// The leaseid argument is matched against statusid, and only rows with category
		/// 'LEASE_CAT' count, so a status id from another category returns string.Empty.
		/// </summary>
		public static string GetLeaseStatusNameByID(int companyid, int leaseid)
		{
			string result = string.Empty;
			string rProc = "select statusname from rs_tblstatus where statusid=@leaseid and companyid=@companyid and category='LEASE_CAT'";
			SqlCommand cmdSelect = default(SqlCommand);
			SqlParameter param;
			SqlConnection con = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
			cmdSelect = new SqlCommand(rProc, con);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@companyid";
			param.Value = companyid;
			cmdSelect.Parameters.Add(param);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@leaseid";
			param.Value = leaseid;
			cmdSelect.Parameters.Add(param);

			con.Open();
			SqlDataReader sqlDataReader = cmdSelect.ExecuteReader(CommandBehavior.CloseConnection);
			if (sqlDataReader.HasRows)
			{
				sqlDataReader.Read();
				result = sqlDataReader["statusname"].ToString();
			}
			con.Close();
			return result;
		}

		/// <summary>
		/// Returns 0 both when no property matches and when its OwnerID column is NULL, so callers
		/// cannot tell these two cases apart.
		/// </summary>
		public static int GetOwnerIDByPropertyID(int companyid, int propertyid)
		{
			int result = 0;
			string rProc = "SELECT OwnerID FROM rs_tblProperty WHERE PropertyID=@propertyid AND CompanyID=@companyid";
			SqlCommand cmdSelect = default(SqlCommand);
			SqlParameter param;
			SqlConnection con = new System.Data.SqlClient.SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
			cmdSelect = new SqlCommand(rProc, con);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@companyid";
			param.Value = companyid;
			cmdSelect.Parameters.Add(param);

			param = new SqlParameter();
			param.SqlDbType = System.Data.SqlDbType.Int;
			param.ParameterName = "@propertyid";
			param.Value = propertyid;
			cmdSelect.Parameters.Add(param);

			con.Open();
			SqlDataReader sqlDataReader = cmdSelect.ExecuteReader(CommandBehavior.CloseConnection);
			if (sqlDataReader.HasRows)
			{
				sqlDataReader.Read();
				// The DBNull check is needed because DBNull.Value.ToString() is "", and
				// int.Parse("") would throw a FormatException.
				if (sqlDataReader["OwnerID"] != System.DBNull.Value) result = int.Parse(sqlDataReader["OwnerID"].ToString());
			}
			con.Close();
			return result;
		}
	}
}
