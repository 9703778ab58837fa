/*
 * Code-behind for a modal popup that shows one inventory item of the current company, lets a user
 * with write rights edit it and save it through a stored procedure, and lets a user with write and
 * delete rights remove it together with the work order part rows that use it. ShowModal is the
 * entry point: it loads the row through LoadProductDataByID and opens the popup read-only if the
 * row was found, or in edit mode if it was not. The Edit, Save and Delete handlers check the
 * RSUserIdentity rights, toggle which buttons are visible, and enable or disable the form through
 * SetControlEnabledState. The hidden field hfRedirectURL is the shared state between calls: it is
 * cleared on open and on refused actions, and set to the current URL after a successful save or
 * delete. btnReturn_Click reads it to choose between reloading the host page and just hiding the
 * popup.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Collections.Specialized;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;

using System.Data.SqlClient;
using System.Drawing;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalProductControl : RSBaseUserControl
    {
        /// <summary>
        /// Nothing runs on load; the form is only filled when a host calls ShowModal.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// SetControlEnabledState: This method is called from several of the button events to reset the controls to either editable or not.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelProduct.ContentTemplateContainer, bstate);
        }

        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || url[0] != '/')
                return false;

            return url.Length == 1 || (url[1] != '/' && url[1] != '\\');
        }

        /// <summary>
        /// A non-empty hfRedirectURL means a save or delete succeeded, so the host page is reloaded
        /// to show the change; otherwise the popup is simply closed.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            if (hfRedirectURL.Value.Length > 0)
            {
                // Request.QueryString is read-only, so it is reparsed into a writable collection.
                // ToString on that collection re-encodes it, e.g. "id=5&tabindex=0".
                NameValueCollection qscoll = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                string substr = "?" + qscoll.ToString();
                string relurl = Request.Url.AbsolutePath;

                // On an estimate detail page the tabindex parameter is forced to 2, e.g.
                // "?id=5&tabindex=0" becomes "?id=5&tabindex=2". A missing tabindex is added,
                // which gives "?id=5&tabindex=2".
                if (relurl.Contains("RSEstimateDetail"))
                {
                    qscoll.Set("tabindex", "2");
                    substr = "?" + qscoll.ToString();
                    relurl = relurl + substr;

                    Response.Redirect(relurl);
                }
                else if (relurl.Contains("RSWorkOrderDetail"))
                {
                    // Work order detail pages are reloaded at the same path with the query string
                    // unchanged.
                    relurl = relurl + substr;
                    Response.Redirect(relurl);
                }
                else
                {
                    // Any other host page goes to the stored URL, but only if IsLocalUrl accepts
                    // it; otherwise the current request's raw URL is reloaded.
                    Response.Redirect(IsLocalUrl(hfRedirectURL.Value) ? hfRedirectURL.Value : Request.RawUrl);
                }
            }
            else
            {
                mpeModalProduct.Hide();
            }
        }

        /// <summary>
        /// Switches the read-only popup into edit mode by swapping Edit for Save and Delete.
        /// Without write rights, all three buttons are hidden and the form stays locked.
        /// </summary>
        protected void btnEditProduct_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuidc = GetRSUserIdentity();
            if (rsuidc.RSCanWrite)
            {
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = true;
                btnDeleteProduct.Visible = true;
                SetControlEnabledState(true);
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = false;
                btnDeleteProduct.Visible = false;
                SetControlEnabledState(false);
            }
        }

        /// <summary>
        /// Reads every field back from the form and sends it to rs_uspSaveInventory along with the
        /// user's company and user name.
        /// </summary>
        protected void btnSaveProduct_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuidc = GetRSUserIdentity();
            if (rsuidc.RSCanWrite)
            {
                int companyid = rsuidc.RSCompanyId;

                string prodname = txtProductName.Text;
                string proddesc = txtProductDesc.Text;
                // A blank numeric box becomes 0. Text that is not a number makes Convert throw a
                // FormatException before anything is sent. Decimal parsing follows the current
                // culture's number format.
                int quantperunit = (txtQuantityPerUnit.Text == "") ? (0) : (Convert.ToInt32(txtQuantityPerUnit.Text));
                decimal unitprice = (txtUnitPrice.Text == "") ? (0) : (Convert.ToDecimal(txtUnitPrice.Text));
                int unitsinstock = (txtUnitsInStock.Text == "") ? (0) : (Convert.ToInt32(txtUnitsInStock.Text));
                int unitsonorder = (txtUnitsOnOrder.Text == "") ? (0) : (Convert.ToInt32(txtUnitsOnOrder.Text));
                int reorderlv = (txtReorderLevel.Text == "") ? (0) : (Convert.ToInt32(txtReorderLevel.Text));
                string manufacture = txtManufacture.Text;
                string modelno = txtModelNo.Text;
                string serialno = txtSerialNo.Text;
                string prodcode = txtProductCode.Text;
                int parentid = (txtParentId.Text == "") ? (0) : (Convert.ToInt32(txtParentId.Text));
                int supplierid = (txtSupplierId.Text == "") ? (0) : (Convert.ToInt32(txtSupplierId.Text));

                // The id comes from the textbox that LoadProductDataByID filled, so it is also set
                // when no row was found.
                int productid = (txtProductId.Text == "") ? (0) : (Convert.ToInt32(txtProductId.Text));

                bool bdiscontinued = false;
                if (chkDiscontinued.Checked)
                    bdiscontinued = true;

                bool isequipment = false;
                if (chkIsEquipment.Checked)
                    isequipment = true;

                SqlCommand cmd = new SqlCommand();

                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductName", SqlDbType.NVarChar, 100, ParameterDirection.Input, prodname);
                SQLHelper.AddParamToSQLCmd(cmd, "@Manufacture", SqlDbType.NVarChar, 100, ParameterDirection.Input, manufacture);
                SQLHelper.AddParamToSQLCmd(cmd, "@ModelNo", SqlDbType.NVarChar, 25, ParameterDirection.Input, modelno);
                SQLHelper.AddParamToSQLCmd(cmd, "@SerialNo", SqlDbType.NVarChar, 25, ParameterDirection.Input, serialno);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductCode", SqlDbType.NVarChar, 25, ParameterDirection.Input, prodcode);
                // A size of -1 declares the parameter as nvarchar(max), so the description length
                // is not capped here.
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductDesc", SqlDbType.NVarChar, -1, ParameterDirection.Input, proddesc);
                SQLHelper.AddParamToSQLCmd(cmd, "@QuantityPerUnit", SqlDbType.Int, 0, ParameterDirection.Input, quantperunit);
                SQLHelper.AddParamToSQLCmd(cmd, "@UnitPrice", SqlDbType.Money, 0, ParameterDirection.Input, unitprice);
                SQLHelper.AddParamToSQLCmd(cmd, "@UnitsInStock", SqlDbType.Int, 0, ParameterDirection.Input, unitsinstock);
                SQLHelper.AddParamToSQLCmd(cmd, "@UnitsOnOrder", SqlDbType.Int, 0, ParameterDirection.Input, unitsonorder);
                SQLHelper.AddParamToSQLCmd(cmd, "@ReorderLevel", SqlDbType.Int, 0, ParameterDirection.Input, reorderlv);
                SQLHelper.AddParamToSQLCmd(cmd, "@ParentId", SqlDbType.Int, 0, ParameterDirection.Input, parentid);
                SQLHelper.AddParamToSQLCmd(cmd, "@SupplierId", SqlDbType.Int, 0, ParameterDirection.Input, supplierid);
                SQLHelper.AddParamToSQLCmd(cmd, "@ProductId", SqlDbType.Int, 0, ParameterDirection.Input, productid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                SQLHelper.AddParamToSQLCmd(cmd, "@Discontinued", SqlDbType.Bit, 0, ParameterDirection.Input, bdiscontinued);
                SQLHelper.AddParamToSQLCmd(cmd, "@IsEquipment", SqlDbType.Bit, 0, ParameterDirection.Input, isequipment);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuidc.RSCurrentUser);

                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveInventory");
                SQLHelper.ExecuteScalarCmd(cmd);
                int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // After saving, the form is locked and all buttons are hidden. Storing the current
                // URL makes Return reload the host page.
                lblMessage.Text = "Item Successfully Saved!";
                lblMessage.ForeColor = Color.DarkBlue;
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = false;
                btnDeleteProduct.Visible = false;
                SetControlEnabledState(false);
                hfRedirectURL.Value = Request.RawUrl;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = false;
                btnDeleteProduct.Visible = false;
                SetControlEnabledState(false);
                // Clearing the field makes Return only hide the popup.
                hfRedirectURL.Value = "";
            }
        }

        /// <summary>
        /// Needs both write and delete rights. If the company or product id is not positive,
        /// nothing is deleted and no message is shown.
        /// </summary>
        protected void btnDeleteProduct_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuidc = GetRSUserIdentity();
            if (rsuidc.RSCanWrite && rsuidc.RSCanDelete)
            {
                int companyid = rsuidc.RSCompanyId;
                int productid = (txtProductId.Text == "") ? (0) : (Convert.ToInt32(txtProductId.Text));

                if ((companyid > 0) && (productid > 0))
                {
                    SqlCommand cmd = new SqlCommand();

                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                    // Both deletes run as one batch, with the work order part rows first, so that
                    // no work order keeps a part row pointing at the removed inventory item.
                    string cmdtext = "DELETE FROM rs_tblWorkOrderPart WHERE ProductId=@productid AND CompanyId=@companyid; " +
                    "DELETE FROM rs_tblInventory WHERE ProductId=@productid AND CompanyId=@companyid";

                    SQLHelper.SetCommandType(cmd, CommandType.Text, cmdtext);
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    lblMessage.Text = "Item deleted successfully!";
                    lblMessage.ForeColor = Color.DarkBlue;
                    btnEditProduct.Visible = false;
                    btnSaveProduct.Visible = false;
                    btnDeleteProduct.Visible = false;
                    SetControlEnabledState(false);
                    // As after a save, Return will reload the host page so its lists drop the
                    // deleted item.
                    hfRedirectURL.Value = Request.RawUrl;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = false;
                btnDeleteProduct.Visible = false;
                SetControlEnabledState(false);
                hfRedirectURL.Value = "";
            }
        }



        /// <summary>
        /// Opens the popup for one item. Found items open read-only with only Edit visible. If no
        /// row matches, the form opens editable with only Save visible, so the item can be entered
        /// and saved.
        /// </summary>
        public void ShowModal(int companyid, int productid, bool isequipment = false)
        {
            // Emptied so that Return only hides the popup until a save or delete succeeds in this
            // session of the popup.
            hfRedirectURL.Value = "";
            lblMessage.Text = "Inventory Item";

            if (LoadProductDataByID(companyid, productid, isequipment))
            {
                btnEditProduct.Visible = true;
                btnSaveProduct.Visible = false;
                btnDeleteProduct.Visible = false;
                SetControlEnabledState(false);
            }
            else
            {
                btnEditProduct.Visible = false;
                btnSaveProduct.Visible = true;
                btnDeleteProduct.Visible = false;
                SetControlEnabledState(true);
            }

            mpeModalProduct.Show();
        }

        /// <summary>
        /// Returns true only when a row matches all three of company, product id and IsEquipment.
        /// Only the first matching row is read. The id textbox and the heading label are set
        /// whether or not a row is found.
        /// </summary>
        private bool LoadProductDataByID(int companyid, int productid, bool isequipment)
        {
            bool loadok = false;
            txtProductId.Text = productid.ToString();

            if (isequipment)
                lblMessage.Text = "Equipment Inventory Item";
            else
                lblMessage.Text = "Part Inventory Item";

            string sqlcmd = "SELECT ProductId,ProductName,QuantityPerUnit,UnitPrice,UnitsInStock,UnitsOnOrder,ReorderLevel,ProductDesc," +
                            "Manufacture,Discontinued,ModelNo,SerialNo,ProductCode,ParentId,SupplierID,CompanyId, IsEquipment FROM rs_tblInventory where IsEquipment=@isequipment and ProductId=@productid and companyid=@companyid";

            // The connection string is looked up in configuration under the name that
            // GetRSCompanyConnectionString returns.
            SqlConnection myDbConnection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand mySqlCommand = new SqlCommand(sqlcmd, myDbConnection);

            SqlParameter myParm = new SqlParameter();
            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@isequipment";
            myParm.Value = isequipment;
            mySqlCommand.Parameters.Add(myParm);

            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@productid";
            myParm.Value = productid;
            mySqlCommand.Parameters.Add(myParm);

            myParm = new SqlParameter();
            myParm.SqlDbType = SqlDbType.Int;
            myParm.ParameterName = "@companyid";
            myParm.Value = companyid;
            mySqlCommand.Parameters.Add(myParm);

            myDbConnection.Open();
            // CloseConnection ties the connection to the reader, and the explicit Close at the end
            // releases it as well.
            SqlDataReader reader = mySqlCommand.ExecuteReader(CommandBehavior.CloseConnection);

            if (reader.HasRows)
            {
                reader.Read();

                txtProductName.Text = reader["ProductName"].ToString();
                txtQuantityPerUnit.Text = reader["QuantityPerUnit"].ToString();
                // A null UnitPrice would make Convert.ToDecimal throw, because DBNull cannot be
                // converted to a number.
                txtUnitPrice.Text = Convert.ToDecimal(reader["UnitPrice"]).ToString("0.####");
                // These columns go through ToString, so a database null shows as an empty box,
                // which the save handler reads back as 0 or "".
                txtUnitsInStock.Text = reader["UnitsInStock"].ToString();
                txtUnitsOnOrder.Text = reader["UnitsOnOrder"].ToString();
                txtReorderLevel.Text = reader["ReorderLevel"].ToString();
                txtProductDesc.Text = reader["ProductDesc"].ToString();
                txtManufacture.Text = reader["Manufacture"].ToString();
                txtModelNo.Text = reader["ModelNo"].ToString();
                txtSerialNo.Text = reader["SerialNo"].ToString();
                txtProductCode.Text = reader["ProductCode"].ToString();
                txtParentId.Text = reader["ParentId"].ToString();
                txtSupplierId.Text = reader["SupplierID"].ToString();

                // A bit column's ToString gives "True" or "False", which Convert.ToBoolean parses.
                // A null value unticks the box.
                if (reader["Discontinued"] != DBNull.Value)
                    chkDiscontinued.Checked = Convert.ToBoolean(reader["Discontinued"].ToString());
                else
                    chkDiscontinued.Checked = false;

                if (reader["IsEquipment"] != DBNull.Value)
                    chkIsEquipment.Checked = Convert.ToBoolean(reader["IsEquipment"].ToString());
                else
                    chkIsEquipment.Checked = false;

                loadok = true;
            }

            myDbConnection.Close();
            return loadok;
        }
    }
}
