/*
 * Code-behind for the equipment tab of a work order. On first load it reads workorderid from the
 * query string. For a positive id it finds the work order's location, fills the location header
 * and the equipment list, and sets the tab label. The fields start fresh on each request, so every
 * handler reads the id from the query string again. Tab changes redirect to the other work order
 * pages, and the checkout button opens the add-checkout page, but only for users with write
 * rights.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSWorkOrderEquips : RSBasePage
    {
        #region Private Properties

        /// <summary>
        /// These fields start at 0 on every request because the page object is new each time; 0
        /// means no work order was given.
        /// </summary>
        private int _companyid = 0;
        private int _workorderid = 0;
        private int _locationid = 0;
        #endregion

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("WorkOrder Detail");
                // Convert.ToInt32 throws for a value that is not numeric. A missing parameter
                // leaves 0, which skips the loading below.
                if (Request.QueryString["workorderid"] != null) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                if (_workorderid > 0)
                {
                    RSUserIdentity u = GetRSUserIdentity();
                    _companyid = u.RSCompanyId;
                    // The location is looked up from the work order, so the header shows the place
                    // the work order belongs to.
                    _locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(_companyid, _workorderid);
                    this.ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    this.ucWorkOrderEquipListControl.LoadWorkOrderEquipListByID(_companyid, _workorderid);
                    this.lblWorkOrderEquip.Text = "WorkOrder ID: " + _workorderid.ToString();
                }
            }
        }
        protected void btnCheckoutEquip_Click(object sender, EventArgs e)
        {
            RSUserIdentity u = GetRSUserIdentity();
            // Without RSCanWrite the user gets a modal message instead of the redirect.
            if (u.RSCanWrite)
            {
                if (Request.QueryString["workorderid"] != null) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                if (_workorderid > 0)
                {
                    Response.Redirect("~/RS/SYBEVAN/RSCheckoutEquip.aspx?action=add&workorderid=" + _workorderid);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
        #region Tabs
        /// <summary>
        /// Maps the selected tab index to a page: 0 detail, 1 tasks, 2 parts, 4 issues and 5
        /// invoices. Index 3 is this equipment page, so it does nothing, and neither does any other
        /// index or a workorderid of 0.
        /// </summary>
        private void ActiveTabChanged(int workorderid)
        {
            if (workorderid > 0)
            {
                switch (tcWorkOrderDetail.ActiveTabIndex)
                {

                    case 0: // WO Detail                        
                        Response.Redirect("RSWorkOrderDetail.aspx?workorderid=" + workorderid);
                        break;
                    case 1: // WO Tasks
                        Response.Redirect("RSWorkOrderTasks.aspx?workorderid=" + workorderid);
                        break;
                    case 2: // WO Parts
                        Response.Redirect("RSWorkOrderParts.aspx?workorderid=" + workorderid);
                        break;
                    case 3: // WO Equip

                        break;

                    case 4: // WO Issues
                        Response.Redirect("RSWorkOrderIssues.aspx?workorderid=" + workorderid);
                        break;

                    case 5: // WO Invoices
                        Response.Redirect("RSWorkOrderInvoices.aspx?workorderid=" + workorderid);
                        break;
                }
            }
        }
        #endregion

        protected void tcWorkOrderDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            // IsNullOrEmpty also skips an empty value, which leaves 0, so ActiveTabChanged does
            // nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["workorderid"])) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
            ActiveTabChanged(_workorderid);
        }
    }
}
