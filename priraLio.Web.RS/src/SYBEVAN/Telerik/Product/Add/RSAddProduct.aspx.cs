/*
 * Lets a user pick inventory products from a Telerik tree list, collect them with quantities in a
 * session-held list, and insert them as parts of a work order. Page_Load reads the company from
 * the user identity and the work order and estimate ids from the query string on every request. On
 * first load it also expands every root-level inventory row. Tree list commands toggle a row's
 * quantity box and Add button, and Add upserts the row into Session["SelectedItems"], which the
 * grid shows. Saving inserts each valid entry into rs_tblWorkOrderPart and shows a modal, and the
 * OK button redirects to the estimate or work order detail page.
 */
#region using

using System;
using System.Data;
using System.Configuration;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using com.Bliss.WebUtilityHelpers;
using com.Bliss.Web.Utilities;
using System.Collections.Generic;

using com.Bliss.Security;
using System.Drawing;
using System.Data.SqlClient;
using priraLio.Web.RS.Lib;
using priraLio.Web.RS.Business.Services;
using priraLio.Web.RS.AppCode.Services;
using priraLio.Web.RS.AppCode.Lib;

using System.Web.UI.WebControls;
using priraLio.Business;
using Telerik.Web.UI;
using priraLio.Web.RS.SYBEVAN.Telerik.View;
#endregion

namespace priraLio.Web.RS.SYBEVAN.Telerik.Product.Add
{
    public class RSAddProduct : RSBasePage
    {
        protected Label lblWorkOrderEstimateID;
        protected TextBox txtWorkOrderId;
        protected HtmlGenericControl divSelectedParts;
        protected GridView gvSelectedPartList;
        protected Button btnSaveSelectedParts;
        protected RadTreeList RadTreeList1;
        protected Button btnOK;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// These per-request ids are filled by Page_Load before any click handler reads them, and
        /// the two query-string ids stay 0 when their parameter is missing or empty.
        /// </summary>
        int _companyid = 0;
        int _workorderid = 0;
        int _Estimateid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeNordaVioPage("Add Parts To Estimate");

            RSUserIdentity rsUserIdentity = GetRSUserIdentity();
            _companyid = rsUserIdentity.RSCompanyId;

            // Parsed on every request, postbacks included, because the instance fields start at 0
            // each time and the save and OK handlers read them; a non-numeric value makes
            // Convert.ToInt32 throw a FormatException.
            if (!string.IsNullOrEmpty(base.Request.QueryString["workorderid"]))
                _workorderid = Convert.ToInt32(base.Request.QueryString["workorderid"].ToString());

            if (!string.IsNullOrEmpty(base.Request.QueryString["Estimateid"]))
                _Estimateid = Convert.ToInt32(base.Request.QueryString["Estimateid"].ToString());

            if (!IsPostBack)
            {
                // Done only on the first load, so postbacks do not reset the expanded indexes, the
                // work order box or the label.
                BuildExpandedIndexes(_companyid);
                txtWorkOrderId.Text = _workorderid.ToString();

                // With isEstimate=1 only the label text changes, and txtWorkOrderId still shows
                // the workorderid value.
                if (Request.QueryString["isEstimate"] == "1") {
                    lblWorkOrderEstimateID.Text = "Estimate ID:";
                }
            }
        }

        /// <summary>
        /// Reads the session list built by AddSelectedItemToList and inserts each entry; ProductId
        /// and Quantity are held as strings, so they are converted here.
        /// </summary>
        protected void btnSaveSelectedParts_Click(object sender, EventArgs e)
        {
            List<SelectedItem> items = new List<SelectedItem>();
            if (this.Session["SelectedItems"] != null)
                items = (List<SelectedItem>)this.Session["SelectedItems"];

            int selectedProductID = 0;
            int selectedProductQty = 0;

            if (items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    selectedProductID = Convert.ToInt32(items[i].ProductId);
                    // A blank or non-numeric quantity leaves selectedProductQty at 0, so that
                    // entry fails the check below; for example, Quantity "3" passes and "" does
                    // not.
                    int.TryParse(Convert.ToString(items[i].Quantity), out selectedProductQty);
                    if (_companyid > 0 && _workorderid > 0 && selectedProductID > 0 && selectedProductQty > 0)
                    {
                        SaveSelectedPartToWorkOrder(_companyid, _workorderid, selectedProductID, selectedProductQty);                        
                        // Setting the session entry to null after a save does not affect the loop,
                        // which keeps iterating the local items reference.
                        this.Session["SelectedItems"] = null;
                    }
                }
            }

