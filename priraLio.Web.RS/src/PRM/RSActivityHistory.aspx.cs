/*
 * Shows the activity history tab of one property, whose id comes from the propid query value, and
 * redirects to the sibling property pages when another tab is chosen. The first request saves the
 * id in a hidden field, so the tab-change postback can still build each target URL.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace priraLio.Web.RS.PRM
{
    public partial class RSActivityHistory : RSBasePage
    {
        protected override void OnInit(EventArgs e){
            base.OnInit(e);
        }        
        protected void Page_Load (object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Property Detail"); //preset the titles of this page and the parent tab pages

                RSUserIdentity rui = GetRSUserIdentity();

                int propid = 0;
                // A missing propid leaves 0, which skips the header and history loading. A
                // non-numeric value makes int.Parse throw.
                if (Request.QueryString["propid"] != null)
                    propid = int.Parse(Request.QueryString["propid"].ToString());


                if (propid > 0)
                {
                    // The id must be stored here, because the tab handler runs on a postback where
                    // the first-request branch is skipped.
                    hfPropertyID.Value = propid.ToString();
                    ucPropertyHeaderControl.LoadPropertyHeader(rui.RSCompanyId, propid);
                    ucActivityHistoryControl.LoadPropertyActivityHistory(rui.RSCompanyId, propid, 0);

                }
            }
        }

        /// <summary>
        /// Handle Redirect to different tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void tcPropertyDetail_OnActiveTabChanged(object sender, EventArgs e)
        {

            // An empty hidden field, as when the page opened without a property, yields 0, so the
            // redirects carry propid=0.
            int propid = (hfPropertyID.Value == "") ? 0 : int.Parse(hfPropertyID.Value);

            // Tab 2 is this page, so it stays. For example, with id 12, tab 1 goes to
            // RSLeaseInfo.aspx?propid=12 and tab 3 goes to RSPropertyDocument.aspx?propid=12.
            switch (tcPropertyDetail.ActiveTabIndex)
            {
                case 0: Response.Redirect("RSPropertyDetail.aspx?propid=" + propid.ToString()); break;
                case 1: Response.Redirect("RSLeaseInfo.aspx?propid=" + propid.ToString()); break;
                case 2: break;
                case 3: Response.Redirect("RSPropertyDocument.aspx?propid=" + propid.ToString()); break;
                default: break;

            }

        }


    }


}
