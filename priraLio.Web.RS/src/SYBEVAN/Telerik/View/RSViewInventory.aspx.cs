/*
 * Shows the company's inventory as a Telerik RadTreeList. On first load it pre-expands one
 * top-level item for each of the company's root inventory rows. The tree then gets its data on
 * demand from InventoryData.GetData, using the same company id. Each bound data row gets a link to
 * the product management page for its ProductID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Telerik.Web.UI;

namespace priraLio.Web.RS.SYBEVAN.Telerik.View
{

    public class RSViewInventory : RSBasePage
    {
        protected System.Web.UI.WebControls.Button btnAddInventory;
        protected global::Telerik.Web.UI.RadTreeList RadTreeList1;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Set in Page_Load from the user identity and read by RadTreeList1_NeedDataSource.
        /// </summary>
        private Int32 _companyid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeNordaVioPage("Inventory");

            RSUserIdentity currentUser = this.GetRSUserIdentity();
            _companyid = currentUser.RSCompanyId;


            if (!Page.IsPostBack)
            {
                // The initial expansion is set up only on the first request.
                BuildExpandedIndexes(_companyid);
            }
           
        }

        protected void btnAddInventory_Click(object sender, EventArgs e)
        {
            this.Response.Redirect("~/RS/SYBEVAN/RSManageProduct.aspx?action=add");
        }

        //build the expanded index
        private void BuildExpandedIndexes(Int32 companyid)
        {
            // Root rows are those with a null or zero ParentId. Only their count matters below,
            // since none of the selected columns are read.
            string sqlString = "select * from rs_tblinventory where (ParentId is null or ParentId=0) and companyid=@companyid";

            SqlCommand myCommand = new SqlCommand(sqlString,
              new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString()));
            SqlParameter myParam = new SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);


            myCommand.Connection.Open();
            // CloseConnection ties the connection's lifetime to the reader.
            SqlDataReader iDataReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
            if (iDataReader.HasRows)
            {
                int counter = 0;
                while (iDataReader.Read())
                {
                    // Example: three root rows add expanded indexes with LevelIndex 0, 1 and 2,
                    // all at NestedLevel 0, which are the first three top-level items.
                    RadTreeList1.ExpandedIndexes.Add(new TreeListHierarchyIndex
                    {
                        LevelIndex = counter,
                        NestedLevel = 0
                    });
                    counter++;
                }

            }

            myCommand.Connection.Close();
        }

        protected void RadTreeList1_NeedDataSource(object sender, TreeListNeedDataSourceEventArgs e)
        {
            RadTreeList1.DataSource = InventoryData.GetData(_companyid);

        }

        protected void RadTreeList1_ItemDataBound(object sender, TreeListItemDataBoundEventArgs e)
        {
            if (e.Item is TreeListDataItem)
            {
                TreeListDataItem item = e.Item as TreeListDataItem;
                HyperLink hlnk2 = (HyperLink)item.FindControl("hlProductLink");
                // The href is relative, two folders up from this page, and the ProductID cell text
                // is trimmed before it is appended.
                hlnk2.Attributes["href"] = "../../RSManageProduct.aspx?action=inventory&productid=" + item["ProductID"].Text.Trim();

            }
        }
    }
}
