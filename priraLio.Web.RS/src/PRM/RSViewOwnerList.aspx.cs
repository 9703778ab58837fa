/*
 * Code-behind for a page that, on its first request only, titles the page and has the embedded
 * owner list control load owners for the signed-in user's company; postbacks skip this load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using MetaBuilders.WebControls;

using priraLio.Business;
using priraLio.Business.WebHelpers;
using priraLio.Web.UI;
using priraLio.Web;
using priraLio.Web.Controls;
using priraLio.Web.Editor;
using priraLio.Web.Framework;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;
using priraLio.Web.RS.SYBEVAN.Controls;
using priraLio.Web.RS.PRM.Controls;
using priraLio.Web.RS.LPM.Controls;
using priraLio.Web.RS.CSM.Controls;

namespace priraLio.Web.RS.PRM
{
    public partial class RSViewOwnerList : RSBasePage
    {
        #region Handle the Page Now

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                InitializeNordaVioPage("Property Owners");
                RSUserIdentity RSIdentity = GetRSUserIdentity();
                // The list is scoped by the current user's company id, and the two trailing
                // arguments are passed as empty strings.
                this.ucOwnerListControl.LoadOwners(RSIdentity.RSCompanyId, "", "");
            }
        }

        #endregion Handle the Page Now

    }
}
