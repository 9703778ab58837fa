// The group page that UserGroups links to (~/GroupDetail.aspx?Id=): the wall of that one group for the signed-in portal user.
using System;
using priraLio.Business;
using priraLio.Web;

namespace priraLio.Web.RS.Bliss
{
    public partial class GroupDetail : mojoBasePage
    {
        protected global::priraLio.Web.RS.Bliss.Controls.GroupWall GroupWall1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                SiteUser user = SiteUtils.GetCurrentSiteUser();
                int groupId;
                int.TryParse(Request.QueryString["Id"], out groupId);
                GroupWall1.OP_SSOToken = user.SSOToken;
                GroupWall1.IsConsolidated = false;
                GroupWall1.GroupID = groupId;
            }
        }
    }
}
