/*
 * On first load, lists every invoice for the signed-in user's company by passing the company id
 * from the user identity to the invoice list control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSViewInvoices : RSBasePage
    {
        #region Controls - start

        protected Panel pnlLocationInvoice;
        protected priraLio.Web.RS.SYBEVAN.Controls.InvoiceListControl ucInvoiceListControl;

        #endregion Controls - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Invoices");

                //get the session information of the user
                RSUserIdentity rsUser = GetRSUserIdentity();
                // No check for a positive id is made here. A company id of 0 is passed to the
                // control as it is.
                int _companyid = rsUser.RSCompanyId;
                ucInvoiceListControl.LoadInvoiceDataByAll(_companyid);
            }
        }

        #endregion Paging Event - finish
    }
}
