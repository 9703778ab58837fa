/*
 * Shows a stored newsletter's body on the page when it is first requested. Page_Load reads the
 * newsletter id from the query string and takes the company id from the current user identity. It
 * passes both to LoadNewLetterData, and the Description text that method returns becomes the
 * literal's content.
 */
namespace priraLio.Web.RS.CRM.NewsLetter {
    using System;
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
    using priraLio.Web.RS.PRM.AppCode.Lib;

    public class PreviewNewsLetter : System.Web.UI.Page {

        protected HtmlForm form1;
        protected Literal litNewsLetter;

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
        }

        /// <summary>
        /// Runs only on the first request; on postbacks the database is not queried again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            if (!this.Page.IsPostBack) {
                int newsletterid = 0;
                // A missing parameter leaves the id at 0, which makes LoadNewLetterData return an
                // empty string; a non-numeric value makes Convert.ToInt32 throw.
                if (Request.QueryString["newsletterid"] != null)  newsletterid = Convert.ToInt32(Request.QueryString["newsletterid"].ToString());

                RSUserIdentity user = new RSUserIdentity();
                litNewsLetter.Text = LoadNewLetterData(user.RSCompanyId, newsletterid);
            }
        }
        /// <summary>
        /// Returns the Description of the newsletter that matches both ids, or "" when either id is
        /// not positive or no row matches. For example, company 5 asking for newsletter 12, which
        /// belongs to company 6, gets "". Only the first row is read.
        /// </summary>
        public string LoadNewLetterData(int companyid, int newsletterid) {
            string description = "";
            if ((companyid > 0) && (newsletterid > 0)) {
                string sSQL = "select * from rs_tblNewsLetter where newsletterid=@newsletterid and companyid=@companyid";

                SqlCommand cmd = new SqlCommand(sSQL, new SqlConnection(ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString()));
                SqlParameter param;
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@newsletterid";
                param.Value = newsletterid;
                cmd.Parameters.Add(param);

                cmd.Connection.Open();
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.HasRows) {
                    reader.Read();
                    description = reader["Description"].ToString();
                }

                cmd.Connection.Close();
            }
            return description;
        }
    }
}
