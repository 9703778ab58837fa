/*
 * Shows a header for one owner of a company: the full name, email, mobile number, photo and
 * creation date, read from the owner table. A parent calls LoadOwnerHeader; Page_Load does
 * nothing.
 */
namespace priraLio.Web.RS.PRM.Controls
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    public partial class OwnerHeaderControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When either ID is not positive, the query is skipped and only the owner ID label is set.
        /// Text values are HTML-encoded before going into labels. The result is the initial false,
        /// since no step below changes retval.
        /// </summary>
        public bool LoadOwnerHeader(int companyid, int ownerid)
        {
            // Initialize
            bool retval = false;

            // Set hidden fields
            lblOwnerID.Text = ownerid.ToString();

            if ((companyid > 0) && (ownerid > 0))
            {
                // isnull(middlename + ' ', '') drops a null middle name. For example, "Ann", null,
                // "Lee" gives "Ann Lee", while a middle name of "B" gives "Ann B Lee".
                string cmdSQL = "select ownerid, firstname + ' ' + isnull(middlename + ' ', '') + lastname as ownername, email, mobile, photopath, audit_createdt from rs_tblowner where ownerid=@ownerid and companyid=@companyid";

                SqlCommand sqlcmd;
                SqlParameter sqlparam;
                SqlConnection sqlconn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());

                sqlcmd = new SqlCommand(cmdSQL, sqlconn);

                sqlparam = new SqlParameter();
                sqlparam.SqlDbType = SqlDbType.Int;
                sqlparam.ParameterName = "@CompanyID";
                sqlparam.Value = companyid;
                sqlcmd.Parameters.Add(sqlparam);

                sqlparam = new SqlParameter();
                sqlparam.SqlDbType = SqlDbType.Int;
                sqlparam.ParameterName = "@OwnerID";
                sqlparam.Value = ownerid;
                sqlcmd.Parameters.Add(sqlparam);

                // Execute
                sqlconn.Open();

                SqlDataReader reader = sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);

                if (reader.HasRows)
                {
                    reader.Read();

                    lblOwnerName.Text = HttpUtility.HtmlEncode(reader["ownername"].ToString());
                    lblEmail.Text = HttpUtility.HtmlEncode(reader["email"].ToString());

                    lblMobile.Text = HttpUtility.HtmlEncode(reader["mobile"].ToString());

                    // The photo is replaced only when a path exists; otherwise the image keeps its
                    // markup default.
                    if (reader["photopath"] != System.DBNull.Value)
                    {
                        this.imgOwner.ImageUrl = reader["photopath"].ToString();
                    }

                    // The name differs in case from the query's audit_createdt. The reader's name
                    // lookup falls back to a case-insensitive match, so the column is still found.
                    if (reader["Audit_CreateDt"] != System.DBNull.Value)
                    {
                        DateTime crDT = Convert.ToDateTime(reader["Audit_CreateDt"].ToString());
                        lblCreateDate.Text = crDT.ToShortDateString();
                    }
                }

                // Close connection
                sqlconn.Close();
            }

            return retval;
        }
    }
}
