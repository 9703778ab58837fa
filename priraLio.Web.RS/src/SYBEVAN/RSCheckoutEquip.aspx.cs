/*
 * Lists the company's equipment that is not yet attached to the work order named in the query
 * string. The user selects a row, enters a quantity and adds it to a checkout list kept in session
 * under "CHECKOUT_EQUIP", which a list control then displays. Selecting a row enables that row's
 * quantity box and checkout button, and leaving it disables them again. Return goes back to the
 * work order's equipment page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSCheckoutEquip : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Inventory");

                RSUserIdentity uidentity = GetRSUserIdentity();
                int companyid = uidentity.RSCompanyId;
                // On first load the page needs workorderid in the query string to filter out parts
                // already on the order.
                int workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                LoadInventoryList(companyid, workorderid);
                // The checkout list stays hidden until the first add click.
                this.ucCheckoutEquipListControl.Visible = false;
            }
        }
        protected void gvInventoryItem_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity uidentity = GetRSUserIdentity();
            int companyid = uidentity.RSCompanyId;
            int productid = Convert.ToInt32(e.CommandArgument.ToString());
            // The product modal opens only for a positive company id and a positive product id.
            if ((companyid > 0) && (productid > 0))
                this.ucModalProductControl.ShowModal(companyid, productid, true);
        }
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            int workorderid = 0;
            if (Request.QueryString["workorderid"] != null)
                workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            // When the query string has no id, the redirect uses workorderid 0.
            Response.Redirect("~/RS/SYBEVAN/RSWorkOrderEquips.aspx?&workorderid=" + workorderid);
        }

        private void ViewCheckoutEquip()
        {
            RSUserIdentity uidentity = GetRSUserIdentity();
            int companyid = uidentity.RSCompanyId;
            this.ucCheckoutEquipListControl.ShowEquipmentList(companyid);
            this.ucCheckoutEquipListControl.Visible = true;
        }
        protected void btnCheckoutEquip_OnClick(object sender, EventArgs e)
        {
            TextBox txtQty = this.gvInventoryList.SelectedRow.FindControl("txtQuantity") as TextBox;
            if ((txtQty != null) && (txtQty.Text.Length > 0) && (RSCommonFunctions.IsNumeric(txtQty.Text)))
            {
                int qty = Convert.ToInt32(txtQty.Text);
                int productid = Convert.ToInt32(gvInventoryList.SelectedValue.ToString());
                List<CheckoutEquip> equiplist = new List<CheckoutEquip>();

                //retrieve prev. added items from session
                if (Session["CHECKOUT_EQUIP"] != null)
                    equiplist = (List<CheckoutEquip>)Session["CHECKOUT_EQUIP"];

                // Removing an earlier entry for the same product makes a re-add replace its
                // quantity instead of duplicating it. For example, product 7 with quantity 2
                // followed by a new quantity of 5 leaves one entry, 7 with 5, at the end of the
                // list.
                if (equiplist.Count > 0)
                {
                    for (int i = 0; i < equiplist.Count; i++)
                    {
                        if (equiplist[i].ProductId == productid)
                        {
                            equiplist.RemoveAt(i);
                            break;
                        }
                    }
                }

                txtQty.Text = "";
                //setup equip object
                equiplist.Add(new CheckoutEquip(productid, qty, "", 0, 0, ""));

                //save back to session
                Session["CHECKOUT_EQUIP"] = equiplist;
                // The row is disabled before the selection is cleared, because SetSelectedRowState
                // acts only while SelectedIndex is 0 or more.
                SetSelectedRowState(false);
                gvInventoryList.SelectedIndex = -1;

            }

            ViewCheckoutEquip();
        }
        /// <summary>
        /// When a row is selected, enables or disables its quantity box and checkout button
        /// together, and greys the box while it is disabled.
        /// </summary>
        private void SetSelectedRowState(bool bstate)
        {
            if (gvInventoryList.SelectedIndex >= 0)
            {
                TextBox txtQty = this.gvInventoryList.SelectedRow.FindControl("txtQuantity") as TextBox;
                if (txtQty != null)
                {
                    txtQty.Enabled = bstate;
                    if (!bstate)
                        txtQty.BackColor = System.Drawing.Color.Gainsboro;
                    else
                        txtQty.BackColor = System.Drawing.Color.White;
                }

                Button btnCheck = this.gvInventoryList.SelectedRow.FindControl("btnCheckoutEquip") as Button;
                if (btnCheck != null)
                    btnCheck.Visible = bstate;
            }
        }
        protected void gvInventoryList_SelectedIndexChanging(object sender, EventArgs e)
        {
            // Changing fires while the old row is still selected, so that row is locked before
            // Changed unlocks the new one.
            SetSelectedRowState(false);
        }
        protected void gvInventoryList_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSelectedRowState(true);
        }
        /// <summary>
        /// Fills the grid with equipment rows of the company that have a parent (ParentId &gt; 0),
        /// excluding products already in rs_tblWorkOrderPart for this work order. CategoryName is
        /// the parent row's ProductName, and the results are ordered by it.
        /// </summary>
        public void LoadInventoryList(int companyid, int WorkOrderid)
        {
            string cmdtext = @"SELECT c.ProductId,c.ProductName,c.QuantityPerUnit,c.UnitPrice,c.UnitsInStock,c.UnitsOnOrder,
      c.ReorderLevel,c.ProductDesc,c.Manufacture,c.Discontinued,c.ModelNo,c.ProductCode,c.ParentId,
      (SELECT p.ProductName FROM rs_tblInventory p WHERE p.ProductId=c.ParentId) as CategoryName,c.SupplierID,c.CompanyId 
      FROM rs_tblInventory c 
      WHERE c.IsEquipment=1 AND c.companyid=@companyid AND c.ParentId > 0
      AND c.ProductId NOT IN(SELECT o.ProductId FROM rs_tblWorkOrderPart o WHERE o.workorderid=@WorkOrderId) 
      order by CategoryName ";

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            SqlParameter sqlparam2 = new SqlParameter();
            sqlparam2.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam2.ParameterName = "@WorkOrderid";
            sqlparam2.Value = WorkOrderid;
            cmd.Parameters.Add(sqlparam2);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            connection.Open();

            DataSet ds = new DataSet();
            adapter.Fill(ds);
            gvInventoryList.DataSource = ds;
            gvInventoryList.DataBind();
            connection.Close();
        }
    }
}
