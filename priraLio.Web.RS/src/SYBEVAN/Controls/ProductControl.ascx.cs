/*
 * Shows one inventory item, either a product or a piece of equipment, in a form that can be
 * viewed, edited, saved or deleted. LoadProductDataByID fills the text boxes from rs_tblInventory.
 * Page_Load reads the "action" query value on every request to choose which buttons are visible
 * and whether the form is editable. The edit, save and delete handlers then check the user's
 * rights before they act. Save sends every field to the rs_uspSaveInventory stored procedure, and
 * delete removes the item's work-order part rows and then the item itself. The product id in
 * txtProductId and the work order id in hfWorkOrderId carry the item and the return target across
 * postbacks.
 */
using System;
using System.Web.UI;
using AjaxControlToolkit;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using priraLio.Web.RS.AppCode.Lib;
using System.Web.UI.WebControls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class ProductControl : RSBaseUserControl
    {
        /// <summary>
        /// Set once, on the first request, from the workorderid query value; btnReturn_Click reads
        /// it to decide whether to go back to that work order's parts page.
        /// </summary>
        protected HiddenField hfWorkOrderId;

        protected CheckBox chkIsEquipment;
        /// <summary>
        /// Holds the id of the item being edited; save sends 0 when it is empty, and delete acts
        /// only when it parses to a value above 0.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtProductId;
        protected global::System.Web.UI.WebControls.TextBox txtParentId;
        protected global::System.Web.UI.WebControls.TextBox txtSupplierId;
        protected global::System.Web.UI.WebControls.TextBox txtQuantityPerUnit;
        protected global::System.Web.UI.WebControls.TextBox txtUnitPrice;
        protected global::System.Web.UI.WebControls.TextBox txtUnitsInStock;
        protected global::System.Web.UI.WebControls.TextBox txtUnitsOnOrder;
        protected global::System.Web.UI.WebControls.TextBox txtReorderLevel;
        protected global::System.Web.UI.WebControls.TextBox txtProductCode;
        protected global::System.Web.UI.WebControls.TextBox txtProductName;
        protected global::System.Web.UI.WebControls.TextBox txtProductDesc;
        protected global::System.Web.UI.WebControls.TextBox txtManufacture;
        protected global::System.Web.UI.WebControls.TextBox txtModelNo;
        protected global::System.Web.UI.WebControls.TextBox txtSerialNo;
        
        protected global::System.Web.UI.WebControls.CheckBox chkDiscontinued;
        protected global::System.Web.UI.WebControls.Button btnEditProduct;
        protected global::System.Web.UI.WebControls.Button btnSaveProduct;
        protected global::System.Web.UI.WebControls.Button btnDeleteProduct;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected ConfirmButtonExtender cbeSaveProductConfirm;
        protected ConfirmButtonExtender cbeDeleteProductConfirm;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
       
        /// <summary>
        /// Page_Load runs before the button click handlers, so any visibility a click handler sets
        /// overrides what is set here for that response.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Query values are copied only on the first request; on later postbacks the hidden
            // field and checkbox keep their posted values.
            if (!Page.IsPostBack)
            {
                //--------------------------------------
                if (Request.QueryString["workorderid"] != null)
                {
                    hfWorkOrderId.Value = Request.QueryString["workorderid"].ToString();
                }
                //--------------------------------------
               
                if (Request.QueryString["cat"] == "equip")
                    chkIsEquipment.Checked = true;
            }




            // The action value stays in the URL across postbacks, so this branch runs on every
            // request: inventory shows save and delete, edit and add show save only, and any other
            // or missing value disables the controls.
            if (Request.QueryString["action"] == "inventory")
            {
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = true;
                btnDeleteProduct.Visible = true;
            }
            else if (Request.QueryString["action"] == "edit")
            {
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = true;
            }
            else if (Request.QueryString["action"] == "add")
            {
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = true;
            }
            else
            {
                SetControlEnabledState(false);
            }
           
        }

        /// <summary>
        /// Passes this control and the flag to the shared helper; the default of false is what
        /// Page_Load relies on for read-only viewing.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }
      
        /// <summary>
        /// Needs write rights; all controls are enabled first and the equipment checkbox is then
        /// disabled again, so that this one call order leaves only the kind locked.
        /// </summary>
        protected void btnEditProduct_Click(object sender, System.EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            if (ui.RSCanWrite)
            {
                SetControlEnabledState(true);
                chkIsEquipment.Enabled = false;
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = true;
                btnDeleteProduct.Visible = true;
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!","",false);
        }

        /// <summary>
        /// Needs write rights; each numeric box that is empty becomes 0, while text that is not a
        /// number makes Convert throw a FormatException before anything is saved.
        /// </summary>
        protected void btnSaveProduct_Click(object sender, System.EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            if (ui.RSCanWrite)
            {
                int currentcompanyid = ui.RSCompanyId;
                string productname = txtProductName.Text;
                string productdesc = txtProductDesc.Text;
                // For example "" gives 0, "12" gives 12, and "abc" throws before the command is
                // built.
                int quantperunit = txtQuantityPerUnit.Text == "" ? 0 : Convert.ToInt32(txtQuantityPerUnit.Text);
                // The price is parsed with the current culture, so a comma decimal separator is
                // only accepted where the culture uses one.
                decimal unitprice = txtUnitPrice.Text == "" ? 0 : Convert.ToDecimal(txtUnitPrice.Text);
                int unitsinstock = txtUnitsInStock.Text == "" ? 0 : Convert.ToInt32(txtUnitsInStock.Text);
                int unitsonorder = txtUnitsOnOrder.Text == "" ? 0 : Convert.ToInt32(txtUnitsOnOrder.Text);
                int reorderlevel = txtReorderLevel.Text == "" ? 0 : Convert.ToInt32(txtReorderLevel.Text);
                string manufacture = txtManufacture.Text;
                string modelno = txtModelNo.Text;
                string serialno = txtSerialNo.Text;
                string productcode = txtProductCode.Text;             
                int parentid = txtParentId.Text == "" ? 0 : Convert.ToInt32(txtParentId.Text);
                int supplierid = txtSupplierId.Text == "" ? 0 : Convert.ToInt32(txtSupplierId.Text);
                int productid = txtProductId.Text == "" ? 0 : Convert.ToInt32(txtProductId.Text);
                bool disc = false;
                if (chkDiscontinued.Checked)
                    disc = true;
                bool iseq = false;
                if (chkIsEquipment.Checked)
                    iseq = true;

                SqlCommand cmd = new SqlCommand();
                // The first parameter receives the stored procedure's return value; the rest map
                // the form fields by name, with the text lengths fixed at 100 or 25 characters.
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductName", SqlDbType.NVarChar, 100, ParameterDirection.Input, productname);      
                SQLHelper.AddParamToSQLCmd(cmd, "@Manufacture", SqlDbType.NVarChar, 100, ParameterDirection.Input, manufacture);
                SQLHelper.AddParamToSQLCmd(cmd, "@ModelNo", SqlDbType.NVarChar, 25, ParameterDirection.Input, modelno);
                SQLHelper.AddParamToSQLCmd(cmd, "@SerialNo", SqlDbType.NVarChar, 25, ParameterDirection.Input, serialno);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductCode", SqlDbType.NVarChar, 25, ParameterDirection.Input, productcode);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductDesc", SqlDbType.NVarChar, -1, ParameterDirection.Input, productdesc);
                SQLHelper.AddParamToSQLCmd(cmd, "@QuantityPerUnit", SqlDbType.Int, 0, ParameterDirection.Input, quantperunit);
                SQLHelper.AddParamToSQLCmd(cmd, "@UnitPrice", SqlDbType.Money, 0, ParameterDirection.Input, unitprice);
                SQLHelper.AddParamToSQLCmd(cmd, "@UnitsInStock", SqlDbType.Int, 0, ParameterDirection.Input, unitsinstock);
                SQLHelper.AddParamToSQLCmd(cmd, "@UnitsOnOrder", SqlDbType.Int, 0, ParameterDirection.Input, unitsonorder);
                SQLHelper.AddParamToSQLCmd(cmd, "@ReorderLevel", SqlDbType.Int, 0, ParameterDirection.Input, reorderlevel);         
                SQLHelper.AddParamToSQLCmd(cmd, "@ParentId", SqlDbType.Int, 0, ParameterDirection.Input, parentid);
                SQLHelper.AddParamToSQLCmd(cmd, "@SupplierId", SqlDbType.Int, 0, ParameterDirection.Input, supplierid);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductId", SqlDbType.Int, 0, ParameterDirection.Input, productid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, currentcompanyid);
                SQLHelper.AddParamToSQLCmd(cmd, "@Discontinued", SqlDbType.Bit, 0, ParameterDirection.Input, disc);
                SQLHelper.AddParamToSQLCmd(cmd, "@IsEquipment", SqlDbType.Bit, 0, ParameterDirection.Input, iseq);
                // The signed-in user's name is sent along with the item's fields on each save.
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, ui.RSCurrentUser);
                // The same procedure is called for both new items (product id 0) and existing
                // ones; what it does with each case is decided in the database.
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveInventory");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                //-------------------------------
             
                SetControlEnabledState(true);
                // The form is left enabled, but the buttons go back to the view layout, with Edit
                // shown and Save and Delete hidden.
                btnEditProduct.Visible = true;
                btnSaveProduct.Visible = false;
                btnDeleteProduct.Visible = false;
                // An empty URL is passed to the modal, unlike the delete path, which passes a
                // return address.
                ucModalActionMessageControl.ShowModal("Item Successfully Saved!","",true);
                //-------------------------------
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!","",false);
        }

        /// <summary>
        /// Needs both write and delete rights; when the product id is 0 or empty nothing is deleted
        /// and no message is shown.
        /// </summary>
        protected void btnDeleteProduct_Click(object sender, System.EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            if (ui.RSCanWrite && ui.RSCanDelete)
            {
                int companyid = ui.RSCompanyId;
                int productid = txtProductId.Text == "" ? 0 : Convert.ToInt32(txtProductId.Text);
                if (companyid > 0 && productid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    // Both statements run in one batch, work-order part rows first, so that no
                    // part row is left pointing at the removed product id; each statement is
                    // limited to the user's company.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblWorkOrderPart WHERE ProductId=@productid AND CompanyId=@companyid; DELETE FROM rs_tblInventory WHERE ProductId=@productid AND CompanyId=@companyid");
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int returnvalue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    
                    // The return address comes from the session's PreviousURL when it is set, and
                    // otherwise from the request's referrer.
                    string previousurl = string.Empty;
                    if (Session["PreviousURL"] != null)
                        previousurl = Session["PreviousURL"].ToString();
                    else
                        previousurl = Request.UrlReferrer.ToString();

                    ucModalActionMessageControl.ShowModal("Item deleted successfully!", previousurl, true);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!","",false);
        }
        
        /// <summary>
        /// Returns true only when a row matches the product id, the company and the equipment flag
        /// together, and false leaves every field untouched. Unit price is formatted with "0.####",
        /// so 12.5000 shows as "12.5" and 3.0000 as "3". A null Discontinued or IsEquipment value
        /// shows as unchecked. The Delete button is also revealed when the query has action=edit,
        /// which Page_Load alone does not do.
        /// </summary>
        public bool LoadProductDataByID(int companyid, int productid, bool isequipment = false)
        {
            bool retvalue = false;
            string strQuery;
            strQuery = "SELECT ProductId,ProductName,QuantityPerUnit,UnitPrice,UnitsInStock,UnitsOnOrder,ReorderLevel,ProductDesc,Manufacture,Discontinued,ModelNo,ProductCode,ParentId,SupplierID,CompanyId, IsEquipment FROM rs_tblInventory where IsEquipment=@isequipment and ProductId=@productid and companyid=@companyid";
            SqlCommand sqlCommand;
            SqlParameter sqlParameter;
            SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            sqlCommand = new SqlCommand(strQuery, sqlConnection);
            //-----------------------------
            sqlParameter = new SqlParameter();
            sqlParameter.SqlDbType = System.Data.SqlDbType.Int;
            sqlParameter.ParameterName = "@isequipment";
            sqlParameter.Value = isequipment;
            sqlCommand.Parameters.Add(sqlParameter);
            //-----------------------------
            sqlParameter = new SqlParameter();
            sqlParameter.SqlDbType = System.Data.SqlDbType.Int;
            sqlParameter.ParameterName = "@productid";
            sqlParameter.Value = productid;
            sqlCommand.Parameters.Add(sqlParameter);
            //-----------------------------
            sqlParameter = new SqlParameter();
            sqlParameter.SqlDbType = System.Data.SqlDbType.Int;
            sqlParameter.ParameterName = "@companyid";
            sqlParameter.Value = companyid;
            sqlCommand.Parameters.Add(sqlParameter);
            //-----------------------------

            sqlConnection.Open();
            // With CloseConnection, closing the reader would also close the connection; the
            // connection is still closed directly at the end.
            SqlDataReader sqlReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
            if (sqlReader.HasRows)
            {
                // Only the first matching row is read into the form.
                sqlReader.Read();
                //----------------------------
                txtProductId.Text = sqlReader["ProductId"].ToString();

                //----------------------------
                txtProductName.Text = sqlReader["ProductName"].ToString();
                //----------------------------
                txtQuantityPerUnit.Text = sqlReader["QuantityPerUnit"].ToString();
                //----------------------------
                txtUnitPrice.Text =  Convert.ToDecimal(sqlReader["UnitPrice"]).ToString("0.####");
                //----------------------------
                txtUnitsInStock.Text = sqlReader["UnitsInStock"].ToString();
                //----------------------------
                txtUnitsOnOrder.Text = sqlReader["UnitsOnOrder"].ToString();
                //----------------------------
                txtReorderLevel.Text = sqlReader["ReorderLevel"].ToString();
              
                //----------------------------
                txtProductDesc.Text = sqlReader["ProductDesc"].ToString();
                //----------------------------
                txtManufacture.Text = sqlReader["Manufacture"].ToString();
                //----------------------------
                txtModelNo.Text = sqlReader["ModelNo"].ToString();
                //----------------------------
                txtProductCode.Text = sqlReader["ProductCode"].ToString();
                //----------------------------
                txtParentId.Text = sqlReader["ParentId"].ToString();
                //----------------------------
                txtSupplierId.Text = sqlReader["SupplierID"].ToString();
                //----------------------------
                if (sqlReader["Discontinued"] != DBNull.Value)
                    chkDiscontinued.Checked = Convert.ToBoolean(sqlReader["Discontinued"].ToString());
                else
                    chkDiscontinued.Checked = false;
                //----------------------------
                if (sqlReader["IsEquipment"] != DBNull.Value)
                    chkIsEquipment.Checked = Convert.ToBoolean(sqlReader["IsEquipment"].ToString());
                else
                    chkIsEquipment.Checked = false;
                //----------------------------

                if (Request.QueryString["action"] == "edit")
                    btnDeleteProduct.Visible = true;

                retvalue = true;
            }
            sqlConnection.Close();
            return retvalue;
        }
        
        /// <summary>
        /// A work order id above 0 takes the user to that work order's parts page; otherwise the
        /// user goes to the previous URL, taken from the session or the referrer.
        /// </summary>
        protected void btnReturn_Click(object sender, System.EventArgs e)
        {
          
            string previousurl = string.Empty;
            if (Session["PreviousURL"] != null)
                previousurl = Session["PreviousURL"].ToString();
            else
                previousurl = Request.UrlReferrer.ToString();

            // An empty hidden field counts as 0, so the return falls back to the previous URL.
            int currentworkorderid = hfWorkOrderId.Value == "" ? 0 : Convert.ToInt32(hfWorkOrderId.Value);
            if (currentworkorderid > 0)
                Response.Redirect("~/RS/SYBEVAN/RSWorkOrderParts.aspx?workorderid=" + currentworkorderid);
            else
                Response.Redirect(previousurl);
        }
	}
}
