namespace priraLio.Web.RS.CRM
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data.SqlClient;
    using priraLio.Web.RS.AppCode.Lib;

    // *********************************************************************
    //  Namespace: priraLio.Web.RS.CRM
    //  Page Class	 : RSMyClients
    //
    /// <summary>
    /// Represents My Clients page for CRM
    /// </summary>
    // ***********************************************************************/

    public partial class RSMyClients : RSBasePage
    {
        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Gets information about selected agent and populates the agent header control with that data.
        /// Also Populates the my client control with clients about selected agent.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Clients");
                
                RSUserIdentity currentRSUser = GetRSUserIdentity();

                // A downline selection stored in the session makes this page show that agent's
                // header and clients instead of the current user's.
                if (Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] != null)
                {
                    int ModifiedAssignedToID = Convert.ToInt32(Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"].ToString());
                    //Get selected agent's information
                    ucAgentHeaderControl.LoadAgentData(currentRSUser.RSCompanyId, ModifiedAssignedToID);
                    
                    //If the current user's name does not match the selected agent's name
                    if (currentRSUser.RSFirstName != ucAgentHeaderControl.AgentFirstName || currentRSUser.RSLastName != ucAgentHeaderControl.AgentLastName)
                    {
                        tpMyAgent.HeaderText = ucAgentHeaderControl.AgentFirstName + " - Agents";
                        tpMyClient.HeaderText = ucAgentHeaderControl.AgentFirstName + " - Clients";
                    }
                    else //if user goes to his/her page.
                    {
                        tpMyAgent.HeaderText = "My Agents";
                        tpMyClient.HeaderText = "My Clients";
                        // The session selection is cleared here only. It persists while another
                        // agent is being viewed, so later visits keep showing that agent.
                        Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] = null;
                    }
                    //Populate the clients respective to selected agent
                    ucMyClientListControl.LoadMyClientListData(currentRSUser.RSCompanyId, ModifiedAssignedToID);
                }
                else
                {
                    //Get user's profile
                    ucAgentHeaderControl.LoadAgentData(currentRSUser.RSCompanyId, currentRSUser.RSEmployeeId);
                    //Populate the clients respective to user
                    ucMyClientListControl.LoadMyClientListData(currentRSUser.RSCompanyId, currentRSUser.RSEmployeeId);
                }
            }
        }

        private void ActiveTabChanged()
        {
            // Tab 0 lives on a separate page, so selecting it navigates away. Tab 1 is this page.
            switch (this.tcMyHome.ActiveTabIndex)
            {
                case 0:
                    Response.Redirect("RSMyAgents.aspx");
                    break;
                case 1:
                    //do nothing for same page
                    break;
            }
        }

        protected void tcMyHome_OnActiveTabChanged(Object sender, EventArgs e)
        {
            ActiveTabChanged();
        }
        #endregion
    }
}
