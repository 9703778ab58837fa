/*
 * Lists the equipment lines of one work order joined to inventory details, and lets a user record
 * a returned quantity, delete a line or open a product editor. A host calls
 * LoadWorkOrderEquipListByID, which saves the work order id in hfWorkOrderId and binds the grid;
 * the return handler later reads that field to rebind. Selecting a row unlocks its return box and
 * button through SetSelectedRowState while the previously selected row is locked again. A return
 * writes ReturnQty and rebinds, while a delete removes the line and redirects to the same URL.
 * Each action checks the user's rights first and shows a modal message when they are missing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderEquipListControl : RSBaseUserControl
    {
        /// <summary>
        /// Nothing is bound here; the grid stays empty until a host calls
        /// LoadWorkOrderEquipListByID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnReturnEquip_OnClick(object sender, EventArgs e)
        {
            // The quantity is read from the grid's selected row, so the return applies to
            // whichever line is currently selected.
            TextBox txtQty = this.gvWorkOrderEquipList.SelectedRow.FindControl("txtReturnQty") as TextBox;
            // An empty or non-numeric quantity does nothing. The grid is not reloaded and the row
            // stays enabled.
            if ((txtQty != null) && (txtQty.Text.Length > 0) && (RSCommonFunctions.IsNumeric(txtQty.Text)))
            {
                RSUserIdentity uidentity = GetRSUserIdentity();
                // The write check comes after input validation, so a user without write rights
                // sees the permission message only when a numeric quantity was entered.
                if (!uidentity.RSCanWrite)
                {
                    ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                    return;
                }
                int companyid = uidentity.RSCompanyId;
                int qty = Convert.ToInt32(txtQty.Text);
                int WorkOrderproductid = Convert.ToInt32(gvWorkOrderEquipList.SelectedValue.ToString());

                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnQty", SqlDbType.Int, 0, ParameterDirection.Input, qty);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderProductId", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderproductid);
                // Matching CompanyId as well as the line id means a line id from another company
                // updates no rows.
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid); 
                // Records only the returned quantity. The isreturned flag is set by the database
                // once the whole quantity is back; inventory stock is not changed here.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "UPDATE rs_tblWorkOrderEquip SET ReturnQty=@ReturnQty WHERE WorkOrderProductId=@WorkOrderProductId AND CompanyId=@CompanyId");
                SQLHelper.ExecuteScalarCmd(cmd);

                // hfWorkOrderId must have been set by an earlier LoadWorkOrderEquipListByID call,
                // or this conversion throws.
                int WorkOrderid = Convert.ToInt32(this.hfWorkOrderId.Value);
                LoadWorkOrderEquipListByID(companyid, WorkOrderid);
            }
        }
        /// <summary>
        /// Mirrors the checkout page: it locks or unlocks the selected row's return box and button,
        /// but here the button is touched only when the text box exists.
        /// </summary>
        private void SetSelectedRowState(bool bstate)
        {
            // SelectedIndex is -1 when no row is selected, and then no row is touched.
            if (gvWorkOrderEquipList.SelectedIndex >= 0)
            {
                TextBox txtQty = this.gvWorkOrderEquipList.SelectedRow.FindControl("txtReturnQty") as TextBox;
                if (txtQty != null)
                {
                    txtQty.Enabled = bstate;
                    // For example, false disables the box with a Gainsboro background and hides
                    // the button; true enables it on white and shows the button.
                    if (!bstate)
                        txtQty.BackColor = System.Drawing.Color.Gainsboro;
                    else
                        txtQty.BackColor = System.Drawing.Color.White;

                    Button btnReturn = this.gvWorkOrderEquipList.SelectedRow.FindControl("btnReturnEquip") as Button;
                    if (btnReturn != null)
                        btnReturn.Visible = bstate;
                }
            }
        }
        /// <summary>
        /// Changing fires while SelectedIndex still points to the previous row, so that row is
        /// locked before the new selection takes effect.
        /// </summary>
        protected void gvWorkOrderEquipList_SelectedIndexChanging(object sender, EventArgs e)
        {
            SetSelectedRowState(false);
        }
        /// <summary>
        /// Changed fires after the index has moved, so only the newly selected row is unlocked.
        /// </summary>
        protected void gvWorkOrderEquipList_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSelectedRowState(true);
        }
        public void LoadWorkOrderEquipListByID(int companyid, int WorkOrderid)
        {
            // Stores the work order id so postback handlers can reload the same list.
            hfWorkOrderId.Value = WorkOrderid.ToString();

            // A left join keeps equipment lines whose inventory item is gone, with null name and
            // stock.
            string cmdtext = @"select pe.WorkOrderproductid, pe.WorkOrderid, pe.productid, pe.quantity, pe.isreturned, pe.returnqty, i.productname, i.unitsinstock, i.ModelNo from rs_tblWorkOrderEquip as pe left join rs_tblInventory i on pe.ProductId=i.productid where pe.workorderid=@WorkOrderid and pe.companyid=@companyid order by productname";
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(cmdtext, connection);
            SqlParameter sqlparam = new SqlParameter();
            sqlparam.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = companyid;
            cmd.Parameters.Add(sqlparam);

            // SqlClient matches parameters by name, so the order in which these two are added does
            // not matter.
            SqlParameter sqlparam2 = new SqlParameter();
            sqlparam2.SqlDbType = System.Data.SqlDbType.Int;
            sqlparam2.ParameterName = "@WorkOrderid";
            sqlparam2.Value = WorkOrderid;
            cmd.Parameters.Add(sqlparam2);

            SqlDataAdapter adapter = new SqlDataAdapter(cmd);
            connection.Open();

            DataSet ds = new DataSet(); 
            adapter.Fill(ds);
            gvWorkOrderEquipList.DataSource = ds;
            // Rebinding replaces the grid's rows with the current database state, including
            // ReturnQty values saved by the return handler.
            gvWorkOrderEquipList.DataBind();
            connection.Close();
        }
        protected void gvWorkOrderEquipList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity uidentity = GetRSUserIdentity();
            // Deleting needs both write and delete rights.
            if (uidentity.RSCanWrite && uidentity.RSCanDelete)
            {
                int companyid = uidentity.RSCompanyId;
                // DataKeys holds WorkOrderproductid, so the grid's DataKeyNames must name that
                // column.
                int WorkOrderproductid = Convert.ToInt32(gvWorkOrderEquipList.DataKeys[e.RowIndex].Value);
                RemoveWorkOrder(companyid, WorkOrderproductid);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        private void RemoveWorkOrder(int companyid, int WorkOrderproductid)
        {
            // A company or line id of zero or less skips the delete and the redirect, so the row
            // stays in the grid.
            if ((companyid > 0) && (WorkOrderproductid > 0))
            {
                SqlCommand cmd = new SqlCommand(); 
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderproductid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderproductid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrderEquip WHERE WorkOrderproductid=@WorkOrderproductid AND companyid=@companyid");
                SQLHelper.ExecuteScalarCmd(cmd);
                int intReturnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                // Redirecting to the same URL reloads the page so the removed line disappears, and
                // ends the current request.
                string redirectTo = Request.RawUrl; 
                Response.Redirect(redirectTo);
            }
        }
        /// <summary>
        /// Opens the product modal for the row's product, needing only write rights, unlike
        /// deletion which also needs delete rights.
        /// </summary>
        protected void gvProduct_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity uidentity = GetRSUserIdentity();
            if (uidentity.RSCanWrite)
            {
                int companyid = uidentity.RSCompanyId;
                // CommandArgument carries the product id as text; a non-numeric value makes
                // Convert.ToInt32 throw a FormatException.
                int productid = Convert.ToInt32(e.CommandArgument.ToString());
                ucModalProductControl.ShowModal(companyid, productid, true);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
    }
}
