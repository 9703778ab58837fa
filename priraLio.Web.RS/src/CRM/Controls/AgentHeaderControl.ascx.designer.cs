namespace priraLio.Web.RS.CRM.Controls
{
    public partial class AgentHeaderControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfCompanyId;
        protected global::System.Web.UI.WebControls.HiddenField hfFirstName;
        protected global::System.Web.UI.WebControls.HiddenField hfLastName;
        protected global::System.Web.UI.WebControls.HiddenField hfReportsTo;
        protected global::System.Web.UI.WebControls.HiddenField hfAgentId;
        protected global::System.Web.UI.WebControls.LinkButton lnkUplineLeader;
        protected global::System.Web.UI.WebControls.Label lblUplineLeader;
        protected global::System.Web.UI.WebControls.Label lblAgentName;
    }
}
