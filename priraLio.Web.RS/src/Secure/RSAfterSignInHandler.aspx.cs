/*
 * Sends a user on after sign-in. If the current site user has a non-empty mobile PIN and
 * RSCommonFunctions accepts it, the user goes to the return URL that the check produces. In every
 * other case, the user goes to the site root.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using com.Bliss;
using com.Bliss.UI.Common;
using com.Bliss.Library;
using com.Bliss.Infrastructure.Data;
using com.Bliss.ServiceFacade;

using priraLio.Web;
using priraLio.Web.Usercontrols;

using priraLio.Business;
using priraLio.Web.Framework;

using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.Secure
{
    public class RSAfterSignInHandler : mojoBasePage
    {

        #region OnInit
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        #endregion

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                SiteUser user = SiteUtils.GetCurrentSiteUser();
                // The PIN check is attempted only when a user exists and its MobilePin is
                // non-empty.
                if ((user != null) && (user.MobilePin.Length > 0))
                {
                    string rsModule = "";
                    string returnURL = "";
                    // rsModule and returnURL are filled by the call through their ref parameters.
                    // returnURL is used only when the check returns true.
                    if (RSCommonFunctions.ValidateNordaVioUserPIN(ref rsModule, ref returnURL))
                        Response.Redirect(returnURL);
                }

                // Response.Redirect(url) ends the response, so this line is reached only when the
                // earlier redirect did not happen.
                Response.Redirect("~/");
            }
        }
        #endregion
    }
}
