/*
 * Fills list controls with rows that belong to one company. Each method builds a connection from
 * the shared company connection-string key and runs a query with typed integer parameters. It
 * binds the open reader straight to the control, and the CloseConnection behaviour ties the
 * connection's life to that reader. The two dropdown loaders add a placeholder entry at index 0
 * after binding; the checkbox loader adds none.
 */
using System.Web;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace priraLio.Web.RS.CRM.AppCode.Lib
{
    public class RSCRMDataLookupLoader : RS.AppCode.Lib.RSDataLookupLoader
    {
        /// <summary>
        /// Lists the company's employees as agents, with the text built as first name, a space and
        /// last name, sorted by first name then last name. The default placeholder is "All" with
        /// value "0".
        /// </summary>
        public static void LoadAgentDDL(int companyid, DropDownList ddlAgent, string itemIndexZeroText = "All", string itemIndexZeroValue = "0")
        {
            SqlCommand cmd;
            SqlDataReader dr;
            // The concatenated column is aliased AgentName so that DataTextField can refer to it
            // by name.
            string strSQL = "SELECT EmployeeId, FirstName + ' ' + LastName AS AgentName FROM rs_tblEmployee WHERE CompanyId=@CompanyId ORDER BY FirstName, LastName ASC";
            SqlParameter p;
            SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings[RS.AppCode.Lib.RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strSQL, sqlCon);
            p = new SqlParameter();
            p.SqlDbType = SqlDbType.Int;
            p.ParameterName = "@companyid";
            p.Value = companyid;
            cmd.Parameters.Add(p);
            sqlCon.Open();
            // CloseConnection closes the connection together with the reader, so the connection is
            // released once DataBind has read every row.
            dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            ddlAgent.Items.Clear();
            ddlAgent.DataSource = dr;
            ddlAgent.DataTextField = "AgentName";
            ddlAgent.DataValueField = "EmployeeId";
            ddlAgent.DataBind();
            // The placeholder is added after DataBind, because binding rebuilds the item list and
            // would drop an item added earlier.
            ddlAgent.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));
            sqlCon.Close();
        }

        /// <summary>
        /// Lists the company's providers by name. SELECT * returns every column, so the result must
        /// include ProviderName and ProviderID for the text and value fields. The default
        /// placeholder has empty text and value "0".
        /// </summary>
        public static void LoadProviderDDL(int companyid, DropDownList ddlProvider, string itemIndexZeroText = "", string itemIndexZeroValue = "0")
        {
            SqlCommand cmd;
            SqlDataReader dr;
            string strSQL = "SELECT * FROM rs_tblProvider WHERE CompanyId=@CompanyId ORDER BY ProviderName ASC";
            SqlParameter p;
            SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings[RS.AppCode.Lib.RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strSQL, sqlCon);
            p = new SqlParameter();
            p.SqlDbType = SqlDbType.Int;
            p.ParameterName = "@companyid";
            p.Value = companyid;
            cmd.Parameters.Add(p);
            sqlCon.Open();
            dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            ddlProvider.Items.Clear();
            ddlProvider.DataSource = dr;
            ddlProvider.DataTextField = "ProviderName";
            ddlProvider.DataValueField = "ProviderID";
            ddlProvider.DataBind();
            ddlProvider.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));
            sqlCon.Close();
        }

        /// <summary>
        /// Fills a checkbox list with the products of one provider, limited by the product's
        /// CompanyID. No placeholder is added, so a provider with no products leaves the list
        /// empty.
        /// </summary>
        public static void LoadProductByProviderID(int companyid, int providerid, CheckBoxList chkProduct)
        {
            SqlCommand cmd;
            SqlDataReader dr;
            // The inner join keeps only products whose ProviderID matches a provider row.
            string strSQL = "SELECT prod.* FROM rs_tblProduct prod INNER JOIN rs_tblProvider prov ON prod.ProviderID=prov.ProviderID WHERE prod.ProviderID=@providerid AND prod.CompanyID=@companyid";
            SqlParameter p;
            SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings[RS.AppCode.Lib.RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strSQL, sqlCon);
            p = new SqlParameter();
            p.SqlDbType = SqlDbType.Int;
            p.ParameterName = "@companyid";
            p.Value = companyid;
            cmd.Parameters.Add(p);
            p = new SqlParameter();
            p.SqlDbType = SqlDbType.Int;
            p.ParameterName = "@providerid";
            p.Value = providerid;
            cmd.Parameters.Add(p);
            sqlCon.Open();
            dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            chkProduct.Items.Clear();
            chkProduct.DataSource = dr;
            chkProduct.DataTextField = "ProductName";
            chkProduct.DataValueField = "ProductID";
            chkProduct.DataBind();
            sqlCon.Close();
        }
    }
}
