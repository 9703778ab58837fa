// Lease tab of a property (?propid=): the property header and PropertyLeaseControl; the other tabs redirect.
using System;

namespace priraLio.Web.RS.PRM
{
    public partial class RSLeaseInfo : RSBasePage
    {
        /// <summary>
        /// Keeps the property id for postbacks, because the tab handler reads it from here rather
        /// than from the query string.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfPropertyID;
        protected priraLio.Web.RS.PRM.Controls.PropertyHeaderControl ucPropertyHeaderControl;
        protected AjaxControlToolkit.TabContainer tcPropertyDetail;
        protected priraLio.Web.RS.PRM.Controls.PropertyLeaseControl ucPropertyLeaseControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Property Detail");
                RSUserIdentity rui = GetRSUserIdentity();
                int propid = 0;
                // A propid that is present but not numeric makes int.Parse throw FormatException.
                if (Request.QueryString["propid"] != null)
                    propid = int.Parse(Request.QueryString["propid"]);
                // For a missing or zero propid, neither control loads and the hidden field stays
                // empty. A later tab change then redirects with propid=0.
                if (propid > 0)
                {
                    hfPropertyID.Value = propid.ToString();
                    ucPropertyHeaderControl.LoadPropertyHeader(rui.RSCompanyId, propid);
                    ucPropertyLeaseControl.LoadPropertyLeases(rui.RSCompanyId, propid);
                }
            }
        }

        protected void tcPropertyDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            int propid = (hfPropertyID.Value == "") ? 0 : int.Parse(hfPropertyID.Value);
            // Tab 0 opens the detail page, 2 the activity history and 3 the documents. Index 1 is
            // this lease tab and falls to default, so the page stays. For example, property 42 on
            // tab 3 goes to RSPropertyDocument.aspx?propid=42.
            switch (tcPropertyDetail.ActiveTabIndex)
            {
                case 0: Response.Redirect("RSPropertyDetail.aspx?propid=" + propid); break;
                case 2: Response.Redirect("RSActivityHistory.aspx?propid=" + propid); break;
                case 3: Response.Redirect("RSPropertyDocument.aspx?propid=" + propid); break;
                default: break;
            }
        }
    }
}
