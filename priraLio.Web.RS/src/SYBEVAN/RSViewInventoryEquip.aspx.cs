/*
 * Lists equipment inventory as a two-level grid. The first request loads the company's top-level
 * equipment items. As each parent row is bound, the handler queries that item's children and binds
 * them into the nested grid inside the row, so one extra query runs per parent row. Row commands
 * open a product modal for editing, a drop-down chooses which checkout or return view to show, and
 * adding inventory redirects to the product page when the user may write.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewInventoryEquip : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Equipment Inventory");

                RSUserIdentity rsui = GetRSUserIdentity();
                int companyid = rsui.RSCompanyId;

                LoadInventoryParentCat(companyid);
            }
        }

        protected void gvInventoryItem_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            int companyid = rsui.RSCompanyId;
            // CommandArgument carries the product id; the modal opens only when both the company
            // and product ids are positive.
            int productid = Convert.ToInt32(e.CommandArgument.ToString());

            if ((companyid > 0) && (productid > 0))
                ucModalProductControl.ShowModal(companyid, productid, true);
        }

        // This event executed when the view button is clicked
        protected void btnViewCheckoutReturnEquip_Click(object sender, EventArgs e)
        {
            // The selected value is parsed with Convert.ToBoolean, so it must be the text True or
            // False in any letter case; other text throws a FormatException.
            bool returnEquip = Convert.ToBoolean(ddlCheckoutReturnEquip.SelectedValue.ToString());

            ucModalViewCheckoutReturnEquipControl.ShowModalCheckoutReturnEquip(returnEquip);
        }

        protected void btnAddInventory_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            // Users without write rights get a modal message instead of the redirect; the redirect
            // carries action=add and cat=equip in its query string.
            if (rsui.RSCanWrite) 
            {
                Response.Redirect("~/RS/SYBEVAN/RSManageProduct.aspx?action=add&cat=equip");
               
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        public void LoadInventoryParentCat(int companyid)
        {
            // Top-level items are equipment rows whose parentid is null, empty text or 0, sorted
            // by product name; their children are fetched per row by GetChildListDataSet.
            string sql = "SELECT ProductId,ProductName,QuantityPerUnit,UnitPrice,UnitsInStock,UnitsOnOrder, ReorderLevel,ProductDesc,Manufacture,Discontinued,ModelNo,ProductCode,ParentId,SupplierID,CompanyId  FROM rs_tblInventory where isequipment=1 and companyid=@companyid and (parentid is null or parentid='' or parentid=0) order by productname";

            SqlConnection myConnection;
            myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            SqlParameter CompanyIdParameter = new SqlParameter();
            CompanyIdParameter.SqlDbType = SqlDbType.Int;
            CompanyIdParameter.ParameterName = "@companyid";
            CompanyIdParameter.Value = companyid;
            myCommand.Parameters.Add(CompanyIdParameter);

            SqlDataAdapter ad = new SqlDataAdapter(myCommand);

            myConnection.Open();
            DataSet ds = new DataSet();
            ad.Fill(ds);

            gvInventoryParentList.DataSource = ds;
            gvInventoryParentList.DataBind();

            myConnection.Close();

        }
        private DataSet GetChildListDataSet(int companyid, int productid)
        {
            // Returns the equipment rows whose parentid equals the given product id, for the same
            // company. An item with no children yields a DataSet holding one empty table.
            string sql = "SELECT ProductId,ProductName,QuantityPerUnit,UnitPrice,UnitsInStock,UnitsOnOrder, ReorderLevel,ProductDesc,Manufacture,Discontinued,ModelNo,ProductCode,ParentId,SupplierID,CompanyId  FROM rs_tblInventory where isequipment=1 and parentid=@productid and companyid=@companyid order by productname";

            SqlConnection myConnection;
            myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, myConnection);

            SqlParameter CompanyIdParameter = new SqlParameter();
            CompanyIdParameter.SqlDbType = SqlDbType.Int;
            CompanyIdParameter.ParameterName = "@companyid";
            CompanyIdParameter.Value = companyid;
            myCommand.Parameters.Add(CompanyIdParameter);

            SqlParameter ProductIdParameter = new SqlParameter();
            ProductIdParameter.SqlDbType = SqlDbType.Int;
            ProductIdParameter.ParameterName = "@productid";
            ProductIdParameter.Value = productid;
            myCommand.Parameters.Add(ProductIdParameter);

            SqlDataAdapter ad = new SqlDataAdapter(myCommand);

            myConnection.Open();
            DataSet ds = new DataSet();
            ad.Fill(ds);
           
            myConnection.Close();
            return ds;
        }
        protected void gvInventoryParentList_OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            // The identity is read once for every bound row, header and footer included, before
            // the row type is checked.
            RSUserIdentity rsui = GetRSUserIdentity();
            int companyid = rsui.RSCompanyId;

            // Only data rows hold a child grid. For a parent with ProductId 12, the child grid is
            // bound to the items whose parentid is 12.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                //get a reference to the ChildGridView
                GridView gvInventoryChildList = (GridView)e.Row.FindControl("gvInventoryChildList");
                if ((gvInventoryChildList != null) && (gvInventoryChildList != null))
                {
                    //get the parent product record and bind its child items to grid
                    DataRowView drv = (DataRowView)e.Row.DataItem;

                    int childproductid = Convert.ToInt32(drv["ProductId"]);

                    gvInventoryChildList.DataSource = GetChildListDataSet(companyid, childproductid);
                    gvInventoryChildList.DataBind();
                }
            }
        }
    }
}
