namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageContact
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl1;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::System.Web.UI.WebControls.Button btnAddNewContact;
        protected global::System.Web.UI.WebControls.GridView gvLookupContact;
        protected global::System.Web.UI.WebControls.Panel pnlModalManageContact;
        protected global::System.Web.UI.UpdatePanel UpdatePanelManageContact;
        protected global::System.Web.UI.WebControls.Button btnSaveContact;
        protected global::System.Web.UI.WebControls.Button btnDeleteContact;
        protected global::System.Web.UI.WebControls.Button btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl2;
        protected global::System.Web.UI.WebControls.TextBox txtBillingLocationId;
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
        protected global::System.Web.UI.WebControls.HiddenField hfRedirectURL;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbe;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.HiddenField hfReturnURL;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalManageContact;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
