namespace priraLio.Web.RS.CRM.Controls
{
    public partial class MyClientListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfCompanyId;
        protected global::System.Web.UI.WebControls.HiddenField hfAgentId;
        protected global::System.Web.UI.WebControls.TextBox txtAccountID;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.Button btnSearchClients;
        protected global::System.Web.UI.WebControls.Button btnAddNew;
        protected global::System.Web.UI.WebControls.Label lblClientCount;
        protected global::System.Web.UI.WebControls.GridView gvClients;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
        protected global::priraLio.Web.RS.CRM.Controls.ModalCreateClientControl ucModalCreateClientControl;
    }
}
