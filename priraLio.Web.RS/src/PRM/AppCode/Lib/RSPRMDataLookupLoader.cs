/*
 * Fills drop-down lists with the tenants or owners of one company, read from the company
 * connection string. Each loader runs a parameterized query, binds the open reader straight to the
 * list and then inserts a placeholder item at the top. The caller supplies the list, its
 * placeholder text and the placeholder value.
 */
namespace priraLio.Web.RS.PRM.AppCode.Lib {
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.UI.WebControls;
    using priraLio.Web.RS.AppCode.Lib;
    using System.Configuration;

    public class RSPRMDataLookupLoader : RSDataLookupLoader {

        /// <summary>
        /// Binds the tenants of one lease, identified by company, property and lease ids, into
        /// ddlTenantList. The items are sorted by first name and then last name, with TenantID as
        /// each value and "First Last" as each text.
        /// </summary>
        public static void LoadTenantDDL(int companyid, int propertyid, int leaseid, DropDownList ddlTenantList, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0") {
            SqlCommand cmd;
            SqlDataReader reader;
            string sSQL = "SELECT TenantID, FirstName + ' ' + LastName AS TenantName " +
            "FROM rs_tblTenant " +
            "WHERE CompanyID=@CompanyID AND PropertyID=@PropertyID AND LeaseID=@LeaseID" +
            " ORDER BY FirstName, LastName ASC";

            SqlParameter param;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sSQL, conn);
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@PropertyID";
            param.Value = propertyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@LeaseID";
            param.Value = leaseid;
            cmd.Parameters.Add(param);
            conn.Open();

            // CloseConnection ties the connection to the reader, so closing the reader also closes
            // the connection.
            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            
            // Clear and DataBind rebuild the list from scratch. The placeholder is inserted only
            // after DataBind because binding replaces the items. For example, tenants Ann Lee (7)
            // and Bo Kim (3) give "< Please select >"/0, Ann Lee/7, Bo Kim/3.
            ddlTenantList.Items.Clear();
            ddlTenantList.DataSource = reader;
            ddlTenantList.DataTextField = "TenantName";
            ddlTenantList.DataValueField = "TenantID";
            ddlTenantList.DataBind();
            ddlTenantList.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));
            // DataBind has already read the whole reader by this point, so closing the connection
            // leaves the bound items intact.
            conn.Close();
        }

        /// <summary>
        /// Uses the same steps as LoadTenantDDL for the owners of one company, with OwnerID as the
        /// value and OwnerName as the text. Callers can treat the placeholder value, "0" by
        /// default, as no selection.
        /// </summary>
        public static void LoadPropertyOwnerDDL(int companyid, DropDownList ddlPropertyOwnerList, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0") {
            SqlCommand cmd;
            SqlDataReader reader;
            string sSQL = "SELECT OwnerID, FirstName + ' ' + LastName AS OwnerName " +
            "FROM rs_tblOwner " +
            "WHERE CompanyID=@CompanyID" +
            " ORDER BY FirstName, LastName ASC";

            SqlParameter param;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(sSQL, conn);
            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);
            conn.Open();

            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

            ddlPropertyOwnerList.Items.Clear();
            ddlPropertyOwnerList.DataSource = reader;
            ddlPropertyOwnerList.DataTextField = "OwnerName";
            ddlPropertyOwnerList.DataValueField = "OwnerID";
            ddlPropertyOwnerList.DataBind();
            ddlPropertyOwnerList.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));
            conn.Close();
        }
    }
}
