/*
 * Lists RFQs grouped by industry type in a nested grid. LoadRFQ binds the outer grid from a stored
 * procedure for one company, and each data row's bound event then fills that row's inner
 * "gvRequest" grid with the RFQs of its industry type. Edit and add open the RFQ modal control.
 * Remove deletes one RFQ of the user's company and rebinds the whole list. Every query uses the
 * configuration entry named by GetRSCompanyConnectionString from the base class.
 */
namespace priraLio.Web.RS.Modules.RFQ.Controls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Configuration;
    using System.Web.Security;
    using priraLio.Web.RS.AppCode.Lib;
    using System.Data;
    using System.Data.SqlClient;

    public class RFQListControl : RSBaseUserControl
    {
        protected Button btnAddRFQ;
        protected GridView gvIndustryType;
        protected ModalRFQControl ucModalRFQControl;

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
            }
        }

        /// <summary>
        /// The host page calls this with the company whose RFQs are shown. Binding the outer grid
        /// here also raises gvIndustryType_OnRowDataBound once for each industry-type row.
        /// </summary>
        public void LoadRFQ(int companyid)
        {
            LoadIndustryType(companyid);
        }

        /// <summary>
        /// Returns true only when the outer grid ends up with at least one row; LoadRFQ does not
        /// use the result.
        /// </summary>
        private bool LoadIndustryType(int companyid)
        {
            bool retVal = false;

            SqlCommand cmd;
            SqlParameter p;
            SqlConnection con;

            string strSQLSRSScript = "exec dbo.rs_uspGetIndustryType @companyid";

            con = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strSQLSRSScript, con);

            //Add params
            p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@companyid"; p.Value = companyid; cmd.Parameters.Add(p);            

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // The connection is opened before Fill, so the adapter leaves it open and the Close
            // call after binding is still needed.
            con.Open();
            DataSet ds = new DataSet();

            da.Fill(ds);
            // Binding to a DataSet makes the grid use the set's first table.
            gvIndustryType.DataSource = ds;
            gvIndustryType.DataBind();

            con.Close();

            // Check we have data
            if (gvIndustryType.Rows.Count > 0)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Runs once for each industry-type row, so N industry types cause N more queries, each on
        /// its own connection.
        /// </summary>
        private DataSet GetChildListDataSet(int companyid, int industrytype)
        {            
            SqlCommand cmd;
            SqlParameter p;
            SqlConnection con;

            RSUserIdentity UserIdentity = GetRSUserIdentity();

            string strSQLSRSScript = "exec rs_uspGetRFQ @companyid, @industrytype";
            
            con = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(strSQLSRSScript, con);

            //Add params
            p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@companyid"; p.Value = companyid; cmd.Parameters.Add(p);
            p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@industrytype"; p.Value = industrytype; cmd.Parameters.Add(p);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            con.Open();
            DataSet ds = new DataSet();

            da.Fill(ds);

            con.Close();

            return ds;
        }


        protected void gvIndustryType_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // The company comes from the current identity, not from the argument that was passed
            // to LoadRFQ.
            int companyid = UserIdentity.RSCompanyId;

            // Header and footer rows carry no data item, so only data rows get an inner grid.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView gvRFQ = (GridView)e.Row.FindControl("gvRequest");

                if (gvRFQ != null && gvRFQ != null)
                {
                    // DataItem is a DataRowView because the outer grid is bound to a DataSet, and
                    // it is only set while binding runs, so the inner grid has to be filled here.
                    DataRowView drv = (DataRowView)e.Row.DataItem;
                    // The procedure's result must contain an "IndustryType" column; a DBNull value
                    // makes Convert.ToInt32 throw.
                    int industrytype = Convert.ToInt32(drv["IndustryType"]);
                    gvRFQ.DataSource = GetChildListDataSet(companyid, industrytype);
                    gvRFQ.DataBind();
                }
            }
        }
        #endregion Page Load

        #region RFQ
        protected void gvRequest_Edit(object sender, CommandEventArgs e)        
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // The command argument carries the RFQ id; non-numeric text throws FormatException,
            // and zero or negative ids do nothing.
            int RFQID = System.Convert.ToInt32(e.CommandArgument.ToString());
            if (RFQID > 0)
            {
                ucModalRFQControl.ShowModal(UserIdentity.RSCompanyId, RFQID);
            }
        }


        #region Delete RFQ

        public void gvRequest_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // Both write and delete rights are required; without them the handler returns with no
            // message.
            if (!(UserIdentity.RSCanWrite && UserIdentity.RSCanDelete))
            {
                return;
            }
            int RFQID = System.Convert.ToInt32(e.CommandArgument.ToString());
            if (RFQID > 0)
            {
                SqlCommand DatasetCommand = new SqlCommand();

                // add params
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@RFQID", SqlDbType.Int, 0, ParameterDirection.Input, RFQID);
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@Companyid", SqlDbType.Int, 0, ParameterDirection.Input, UserIdentity.RSCompanyId);

                // Matching CompanyID as well means an id that belongs to another company deletes
                // nothing.
                SQLHelper.SetCommandType(DatasetCommand, CommandType.Text, "DELETE FROM rs_tblRFQ WHERE RFQID=@RFQID AND CompanyID=@CompanyID");
                SQLHelper.ExecuteScalarCmd(DatasetCommand);

                int ret = Convert.ToInt32(DatasetCommand.Parameters["@ReturnValue"].Value);

                // Rebinds the outer grid, and through it every inner grid, so the deleted row
                // disappears.
                LoadRFQ(UserIdentity.RSCompanyId);
            }
        }
        #endregion Delete RFQ

        protected void btnAddRFQ_Click(object sender, EventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // Passes 0 as the RFQ id, a value the edit handler never sends because it only passes
            // positive ids.
            ucModalRFQControl.ShowModal(UserIdentity.RSCompanyId, 0);
        }

        #endregion RFQ
    }
}
