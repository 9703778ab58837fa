namespace priraLio.Web.RS.CRM.Controls
{
    public partial class MyAgentListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfCompanyId;
        protected global::System.Web.UI.WebControls.HiddenField hfAgentId;
        protected global::System.Web.UI.WebControls.Button btnAddNew;
        protected global::System.Web.UI.WebControls.GridView gvAgentList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
