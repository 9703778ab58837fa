/*
 * On first request the page sets itself up, checks the signed-in user's group name and PIN through
 * ValidatePermission, and then either loads that user's company agents into the agent list control
 * and picks the page header, or shows a refusal message and hides the agent panel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.CRM
{
    public class RSAgentManagePermission : RSBasePage
    {
        #region Controls
        protected Label lblMessage;
        protected Panel pnlAgent;
        protected priraLio.Web.RS.CRM.Controls.AgentListManagePermissionControl ucAgentListManagePermissionControl;
        #endregion

        #region Event Handlers

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {            
            // The permission check, list load and header choice run only on the first request, not
            // on postbacks.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Manage Permission");

                RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

                if (RSCommonFunctions.ValidatePermission(MyRSUserIdentity.RSGroupName, MyRSUserIdentity.RSPIN))
                {
                    ucAgentListManagePermissionControl.LoadAgentList(MyRSUserIdentity.RSCompanyId);

                    // Any action value other than exactly "add", including a missing one, gives
                    // the Edit Agent header.
                    if (Request.QueryString["action"] == "add")
                        SetRSPageHeader("Add Agent");
                    else
                        SetRSPageHeader("Edit Agent");
                }
                else
                {
                    lblMessage.Text = "You Do Not Have Permission To View This Page!";
                    // Hiding the panel keeps the agent list control from showing, since it was
                    // never loaded.
                    pnlAgent.Visible = false;
                }
            }
        }

        #endregion
    }
}
