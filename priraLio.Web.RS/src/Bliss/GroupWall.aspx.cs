/*
 * On first load only, copies the signed-in site user's SSO token to both embedded controls and
 * switches the group wall control to its consolidated mode; postbacks leave both controls as they
 * were.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Business;
using priraLio.Web;

namespace priraLio.Web.RS.Bliss
{
    public partial class GroupWall : mojoBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack == false)
            {
                SiteUser user = SiteUtils.GetCurrentSiteUser();
                GroupWall2.OP_SSOToken = user.SSOToken;
                GroupWall2.IsConsolidated = true;
                UserGroups.OP_SSOToken = user.SSOToken;
            }
        }
    }
}