            String Url = String.Empty;
            // The modal's target URL prefers the value stored in Session["PreviousURL"] and falls
            // back to the HTTP referrer.
            if (this.Session["PreviousURL"] != null)
                Url = this.Session["PreviousURL"].ToString();
            else
                Url = Request.UrlReferrer.ToString();

            ucModalActionMessageControl.ShowModal("Parts Added Successfully!", Url, true);
        }

        /// <summary>
        /// Chooses the return page by the isEstimate flag: isEstimate=1 with Estimateid=42
        /// redirects to RSEstimateDetail.aspx?&amp;Estimateid=42, and any other flag value goes to
        /// the work order detail page for _workorderid.
        /// </summary>
        protected void btnOK_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["isEstimate"] == "1")
                Response.Redirect("~/RS/SYBEVAN/RSEstimateDetail.aspx?&Estimateid=" + _Estimateid);
            else
                Response.Redirect("~/RS/SYBEVAN/RSWorkOrderDetail.aspx?&workorderid=" + _workorderid);
        }

        /// <summary>
        /// Inserts one part row with parameterized values. The unitprice is not passed in but
        /// copied at insert time from the company's rs_tblInventory row for the product, so later
        /// inventory price changes do not alter saved parts; if no inventory row matches, the
        /// subquery yields NULL.
        /// </summary>
        private void SaveSelectedPartToWorkOrder(int companyid, int WorkOrderid, int productid, int quantity)
        {
            SqlCommand command = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(command, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(command, "@quantity", SqlDbType.Int, 0, ParameterDirection.Input, quantity);
            SQLHelper.AddParamToSQLCmd(command, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
            SQLHelper.AddParamToSQLCmd(command, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
            SQLHelper.AddParamToSQLCmd(command, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.SetCommandType(command, CommandType.Text, "INSERT INTO rs_tblWorkOrderPart (WorkOrderid, productid, quantity, companyid, unitprice) VALUES(@WorkOrderid, @productid, @quantity, @companyid, (select i.unitprice from rs_tblInventory i where i.productid=@productid and i.companyid=@companyid))");
            SQLHelper.ExecuteScalarCmd(command);
            int ret = Convert.ToInt32(command.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Marks each root-level inventory row of the company (ParentId null or 0) as expanded by
        /// adding a hierarchy index at NestedLevel 0 with LevelIndex counting up from 0; for
        /// example, three root rows give indexes 0, 1 and 2.
        /// </summary>
        private void BuildExpandedIndexes(int companyid)
        {
            string selectSql = "select * from rs_tblinventory where (ParentId is null or ParentId=0) and companyid=@companyid";

            SqlCommand command = new SqlCommand(selectSql,
                new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString()));
            SqlParameter parameter = new SqlParameter();
            parameter.SqlDbType = SqlDbType.Int;
            parameter.ParameterName = "@companyid";
            parameter.Value = companyid;
            command.Parameters.Add(parameter);

            command.Connection.Open();
            SqlDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            if (reader.HasRows)
            {
                int counter = 0;
                while (reader.Read())
                {
                    this.RadTreeList1.ExpandedIndexes.Add(new TreeListHierarchyIndex { LevelIndex = counter, NestedLevel = 0 });
                    counter++;
                }
            }
            command.Connection.Close();
        }

        /// <summary>
        /// Binds the tree list whenever Telerik asks for data, passing the company id captured in
        /// Page_Load.
        /// </summary>
        protected void RadTreeList1_NeedDataSource(object sender, TreeListNeedDataSourceEventArgs e)
        {
            this.RadTreeList1.DataSource = InventoryData.GetData(_companyid);
        }

        /// <summary>
        /// The grid row's data key is matched against ProductId by RemoveSelectedItemFromList.
        /// </summary>
        protected void gvSelectedPartList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            string selectedid = Convert.ToString(gvSelectedPartList.DataKeys[e.RowIndex].Value);
            RemoveSelectedItemFromList(selectedid);
        }

        /// <summary>
        /// Handles four row commands with independent checks. Select and Deselect toggle the row's
        /// quantity box and Add button, ExpandCollapse resets the rows, and Add stores the row in
        /// the selection list.
        /// </summary>
        protected void RadTreeList1_ItemCommand(object sender, TreeListCommandEventArgs e)
        {
            //select
            if (e.CommandName == "Select")
            {
                if (e.Item is TreeListDataItem)
                {
                    TreeListDataItem item = e.Item as TreeListDataItem;
                    //unselect all selected by manueal (non button) selection
                    DeselectAllExceptID(item["ProductID"].Text);

                    TextBox txtItemQuantity;
                    Button btnAddItem;

                    // Selecting enables the quantity box (white, editable) and shows the Add
                    // button for this row only, since every other row was just reset.
                    if (item.FindControl("txtItemQuantity") != null)
                    {
                        txtItemQuantity = item.FindControl("txtItemQuantity") as TextBox;
                        txtItemQuantity.BackColor = Color.White;
                        txtItemQuantity.ReadOnly = false;
                    }

                    if (item.FindControl("btnAddItem") != null)
                    {
                        btnAddItem = item.FindControl("btnAddItem") as Button;
                        btnAddItem.Visible = true;
                    }
                }
            }

            //deselect
            if (e.CommandName == "Deselect")
            {
                if (e.Item is TreeListDataItem)
                {
                    TreeListDataItem item = e.Item as TreeListDataItem;
                    string prodid = item["ProductID"].Text.Trim();
                    TextBox txtItemQuantity;
                    Button btnAddItem;

                    if (item.FindControl("txtItemQuantity") != null)
                    {
                        // Deselecting empties, grays and locks the quantity box, so a half-typed
                        // quantity is discarded.
                        txtItemQuantity = item.FindControl("txtItemQuantity") as TextBox;
                        txtItemQuantity.Text = "";
                        txtItemQuantity.BackColor = Color.LightGray;
                        txtItemQuantity.ReadOnly = true;
                    }

                    if (item.FindControl("btnAddItem") != null)
                    {
                        btnAddItem = item.FindControl("btnAddItem") as Button;
                        btnAddItem.Visible = false;
                    }
                }
            }

            //deselect after Expanded/collapsed
            if (e.CommandName == "ExpandCollapse")
            {
                // Passing an empty ID resets every row whose ProductID cell text is not empty.
                DeselectAllExceptID("");
            }

            if (e.CommandName == "Add")
            {
                if (e.Item is TreeListDataItem)
                {
                    TreeListDataItem item = e.Item as TreeListDataItem;
                    // Id, name and quantity are taken as trimmed text, and the quantity is not
                    // validated here, only when the list is saved.
                    string prodid = item["ProductID"].Text.Trim();
                    string prodname = "";
                    if (item.FindControl("hlProductLink") != null)
                    {
                        HyperLink hlProductLink = item.FindControl("hlProductLink") as HyperLink;
                        prodname = hlProductLink.Text.Trim();
                    }
                    string prodqty = "";
                    if (item.FindControl("txtItemQuantity") != null)
                    {
                        TextBox txtItemQuantity = item.FindControl("txtItemQuantity") as TextBox;
                        prodqty = txtItemQuantity.Text.Trim();
                    }
                    AddSelectedItemToList(prodid, prodname, prodqty);
                }
            }
        }

        /// <summary>
        /// Removes the first entry whose ProductId equals the key, and setting i past Count ends
        /// the loop after that removal. The list is then written back to the session and the grid
        /// is rebound, with the save button shown only while rows remain.
        /// </summary>
        private void RemoveSelectedItemFromList(string selectedid)
        {
            List<SelectedItem> items = new List<SelectedItem>();
            if (this.Session["SelectedItems"] != null)
                items = (List<SelectedItem>)this.Session["SelectedItems"];

            //  We loop through the grid.
            if (items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].ProductId == selectedid)
                    {
                        items.RemoveAt(i);
                        i = items.Count + 1;
                    }
                }
            }

            this.Session["SelectedItems"] = items;
            gvSelectedPartList.DataSource = items;
            gvSelectedPartList.DataBind();
            if (gvSelectedPartList.Rows.Count > 0)
                btnSaveSelectedParts.Visible = true;
            else
                btnSaveSelectedParts.Visible = false;
        }

        /// <summary>
        /// Upserts by ProductId: a matching entry gets the new name and quantity, otherwise a new
        /// entry is appended. For example, adding product "7" with "2" and then with "5" leaves one
        /// entry with quantity "5". Session["SelectedItems"] is the only store and is shared with
        /// the delete and save handlers across postbacks.
        /// </summary>
        private void AddSelectedItemToList(string prodid, string prodname, string prodqty)
        {
            List<SelectedItem> items = new List<SelectedItem>();
            if (this.Session["SelectedItems"] != null)
                items = (List<SelectedItem>)this.Session["SelectedItems"];

            bool updated = false;

            if (items.Count > 0)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].ProductId == prodid)
                    {
                        items[i].ProductName = prodname;
                        items[i].Quantity = prodqty;
                        updated = true;
                        i = items.Count;
                    }
                }
            }

            /*
            Otherwise, we add to the list
            */
            if (!updated)
                items.Add(new SelectedItem(prodid, prodname, prodqty));

            this.Session["SelectedItems"] = items;
            gvSelectedPartList.DataSource = items;
            gvSelectedPartList.DataBind();
            if (gvSelectedPartList.Rows.Count > 0)
                btnSaveSelectedParts.Visible = true;
            else
                btnSaveSelectedParts.Visible = false;
        }

        /// <summary>
        /// Resets every row other than exceptID by unselecting it, emptying and graying its
        /// quantity box, making the box read-only and hiding the Add button. The comparison uses
        /// the cell text untrimmed, as the Select handler passes it.
        /// </summary>
        private void DeselectAllExceptID(string exceptID)
        {
            TextBox txtItemQuantity;
            Button btnAddItem;
            foreach (TreeListDataItem item in this.RadTreeList1.Items)
            {
                if (exceptID != item["ProductID"].Text)
                {
                    item.Selected = false;

                    if (item.FindControl("txtItemQuantity") != null)
                    {
                        txtItemQuantity = item.FindControl("txtItemQuantity") as TextBox;
                        txtItemQuantity.Text = "";
                        txtItemQuantity.BackColor = Color.LightGray;
                        txtItemQuantity.ReadOnly = true;
                    }

                    if (item.FindControl("btnAddItem") != null)
                    {
                        btnAddItem = item.FindControl("btnAddItem") as Button;
                        btnAddItem.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Points each data row's product link at RSManageProduct.aspx, relative to this page's
        /// folder, with the row's trimmed ProductID; for example, ProductID 15 gives
        /// ../../../RSManageProduct.aspx?productid=15.
        /// </summary>
        protected void RadTreeList1_ItemDataBound(object sender, TreeListItemDataBoundEventArgs e)
        {
            if (e.Item is TreeListDataItem)
            {
                TreeListDataItem item = e.Item as TreeListDataItem;
                HyperLink hlProductLink = (HyperLink)e.Item.FindControl("hlProductLink");
                hlProductLink.Attributes["href"] = "../../../RSManageProduct.aspx?productid=" + item["ProductID"].Text.Trim();
            }
        }
    }
}
