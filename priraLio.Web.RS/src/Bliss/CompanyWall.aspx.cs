// The company wall page: hosts the header links and the company wall (GetWallPosts) for the signed-in portal user.
using System;
using priraLio.Business;
using priraLio.Web;

namespace priraLio.Web.RS.Bliss
{
    public partial class CompanyWall : mojoBasePage
    {
        protected global::priraLio.Web.RS.Bliss.Controls.HeaderLinks HeaderLinks1;
        protected global::priraLio.Web.RS.Bliss.Controls.GetWallPosts GetWallPosts1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SiteUser user = SiteUtils.GetCurrentSiteUser();
                HeaderLinks1.OP_SSOToken = user.SSOToken;
                HeaderLinks1.CompanyURL = "~/RS/Bliss/CompanyWall.aspx";
                HeaderLinks1.GroupURL = "~/RS/Bliss/GroupWall.aspx";
                HeaderLinks1.PrivateURL = "~/RS/Bliss/PrivateMessage.aspx";
                GetWallPosts1.OP_SSOToken = user.SSOToken;
            }
        }
    }
}
