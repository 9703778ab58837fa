namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalContactDetailControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalContactDetail;
        protected global::System.Web.UI.UpdatePanel UpdatePanelContactDetail;
        protected global::System.Web.UI.WebControls.HiddenField hfRedirectURL;
        protected global::System.Web.UI.WebControls.Button btnEditContact;
        protected global::System.Web.UI.WebControls.Button btnSaveContact;
        protected global::System.Web.UI.WebControls.Button btnDeleteContact;
        protected global::System.Web.UI.WebControls.Button btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.DropDownList ddlBillingLocationId;
        protected global::System.Web.UI.WebControls.TextBox txtContactId;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtMiddleName;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtPhone;
        protected global::System.Web.UI.WebControls.TextBox txtMobile;
        protected global::System.Web.UI.WebControls.TextBox txtFax;
        protected global::System.Web.UI.WebControls.TextBox txtContactNote;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveAppointmentConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbe;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalContactDetail;
    }
}
