namespace priraLio.Web.RS.CRM.Controls
{
    public partial class AgentListManagePermissionControl
    {
        protected global::System.Web.UI.WebControls.Button btnAddNew;
        protected global::System.Web.UI.WebControls.GridView gvAgentList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.Controls.ModalManagePermissionControl ucModalManagePermissionControl;
    }
}
