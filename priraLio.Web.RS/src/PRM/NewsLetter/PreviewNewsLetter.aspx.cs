/*
 * Renders one newsletter's stored Description text into the page's literal, on the first request
 * only. Page_Load takes the newsletter id from the query string and the company id from a new
 * RSUserIdentity, then LoadNewLetterData looks up rs_tblNewsLetter by both ids and returns the
 * Description column, or an empty string.
 */
using System;
using System.Data;
using System.Configuration;
using com.Bliss.UI.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.PRM.NewsLetter
{
    public partial class PreviewNewsLetter : System.Web.UI.Page
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                int newsletterId = 0;
                // A missing newsletterid leaves the id at 0, which LoadNewLetterData treats as
                // nothing to show; a non-numeric value makes Convert.ToInt32 throw.
                if (Request.QueryString["newsletterid"] != null)
                    newsletterId = Convert.ToInt32(Request.QueryString["newsletterid"].ToString());

                RSUserIdentity viewUser = new RSUserIdentity();
                litNewsLetter.Text = LoadNewLetterData(viewUser.RSCompanyId, newsletterId);
            }
        }
        public string LoadNewLetterData(int companyid, int newsletterid)
        {
            string rslt = "";
            // Both ids must be positive, otherwise no query runs and the preview is empty.
            // Example: newsletterid=15 with company 3 reads the row holding both values, and id 15
            // under another company returns nothing.
            if (companyid > 0 && newsletterid > 0)
            {
                string sql = "select * from rs_tblNewsLetter where newsletterid=@newsletterid and companyid=@companyid";

                SqlCommand cmd;

                SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());

                cmd = new SqlCommand(sql, connection);

                SqlParameter sparam = new SqlParameter();
                sparam.SqlDbType = SqlDbType.Int;
                sparam.ParameterName = "@companyid";
                sparam.Value = companyid;
                cmd.Parameters.Add(sparam);

                sparam = new SqlParameter();
                sparam.SqlDbType = SqlDbType.Int;
                sparam.ParameterName = "@newsletterid";
                sparam.Value = newsletterid;
                cmd.Parameters.Add(sparam);

                connection.Open();

                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.HasRows)
                {
                    reader.Read();
                    rslt = reader["Description"].ToString();
                }
                connection.Close();
            }
            return rslt;
        }
    }
}
