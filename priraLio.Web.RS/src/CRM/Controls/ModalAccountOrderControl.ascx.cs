/*
 * Lets a user manage the product orders of one account inside a modal popup. ShowModal clears the
 * dirty flag, loads the account's orders into gvAccountOrder and shows the popup. Selecting a row
 * switches that row's labels to text boxes and a dropdown through SetControlState; Save writes the
 * row back and Cancel switches it back to labels. Products are added by choosing a provider, which
 * fills the product checklist, and then inserting one order row per checked product. Every delete,
 * update or add reloads the grid and sets hfIsDirty to "1", and closing the popup with that flag
 * set redirects to the current page with selindex=1.
 */
namespace priraLio.Web.RS.CRM.Controls
{
    using System;
    using System.Data;
    using System.Web;
    using System.Collections.Specialized;
    using System.Data.SqlClient;
    using System.Configuration;
    using System.Web.UI.WebControls;
    using priraLio.Web.RS.AppCode.Lib;
    using priraLio.Web.RS.Controls;
    using priraLio.Web.RS.CRM.AppCode.Lib;
    using SQLHelper = priraLio.Web.RS.AppCode.Lib.SQLHelper;
    using AjaxControlToolkit;

    public partial class ModalAccountOrderControl : RSBaseUserControl
    {
        /// <summary>
        /// On first load only, fills the provider dropdown with the company's providers plus a
        /// placeholder item whose value is "0"; the "0" is what the later &gt; 0 checks in
        /// ddlProvider_OnSelectedIndexChanged and btnAddProduct_Click treat as no provider chosen.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                RSUserIdentity ui = GetRSUserIdentity();
                RSCRMDataLookupLoader.LoadProviderDDL(ui.RSCompanyId, ddlProvider, "< Please Select Provider>", "0");
            }
        }

        /// <summary>
        /// Entry point for the host page; clearing hfIsDirty first means closing the popup without
        /// any change does not redirect.
        /// </summary>
        public void ShowModal(int companyid, string accountid)
        {
            hfIsDirty.Value = string.Empty;
            LoadList(companyid, accountid);
            mpeModalManage.Show();
        }

        //cancel, close modal
        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            mpeModalManage.Hide();
            // The redirect happens only after a delete, update or add has set the flag; otherwise
            // the popup just closes and the page stays as it is.
            if (hfIsDirty.Value == "1")
            {
                // Rebuilds the current query string so existing parameters survive, and Set
                // replaces any selindex instead of adding a second one; for example
                // "?id=5&selindex=0" becomes "?id=5&selindex=1".
                NameValueCollection queryParams = HttpUtility.ParseQueryString(Request.QueryString.ToString());
                queryParams.Set("selindex", "1");
                string queryString = "?" + queryParams.ToString();

                string sPage = Request.Url.AbsolutePath;
                sPage += queryString;
                Response.Redirect(sPage);
            }
        }

        //  delete- actual delete
        protected void lnkDelete_Click(object sender, CommandEventArgs e)
        {
            // The account id comes from lblAccountID, which LoadList filled, so the delete is
            // limited to the account on show; CommandArgument must hold the row's AccountOrderID,
            // and a non-numeric value makes Convert.ToInt32 throw.
            RSUserIdentity ui = GetRSUserIdentity();
            string sAccntID = lblAccountID.Text;
            int iAccountOrderID = Convert.ToInt32(e.CommandArgument.ToString());
            Delete(sAccntID, iAccountOrderID, ui.RSCompanyId);
            // Reloading rebinds the grid so the deleted row disappears at once, and the dirty flag
            // makes the host page refresh when the popup closes.
            LoadList(ui.RSCompanyId, sAccntID);
            hfIsDirty.Value = "1";
        }

        /// <summary>
        /// Save does nothing unless a row is selected, because UpdateAccountOrder reads its values
        /// from the selected row.
        /// </summary>
        protected void btnSave_Click(object sender, CommandEventArgs e)
        {
            if (gvAccountOrder.SelectedIndex >= 0)
            {
                UpdateAccountOrder();
            }
        }

        protected void btnCancel_Click(object sender, CommandEventArgs e)
        {
            if (gvAccountOrder.SelectedIndex >= 0)
            {
                // Switching the row back to labels must come before clearing the selection, since
                // SetControlState only touches the selected row and does nothing once
                // SelectedIndex is -1.
                SetControlState(false);
                gvAccountOrder.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Puts the newly selected row into edit mode.
        /// </summary>
        protected void gv_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (gvAccountOrder.SelectedIndex >= 0)
            {
                SetControlState(true);
            }
        }

        /// <summary>
        /// During the Changing event SelectedIndex still holds the old row, so this switches the
        /// previously selected row back to labels before the new one is put into edit mode.
        /// </summary>
        protected void gv_SelectedIndexChanging(object sender, EventArgs e)
        {
            if (gvAccountOrder.SelectedIndex >= 0)
            {
                SetControlState(false);
            }
        }

        /// <summary>
        /// With true, the selected row shows Save, Cancel, the four text boxes and the IsQualified
        /// dropdown and hides the delete link and labels; with false the reverse. Any control the
        /// row template lacks is skipped by its null check.
        /// </summary>
        private void SetControlState(bool bstate)
        {
            if (gvAccountOrder.SelectedIndex >= 0)
            {
                GridViewRow row = gvAccountOrder.SelectedRow;
                Button save = row.FindControl("btnSave") as Button;
                if (save != null)
                {
                    save.Visible = bstate;
                }
                Button cancel = row.FindControl("btnCancel") as Button;
                if (cancel != null)
                {
                    cancel.Visible = bstate;
                }
                LinkButton lnkDelete = row.FindControl("lnkDelete") as LinkButton;
                if (lnkDelete != null)
                {
                    lnkDelete.Visible = !bstate;
                }
                TextBox txtContractNumber = row.FindControl("txtContractNumber") as TextBox;
                if (txtContractNumber != null)
                {
                    txtContractNumber.Visible = bstate;
                }
                TextBox txtDeliveryDate = row.FindControl("txtDeliveryDate") as TextBox;
                if (txtDeliveryDate != null)
                {
                    txtDeliveryDate.Visible = bstate;
                }
                TextBox txtApplicationDate = row.FindControl("txtApplicationDate") as TextBox;
                if (txtApplicationDate != null)
                {
                    txtApplicationDate.Visible = bstate;
                }
                TextBox txtIssueDate = row.FindControl("txtIssueDate") as TextBox;
                if (txtIssueDate != null)
                {
                    txtIssueDate.Visible = bstate;
                }
                Label lblContractNumber = row.FindControl("lblContractNumber") as Label;
                if (lblContractNumber != null)
                {
                    lblContractNumber.Visible = !bstate;
                }
                Label lblDeliveryDate = row.FindControl("lblDeliveryDate") as Label;
                if (lblDeliveryDate != null)
                {
                    lblDeliveryDate.Visible = !bstate;
                }
                Label lblApplicationDate = row.FindControl("lblApplicationDate") as Label;
                if (lblApplicationDate != null)
                {
                    lblApplicationDate.Visible = !bstate;
                }
                Label lblIssueDate = row.FindControl("lblIssueDate") as Label;
                if (lblIssueDate != null)
                {
                    lblIssueDate.Visible = !bstate;
                }
                // The dropdown is only touched when the label exists, because its selection is
                // copied from the label's text.
                Label lblIsQualified = row.FindControl("lblIsQualified") as Label;
                if (lblIsQualified != null)
                {
                    lblIsQualified.Visible = !bstate;
                    DropDownList ddlIsQualified = row.FindControl("ddlIsQualified") as DropDownList;
                    if (ddlIsQualified != null)
                    {
                        ddlIsQualified.Visible = bstate;
                        // The dropdown needs an item whose value equals the label text, including
                        // the empty string LoadList gives for a NULL IsQualified; setting
                        // SelectedValue to a value with no matching item throws.
                        ddlIsQualified.SelectedValue = lblIsQualified.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the edited values of the selected row and writes them back; a value whose
        /// control is missing from the row stays an empty string.
        /// </summary>
        private void UpdateAccountOrder()
        {
            if (gvAccountOrder.SelectedIndex >= 0)
            {
                RSUserIdentity ui = GetRSUserIdentity();
                string isqualified = String.Empty;
                string contractnum = String.Empty;
                string deliverydate = String.Empty;
                string applicationdate = String.Empty;
                string issuedate = String.Empty;
                // The order id comes from the grid's data key for the selected row, not from a
                // visible cell.
                int accountorderid = Convert.ToInt32(gvAccountOrder.DataKeys[gvAccountOrder.SelectedIndex].Value);

                GridViewRow row = gvAccountOrder.SelectedRow;

                TextBox txtContractNumber = row.FindControl("txtContractNumber") as TextBox;
                if (txtContractNumber != null)
                {
                    contractnum = txtContractNumber.Text;
                }
                TextBox txtDeliveryDate = row.FindControl("txtDeliveryDate") as TextBox;
                if (txtDeliveryDate != null)
                {
                    deliverydate = txtDeliveryDate.Text;
                }
                TextBox txtApplicationDate = row.FindControl("txtApplicationDate") as TextBox;
                if (txtApplicationDate != null)
                {
                    applicationdate = txtApplicationDate.Text;
                }
                TextBox txtIssueDate = row.FindControl("txtIssueDate") as TextBox;
                if (txtIssueDate != null)
                {
                    issuedate = txtIssueDate.Text;
                }
                DropDownList ddlIsQualified = row.FindControl("ddlIsQualified") as DropDownList;
                if (ddlIsQualified != null)
                {
                    isqualified = ddlIsQualified.SelectedValue;
                }
                // The update is limited to the signed-in user's company and stamps that user as
                // the last updater.
                Update(accountorderid, ui.RSCompanyId, ui.RSCurrentUser, contractnum, isqualified, deliverydate, applicationdate, issuedate);
                // Reloads using the account id kept in lblAccountID and sets the dirty flag so the
                // host page refreshes on close.
                LoadList(ui.RSCompanyId, lblAccountID.Text);
                hfIsDirty.Value = "1";
            }
        }

        /// <summary>
        /// Inserts one order row for each checked product of the chosen provider. For example,
        /// provider 3 with checked items valued 10 and 12 makes two Save calls, then a single
        /// reload.
        /// </summary>
        protected void btnAddProduct_Click(object sender, EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            string sAccnt = lblAccountID.Text;
            
            int iProductID = 0;
            // The placeholder item has value "0", so with no provider chosen the > 0 check below
            // skips every insert.
            int iProviderId = Convert.ToInt32(ddlProvider.SelectedValue.ToString());

            for (int i = 0; i < chkProduct.Items.Count; i++)
            {
                if (chkProduct.Items[i].Selected)
                { 
                    iProductID=Convert.ToInt32(chkProduct.Items[i].Value.ToString());
                    if (sAccnt != null && iProviderId > 0 && iProductID > 0)
                    {
                        Save(sAccnt, iProviderId, iProductID, ui.RSCompanyId, ui.RSCurrentUser);
                    }
                }
            }
             // The grid is reloaded once after all inserts, not after each one, and the add button
             // is disabled afterwards.
             LoadList(ui.RSCompanyId, sAccnt);
             hfIsDirty.Value = "1";
             btnAddProduct.Enabled = false;
        }
        #region Data Methods
        /// <summary>
        /// Deletes only when account, order id and company all match, so an order id belonging to
        /// another account or company deletes nothing.
        /// </summary>
        private void Delete(string accountid, int AccountOrderID, int companyid)
        {
            string strSQLCmd = "DELETE FROM rs_tblAccountOrder WHERE AccountID=@accountid AND AccountOrderID=@AccountOrderID AND CompanyID=@companyid";
            SqlCommand sqlCmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@accountid", SqlDbType.NVarChar, 15, ParameterDirection.Input, accountid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@AccountOrderID", SqlDbType.Int, 0, ParameterDirection.Input, AccountOrderID);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(sqlCmd, CommandType.Text, strSQLCmd);
            SQLHelper.ExecuteScalarCmd(sqlCmd);
            int val = Convert.ToInt32(sqlCmd.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Inserts one order row for the account and product, stamped with the creating user and
        /// the server time from GETDATE(). The row stores the product only; LoadList reaches the
        /// provider through the product table.
        /// </summary>
        private void Save(string accountid, int providerid, int productid, int companyid, string currentuser)
        {
            string strSQLCmd = "INSERT INTO rs_tblAccountOrder(AccountID, ProductID, CompanyID, Audit_CreateBy, Audit_CreateDt) " +
                               "VALUES(@accountid, @productid, @companyid, @currentuser, GETDATE())";
            SqlCommand sqlCmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@currentuser", SqlDbType.NVarChar, 25, ParameterDirection.Input, currentuser);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@accountid", SqlDbType.NVarChar, 15, ParameterDirection.Input, accountid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@providerid", SqlDbType.Int, 0, ParameterDirection.Input, providerid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(sqlCmd, CommandType.Text, strSQLCmd);
            SQLHelper.ExecuteScalarCmd(sqlCmd);
            int val = Convert.ToInt32(sqlCmd.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Overwrites all five editable columns of one order and stamps the updating user and
        /// server time; the WHERE clause also matches the company, so an id from another company
        /// changes nothing.
        /// </summary>
        private void Update(int accountorderid, int companyid, string currentuser, string contractnum, string isqualified, string deliverydate, string applicationdate, string issuedate)
        {
            string strSQLCmd = "UPDATE rs_tblAccountOrder SET ContractNum=@contractnum, IsQualified=@isqualified, DeliveryDate=@deliverydate, ApplicationDate=@applicationdate, IssueDate=@issuedate, " +
                               "Audit_UpdateBy=@currentuser, Audit_UpdateDt=GETDATE() WHERE AccountOrderId=@accountorderid AND CompanyId=@companyid";
            SqlCommand sqlCmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@currentuser", SqlDbType.NVarChar, 25, ParameterDirection.Input, currentuser);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@accountorderid", SqlDbType.Int, 0, ParameterDirection.Input, accountorderid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@contractnum", SqlDbType.NVarChar, 15, ParameterDirection.Input, contractnum);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@isqualified", SqlDbType.NVarChar, 6, ParameterDirection.Input, isqualified);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@deliverydate", SqlDbType.DateTime, 0, ParameterDirection.Input, deliverydate);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@applicationdate", SqlDbType.DateTime, 0, ParameterDirection.Input, applicationdate);
            SQLHelper.AddParamToSQLCmd(sqlCmd, "@issuedate", SqlDbType.DateTime, 0, ParameterDirection.Input, issuedate);
            SQLHelper.SetCommandType(sqlCmd, CommandType.Text, strSQLCmd);
            SQLHelper.ExecuteScalarCmd(sqlCmd);
            int val = Convert.ToInt32(sqlCmd.Parameters["@ReturnValue"].Value);
        }

        //use ddlProvider     provider
        protected void ddlProvider_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the placeholder (value 0) changes nothing, so the product checklist keeps
            // whatever it showed before.
            int iProviderID = Convert.ToInt32(ddlProvider.SelectedValue.ToString());
            if (iProviderID > 0)
            {
                RSUserIdentity ui = GetRSUserIdentity();
                // Fills the checklist with this provider's products and shows the add button so
                // they can be added.
                RSCRMDataLookupLoader.LoadProductByProviderID(ui.RSCompanyId, iProviderID, chkProduct);
                btnAddProduct.Visible = true;
            }
        }

        /// <summary>
        /// Returns false without touching the grid when companyid is not positive or accountid is
        /// null. Otherwise it stores the account id in lblAccountID for the later handlers, binds
        /// the account's orders and returns true only when the grid has rows.
        /// </summary>
        public bool LoadList(int companyid, string accountid)
        {
            bool bResult = false;
            if (companyid > 0 && accountid != null)
            {
                lblAccountID.Text = accountid;
                // The inner joins drop any order whose product or provider row is missing; ISNULL
                // turns a NULL IsQualified into '' so SetControlState can copy it into the
                // dropdown.
                string strSelectCmd = "SELECT c.AccountOrderID, c.AccountID, c.ProductID, c.ContractNum, ISNULL(c.IsQualified, '') as IsQualified, c.DeliveryDate, c.ApplicationDate, c.IssueDate, d.productname, v.providername FROM [dbo].[rs_tblAccountOrder] c INNER JOIN rs_tblProduct d ON c.productid=d.productid INNER JOIN rs_tblProvider v ON d.providerid=v.providerid WHERE c.AccountID=@accountid AND c.CompanyID=@companyid";
                SqlConnection SQLConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                SqlCommand SQLSelect = new SqlCommand(strSelectCmd, SQLConn);

                SqlParameter sqlParam = new SqlParameter();
                sqlParam.SqlDbType = System.Data.SqlDbType.Int;
                sqlParam.ParameterName = "@companyid";
                sqlParam.Value = companyid;
                SQLSelect.Parameters.Add(sqlParam);

                sqlParam = new SqlParameter();
                sqlParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                sqlParam.ParameterName = "@accountid";
                sqlParam.Value = accountid;
                SQLSelect.Parameters.Add(sqlParam);

                SqlDataAdapter SQLAdapter = new SqlDataAdapter(SQLSelect);
                SQLConn.Open();
                DataSet dataset = new DataSet();
                SQLAdapter.Fill(dataset);

                gvAccountOrder.DataSource = dataset;
                gvAccountOrder.DataBind();
                SQLConn.Close();

                if (gvAccountOrder.Rows.Count > 0)
                {
                    bResult = true;
                }
            }
            return bResult;
        }
        #endregion

    }
}
