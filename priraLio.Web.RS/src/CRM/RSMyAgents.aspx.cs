/*
 * Shows an agent header and agent list either for the signed-in user or for a downline agent whose
 * id sits in the session. With an id in the session, the page loads that agent; if the loaded
 * agent's names differ from the user's, the tab headers carry that agent's first name, otherwise
 * the headers read My Agents and My Clients and the session key is cleared. Without a session id,
 * both controls load the user's own employee id. Moving to the second tab redirects to
 * RSMyClients.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web.RS;

namespace priraLio.Web.RS.CRM
{
    public class RSMyAgents : RSBasePage
    {
        #region Controls
        protected priraLio.Web.RS.CRM.Controls.AgentHeaderControl ucAgentHeaderControl;
        protected UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcMyHome;
        protected AjaxControlToolkit.TabPanel tpMyAgent;
        protected priraLio.Web.RS.CRM.Controls.MyAgentListControl ucMyAgentListControl;
        protected AjaxControlToolkit.TabPanel tpMyClient;
        #endregion

        #region Event Handlers
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Agents");
                
                RSUserIdentity MyRSUserIdentity = GetRSUserIdentity();

                if (Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] != null)
                {
                    // Convert.ToInt32 throws if the stored session value is not an integer string.
                    int selectedYourAgentID = Convert.ToInt32(Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"].ToString());
                    
                    ucAgentHeaderControl.LoadAgentData(MyRSUserIdentity.RSCompanyId, selectedYourAgentID);

                    // Self is detected by comparing first and last names, not ids, so another
                    // agent with the same first and last name as the user is also treated as self.
                    if (MyRSUserIdentity.RSFirstName != ucAgentHeaderControl.AgentFirstName ||
                        MyRSUserIdentity.RSLastName != ucAgentHeaderControl.AgentLastName)
                    {
                        // For an agent whose first name is "Ann" the tabs read "Ann - Agents" and
                        // "Ann - Clients".
                        tpMyAgent.HeaderText = ucAgentHeaderControl.AgentFirstName + " - Agents";
                        tpMyClient.HeaderText = ucAgentHeaderControl.AgentFirstName + " - Clients";
                    }
                    else
                    {
                        tpMyAgent.HeaderText = "My Agents";
                        tpMyClient.HeaderText = "My Clients";
                        //Clear the session since selected My Leads is MY Agent/Self
                        Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] = null;
                    }

                    // The list loads with the selected id even when the session key was cleared
                    // just above.
                    ucMyAgentListControl.LoadMyAgentList(MyRSUserIdentity.RSCompanyId, selectedYourAgentID);
                }
                else
                {
                    ucAgentHeaderControl.LoadAgentData(
                        MyRSUserIdentity.RSCompanyId, MyRSUserIdentity.RSEmployeeId);

                    ucMyAgentListControl.LoadMyAgentList(
                        MyRSUserIdentity.RSCompanyId, MyRSUserIdentity.RSEmployeeId);
                }
            }
        }

        #endregion

        private void ActiveTabChanged()
        {
            // Tab 0 is the agent list already on this page, so it does nothing; tab 1 leaves for
            // the clients page.
            switch (tcMyHome.ActiveTabIndex)
            {
                case 0:
                    break;
                case 1:
                    Response.Redirect("RSMyClients.aspx");
                    break;
            }
        }

        protected void tcMyHome_OnActiveTabChanged(Object sender, EventArgs e)
        {
            ActiveTabChanged();
        }
    }
}
