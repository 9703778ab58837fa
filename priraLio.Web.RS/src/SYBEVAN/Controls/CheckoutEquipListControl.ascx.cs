/*
 * Shows and submits equipment picked for a work order, which is kept in session under
 * CHECKOUT_EQUIP as a List<CheckoutEquip>. Page_Load reads the company from the identity and the
 * work order from the query string on every request, before the button handlers use them.
 * LoadEquipmentList fills in item details from inventory and binds the grid, and deleting a row
 * removes the item from the session list. Submitting inserts one work-order row per valid item,
 * shows a modal that leads back and clears the session list.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Resources;
using priraLio.Web;
using priraLio.Business.WebHelpers;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class CheckoutEquipListControl : RSBaseUserControl
    {
        /// <summary>
        /// Both ids stay 0 when unset, and btnSubmit then skips every insert.
        /// </summary>
        private int _companyid = 0;
        private int _workorderid = 0;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            _companyid = RSIdentity.RSCompanyId;

            // A missing or empty workorderid leaves the field at 0, and a non-numeric value makes
            // Convert.ToInt32 throw.
            if (!String.IsNullOrEmpty(Request.QueryString["workorderid"])) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
        }


        protected void gvEquipmentList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity RSIdentity = GetRSUserIdentity();
            // Removing an item needs both write and delete rights; without them only a message
            // modal is shown.
            if (RSIdentity.RSCanWrite && RSIdentity.RSCanDelete)
            {
                // The row's data key is passed on and compared with each item's ProductId.
                int selectedid = Convert.ToInt32(gvEquipmentList.DataKeys[e.RowIndex].Value);
                RemoveSelectedItemFromList(selectedid);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        private void RemoveSelectedItemFromList(int selectedid)
        {
            List<CheckoutEquip> lstCheckoutEquip = new List<CheckoutEquip>();
            if (Session["CHECKOUT_EQUIP"] != null) lstCheckoutEquip = (List<CheckoutEquip>)Session["CHECKOUT_EQUIP"];
            if (lstCheckoutEquip.Count > 0)
            {
                // Only the first item with a matching ProductId is removed. If no item matches,
                // the list is stored and bound unchanged.
                for (int i = 0; i < lstCheckoutEquip.Count; i++)
                {
                    if (lstCheckoutEquip[i].ProductId == selectedid)
                    {
                        lstCheckoutEquip.RemoveAt(i);
                        break;
                    }
                }
            }

            // Writing the list back creates an empty session list when none existed, and the panel
            // is hidden once the grid has no rows.
            Session["CHECKOUT_EQUIP"] = lstCheckoutEquip;

            gvEquipmentList.DataSource = lstCheckoutEquip;
            gvEquipmentList.DataBind();

            if (gvEquipmentList.Rows.Count > 0)
                pnlEquipmentList.Visible = true;
            else
                pnlEquipmentList.Visible = false;
        }

        public void ShowEquipmentList(int companyid)
        {
            LoadEquipmentList(companyid);
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int productid = 0;
            int quantity = 0;

            List<CheckoutEquip> lstCheckoutEquip = new List<CheckoutEquip>();
            if (Session["CHECKOUT_EQUIP"] != null) lstCheckoutEquip = (List<CheckoutEquip>)Session["CHECKOUT_EQUIP"];

            if (lstCheckoutEquip.Count > 0)
            {
                for (int i = 0; i < lstCheckoutEquip.Count; i++)
                {
                    productid = Convert.ToInt32(lstCheckoutEquip[i].ProductId);
                    quantity = Convert.ToInt32(lstCheckoutEquip[i].Quantity);

                    // Items are saved one at a time. An item with a zero product id or quantity,
                    // or a request without a company or work order, is skipped without notice, yet
                    // the success modal still shows.
                    if (_companyid > 0 && _workorderid > 0 && productid > 0 && quantity > 0)
                    {
                        SaveSelectedPartToWorkOrder(_companyid, _workorderid, productid, quantity);
                    }
                }

                string msg = string.Empty;
                // The return target is the stored PreviousURL, or else the referring URL.
                // tabindex=3 is appended unless some tabindex is already present, so
                // page.aspx?workorderid=5 becomes page.aspx?workorderid=5&tabindex=3.
                if (Session["PreviousURL"] != null)
                    msg = Session["PreviousURL"].ToString();
                else
                    msg = Request.UrlReferrer.ToString();

                if (!msg.Contains("tabindex=")) msg += "&tabindex=3";

                ucModalActionMessageControl.ShowModal("Equipment Added Successfully!", msg, true);
            }
            // The session list is cleared after every submit, even when it held no items.
            Session["CHECKOUT_EQUIP"] = null;
        }
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            int workorderid = 0;
            if (Request.QueryString["workorderid"] != null) workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            // A missing workorderid sends the user to the work order page with workorderid=0.
            Response.Redirect("~/RS/SYBEVAN/RSWorkOrderEquips.aspx?workorderid=" + workorderid);
        }

        private void SaveSelectedPartToWorkOrder(int companyid, int WorkOrderid, int productid, int quantity)
        {
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@quantity", SqlDbType.Int, 0, ParameterDirection.Input, quantity);
            SQLHelper.AddParamToSQLCmd(cmd, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
            SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            // The unit price is taken from the company's inventory row for the product at the time
            // of the insert.
            SQLHelper.SetCommandType(cmd, CommandType.Text, "INSERT INTO rs_tblWorkOrderEquip (WorkOrderid, productid, quantity, companyid, unitprice) VALUES(@WorkOrderid, @productid, @quantity, @companyid, (select i.unitprice from rs_tblInventory i where i.productid=@productid and i.companyid=@companyid))");
            SQLHelper.ExecuteScalarCmd(cmd);
            int Result = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
        }

        public void LoadEquipmentList(int companyid)
        {
            // With no session list the method does nothing, and the grid and panel stay as they
            // were.
            if (Session["CHECKOUT_EQUIP"] != null)
            {
                List<CheckoutEquip> lstCheckoutEquip = new List<CheckoutEquip>();

                lstCheckoutEquip = (List<CheckoutEquip>)Session["CHECKOUT_EQUIP"];

                if (lstCheckoutEquip.Count > 0)
                {
                    // Reads every equipment row of the company that has a parent, with the
                    // parent's product name as CategoryName. The rows are used only to fill in
                    // details of items already in the list.
                    string sql = @"SELECT c.ProductId,c.ProductName,c.QuantityPerUnit,c.UnitPrice,c.UnitsInStock,c.UnitsOnOrder, '0' AS Quanity, c.ProductDesc,c.Discontinued,c.ModelNo,c.ProductCode,c.ParentId, (SELECT p.ProductName FROM rs_tblInventory p WHERE p.ProductId=c.ParentId) as CategoryName,c.SupplierID,c.CompanyId  FROM rs_tblInventory c WHERE c.IsEquipment=1 AND c.companyid=@companyid AND c.ParentId > 0  order by CategoryName ";

                    SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                    SqlCommand cmd = new SqlCommand(sql, connection);
                    SqlParameter param = new SqlParameter();
                    param.SqlDbType = System.Data.SqlDbType.Int;
                    param.ParameterName = "@companyid";
                    param.Value = companyid;
                    cmd.Parameters.Add(param);

                    connection.Open();
                    SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    if (dr.HasRows)
                    {
                        // Each inventory row updates at most the first list item with the same
                        // ProductId, and list items with no matching row keep the details they
                        // had.
                        while (dr.Read())
                        {
                            if (lstCheckoutEquip.Count > 0)
                            {
                                for (int i = 0; i < lstCheckoutEquip.Count; i++)
                                {
                                    if (lstCheckoutEquip[i].ProductId == int.Parse(dr["ProductId"].ToString()))
                                    {
                                        lstCheckoutEquip[i].ProductName = dr["ProductName"].ToString();
                                        lstCheckoutEquip[i].UnitPrice = Convert.ToDecimal(dr["UnitPrice"].ToString());
                                        lstCheckoutEquip[i].ParentId = int.Parse(dr["ParentId"].ToString());
                                        lstCheckoutEquip[i].ModelNo = dr["ModelNo"].ToString();

                                        break;
                                    }
                                }
                            }
                        }
                    }

                    gvEquipmentList.DataSource = lstCheckoutEquip;
                    gvEquipmentList.DataBind();
                    connection.Close();

                    // The panel shows whenever the session list has items, even if no inventory
                    // row matched them.
                    pnlEquipmentList.Visible = true;
                }
                else
                {
                    pnlEquipmentList.Visible = false;
                }
            }
        }
    }
}
