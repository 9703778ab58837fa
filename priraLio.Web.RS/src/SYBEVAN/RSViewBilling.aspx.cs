/*
 * Shows the billing list of all invoices for the signed-in user's company.
 */
using System;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewBilling : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The page is initialized on every request, but the list loads only on the first.
            InitializeNordaVioPage("Billing");
            if (!Page.IsPostBack)
            {
                RSUserIdentity userIdentity = GetRSUserIdentity();
                int companyid = userIdentity.RSCompanyId;
                ucBillingListControl.LoadInvoiceDataByAll(companyid);
            }
        }

    }
}
