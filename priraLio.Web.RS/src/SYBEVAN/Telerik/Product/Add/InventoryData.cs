/*
 * Reads the company's non-discontinued inventory rows, ordered by parent id and then product id,
 * and turns each into a Part for a grid. A company id of zero or less returns an empty list
 * without touching the database. NULLs in the text columns become empty strings, while the unit
 * price stays nullable.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Telerik.Product.Add
{
    /// <summary>
    /// Provides the "Product" data to MyRadGrid
    /// </summary>
    public class InventoryData
    {
        public static List<Part> GetData(int companyid)
        {
            List<Part> InventoryData = new List<Part>();
            
            if (companyid > 0)
            {
                string _ProductID;
                string _ProductName;
                System.Nullable<decimal> _UnitPrice;
                string _UnitsInStock;
                bool _Lowstock;
                string _ParentID;

                string sql = "SELECT Productid, ProductName, UnitsInStock, UnitPrice, ParentID FROM rs_tblInventory WHERE CompanyId=@CompanyId AND Discontinued=0 ORDER BY ParentId, ProductId";

                SqlCommand cmd;
                SqlParameter parm;
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(sql, conn);

                //define each parameter
                //compayid
                parm = new SqlParameter();
                parm.SqlDbType = System.Data.SqlDbType.Int;
                parm.ParameterName = "@Companyid";
                parm.Value = companyid;
                //Add parameters to command
                cmd.Parameters.Add(parm);

                //open
                conn.Open();
                //---------
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        // SqlDataReader falls back to a case-insensitive column lookup, so these
                        // lowercase names find the selected columns.
                        _ProductID = dr["productid"].ToString();
                        _ProductName = dr["productname"].ToString();
                        // Convert.ToDecimal throws on an empty string, so a NULL UnitPrice is
                        // kept as null.
                        _UnitPrice = dr["unitprice"] is DBNull ? (decimal?)null : Convert.ToDecimal(dr["unitprice"].ToString());
                        // A NULL stock count becomes an empty string, which is why the length
                        // check below guards the conversion.
                        _UnitsInStock = dr["unitsinstock"].ToString();
                        _ParentID = dr["parentid"].ToString();

                        //lowstock? if lowstock > 0
                        _Lowstock = false;
                        if (_UnitsInStock.Length > 0)
                        {
                            // The flag is set when the stock parses above zero; e.g. "4" gives
                            // true, while "0" or an empty value gives false. Convert.ToInt16
                            // throws for values above 32767 or for text that isn't numeric.
                            if(Convert.ToInt16(_UnitsInStock) > 0)
                                _Lowstock = true;
                        }

                        InventoryData.Add(new Part(_ProductID, _ProductName, _UnitsInStock, _UnitPrice, _Lowstock, _ParentID));
                    }
                }
                conn.Close();
            }

            // Gives an empty list, never null, when the id is invalid or no rows match.
            return InventoryData;
        }
    }
}
