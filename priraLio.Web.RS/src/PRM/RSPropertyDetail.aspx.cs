/*
 * Shows one property's detail page. On first load it reads propid from the query string, keeps it
 * in hfPropertyID and loads the header and detail user controls for the current user's company.
 * Picking another tab redirects to the lease, activity or document page with the same id, so only
 * the first tab's content is loaded here.
 */
#region References..
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
#endregion

namespace priraLio.Web.RS.PRM
{
    public class RSPropertyDetail : RSBasePage
    {
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected priraLio.Web.RS.PRM.Controls.PropertyHeaderControl ucPropertyHeaderControl;
        protected HiddenField hfPropertyID;
        protected AjaxControlToolkit.TabContainer tcPropertyDetail;
        protected AjaxControlToolkit.TabPanel tpPropertyDetail;
        protected priraLio.Web.RS.PRM.Controls.PropertyDetailControl ucPropertyDetailControl;
        protected AjaxControlToolkit.TabPanel tpRentalAgreement;
        protected AjaxControlToolkit.TabPanel TabPanel2;
        protected AjaxControlToolkit.TabPanel TabPanel1;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.InitializeNordaVioPage("Property Detail");

                RSUserIdentity TheUser = GetRSUserIdentity();

                //Get Passed Param
                int _propId = 0;
                // int.Parse throws on a non-numeric propid. An absent propid leaves 0, and zero or
                // a negative id skips loading and leaves the hidden field unset.
                if (Request.QueryString["propid"] != null)
                    _propId = int.Parse(Request.QueryString["propid"].ToString());

                if (_propId > 0)
                {
                    // The tab handler runs on a postback, where this branch is skipped, and it
                    // reads the id back from this field.
                    hfPropertyID.Value = _propId.ToString();
                    ucPropertyHeaderControl.LoadPropertyHeader(TheUser.RSCompanyId, _propId);
                    ucPropertyDetailControl.LoadPropertyData(TheUser.RSCompanyId, _propId);
                }


            }
            
        }

        protected void tcPropertyDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            // An empty hidden field maps to 0, so switching tabs before any property was loaded
            // redirects with propid=0.
            int _propId = hfPropertyID.Value == "" ? 0 : int.Parse(hfPropertyID.Value);

            // Index 0 stays on this page. Indexes 1, 2 and 3 redirect to lease, activity and
            // document in that order, and any other index does nothing.
            switch (tcPropertyDetail.ActiveTabIndex)
            {
                case 0:
                    //do nothing-this is current
                    break;
                case 1:
                    Response.Redirect("RSLeaseInfo.aspx?propid=" + _propId.ToString());
                    break;
                case 2:
                    Response.Redirect("RSActivityHistory.aspx?propid=" + _propId.ToString());
                    break;
                case 3:
                    Response.Redirect("RSPropertyDocument.aspx?propid=" + _propId.ToString());
                    break;
                default:
                    break;
            }
        }
    }
}
