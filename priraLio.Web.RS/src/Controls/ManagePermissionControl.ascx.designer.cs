namespace priraLio.Web.RS.Controls
{
    public partial class ModalManagePermissionControl
    {
        protected global::System.Web.UI.UpdateProgress UpdateProgress;

        protected global::System.Web.UI.WebControls.Panel pnlModalManagePermission;

        protected global::System.Web.UI.UpdatePanel UpdatePanelManagePermission;

        protected global::System.Web.UI.WebControls.ImageButton btnModalOK;

        protected global::System.Web.UI.WebControls.Label lblManagePermissionHeader;

        protected global::System.Web.UI.WebControls.Label lblEmployeeID;

        protected global::System.Web.UI.WebControls.Label lblFirstName;

        protected global::System.Web.UI.WebControls.Label lblLastName;

        protected global::System.Web.UI.WebControls.Label lblEmail;

        protected global::System.Web.UI.WebControls.CheckBox chkEnableLogin;

        protected global::System.Web.UI.WebControls.CheckBox chkIsActive;

        protected global::System.Web.UI.WebControls.Label lblPINMessage;

        protected global::System.Web.UI.WebControls.TextBox txtPIN;

        protected global::System.Web.UI.WebControls.Button btnCheckPIN;

        protected global::System.Web.UI.WebControls.Button btnSendRegistrationNotification;

        protected global::System.Web.UI.WebControls.RadioButtonList rdlEmployeeGroup;

        protected global::System.Web.UI.WebControls.CheckBox chkIsGroupLead;

        protected global::System.Web.UI.WebControls.CheckBox chkCanRead;

        protected global::System.Web.UI.WebControls.CheckBox chkCanWrite;

        protected global::System.Web.UI.WebControls.CheckBox chkCanDelete;

        protected global::System.Web.UI.WebControls.Button btnSavePermission;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::System.Web.UI.WebControls.Button btnModalHidden;

        protected global::System.Web.UI.WebControls.HiddenField hfReturnURL;

        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;

        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalManagePermission;
    }
}
