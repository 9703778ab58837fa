namespace priraLio.Web.RS.CRM
{
    public partial class RSMyClients
    {
        protected global::priraLio.Web.RS.CRM.Controls.AgentHeaderControl ucAgentHeaderControl;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::AjaxControlToolkit.TabContainer tcMyHome;
        protected global::AjaxControlToolkit.TabPanel tpMyAgent;
        protected global::AjaxControlToolkit.TabPanel tpMyClient;
        protected global::priraLio.Web.RS.CRM.Controls.MyClientListControl ucMyClientListControl;
    }
}
