/*
 * Code-behind for a grid that lists the parts attached to one work order, with name, stock and
 * model taken from inventory; LoadWorkOrderPartListByID fills and binds it. The grid's row
 * commands either open the hosted ModalProductControl for a product, which needs write rights, or
 * delete one work order part row, which needs write and delete rights. Refusals and results are
 * reported through the hosted ModalActionMessageControl.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderPartListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// The left join keeps part rows whose product has no inventory row, with the inventory
        /// columns left null. Rows are sorted by product name.
        /// </summary>
        public void LoadWorkOrderPartListByID(int companyid, int WorkOrderid)
        {
            string sqlcmd = "select pp.WorkOrderproductid, pp.WorkOrderid, pp.productid, pp.quantity, pp.installdate, i.productname, i.unitsinstock, i.ModelNo from rs_tblWorkOrderPart as pp left join rs_tblInventory i on pp.ProductId=i.productid where pp.workorderid=@WorkOrderid and pp.companyid=@companyid order by productname";

            SqlConnection myDbConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand mySqlCommand = new SqlCommand(sqlcmd, myDbConnection);

            SqlParameter myParm = new SqlParameter();
            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@companyid";
            myParm.Value = companyid;
            mySqlCommand.Parameters.Add(myParm);

            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@WorkOrderid";
            myParm.Value = WorkOrderid;
            mySqlCommand.Parameters.Add(myParm);

            // Fill would open the connection itself; because it is opened explicitly here, it
            // stays open until the Close below.
            SqlDataAdapter sqlda = new SqlDataAdapter(mySqlCommand);
            myDbConnection.Open();

            DataSet ds = new DataSet();
            sqlda.Fill(ds);

            gvWorkOrderPartList.DataSource = ds;
            gvWorkOrderPartList.DataBind();

            myDbConnection.Close();
        }

        /// <summary>
        /// The command argument is read as a product id, and the product popup opens with
        /// isequipment set to false, so only non-equipment inventory rows are matched.
        /// </summary>
        protected void gvProduct_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuidc = GetRSUserIdentity();
            if (rsuidc.RSCanWrite)
            {
                int companyid = rsuidc.RSCompanyId;
                int productId = Convert.ToInt32(e.CommandArgument.ToString());

                ucModalProductControl.ShowModal(companyid, productId, false);
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }

        protected void gvProduct_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuidr = GetRSUserIdentity();
            if (rsuidr.RSCanWrite && rsuidr.RSCanDelete)
            {
                int companyid = rsuidr.RSCompanyId;
                // Here the command argument is the work order part row id, not the product id.
                // Only that one link row is deleted and the inventory item is kept.
                int workorderproductid = Convert.ToInt32(e.CommandArgument.ToString());

                // A non-positive company or row id deletes nothing and shows no message.
                if ((companyid > 0) && (workorderproductid > 0))
                {
                    SqlCommand cmd = new SqlCommand();

                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderproductid", SqlDbType.Int, 0, ParameterDirection.Input, workorderproductid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                    string cmdtext = "DELETE FROM rs_tblWorkOrderPart WHERE WorkOrderproductid=@WorkOrderproductid AND companyid=@companyid";

                    SQLHelper.SetCommandType(cmd, CommandType.Text, cmdtext);
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    // The current raw URL is passed along with the success message.
                    ucModalActionMessageControl.ShowModal("Product removed successfully!", Request.RawUrl, true);
                }
            }
            else
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
            }
        }
    }
}
