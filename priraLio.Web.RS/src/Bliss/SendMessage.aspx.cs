/*
 * Passes the current site user's SSO token to the embedded SendMessage control on every load,
 * postbacks included.
 */
using System;
using priraLio.Web;
using priraLio.Web.RS.Bliss;
using priraLio.Business;

namespace priraLio.Web.RS.Bliss
{
    public partial class SendMessage : mojoBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SiteUser su = SiteUtils.GetCurrentSiteUser();            
            SendMessage1.OP_SSOToken = su.SSOToken;
        }
    }
}
