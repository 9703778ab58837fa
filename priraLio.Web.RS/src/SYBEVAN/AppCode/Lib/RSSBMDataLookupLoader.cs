/*
 * Static loaders that fill list controls for one company directly from the database. Each method
 * builds a query with a @companyid parameter, opens the connection and gets a SqlDataReader opened
 * with CommandBehavior.CloseConnection. It binds that reader to the control and then closes the
 * connection. The class derives from RSDataLookupLoader, so the base class's static loaders can
 * also be reached through this class name.
 */
#region References..
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;
#endregion

namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    public class RSSBMDataLookupLoader : RSDataLookupLoader
    {
        /// <summary>
        /// Lists top-level inventory items that are not equipment (ParentId NULL or 0), sorted by
        /// product name. After binding, it inserts a leading item, "All" with value "0" by default,
        /// so the first entry is always the caller's placeholder rather than a product.
        /// </summary>
        public static void LoadInventoryCategoryDDL(int companyid, DropDownList ddlInventoryCategory, string itemIndexZeroText="All", string itemIndexZeroValue="0")
        {
            string sql = "SELECT ProductId,ProductName FROM rs_tblInventory WHERE CompanyId=@CompanyId AND IsEquipment=0 AND (ParentId IS NULL OR ParentId=0) ORDER BY ProductName ASC";

            SqlCommand myCommand;
            SqlParameter myParam;

            SqlConnection myConn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            myCommand = new SqlCommand(sql, myConn);

            myParam = new SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);

            myConn.Open();

            // DataBind below reads the reader through to its end, so all rows are bound before the
            // connection is closed.
            SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            // Clearing first drops the items from an earlier call on the same control, including
            // the placeholder inserted last time.
            ddlInventoryCategory.Items.Clear();
            ddlInventoryCategory.DataSource = myReader;
            ddlInventoryCategory.DataTextField = "ProductName";
            ddlInventoryCategory.DataValueField = "ProductId";
            ddlInventoryCategory.DataBind();
            ddlInventoryCategory.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            myConn.Close();
        }

        /// <summary>
        /// Fills a checkbox list with the company's employees whose group is named technician or
        /// manager, labelled "First Last", valued by employee id and ordered by first name. Under
        /// SQL Server's default concatenation, a NULL first or last name makes FullName NULL.
        /// </summary>
        public static void LoadAssignToCHK(int companyid, CheckBoxList chkAssignTo)
        {
            string sql = "SELECT e.EmployeeId, e.FirstName + ' ' + e.LastName AS FullName, e.CompanyId ";
            sql += "FROM         rs_tblGroup AS g INNER JOIN rs_tblEmployee AS e ON g.GroupId = e.GroupId ";
            // The same @companyid value filters both the employee and the group, so a same-named
            // group belonging to another company does not match.
            sql += "WHERE     (e.CompanyId = @companyid)  AND g.GroupName IN ('technician', 'manager') AND g.CompanyId=@companyid ORDER BY e.FirstName ASC";

            SqlCommand myCommand;
            SqlParameter myParam;

            SqlConnection myConn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
            myCommand = new SqlCommand(sql, myConn);

            myParam = new SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);

            myConn.Open();

            SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            chkAssignTo.Items.Clear();
            chkAssignTo.DataSource = myReader;
            chkAssignTo.DataTextField = "FullName";
            chkAssignTo.DataValueField = "EmployeeID";
            chkAssignTo.DataBind();

            myConn.Close();
        }
    }
}
