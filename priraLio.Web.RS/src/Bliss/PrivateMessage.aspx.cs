/*
 * Hands the current site user's SSO token to the private-message and friend-list controls on the
 * first request. It runs in the page's Load, before the child controls' own Load handlers read the
 * token.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.Bliss.UI.Common;
using com.Bliss.Services;
using com.Bliss.Infrastructure;
using com.Bliss.ServiceFacade.User.Request;
using com.Bliss;
using priraLio.Web.RS.Bliss.Controls;

namespace priraLio.Web.RS.Bliss
{
    public partial class PrivateMessage : mojoBasePage
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                priraLio.Business.SiteUser mojouser = priraLio.Web.SiteUtils.GetCurrentSiteUser();

                GetPrivateMessages1.OP_SSOToken = mojouser.SSOToken;
                UserFriends1.OP_SSOToken = mojouser.SSOToken;
            }
        }

    }
}
