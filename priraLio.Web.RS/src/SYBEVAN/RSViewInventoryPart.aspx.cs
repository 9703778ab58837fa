/*
 * Lists a company's parts inventory as a two-level grid. Top-level parts (isequipment 0, no
 * parent) fill gvInventoryParentList, and as each parent row binds, its nested
 * gvInventoryChildList is filled with the parts whose parentid equals that row's ProductId. The
 * category dropdown narrows the parent query by appending a ProductId condition. Editing opens a
 * product modal, and adding redirects to the product form only for users with write permission.
 * Each handler reads the company id again from the RS user identity instead of keeping it between
 * requests.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Security;
using priraLio.Business;
using priraLio.Web;
using priraLio.Web.RS;
using priraLio.Web.RS.SYBEVAN;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewInventoryPart : RSBasePage
    {

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //Authorization and Initialization
                InitializeNordaVioPage("Parts Inventory");
                RSUserIdentity u = GetRSUserIdentity();
                int companyid = u.RSCompanyId;

                // Binds the unfiltered parent list first; the dropdown then gets an "All"
                // placeholder with the value "0", which matches that unfiltered view.
                LoadInventoryParentCat(companyid, "");

                //Load Inventory Category DDL
                RSSBMDataLookupLoader.LoadInventoryCategoryDDL(companyid, ddlInventoryCategory, "All", "0");
                
            }

        }

        protected void ddlInventoryCategory_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity u = GetRSUserIdentity();
            int companyid = u.RSCompanyId;
            string sql_and = "";
            // The selected value is parsed to an int, so only a number reaches the SQL fragment,
            // and a non-numeric value throws a FormatException. For example, "12" appends "AND
            // ProductId=12", while "All" maps to 0, adds no condition and shows every parent
            // again.
            int productid = Convert.ToInt32(ddlInventoryCategory.SelectedValue);

            if (productid > 0)
                sql_and = "AND ProductId=" + productid;

            LoadInventoryParentCat(companyid, sql_and);
        }

        protected void gvInventoryItem_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity u = GetRSUserIdentity();
            int companyid = u.RSCompanyId;
            // CommandArgument carries the clicked row's product id; the modal opens only when both
            // it and the company id are positive.
            int productid = Convert.ToInt32(e.CommandArgument.ToString());

            if (companyid > 0 && productid > 0)
                ucModalProductControl.ShowModal(companyid, productid, false);
        }

        protected void btnAddInventory_Click(object sender, EventArgs e)
        {
            //Check permission before proceeding
            RSUserIdentity u = GetRSUserIdentity();

            // Without RSCanWrite, the user stays on the page and sees a permission message in a
            // modal.
            if (u.RSCanWrite)
            {
                Response.Redirect("~/RS/SYBEVAN/RSManageProduct.aspx?action=add&cat=part");
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        /// <summary>
        /// sql_and is placed between the WHERE clause and ORDER BY, so it must be empty or begin
        /// with a connector such as AND. Top-level rows are those whose parentid is NULL, '' or 0.
        /// </summary>
        public void LoadInventoryParentCat(int companyid, string sql_and="")
        {

            SqlCommand command;

            SqlParameter parm;
            string SqlStr;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());


            SqlStr = "SELECT ProductId,ProductName,QuantityPerUnit,UnitPrice,UnitsInStock,UnitsOnOrder, ReorderLevel,ProductDesc,Manufacture,Discontinued,ModelNo,ProductCode,ParentId,SupplierID,CompanyId  FROM rs_tblInventory where isequipment=0 and companyid=@companyid and (parentid is null or parentid='' or parentid=0) " 
                   + sql_and + " order by productname";
            
            command = new SqlCommand(SqlStr, conn);

            //Define parameter
            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            command.Parameters.Add(parm);

            SqlDataAdapter sda = new SqlDataAdapter(command);

            conn.Open();

            DataSet dset = new DataSet();
            // Fill runs on the connection already opened above; binding the DataSet shows its
            // first table.
            sda.Fill(dset);
            
            gvInventoryParentList.DataSource = dset;
            gvInventoryParentList.DataBind();

            conn.Close();
           
        }

        /// <summary>
        /// Returns the company's non-equipment parts whose parentid equals productid, ordered by
        /// name; the row-bound handler runs it once for each parent row.
        /// </summary>
        private DataSet GetChildListDataSet(int companyid, int productid)
        {
            SqlCommand command;

            SqlParameter parm;
            string SqlStr;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());


            SqlStr = "SELECT ProductId,ProductName,QuantityPerUnit,UnitPrice,UnitsInStock,UnitsOnOrder, ReorderLevel,ProductDesc,Manufacture,Discontinued,ModelNo,ProductCode,ParentId,SupplierID,CompanyId  FROM rs_tblInventory where isequipment=0 and parentid=@productid and companyid=@companyid order by productname";
            
            command = new SqlCommand(SqlStr, conn);

            //Define parameter
            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@companyid";
            parm.Value = companyid;
            command.Parameters.Add(parm);

            //Define parameter
            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.Int;
            parm.ParameterName = "@productid";
            parm.Value = productid;
            command.Parameters.Add(parm);

            SqlDataAdapter sda = new SqlDataAdapter(command);
            
            conn.Open();

            DataSet dset = new DataSet();
            sda.Fill(dset);

            conn.Close();
            
            return dset;
        }
        
        protected void gvInventoryParentList_OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            RSUserIdentity u = GetRSUserIdentity();
            int companyid = u.RSCompanyId;

            // Header, footer and pager rows have no data item and no nested grid, so only data
            // rows are handled.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridView gv = (GridView)e.Row.FindControl("gvInventoryChildList");

                if (gv != null)
                {
                    if (gv != null)
                    {
                        // DataItem is a DataRowView because the parent grid is bound to a DataSet.
                        DataRowView drv = (DataRowView)e.Row.DataItem;
                        int productid = Convert.ToInt32(drv["ProductId"]);
                        gv.DataSource = GetChildListDataSet(companyid, productid);
                        gv.DataBind();
                    }
                }
            } 
        } 

    }
}
