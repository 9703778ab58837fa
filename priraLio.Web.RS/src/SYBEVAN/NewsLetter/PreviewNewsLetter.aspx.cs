/*
 * Renders one newsletter's Description for preview. On the first request Page_Load reads
 * newsletterid from the query string and takes the company id from a new RSUserIdentity. It then
 * writes whatever LoadNewLetterData returns into the literal.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.AppCode.Lib;

using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.NewsLetter
{
    public partial class PreviewNewsLetter : System.Web.UI.Page
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                int newsletterid=0;
                if (Request.QueryString["newsletterid"] != null)
                    newsletterid = Convert.ToInt32(Request.QueryString["newsletterid"].ToString());

                RSUserIdentity myrsuseridentity = new RSUserIdentity();

                litNewsLetter.Text=LoadNewLetterData(myrsuseridentity.RSCompanyId, newsletterid);
            }
            
        }

        public string LoadNewLetterData(int companyid, int newsletterid)
        {
            string newletterdescription = "";

            // Both ids must be positive; otherwise no query runs and an empty string is returned.
            if (companyid > 0 && newsletterid>0)
            {
                // Because the query also filters on companyid, a newsletter id that belongs to
                // another company returns no row.
                string sql = "select * from rs_tblNewsLetter where newsletterid=@newsletterid and companyid=@companyid";

                SqlCommand myc_sqlcmd;
                SqlParameter myc_param;
                SqlConnection myc_conn;
                myc_conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString());
                myc_sqlcmd = new SqlCommand(sql, myc_conn);

                myc_param = new SqlParameter();
                myc_param.SqlDbType = SqlDbType.Int;
                myc_param.ParameterName = "@companyid";
                myc_param.Value = companyid;
                myc_sqlcmd.Parameters.Add(myc_param);

                myc_param = new SqlParameter();
                myc_param.SqlDbType = SqlDbType.Int;
                myc_param.ParameterName = "@newsletterid";
                myc_param.Value = newsletterid;
                myc_sqlcmd.Parameters.Add(myc_param);

                myc_conn.Open();
                // CloseConnection closes the connection when the reader closes; the explicit Close
                // below closes it in any case, since the reader itself is never closed here.
                SqlDataReader sqlDataReader = myc_sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);
                // Only the first matching row is read; with no row the description stays empty.
                if (sqlDataReader.HasRows)
                {
                    sqlDataReader.Read();
                    newletterdescription = sqlDataReader["Description"].ToString();
                }
                myc_conn.Close();
                

            }

            return newletterdescription;
        }
    }
}
