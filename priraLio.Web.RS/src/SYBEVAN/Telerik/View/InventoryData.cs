/*
 * Reads the company's inventory rows that are not discontinued, sorted by ParentId then ProductId,
 * and turns each into a Part with its price and an in-stock flag. A companyid of zero or below
 * skips the query and returns an empty list. A company with no such rows also gives an empty list.
 */
#region using

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.Bliss.WebUtilityHelpers;
using com.Bliss.Web.Utilities;
using priraLio.Web.RS.AppCode.Lib;
#endregion

namespace priraLio.Web.RS.SYBEVAN.Telerik.View
{
    public class InventoryData
    {
        public static List<Part> GetData(int companyid)
        {
            List<Part> partlist = new List<Part>();
            if (companyid > 0)
            {
                string productid, name;
                decimal? unitprice;
                string unitsinstock;
                bool hasUnitsInStock;
                string parentid;

                //1 Get All Products/Parts for Current Company                
                string selectSql = "SELECT Productid, ProductName, UnitsInStock, UnitPrice, ParentID FROM rs_tblInventory WHERE CompanyId=@CompanyId AND Discontinued=0 ORDER BY ParentId, ProductId";

                SqlCommand command = new SqlCommand(selectSql,
                    new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString()));
                SqlParameter parameter = new SqlParameter();
                parameter.SqlDbType = SqlDbType.Int;
                parameter.ParameterName = "@Companyid";
                parameter.Value = companyid;
                command.Parameters.Add(parameter);

                command.Connection.Open();
                SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        productid = reader["productid"].ToString();
                        name = reader["productname"].ToString();
                        // A NULL price becomes null rather than reaching Convert.ToDecimal, which
                        // would throw on the empty string that ToString gives for DBNull.
                        unitprice = reader["unitprice"] == DBNull.Value ? (decimal?)null : Convert.ToDecimal(reader["unitprice"].ToString());
                        unitsinstock = reader["unitsinstock"].ToString();
                        parentid = reader["parentid"].ToString();

                        hasUnitsInStock = false;
                        // An empty string means UnitsInStock is NULL, and the flag stays false.
                        if (unitsinstock.Length > 0)
                        {
                            // Any count above zero sets the flag, so 3 gives true and 0 gives
                            // false. Convert.ToInt16 throws on a value above 32767 or on text that
                            // is not an integer.
                            if (Convert.ToInt16(unitsinstock) > 0) hasUnitsInStock = true;
                        }

                        partlist.Add(new Part(productid, name, unitsinstock, unitprice, hasUnitsInStock, parentid));
                    }
                }
                // The reader itself is never closed, so closing the connection here is what
                // releases it.
                command.Connection.Close();
            }
            return partlist;
        }
    }
}
