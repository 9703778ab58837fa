/*
 * Lists the work orders of the signed-in user's company on first load, passing an empty string as
 * the second argument under the existing "all statuses" note.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using priraLio.Web.RS.SYBEVAN.Controls;

namespace priraLio.Web.RS.SYBEVAN
{
	public class RSViewWorkOrders : RSBasePage
	{
        protected Panel pnlWorkOrderList;
        protected WorkOrderListControl ucWorkOrderListControl;

        private int _companyid = 0;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
            if (!Page.IsPostBack)
            {

                InitializeNordaVioPage("Work Orders");

                RSUserIdentity ui = GetRSUserIdentity();
                _companyid = ui.RSCompanyId;

                //for all statuses
                if (_companyid > 0)
                    ucWorkOrderListControl.LoadWorkOrderListByAll(_companyid, "");
            }
		}
	}
}
