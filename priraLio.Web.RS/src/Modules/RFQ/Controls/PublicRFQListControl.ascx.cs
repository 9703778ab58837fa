/*
 * Shows open public requests for quotation, grouped by industry. An outer grid lists the industry
 * types that have at least one approved, confirmed and unclosed request. As each of its rows
 * binds, a nested grid is filled with that industry's confirmed, unclosed requests. Both queries
 * use the NordaVioConnectionStringMain connection string rather than a per-company one. The host
 * must call LoadPublicRFQ, because Page_Load loads nothing. Row commands open the public RFQ
 * dialog for an existing request, and the add button opens it with id 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace priraLio.Web.RS.Modules.RFQ.Controls
{
	public partial class PublicRFQListControl : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				
			}     
		}

        public void LoadPublicRFQ()
        {
            LoadIndustryType();
        }

        /// <summary>
        /// Returns true when at least one industry row was bound, meaning an open opportunity
        /// exists.
        /// </summary>
        private bool LoadIndustryType()
        {
            bool Results = false;
            string SQL;

            SqlCommand cmd;
            SqlConnection sqlcon;

            SQL = "select t.* from rs_tblType t where t.category='INDUSTRY_CAT' " 
                + "and t.typeid in(select r.industrytype from rs_tblrfq r where r.isapproved=1 and r.isconfirmed=1 and r.isclosed=0) order by t.typename asc";

            sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
            cmd = new SqlCommand(SQL, sqlcon);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            sqlcon.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);

            // Binding raises gvIndustryType_OnRowDataBound once for each row, which runs one child
            // query per industry.
            gvIndustryType.DataSource = ds;
            gvIndustryType.DataBind();

            sqlcon.Close();

            if (gvIndustryType.Rows.Count > 0)
            { Results = true; }  //opportunity exist

            return Results;
        }


        /// <summary>
        /// Returns the requests for one industry type id. Unlike the outer query, this one filters
        /// only on isconfirmed and isclosed.
        /// </summary>
        private DataSet GetChildListDataSet(int industrytypeid)
        {            
            SqlCommand cmd;
            SqlParameter param;
            SqlConnection conn;

            string SQL = "select * from rs_tblRFQ where industrytype=@industrytypeid and isconfirmed=1 and isclosed=0";

            conn = new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
            cmd = new SqlCommand(SQL, conn);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@industrytypeid";
            param.Value = industrytypeid;
            cmd.Parameters.Add(param);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            conn.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);

            conn.Close();

            return ds;
        }

        protected void gvIndustryType_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            // Header and footer rows have no DataItem, so only data rows get a nested grid.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView gv;
                gv = (GridView)e.Row.FindControl("gvRequest");
                if (gv != null)
                {
                    if (gv != null)
                    {
                        DataRowView drv = (DataRowView)e.Row.DataItem;
                        // The outer row's TypeID is matched against rs_tblRFQ.industrytype in the
                        // child query.
                        int industrytypeid = Convert.ToInt32(drv["TypeID"]);
                        gv.DataSource = GetChildListDataSet(industrytypeid); // getting child data.
                        gv.DataBind();
                    }

                }

            }
        }


        protected void gvRequest_Edit(object sender, CommandEventArgs e)
        {
            int requestid = Convert.ToInt32(e.CommandArgument.ToString());

            // Only a positive request id opens the dialog; 0 is reserved for creating a new
            // request.
            if (requestid > 0)
            {
                ucModalPublicRFQControl.ShowModal(requestid);
            }

        }

        protected void btnAddRFQ_Click(object sender, System.EventArgs e)
        {
            // Passing 0 opens the dialog for a new request.
            ucModalPublicRFQControl.ShowModal(0);
        }



	}
}
