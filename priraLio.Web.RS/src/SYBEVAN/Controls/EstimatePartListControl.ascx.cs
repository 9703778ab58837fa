/*
 * Shows the parts on one estimate and handles the add, edit and remove commands from the grid.
 * LoadEstimatePartListByID stores the estimate ID in a hidden field, then queries the estimate's
 * part rows joined to inventory and binds them sorted by product name. The add handler reads that
 * hidden field back to redirect to the part page for the estimate, so it depends on the loader
 * having run first. Edit opens the product modal for the chosen product, and remove deletes one
 * part row within the user's company. Each handler checks write rights, and remove also needs
 * delete rights.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib;
using com.Bliss;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimatePartListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void LoadEstimatePartListByID(int companyid, int Estimateid)
        {
            hfEstimateId.Value = Estimateid.ToString();
            // The left join keeps parts whose product is missing from inventory, with NULL
            // inventory columns; in SQL Server those NULL product names sort first.
            string q = "select pp.Estimateproductid, pp.Estimateid, pp.productid, pp.quantity, i.productname,"+
                       " i.unitsinstock, i.ModelNo from rs_tblEstimatePart"+
                       " as pp left join rs_tblInventory i on pp.ProductId=i.productid"+
                       " left join rs_tblEstimate p on pp.Estimateid=p.Estimateid where pp.Estimateid=@Estimateid and pp.companyid=@companyid order by productname";
            SqlCommand cmd;
            SqlParameter param;

            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(q, cn);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@Estimateid";
            param.Value = Estimateid;
            cmd.Parameters.Add(param);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            // Fill leaves an already open connection open, so the Close below is what releases it.
            cn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            gvEstimatePartList.DataSource = ds;
            gvEstimatePartList.DataBind();
            cn.Close();
        }

        protected void gvProduct_Add(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            if (rsui.RSCanWrite)
            {
                // An empty hidden field, as before any load, gives 0, so the redirect then carries
                // Estimateid=0.
                int Estimateid = (hfEstimateId.Value == "") ? (0) : (Convert.ToInt32(hfEstimateId.Value));
                Response.Redirect("~/RS/SYBEVAN/RSShoppingPart.aspx?isEstimate=1&action=add&Estimateid=" + Estimateid);
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void gvProduct_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            if (rsui.RSCanWrite)
            {
                int companyid = rsui.RSCompanyId;
                // The command argument is parsed as a product ID and passed to the product modal
                // together with the user's company.
                int productid = Convert.ToInt32(e.CommandArgument.ToString());
                ucModalProductControl.ShowModal(companyid, productid, false);
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void gvProduct_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            // Both write and delete rights are needed; with write rights alone the permission
            // message is shown.
            if (rsui.RSCanWrite && rsui.RSCanDelete)
            {
                int companyid = rsui.RSCompanyId;
                int detailid = Convert.ToInt32(e.CommandArgument.ToString());
                // A company or part ID of zero or less skips the delete and shows no message at
                // all.
                if (companyid > 0 && detailid > 0)
                {
                    SqlCommand cmd = new SqlCommand();

                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@Estimateproductid", SqlDbType.Int, 0, ParameterDirection.Input, detailid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    // Matching on companyid as well as the part ID means only a row of the user's
                    // own company can be deleted.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblEstimatePart WHERE Estimateproductid=@Estimateproductid AND companyid=@companyid");

                    SQLHelper.ExecuteScalarCmd(cmd);
                    int retval = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    
                    // The message is shown however many rows were deleted, even none, and the
                    // current URL is passed to the modal with it.
                    ucModalActionMessageControl.ShowModal("Product removed successfully!", Request.RawUrl, true);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
    }
}
