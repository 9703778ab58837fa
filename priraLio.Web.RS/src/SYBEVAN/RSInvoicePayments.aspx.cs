/*
 * Shows the payments recorded against one invoice inside a tab container. On first load, the
 * invoice id from the query string is used to look up the invoice's location. The header and
 * payment list are filled only when both the company id and the location id are positive. Choosing
 * the first tab returns to the invoice detail page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using com.Bliss.UI.Common;
using com.Bliss.Library;
using com.Bliss.ServiceFacade;

using priraLio.Web;
using priraLio.Business;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public class RSInvoicePayments : RSBasePage
    {
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcInvoiceDetail;
        protected AjaxControlToolkit.TabPanel tpInvoiceDetail;
        protected System.Web.UI.WebControls.Panel pnlInvoiceDetail;
        protected AjaxControlToolkit.TabPanel tpInvoicePayments;
        protected priraLio.Web.RS.SYBEVAN.Controls.PaymentListControl ucPaymentListControl;

        /// <summary>
        /// These fields are set only on first load and are 0 during postback handlers.
        /// </summary>
        private int _companyid = 0;
        private int _locationid = 0;
        private int _invoiceid = 0;


        #region OnInit

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        #endregion

        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {

  
              if (!Page.IsPostBack)
              {
                InitializeNordaVioPage("Invoice Detail");
                RSUserIdentity usid = GetRSUserIdentity();
                _companyid = usid.RSCompanyId;

                // The location lookup runs only when an invoice id is present. With no id,
                // _locationid stays 0 and nothing is loaded below.
                if (Request.QueryString["invoiceid"] != null)
                {
                    _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());
                    _locationid = RSSBMCommonFunctions.GetLocationIDByInvoiceID(_companyid, _invoiceid);
                }

                // The location found from the invoice must be positive as well as the company id.
                // An invoice whose lookup yields 0 shows neither the header nor the payment list.
                if ((_companyid > 0) && (_locationid > 0))
                {
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    ucPaymentListControl.LoadInvoicePaymentList(_companyid, _invoiceid);
                }
             }
        }
        #endregion


        /// <summary>
        /// Tab index 0 redirects to the invoice detail page. Index 1 is this page and does nothing,
        /// as does any other index or an id of 0 or less.
        /// </summary>
        private void ActiveTabChanged(int invoiceid)
        {
            if (invoiceid > 0)
            {
                switch (tcInvoiceDetail.ActiveTabIndex)
                {

                    case 0:
                        Response.Redirect("RSInvoiceDetail.aspx?invoiceid=" + invoiceid);
                        break;
                   
                    case 1:
                        break;

                    
                }
            }

        }

        #region Activate Tab Events

        /// <summary>
        /// Takes the id from the query string again, because fields are reset to 0 on each
        /// postback.
        /// </summary>
        protected void tcInvoiceDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Request.QueryString["invoiceid"]))
                _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());

            ActiveTabChanged(_invoiceid);

        }

        #endregion


    }
}
