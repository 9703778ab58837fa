/*
 * Lets a user pick inventory parts for a work order or estimate and collect them with quantities
 * in a session list. On first load the grid shows the company's non-equipment items that have a
 * parent; when a work order or estimate id is given, items already on it are left out. Selecting a
 * row enables only that row's quantity box and add button. Adding stores the product and quantity
 * in SHOPPING_PARTLIST, replacing any earlier entry for that product, and shows the list control.
 * Return goes to the estimate or work order parts page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSShoppingPart : RSBasePage
    {

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // All loading happens on the first request; later requests rely on the grid's own
            // state and the session table.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Inventory");


                RSUserIdentity identity = GetRSUserIdentity();
                int icompanyid = identity.RSCompanyId;

                int iWorkOrderId = 0;
                int iEstimateid = 0;

                // Both filters can run: when workorderid and Estimateid are both present, the
                // estimate list binds last and is the one shown.
                if (Request.QueryString["workorderid"] != null)
                {
                    iWorkOrderId = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                    LoadInventoryListFilterByWorkOrderID(icompanyid, iWorkOrderId);
                }
                if (Request.QueryString["Estimateid"] != null)
                {
                    iEstimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());
                    LoadInventoryListFilterByEstimateID(icompanyid, iEstimateid);
                }
               
                // The full list is bound only when neither id is above zero. For example,
                // workorderid=0 first binds the work order filter with id 0 and then replaces it
                // with the full list.
                if (iWorkOrderId == 0 && iEstimateid == 0)
                {
                    LoadInventoryList(icompanyid);
                }


                // The part list control stays hidden until an add shows it.
                ucShoppingPartListControl.Visible = false; // make it invisible
                priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSSBMDataLookupLoader.LoadInventoryCategoryDDL(icompanyid, ddlInventoryCategory, "All", "0");
            }
        }

        protected void gvInventoryItem_Edit(object sender, System.Web.UI.WebControls.CommandEventArgs e)
        {
            RSUserIdentity identity = GetRSUserIdentity();
            int icompanyid = identity.RSCompanyId;


            // The command argument carries the product id; a zero product or company skips the
            // modal.
            int iProductId = Convert.ToInt32(e.CommandArgument.ToString());
            if (icompanyid > 0 && iProductId > 0)
                ucModalProductControl.ShowModal(icompanyid, iProductId, false);
                      
        }


        protected void btnReturn_Click(object sender, EventArgs e)
        {
            int workorderid = 0;
            if (Request.QueryString["workorderid"] != null)
                workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
            
            int iEstimateid = 0;
            if (Request.QueryString["Estimateid"] != null)
                iEstimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());

            
            // Only isEstimate=1 leads to the estimate parts page. Any other value, or none, goes
            // to the work order parts page, with id 0 when workorderid is absent.
            if (Request.QueryString["isEstimate"] == "1")
                Response.Redirect("~/RS/SYBEVAN/RSEstimateParts.aspx?&Estimateid=" + iEstimateid);
            else
                Response.Redirect("~/RS/SYBEVAN/RSWorkOrderParts.aspx?&workorderid=" + workorderid);
            
        }


        private void ViewShoppingPart()
        {
            RSUserIdentity identity = GetRSUserIdentity();

            int icompanyid = identity.RSCompanyId;
            // Called after every add attempt by a user with write rights, even when the quantity
            // was rejected.
            ucShoppingPartListControl.ShowShoppingPartList(icompanyid);
            ucShoppingPartListControl.Visible = true; // make it visible
            
        }


        protected void btnAddPart_OnClick(object sender, EventArgs e)
        {
            RSUserIdentity identity = GetRSUserIdentity();

            if (identity.RSCanWrite)
            {
                // The quantity box is looked up in the selected row, so a row must be selected
                // before add is clicked.
                TextBox txtQty = this.gvInventoryList.SelectedRow.FindControl("txtQuantity") as TextBox;
                // An empty or non-numeric quantity skips the add and leaves the session list
                // unchanged.
                if (txtQty != null && txtQty.Text.Length > 0 && RSCommonFunctions.IsNumeric(txtQty.Text))
                {
                    int iQty = Convert.ToInt32(txtQty.Text);
                    // SelectedValue is the grid's key for the selected row, used as the product
                    // id.
                    int iProductId = Convert.ToInt32(gvInventoryList.SelectedValue.ToString());

                    List<ShoppingPart> ssl = new List<ShoppingPart>();
                    if (this.Session["SHOPPING_PARTLIST"] != null)
                        ssl = (List<ShoppingPart>)this.Session["SHOPPING_PARTLIST"];

                    //remove existing if any
                    if (ssl.Count > 0)
                    {
                        // At most one earlier entry for the product is removed, so the new
                        // quantity replaces the old one instead of adding to it. Product 7 at
                        // quantity 2 followed by product 7 at quantity 5 leaves one entry, 7 at 5,
                        // now at the end of the list.
                        for (int i = 0; i < ssl.Count; i++)
                        {
                            if (ssl[i].ProductId == iProductId)
                            {
                                ssl.RemoveAt(i);
                                break;
                            }
                        }
                    }

                    //reset quantity;
                    txtQty.Text = "";
                    // Only the product id and quantity are filled; the other constructor arguments
                    // are empty strings and zeros.
                    ssl.Add(new ShoppingPart(iProductId,iQty,"",0,0,""));  
                    
                    // Writing the list back also stores it under the key when it was newly created
                    // here.
                    this.Session["SHOPPING_PARTLIST"] = ssl;


                    // The row is locked before the selection is cleared, because
                    // SetSelectedRowState acts only while a row is selected.
                    SetSelectedRowState(false);
                    gvInventoryList.SelectedIndex = -1;
                }

                 ViewShoppingPart();

            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        private void SetSelectedRowState(bool bstate)
        {
            // Acts on the selected row only; with no selection nothing changes.
            if (gvInventoryList.SelectedIndex >= 0)
            {
                TextBox txtqty = this.gvInventoryList.SelectedRow.FindControl("txtQuantity") as TextBox;
                if (txtqty != null)
                {
                    // false disables the quantity box, greys it and hides the add button; true
                    // enables the box, makes it white and shows the button.
                    txtqty.Enabled = bstate;
                    if (bstate == false)
                        txtqty.BackColor = Color.Gainsboro;
                    else
                        txtqty.BackColor = Color.White;
                }

                Button btn = this.gvInventoryList.SelectedRow.FindControl("btnAddPart") as Button;
                if (btn != null)
                    btn.Visible = bstate;

            }
        }

        protected void gvInventoryList_SelectedIndexChanging(object sender, EventArgs e)
        {
            // The changing event fires before the index moves, so this locks the row selected
            // until now; the changed handler then unlocks the newly selected row.
            SetSelectedRowState(false);
        }

        protected void gvInventoryList_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSelectedRowState(true);
        }

        /// <summary>
        /// Loads the inventory list doesn't include ones already in the Estimate part table. 
        /// </summary>
        /// <param name="companyid">The companyid.</param>
        /// <param name="Estimateid">The Estimateid.</param>
        public void LoadInventoryListFilterByEstimateID(int companyid, int Estimateid)
        {
            string getMySQLqry;
            // Same columns and filters as LoadInventoryList, plus a NOT IN on rs_tblEstimatePart
            // so products already on this estimate are not offered again. CategoryName is the
            // ProductName of the parent row, and ParentId > 0 leaves out rows with no parent.
            getMySQLqry = "SELECT c.ProductId,c.ProductName,c.QuantityPerUnit,c.UnitPrice,c.UnitsInStock,c.UnitsOnOrder, " +
            "c.ReorderLevel,c.ProductDesc,c.Manufacture,c.Discontinued,c.ModelNo,c.ProductCode,c.ParentId, " +
            "(SELECT p.ProductName FROM rs_tblInventory p WHERE p.ProductId=c.ParentId) as CategoryName,c.SupplierID,c.CompanyId " +
            " FROM rs_tblInventory c WHERE c.IsEquipment=0 AND c.companyid=@companyid AND c.ParentId > 0 " +
            "AND c.ProductId NOT IN(SELECT o.ProductId FROM rs_tblEstimatePart o WHERE o.EstimateId=@EstimateId) " +
            " order by CategoryName ";

            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            SqlCommand cmd = new SqlCommand(getMySQLqry, conn);
            SqlParameter prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@companyid";
            prmCompanyName.Value = companyid;

            cmd.Parameters.Add(prmCompanyName);

            prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@Estimateid";
            prmCompanyName.Value = Estimateid;
            cmd.Parameters.Add(prmCompanyName);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            conn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            // The table is kept in session under DATATABLE for paging and sorting; each of the
            // three loaders overwrites it.
            this.Session["DATATABLE"] = ds.Tables[0];
            gvInventoryList.DataSource = ds;
            gvInventoryList.DataBind();

            conn.Close();
        }

        /// <summary>
        /// Loads the inventory list doesn't include ones already in the work order part table. 
        /// </summary>
        /// <param name="companyid">The companyid.</param>
        /// <param name="WorkOrderid">The WorkOrderid.</param>
        public void LoadInventoryListFilterByWorkOrderID(int companyid, int WorkOrderid)
        {
            string getMySQLqry;
            // Like the estimate loader, except that it leaves out products already in
            // rs_tblWorkOrderPart for this work order.
            getMySQLqry = "SELECT c.ProductId,c.ProductName,c.QuantityPerUnit,c.UnitPrice,c.UnitsInStock,c.UnitsOnOrder, " +
            "c.ReorderLevel,c.ProductDesc,c.Manufacture,c.Discontinued,c.ModelNo,c.ProductCode,c.ParentId, " +
            "(SELECT p.ProductName FROM rs_tblInventory p WHERE p.ProductId=c.ParentId) as CategoryName,c.SupplierID,c.CompanyId " +
            " FROM rs_tblInventory c WHERE c.IsEquipment=0 AND c.companyid=@companyid AND c.ParentId > 0 " +
            "AND c.ProductId NOT IN(SELECT o.ProductId FROM rs_tblWorkOrderPart o WHERE o.workorderid=@WorkOrderId) " +
            " order by CategoryName ";

            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            SqlCommand cmd = new SqlCommand(getMySQLqry, conn);
            SqlParameter prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@companyid";
            prmCompanyName.Value = companyid;

            cmd.Parameters.Add(prmCompanyName);

            prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@WorkOrderid";
            prmCompanyName.Value = WorkOrderid;
            cmd.Parameters.Add(prmCompanyName);


            SqlDataAdapter da = new SqlDataAdapter(cmd);

            conn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            this.Session["DATATABLE"] = ds.Tables[0];
            gvInventoryList.DataSource = ds;
            gvInventoryList.DataBind();

            conn.Close();
        }

        /// <summary>
        /// Loads all the inventory list
        /// </summary>
        /// <param name="companyid">The companyid.</param>
        public void LoadInventoryList(int companyid)
        {
            //grab list of items
            string getMySQLqry;
            // No exclusion: every non-equipment item of the company that has a parent, ordered by
            // its category name.
            getMySQLqry = "SELECT c.ProductId,c.ProductName,c.QuantityPerUnit,c.UnitPrice,c.UnitsInStock,c.UnitsOnOrder, " +
            "c.ReorderLevel,c.ProductDesc,c.Manufacture,c.Discontinued,c.ModelNo,c.ProductCode,c.ParentId, " +
            "(SELECT p.ProductName FROM rs_tblInventory p WHERE p.ProductId=c.ParentId) as CategoryName,c.SupplierID,c.CompanyId " +
            " FROM rs_tblInventory c WHERE c.IsEquipment=0 AND c.companyid=@companyid AND c.ParentId > 0" +
            " order by CategoryName ";

            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            SqlCommand cmd = new SqlCommand(getMySQLqry, conn);
            SqlParameter prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@companyid";
            prmCompanyName.Value = companyid;

            cmd.Parameters.Add(prmCompanyName);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            conn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            this.Session["DATATABLE"] = ds.Tables[0];
            gvInventoryList.DataSource = ds;
            gvInventoryList.DataBind();

            conn.Close();
        }




        #region Sorting Code

        /// <summary>
        /// Turns the grid's direction into the keyword DataView.Sort takes; SortDirection has only
        /// these two values.
        /// </summary>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
            string newSortDirection = String.Empty;

            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    newSortDirection = "ASC";
                    break;

                case SortDirection.Descending:
                    newSortDirection = "DESC";
                    break;
            }

            return newSortDirection;
        }

        protected void gvInventoryList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvInventoryList.PageIndex = e.NewPageIndex;
            // Paging rebinds the session table in its query order, not a sorted view.
            gvInventoryList.DataSource = this.Session["DATATABLE"] as DataTable;
            gvInventoryList.DataBind();
        }

        /// <summary>
        /// Handles the Sorting event of the gvInventoryList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewSortEventArgs" /> instance containing the event data.</param>
        protected void gvInventoryList_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Without a session table nothing is rebound. With one, a view over it is sorted by
            // the clicked column; for example, UnitPrice with Ascending gives "UnitPrice ASC".
            var _dataTable = this.Session["DATATABLE"] as DataTable;

            if (_dataTable != null)
            {
                var _dataView = new DataView(_dataTable);
                // The shared helper keeps each column's next direction in ViewState.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                _dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvInventoryList.DataSource = _dataView;
                gvInventoryList.DataBind();
            }
        }

        #endregion
    }
}
