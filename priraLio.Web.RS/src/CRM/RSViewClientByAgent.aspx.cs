// Page RSViewClientByAgent: hosts ClientByAgentListControl, the clients of the agent given by ?employeeid=.
using System;

namespace priraLio.Web.RS.CRM
{
    public partial class RSViewClientByAgent : RSBasePage
    {
        protected priraLio.Web.RS.CRM.Controls.ClientByAgentListControl ucClientByAgentListControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Clients");
                ucClientByAgentListControl.LoadClientByAgentListData();
            }
        }
    }
}
