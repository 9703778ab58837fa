// Code-behind of RSViewEstimates (linked from RSSBMHome): the estimates of the signed-in user's company with their status filter.
using System;
using System.Web.UI.WebControls;
using priraLio.Web.RS.SYBEVAN.Controls;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSViewEstimates : RSBasePage
    {
        protected Panel pnlEstimateList;
        protected EstimateListControl ucEstimateListControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Estimates");
                int companyid = GetRSUserIdentity().RSCompanyId;
                if (companyid > 0)
                    ucEstimateListControl.LoadEstimateListByAll(companyid, "");
            }
        }
    }
}
