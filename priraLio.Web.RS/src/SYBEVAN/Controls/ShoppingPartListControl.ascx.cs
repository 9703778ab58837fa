/*
 * Shows the parts held in the session list "SHOPPING_PARTLIST", lets the user remove entries, and
 * writes the remaining parts to an estimate, a work order, or both. The hosting page calls
 * ShowShoppingPartList or LoadShoppingPartList with a company id. That call refreshes names,
 * prices, parent ids and model numbers from the inventory table and then binds the grid. Page_Load
 * copies the estimate and work order ids from the query string into hidden fields on first load,
 * and the submit handler reads them back from there. Deleting a row and submitting both work on
 * the same session list, and submitting inserts one row per part and then clears that list.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;

using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;

using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class ShoppingPartListControl : RSBaseUserControl
    {
        /// <summary>
        /// Carries the estimate id between postbacks; it holds "0" when the query string had none.
        /// </summary>
        protected HiddenField hfEstimateId;
        /// <summary>
        /// Carries the work order id between postbacks, the same way as the estimate id.
        /// </summary>
        protected HiddenField hfWorkOrderId;
        protected Panel pnlShoppingPartList;

        protected Label lblShoppingPartList;

        protected Button btnSubmit;

        protected GridView gvShoppingPartList;

        protected ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// Instance fields are rebuilt on every request, so these hold values only within one
        /// request; the hidden fields are what survive a postback.
        /// </summary>
        private int _workorderid = 0;
        private int _Estimateid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only on first load: on a postback the hidden fields keep their posted values and the
            // query string is not read again here.
            if (!Page.IsPostBack)
            {
                //check querystrings for WorkOrderID and Estimateid
                //get WorkOrderId from querystring and load it into hidden field               
                if (Request.QueryString["workorderid"] != null)
                    _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

                if (Request.QueryString["Estimateid"] != null)
                    _Estimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());

                // A missing parameter leaves the id at 0, so the hidden field holds "0" rather
                // than staying empty.
                hfWorkOrderId.Value = _workorderid.ToString();
                hfEstimateId.Value = _Estimateid.ToString();
            }
        }

        protected void gvShoppingPartList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();

            // Removing needs both write and delete rights; a user with only one of them gets the
            // permission modal and the list is left unchanged.
            if (ui.RSCanWrite && ui.RSCanDelete)
            {
                // The row's data key is taken as the product id, which RemoveSelectedItemFromList
                // matches against ShoppingPart.ProductId.
                int selected = Convert.ToInt32(gvShoppingPartList.DataKeys[e.RowIndex].Value);

                //call the private method RemoveSelectedItemFromList
                RemoveSelectedItemFromList(selected);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!","", false);
        }

        /// <summary>
        /// Removes the first entry whose ProductId equals selectedid, stores the list back in
        /// session and rebinds the grid. With ids [5, 7, 5] and selectedid 5 the list becomes [7,
        /// 5]; the break stops after one removal, which also keeps the loop index valid after
        /// RemoveAt. When the session holds no list, an empty one is stored and bound.
        /// </summary>
        private void RemoveSelectedItemFromList(int selectedid)
        {
            List<ShoppingPart> sl = new List<ShoppingPart>();

            if (Session["SHOPPING_PARTLIST"] != null)
                sl = (List<ShoppingPart>)Session["SHOPPING_PARTLIST"];

            if (sl.Count > 0)
            {
                for (int i = 0; i < sl.Count; i++)
                {
                    if (sl[i].ProductId == selectedid)
                    {
                        sl.RemoveAt(i);
                        break;
                    }
                }
            }
            //reinsert the session back 
            Session["SHOPPING_PARTLIST"] = sl;
            //bind it to the datagrid
            gvShoppingPartList.DataSource = sl;
            gvShoppingPartList.DataBind();

            // The panel is hidden once the last part is removed, so an empty grid is not shown.
            if (gvShoppingPartList.Rows.Count > 0)
                pnlShoppingPartList.Visible = true;
            else
                pnlShoppingPartList.Visible = false;
        }

        /// <summary>
        /// Public entry point for the hosting page; it only forwards to LoadShoppingPartList.
        /// </summary>
        public void ShowShoppingPartList(int companyid)
        {
            LoadShoppingPartList(companyid);
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();

            int companyId = ui.RSCompanyId;

            //get workorderid from hidden field; not from querystring
            _Estimateid = hfEstimateId.Value == "" ? 0 : Convert.ToInt32(hfEstimateId.Value);
            // An empty hidden field counts as 0, the same value Page_Load writes when the query
            // string lacks the id.
            _workorderid = hfWorkOrderId.Value == "" ? 0 : Convert.ToInt32(hfWorkOrderId.Value);

            // With neither id set there is nothing to attach parts to, so the user is sent to the
            // ad hoc invoice page; Response.Redirect ends the response, so the loop and the
            // session clearing below do not run and the list stays in session.
            if (_workorderid == 0 && _Estimateid == 0)
            {
                //redirect to RSAdHocInvoice.aspx with locationid in querystring
                int locationid = 0;
                // The location id comes from the query string; if it is absent the redirect
                // carries locationid=0.
                if (Request.QueryString["locationid"] != null)
                    locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

                Response.Redirect("RSAdHocInvoice.aspx?locationid=" + locationid);
            }

            List<ShoppingPart> sp = new List<ShoppingPart>();

            if (Session["SHOPPING_PARTLIST"] != null)
                sp = (List<ShoppingPart>)Session["SHOPPING_PARTLIST"];

            if (sp.Count > 0)
            {
                string selectedprodname = string.Empty;
                decimal selecteduprice;
                int selectedprodid = 0;
                int selectedqty = 0;

                // Each part is checked on its own; a part with a product id or quantity of 0 or
                // less is skipped without any message.
                for (int i = 0; i < sp.Count; i++)
                {
                    selectedprodname = sp[i].ProductName;
                    selecteduprice = sp[i].UnitPrice;
                    selectedprodid = Convert.ToInt32(sp[i].ProductId);
                    selectedqty = Convert.ToInt32(sp[i].Quantity);
                    decimal ext = selectedqty * selecteduprice;

                    //add parts to the estimate
                    if (companyId > 0 && _Estimateid > 0 && selectedprodid > 0 && selectedqty > 0)
                    {
                            // When both an estimate id and a work order id are set, the same part
                            // is inserted into both, once here and once below.
                            SaveSelectedPartToEstimate(companyId, _Estimateid, selectedprodid, selectedqty);
                    }
                    //add parts to the workorder
                    if (companyId > 0 && _workorderid > 0 && selectedprodid > 0 && selectedqty > 0)
                    {
                            SaveSelectedPartToWorkOrder(companyId, _workorderid, selectedprodid, selectedqty);
                    }
                }

                //show modal here
                string nexturl = string.Empty;

                // The page shown after the modal depends only on the isEstimate query parameter,
                // not on which id was used; any value other than "1", or no parameter, leads to
                // the work order parts page.
                if (Request.QueryString["isEstimate"] == "1")
                    nexturl = "~/RS/SYBEVAN/RSEstimateParts.aspx?estimateid=" + _Estimateid;
                else
                    nexturl = "~/RS/SYBEVAN/RSWorkOrderParts.aspx?workorderid=" + _workorderid;

                ucModalActionMessageControl.ShowModal("Parts Added Successfully!", nexturl, true);
 
            } //session endcount
            // Clears the list after every submit that gets this far, even an empty one, so a later
            // load starts with no parts; if an insert throws, this line is not reached and the
            // list stays in session.
            Session["SHOPPING_PARTLIST"] = null;
        }

        /// <summary>
        /// Unlike submit, this reads both ids straight from the query string and ignores the hidden
        /// fields; a missing id becomes 0 in the target url.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            int workorderId = 0;
            if (Request.QueryString["workorderid"] != null)
                workorderId = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
            
            int estimateId = 0;
            if (Request.QueryString["Estimateid"] != null)
                estimateId = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());

            if (Request.QueryString["isEstimate"] == "1")
                Response.Redirect("~/RS/SYBEVAN/RSEstimateParts.aspx?estimateid=" + estimateId);
            else
                Response.Redirect("~/RS/SYBEVAN/RSWorkOrderParts.aspx?workorderid=" + workorderId);        
        }

        //This function will save the selected part in the Inventory to the rs_tblEstimatePart Table
        private void SaveSelectedPartToEstimate(int companyid, int Estimateid, int productid, int quantity)
        {
            SqlCommand cmd = new SqlCommand();

            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@quantity", SqlDbType.Int, 0, ParameterDirection.Input, quantity);
            SQLHelper.AddParamToSQLCmd(cmd, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
            SQLHelper.AddParamToSQLCmd(cmd, "@Estimateid", SqlDbType.Int, 0, ParameterDirection.Input, Estimateid);
            SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

            // The unit price is not taken from the session list: the subquery reads it from
            // rs_tblInventory for the same product and company at insert time. If no inventory row
            // matches, the subquery yields NULL for unitprice.
            SQLHelper.SetCommandType(cmd, CommandType.Text, "INSERT INTO rs_tblEstimatePart (Estimateid, productid, quantity, companyid, unitprice) VALUES(@Estimateid, @productid, @quantity, @companyid, (select i.unitprice from rs_tblInventory i where i.productid=@productid and i.companyid=@companyid))");

            SQLHelper.ExecuteScalarCmd(cmd);

            int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
        }

        //This function will save the selected part in the Inventory to the rs_tblWorkOrderPart Table
        private void SaveSelectedPartToWorkOrder(int companyid, int WorkOrderid, int productid, int quantity)
        {
            SqlCommand cmd = new SqlCommand();

            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);

            SQLHelper.AddParamToSQLCmd(cmd, "@quantity", SqlDbType.Int, 0, ParameterDirection.Input, quantity);
            SQLHelper.AddParamToSQLCmd(cmd, "@productid", SqlDbType.Int, 0, ParameterDirection.Input, productid);
            SQLHelper.AddParamToSQLCmd(cmd, "@WorkOrderid", SqlDbType.Int, 0, ParameterDirection.Input, WorkOrderid);
            SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

            // Same insert as for estimates, but into rs_tblWorkOrderPart keyed by @WorkOrderid;
            // the unit price again comes from the inventory subquery.
            SQLHelper.SetCommandType(cmd, CommandType.Text, "INSERT INTO rs_tblWorkOrderPart (WorkOrderid, productid, quantity, companyid, unitprice) VALUES(@WorkOrderid, @productid, @quantity, @companyid, (select i.unitprice from rs_tblInventory i where i.productid=@productid and i.companyid=@companyid))");

            SQLHelper.ExecuteScalarCmd(cmd);

            int returnValue = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
        }

        /// <summary>
        /// Refreshes the session list from the company's inventory and binds it to the grid. The
        /// query returns only non-equipment items with ParentId above 0 for the given company. For
        /// each returned row, the first list entry with the same ProductId gets its name, unit
        /// price, parent id and model number overwritten, and entries with no matching row keep
        /// their old values. When the session has no list at all, neither the grid nor the panel is
        /// touched.
        /// </summary>
        public void LoadShoppingPartList(int companyid)
        {
            if (Session["SHOPPING_PARTLIST"] != null)
            {
                //collect first all the session in a List
                List<ShoppingPart> sl = new List<ShoppingPart>();
                sl = (List<ShoppingPart>)Session["SHOPPING_PARTLIST"];

                if (sl.Count > 0)
                {
                    //used to get the current unit price 
                    string sql = "SELECT c.ProductId,c.ProductName,c.QuantityPerUnit,c.UnitPrice,c.UnitsInStock,c.UnitsOnOrder, '0' AS Quanity, c.ProductDesc,c.Discontinued,c.ModelNo,c.ProductCode,c.ParentId, (SELECT p.ProductName FROM rs_tblInventory p WHERE p.ProductId=c.ParentId) as CategoryName,c.SupplierID,c.CompanyId  FROM rs_tblInventory c WHERE c.IsEquipment=0 AND c.companyid=@companyid AND c.ParentId > 0  order by CategoryName ";

                    SqlCommand dcmd;
                    SqlParameter spid;

                    // The connection string is looked up in configuration by the name that
                    // GetRSCompanyConnectionString returns.
                    SqlConnection dconn = new
                      SqlConnection(
                      ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                    dcmd = new SqlCommand(sql, dconn);

                    spid = new SqlParameter();
                    spid.SqlDbType = System.Data.SqlDbType.Int;
                    spid.ParameterName = "@companyid";
                    spid.Value = companyid;
                    dcmd.Parameters.Add(spid);

                    dconn.Open();

                    // CommandBehavior.CloseConnection closes the connection when the reader is
                    // closed; the explicit Close below also closes it after binding.
                    SqlDataReader dr = dcmd.ExecuteReader(CommandBehavior.CloseConnection);

                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            if (sl.Count > 0)
                            {
                                for (int i = 0; i < sl.Count; i++)
                                {
                                    // The column is parsed from its text form before comparing; a
                                    // match breaks out, so only the first entry with that id is
                                    // updated.
                                    if (sl[i].ProductId == int.Parse(dr["ProductId"].ToString()))
                                    {
                                        sl[i].ProductName = dr["ProductName"].ToString();
                                        sl[i].UnitPrice = Convert.ToDecimal(dr["UnitPrice"].ToString());
                                        sl[i].ParentId = int.Parse(dr["ParentId"].ToString());
                                        sl[i].ModelNo = dr["ModelNo"].ToString();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    gvShoppingPartList.DataSource = sl;
                    gvShoppingPartList.DataBind();

                    dconn.Close();

                    // The panel is shown whenever the list has entries, even if no inventory row
                    // matched any of them.
                    pnlShoppingPartList.Visible = true;
                }
                else
                {
                    // A list that exists but is empty hides the panel.
                    pnlShoppingPartList.Visible = false;
                }
            }
        }
    }
}
