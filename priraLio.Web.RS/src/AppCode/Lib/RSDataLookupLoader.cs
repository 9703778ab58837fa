/*
 * Static helpers that fill Web Forms DropDownList controls, either with generated values (month
 * names, integer ranges, half-step numbers) or with rows from SQL Server lookup tables. Each
 * database helper opens its own connection, runs one parameterised query, clears the list, fills
 * it and puts a placeholder item at index 0 whose text and value the caller can override.
 * Company-scoped helpers take the connection string name from
 * RSCommonFunctions.GetRSCompanyConnectionString and filter by company id. The Public variants use
 * the NordaVioConnectionStringMain entry and filter by category alone. The Type, Status and Code
 * loaders also preselect the row flagged IsSelected.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Artem.Google.UI;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
using com.Bliss.Read.Posting;
using Telerik.Web.UI;
using com.Bliss.Security;
using System.Net.Mail;
using System.Globalization;

namespace priraLio.Web.RS.AppCode.Lib
{
    /// <summary>
    /// Derives from UserControl, but every member is static, so callers use it without creating an
    /// instance.
    /// </summary>
    public class RSDataLookupLoader : System.Web.UI.UserControl
    {
        /// <summary>
        /// Fills a month list with a blank first entry followed by the twelve month names, so a
        /// month's list index equals its month number (January at 1, December at 12).
        /// </summary>
        public static void LoadMonthDDL(DropDownList ddlMonth)
        {
            // The parameterless constructor gives a culture-independent instance, so the names are
            // the English ones whatever the request culture is.
            DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
            string[] months = dtfi.MonthNames;

            ddlMonth.Items.Clear();
            ddlMonth.Items.Add(String.Empty);

            // MonthNames holds 13 entries, the last an empty string for 13-month calendars;
            // stopping at Count() - 1 adds only the 12 real names.
            for (int i = 0; i < months.Count() - 1; i++)
            {
                ddlMonth.Items.Add(months[i]);
            }
        }

        /// <summary>
        /// Adds a blank item, then every integer from start to end inclusive as text; for start 1
        /// and end 5 the list is "", "1" to "5", six items in all. If start is greater than end,
        /// only the blank item remains.
        /// </summary>
        public static void LoadIntegerGenDDL(DropDownList ddlInteger, int start, int end)
        {
            ddlInteger.Items.Clear();
            ddlInteger.Items.Add(String.Empty);

            for (int i = start; i <= end; i++)
            {
                ddlInteger.Items.Add(i.ToString());
            }
        }

        /// <summary>
        /// Like LoadIntegerGenDDL but steps by 0.5, with both ends inclusive: start 1 and end 3
        /// give "", "1", "1.5", "2", "2.5", "3". The text comes from double.ToString, so the
        /// decimal separator follows the current culture.
        /// </summary>
        public static void LoadDigitGenDDL(DropDownList ddlDigit, double start, double end)
        {
            ddlDigit.Items.Clear();
            ddlDigit.Items.Add(String.Empty);

            for (double i = start; i <= end; i = i + 0.5)
            {
                ddlDigit.Items.Add(i.ToString());
            }
        }

        /// <summary>
        /// Binds one company's non-template newsletters (IsTemplate 0 or NULL), sorted by title,
        /// with Title as the item text and NewsLetterId as the value.
        /// </summary>
        public static void LoadNewsLetterDDL(int companyid, DropDownList ddlNewsLetter, string itemIndexZeroText = "", string itemIndexZeroValue = "0")
        {
            string qry = "SELECT * FROM rs_tblNewsLetter WHERE (IsTemplate=0 OR IsTemplate IS NULL) AND CompanyId=@CompanyId ORDER BY Title ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());

            command = new SqlCommand(qry, conn);

            parm = new SqlParameter();

            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;

            command.Parameters.Add(parm);

            conn.Open();

            // CloseConnection ties the connection to the reader, which DataBind reads to the end.
            dr = command.ExecuteReader(CommandBehavior.CloseConnection);
            ddlNewsLetter.Items.Clear();
            ddlNewsLetter.DataSource = dr;
            ddlNewsLetter.DataTextField = "Title";
            ddlNewsLetter.DataValueField = "NewsLetterId";
            ddlNewsLetter.DataBind();
            // The placeholder is inserted after DataBind because binding rebuilds the item list;
            // inserted earlier, it would be discarded unless AppendDataBoundItems were set. By
            // default it has empty text and the value "0".
            ddlNewsLetter.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            conn.Close();
        }

        /// <summary>
        /// Same as LoadNewsLetterDDL, but lists only rows with IsTemplate=1.
        /// </summary>
        public static void LoadNewsLetterTemplateDDL(int companyid, DropDownList ddlNewsLetter, string itemIndexZeroText = "", string itemIndexZeroValue = "0")
        {
            string qry = "SELECT * FROM rs_tblNewsLetter WHERE IsTemplate=1 AND CompanyId=@CompanyId ORDER BY Title ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());

            command = new SqlCommand(qry, conn);

            parm = new SqlParameter();

            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            command.Parameters.Add(parm);

            conn.Open();

            dr = command.ExecuteReader(CommandBehavior.CloseConnection);
            ddlNewsLetter.Items.Clear();
            ddlNewsLetter.DataSource = dr;
            ddlNewsLetter.DataTextField = "Title";
            ddlNewsLetter.DataValueField = "NewsLetterId";
            ddlNewsLetter.DataBind();
            ddlNewsLetter.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            conn.Close();
        }

        /// <summary>
        /// Loads rs_tblType rows for one company and category, with TypeName as text and TypeId as
        /// value, behind a "&lt; Please select &gt;" placeholder whose value is "0".
        /// </summary>
        public static void LoadTypeDDL(int companyid, string category, DropDownList ddlType, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0")
        {
            string Sql;
            Sql = "SELECT TypeId, TypeName, IsSelected FROM [rs_tblType] WHERE Category=@category AND CompanyID=@companyid ORDER BY TypeName ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());

            command = new SqlCommand(Sql, conn);

            parm = new SqlParameter();

            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            command.Parameters.Add(parm);

            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.NVarChar;
            parm.ParameterName = "@category";
            parm.Value = category;
            command.Parameters.Add(parm);

            conn.Open();

            dr = command.ExecuteReader(CommandBehavior.Default);

            ddlType.Items.Clear();
            ddlType.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            // Starts at 1 so every row goes after the placeholder; inserting at the running index
            // keeps the query's name order.
            int i = 1;
            while (dr.Read())
            {
                ddlType.Items.Insert(i, new ListItem(dr["TypeName"].ToString(), dr["TypeId"].ToString()));
                // IsSelected is turned into text and then parsed, so it must hold a bit value
                // ("True" or "False"). A NULL becomes an empty string, which Convert.ToBoolean
                // rejects with a FormatException. When several rows are flagged, the last one read
                // stays selected.
                if (Convert.ToBoolean(dr["IsSelected"].ToString()))
                {
                    ddlType.SelectedValue = dr["TypeId"].ToString();
                }
                i++;
            }
            // Closing the connection also ends the reader, which was opened without
            // CloseConnection.
            conn.Close();
        }

        /// <summary>
        /// Same pattern as LoadTypeDDL, run against rs_tblStatus: StatusName is the text, StatusID
        /// the value, and IsSelected sets the preselection.
        /// </summary>
        public static void LoadStatusDDL(int companyid, string category, DropDownList ddlStatus, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0")
        {
            string Sql;
            Sql = "SELECT StatusID, StatusName, IsSelected FROM [rs_tblStatus] WHERE CompanyID=@companyid AND Category=@Category ORDER BY StatusName ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());

            command = new SqlCommand(Sql, conn);

            parm = new SqlParameter();

            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            command.Parameters.Add(parm);

            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.NVarChar;
            parm.ParameterName = "@category";
            parm.Value = category;
            command.Parameters.Add(parm);

            conn.Open();

            dr = command.ExecuteReader(CommandBehavior.Default);

            ddlStatus.Items.Clear();
            ddlStatus.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            int i = 1;
            while (dr.Read())
            {
                ddlStatus.Items.Insert(i, new ListItem(dr["StatusName"].ToString(), dr["StatusId"].ToString()));
                if (Convert.ToBoolean(dr["IsSelected"].ToString()))
                {
                    ddlStatus.SelectedValue = dr["StatusId"].ToString();
                }
                i++;
            }
            conn.Close();
        }

        /// <summary>
        /// Same pattern, run against rs_tblCode: CodeName is the text and CodeId the value.
        /// </summary>
        public static void LoadCodeDDL(int companyid, string category, DropDownList ddlCode, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0")
        {
            string Sql;
            Sql = "SELECT CodeId, CodeName, IsSelected FROM [rs_tblCode] WHERE Category=@category AND CompanyID=@companyid ORDER BY CodeName ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());

            command = new SqlCommand(Sql, conn);

            parm = new SqlParameter();

            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            command.Parameters.Add(parm);

            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.NVarChar;
            parm.ParameterName = "@category";
            parm.Value = category;
            command.Parameters.Add(parm);

            conn.Open();

            dr = command.ExecuteReader(CommandBehavior.Default);

            ddlCode.Items.Clear();
            ddlCode.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            int i = 1;
            while (dr.Read())
            {
                ddlCode.Items.Insert(i, new ListItem(dr["CodeName"].ToString(), dr["CodeID"].ToString()));
                if (Convert.ToBoolean(dr["IsSelected"].ToString()))
                {
                    ddlCode.SelectedValue = dr["CodeID"].ToString();
                }
                i++;
            }
            conn.Close();
        }

        /// <summary>
        /// Reads rs_tblType rows for a category across every company, using the
        /// NordaVioConnectionStringMain database instead of the company-specific one; otherwise it
        /// behaves like LoadTypeDDL.
        /// </summary>
        public static void LoadPublicTypeDDL(string category, DropDownList ddlIndustryType, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0")
        {
            string Sql;
            Sql = "SELECT TypeId, TypeName, IsSelected FROM [rs_tblType] WHERE Category=@category ORDER BY TypeName ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());

            command = new SqlCommand(Sql, conn);

            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.NVarChar;
            parm.ParameterName = "@category";
            parm.Value = category;
            command.Parameters.Add(parm);

            conn.Open();

            dr = command.ExecuteReader(CommandBehavior.Default);

            ddlIndustryType.Items.Clear();
            ddlIndustryType.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            int i = 1;
            while (dr.Read())
            {
                ddlIndustryType.Items.Insert(i, new ListItem(dr["TypeName"].ToString(), dr["TypeID"].ToString()));
                if (Convert.ToBoolean(dr["IsSelected"].ToString()))
                {
                    ddlIndustryType.SelectedValue = dr["TypeID"].ToString();
                }
                i++;
            }

            conn.Close();
        }

        /// <summary>
        /// Status counterpart of LoadPublicTypeDDL: rs_tblStatus rows of one category from the main
        /// connection, with no company filter.
        /// </summary>
        public static void LoadPublicStatusDDL(string category, DropDownList ddlStatus, string itemIndexZeroText = "< Please select >", string itemIndexZeroValue = "0")
        {
            string Sql;
            Sql = "SELECT StatusID, StatusName, IsSelected FROM [rs_tblStatus] WHERE Category=@Category ORDER BY StatusName ASC";

            SqlCommand command;
            SqlDataReader dr;
            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());

            command = new SqlCommand(Sql, conn);

            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.NVarChar;
            parm.ParameterName = "@category";
            parm.Value = category;
            command.Parameters.Add(parm);

            conn.Open();

            dr = command.ExecuteReader(CommandBehavior.Default);

            ddlStatus.Items.Clear();
            ddlStatus.Items.Insert(0, new ListItem(itemIndexZeroText, itemIndexZeroValue));

            int i = 1;
            while (dr.Read())
            {
                ddlStatus.Items.Insert(i, new ListItem(dr["StatusName"].ToString(), dr["StatusId"].ToString()));
                if (Convert.ToBoolean(dr["IsSelected"].ToString()))
                {
                    ddlStatus.SelectedValue = dr["StatusId"].ToString();
                }
                i++;
            }

            conn.Close();
        }
    }
}
