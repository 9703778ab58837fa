namespace priraLio.Web.RS.Modules.RFQ.Controls
{
    public partial class ModalPublicRFQControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalRFQControl;
        protected global::System.Web.UI.UpdatePanel UpdatePanelRFQControl;
        protected global::System.Web.UI.WebControls.HiddenField hfIsDirty;
        protected global::System.Web.UI.WebControls.ImageButton btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.HiddenField hfRFQID;
        protected global::System.Web.UI.WebControls.DropDownList ddlIndustryType;
        protected global::System.Web.UI.WebControls.TextBox txtCloseDate;
        protected global::System.Web.UI.WebControls.TextBox txtContactName;
        protected global::System.Web.UI.WebControls.TextBox txtMobile;
        protected global::System.Web.UI.WebControls.TextBox txtOffice;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtAdditionalInstruction;
        protected global::System.Web.UI.WebControls.TextBox txtTerm;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Panel pnlToken;
        protected global::System.Web.UI.WebControls.Label lblRFQToken;
        protected global::System.Web.UI.WebControls.TextBox txtRFQToken;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CloseDate;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalRFQControl;
    }
}
