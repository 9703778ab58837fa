namespace priraLio.Web.RS.CRM
{
    public partial class RSAgentDetail
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.Panel pnlAgent;
        protected global::priraLio.Web.RS.CRM.Controls.AgentControl ucAgentControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
