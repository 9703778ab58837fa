/*
 * Shows the invoices tab of a work order. On first load it looks up the work order's location and
 * fills the location header and the invoice list for the signed-in user's company. It also labels
 * the page with the work order id. Other tabs redirect to sibling work order pages for the same
 * id, and the ad hoc invoice button redirects using the location found for the work order.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web.RS.Controls;
using priraLio.Web.RS.SYBEVAN.Controls;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSWorkOrderInvoices : RSBasePage
    {
        protected LocationHeaderControl ucLocationHeaderControl;

        protected UpdateProgress UpdateProgress;
        
        protected AjaxControlToolkit.TabContainer tcWorkOrderDetail;

        protected AjaxControlToolkit.TabPanel tpWorkOrderDetail;
        protected Panel pnlWorkOrder;

        protected AjaxControlToolkit.TabPanel tpTasks;
        protected Panel pnlTasks;

        protected AjaxControlToolkit.TabPanel tpParts;
        protected Panel pnlParts;
        
        protected AjaxControlToolkit.TabPanel tpEquip;
        protected Panel pnlEquip;

        protected AjaxControlToolkit.TabPanel tpIssues;
        protected Panel pnlIssues;
        
        protected AjaxControlToolkit.TabPanel tpInvoices;

        protected Label lblWorkOrderInvoice;

        protected InvoiceListControl ucWorkOrderInvoiceListControl;
        
        protected ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// Reset on each request; the handlers below read the work order id from the query string
        /// again.
        /// </summary>
        private int _companyid = 0;
        private int _workorderid = 0;
        private int _locationid = 0;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("WorkOrder Detail");

                //check querystring for WorkOrderID
                if (Request.QueryString["workorderid"] != null)
                    _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

                // With a missing or zero id nothing is loaded and the label text is not set.
                if (_workorderid > 0)
                {                    
                    RSUserIdentity ui = GetRSUserIdentity();
                    _companyid = ui.RSCompanyId;
                    // The location id is derived from the work order, since the query string
                    // carries only the work order id.
                    _locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(_companyid, _workorderid);
                    
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);

                    ucWorkOrderInvoiceListControl.LoadInvoiceDataByWorkOrderID(_companyid, _workorderid);

                    // For workorderid=42 the label reads "WorkOrder ID: 42".
                    lblWorkOrderInvoice.Text = "WorkOrder ID: " + _workorderid.ToString();
                }
            }            
        }

        /// <summary>
        /// Opens the ad-hoc invoice of the work order's location, as the location's own invoices
        /// tab does; the ids are read again because fields are not kept across postbacks.
        /// </summary>
        protected void btnAddAdHocInvoice_Click(object sender, EventArgs e)
        {
            // A missing or empty workorderid makes the click do nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["workorderid"]))
            {
                _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                _locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(GetRSUserIdentity().RSCompanyId, _workorderid);
                Response.Redirect("RSAdHocInvoice.aspx?locationid=" + _locationid);
            }
        }

        /// <summary>
        /// Maps the tab index to a page: 0 detail, 1 tasks, 2 parts, 3 equipment, 4 issues. Index 5
        /// has no redirect, so choosing it stays here, and a work order id of 0 does nothing. Each
        /// redirect ends the response, so the break after it is not reached.
        /// </summary>
        private void ActiveTabChanged(int workorderid)
        {
            if (workorderid > 0)
            {
                switch (tcWorkOrderDetail.ActiveTabIndex)
                {
                    case 0:
                        Response.Redirect("RSWorkOrderDetail.aspx?workorderid=" + workorderid);
                        break;
                    case 1:
                        Response.Redirect("RSWorkOrderTasks.aspx?workorderid=" + workorderid);
                        break;
                    case 2:
                        Response.Redirect("RSWorkOrderParts.aspx?workorderid=" + workorderid);
                        break;
                    case 3:
                        Response.Redirect("RSWorkOrderEquips.aspx?workorderid=" + workorderid);
                        break;
                    case 4:
                        Response.Redirect("RSWorkOrderIssues.aspx?workorderid=" + workorderid);
                        break;
                    case 5:
                        break;
                }
            }
        }

        /// <summary>
        /// The tab change posts back with _workorderid at 0, so the id is read from the query
        /// string before the page is chosen.
        /// </summary>
        protected void tcWorkOrderDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            //get workOrderid from the querystring;
            if (!string.IsNullOrEmpty(Request.QueryString["workorderid"]))
                _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            ActiveTabChanged(_workorderid);
        }
    }
}
