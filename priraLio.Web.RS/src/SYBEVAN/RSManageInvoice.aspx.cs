/*
 * Hosts the invoice form and loads it for the invoice in the query string on the first request.
 */
using System;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageInvoice : RSBasePage
    {
        int _companyid = 0;
        int _locationid = 0;
        int _invoiceid = 0;
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The ids are parsed on every request. Convert.ToInt32 throws on non-numeric values,
            // and a missing invoiceid passes 0 to the control.
            if (Request.QueryString["locationid"] != null) _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
            if (Request.QueryString["invoiceid"] != null) _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Invoice");
                RSUserIdentity userIdentity = GetRSUserIdentity();
                _companyid = userIdentity.RSCompanyId;
                // Loading is skipped when the identity has no positive company id.
                if (_companyid > 0)
                {
                    ucInvoiceControl.LoadInvoiceDataByID(_companyid, _invoiceid);
                }
            }
        }

        protected void btnAddTask_Click(object sender, EventArgs e)
        {

        }
    }
}
