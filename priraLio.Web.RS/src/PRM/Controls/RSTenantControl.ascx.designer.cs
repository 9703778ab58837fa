namespace priraLio.Web.RS.PRM.Controls
{
    public partial class TenantControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfPropertyID;
        protected global::System.Web.UI.WebControls.HiddenField hfLeaseID;
        protected global::System.Web.UI.WebControls.HiddenField hfTenantID;
        protected global::System.Web.UI.WebControls.Button btnAddTenant;
        protected global::System.Web.UI.WebControls.GridView gvTenants;
        protected global::System.Web.UI.WebControls.Panel pnlModalTenant;
        protected global::System.Web.UI.UpdatePanel UpdatePanelTenant;
        protected global::System.Web.UI.WebControls.HiddenField hfIsDirty;
        protected global::System.Web.UI.WebControls.ImageButton btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.CheckBox chkIsHead;
        protected global::System.Web.UI.WebControls.TextBox txtRelationship;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtHomePhone;
        protected global::System.Web.UI.WebControls.TextBox txtMiddleName;
        protected global::System.Web.UI.WebControls.TextBox txtMobile;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtFax;
        protected global::System.Web.UI.WebControls.TextBox txtBirthDay;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_txtBirthDay;
        protected global::System.Web.UI.WebControls.TextBox txtDLN;
        protected global::System.Web.UI.WebControls.TextBox txtSSN;
        protected global::System.Web.UI.WebControls.TextBox txtDLNState;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtBirthDay;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalTenant;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
