/*
 * Shows the work order tab of a location's history. On first load it fills the location header and
 * the location's work order list for the signed-in user's company. Changing tabs sends the browser
 * to a sibling history page for the same location, and the map link opens a modal map for the
 * location shown in the header.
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
	public class RSLocationHistoryWorkOrders : RSBasePage
	{
        /// <summary>
        /// Instance fields reset on each request, so the location id is read from the query string
        /// again on every load and tab change.
        /// </summary>
        private int _companyid = 0;
        private int _locationid = 0;

        protected LocationHeaderControl ucLocationHeaderControl;

        protected UpdateProgress UpdateProgress;
        
        protected AjaxControlToolkit.TabContainer tcLocationHistory;
        protected AjaxControlToolkit.TabPanel tpLocationCall;
        protected Panel pnlLocationCall;

        protected AjaxControlToolkit.TabPanel tpLocationContact;
        protected Panel pnlLocationContact;

        protected AjaxControlToolkit.TabPanel tpLocationVisit;
        protected Panel pnlLocationAppointment;

        protected AjaxControlToolkit.TabPanel tcpLocationEstimate;
        protected Panel pnlLocationEstimate;
        
        protected AjaxControlToolkit.TabPanel tcpLocationWorkOrders;
        protected LocationWorkOrderListControl ucLocationWorkOrderListControl;
        
        protected AjaxControlToolkit.TabPanel tpLocationInvoice;
        protected Panel pnlLocationInvoice;
        
        protected ModalViewMapControl ucModalViewMapControl;

        protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
            // Convert.ToInt32 throws FormatException if locationid is present but not a whole
            // number.
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Location History");

                // A missing or zero location id leaves the header and the work order list
                // unloaded.
                if (_locationid > 0)
                {
                    RSUserIdentity ui = GetRSUserIdentity();
                    _companyid = ui.RSCompanyId;

                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);

                    ucLocationWorkOrderListControl.LoadLocationWorkOrderListByID(_companyid, _locationid);                    
                }
            }
		}

        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity ui = GetRSUserIdentity();
            int currentCompanyId = ui.RSCompanyId;

            // The location comes from the header control rather than the query string; no map is
            // shown unless both the company id and the location id are positive.
            int selectedlocationid = ucLocationHeaderControl.LocationId;

            if (currentCompanyId > 0 && selectedlocationid > 0)
                ucModalViewMapControl.ShowMapDataByLocationID(currentCompanyId, selectedlocationid);
        }
		
        /// <summary>
        /// Maps the selected tab index to a page: 0 calls, 1 contacts, 2 visits, 3 estimates, 5
        /// invoices. Index 4 has no redirect, so choosing it keeps this page, and a location id of
        /// 0 does nothing. Each redirect ends the response, so the break after it is not reached.
        /// </summary>
        private void ActiveTabChanged(int locationid)
        {
            if (locationid > 0)
            {
                switch (tcLocationHistory.ActiveTabIndex)
                {
                    case 0:
                        Response.Redirect("RSLocationHistoryCalls.aspx?locationid=" + locationid);
                        break;
                    case 1:
                        Response.Redirect("RSLocationHistoryContacts.aspx?locationid=" + locationid);
                        break;
                    case 2:
                        Response.Redirect("RSLocationHistoryVisits.aspx?locationid=" + locationid);
                        break;
                    case 3:
                        Response.Redirect("RSLocationHistoryEstimates.aspx?locationid=" + locationid);
                        break;
                    case 4:
                        break;
                    case 5:
                        Response.Redirect("RSLocationHistoryInvoices.aspx?locationid=" + locationid);
                        break;
                }
            }
        }

        /// <summary>
        /// A tab change is a postback that starts with _locationid at 0, so the id is read from the
        /// query string again before the page is chosen.
        /// </summary>
        protected void tcLocationHistory_OnActiveTabChanged(object sender, EventArgs e)
        {
            //get locationid from the querystring;
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            ActiveTabChanged(_locationid);
        }
    }
}
