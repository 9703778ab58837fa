/*
 * Shows one invoice on a tabbed page. On the first request, Page_Load takes the company from the
 * signed-in user and the invoice id from the query string. It then looks up the invoice's location
 * and fills the location header and invoice controls. When the user switches tabs, the payments
 * tab sends the browser to a separate payments page for the same invoice. The ids live in page
 * fields that are rebuilt on each request, so the tab handler reads the invoice id from the query
 * string again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.Bliss.Services;
using com.Bliss.ServiceFacade.Invoice.Request;
using com.Bliss.ServiceFacade.Estimate.Request;
using com.Bliss.ServiceFacade.Location.Request;
using com.Bliss.ServiceFacade.User.Request;
using com.Bliss.ServiceFacade.WorkOrder.Request;
using com.Bliss;

using com.Bliss.Services.Mobile.Response;
using com.Bliss.ServiceFacade.UpdatePanel.Callback.Request;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
	public class RSInvoiceDetail : RSBasePage
	{
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcInvoiceDetail;
        protected AjaxControlToolkit.TabPanel tpInvoiceDetail;
        protected priraLio.Web.RS.SYBEVAN.Controls.InvoiceControl ucInvoiceControl;
        protected AjaxControlToolkit.TabPanel tpInvoicePayments;
        protected Panel pnlPaymentList;

        #region Private Variables

        /// <summary>
        /// These fields start at 0 on every request because each request gets a new page instance;
        /// only the first, non-postback load fills them.
        /// </summary>
        private int _companyid = 0;
        private int _locationid = 0;
        private int _invoiceid = 0;

        #endregion

        protected override void OnInit( EventArgs e )
        {
            base.OnInit( e );
        }

		protected void Page_Load(object sender, EventArgs e)
		{
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Invoice Detail");
                
                RSUserIdentity rUserIdentity = this.GetRSUserIdentity();

                _companyid = rUserIdentity.RSCompanyId;

                if (Request.QueryString["invoiceid"] != null)
                {
                    // Convert.ToInt32 throws a FormatException for a non-numeric value such as
                    // "?invoiceid=abc", so the page fails rather than showing an empty invoice.
                    _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());

                    // The location is derived from the invoice rather than passed in the query
                    // string, so the header always matches the invoice's own location.
                    _locationid = RSSBMCommonFunctions.GetLocationIDByInvoiceID(_companyid, _invoiceid);
                }

                // Both controls load only when the company and location ids are positive. Without
                // an invoiceid parameter, _locationid stays 0, so nothing is loaded. _invoiceid
                // itself is not range-checked here.
                if (_companyid > 0 && _locationid > 0)
                {
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    
                    ucInvoiceControl.LoadInvoiceDataByID(_companyid, _invoiceid);
                }
            }

		}

        /// <summary>
        /// Index 0 keeps the summary tab in place. Index 1 redirects to the payments page with the
        /// same invoice id. Any other index, or an id of 0 or less, leaves the page unchanged.
        /// </summary>
        private void ActiveTabChanged(int invoiceid)
        {
            if (invoiceid > 0)
            {
                //0 = Invoice Summary
                //1 = Invoice Payments
                switch (tcInvoiceDetail.ActiveTabIndex)
                {
                    case 0:
                        break;
                    case 1:
                        Response.Redirect("RSInvoicePayments.aspx?invoiceid=" + invoiceid);
                        break;
                }
            }
        }

        protected void tcInvoiceDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            // On a postback the fields have been reset to 0, so the id must be read again here. An
            // empty or missing parameter leaves it at 0, which makes ActiveTabChanged do nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["invoiceid"])) _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());

            ActiveTabChanged(_invoiceid);
        }

	}
}
