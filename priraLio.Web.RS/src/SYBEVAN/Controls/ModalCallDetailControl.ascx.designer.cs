namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalCallDetailControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalCallDetail;
        protected global::System.Web.UI.UpdatePanel UpdatePanelCallDetail;
        protected global::System.Web.UI.WebControls.Button btnEditCall;
        protected global::System.Web.UI.WebControls.Button btnSaveCall;
        protected global::System.Web.UI.WebControls.Button btnDeleteCall;
        protected global::System.Web.UI.WebControls.Button btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.Panel pnlCallDetail;
        protected global::System.Web.UI.WebControls.TextBox txtLocationId;
        protected global::System.Web.UI.WebControls.TextBox txtCallId;
        protected global::System.Web.UI.WebControls.DropDownList ddlCallType;
        protected global::System.Web.UI.WebControls.DropDownList ddlCallStatus;
        protected global::System.Web.UI.WebControls.TextBox txtDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_CallDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CallDate;
        protected global::System.Web.UI.WebControls.TextBox txtTime;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_CallTime;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_CallTime;
        protected global::System.Web.UI.WebControls.Panel pnlSubject;
        protected global::System.Web.UI.WebControls.Label lblSubject;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.TextBox txtCallDescription;
        protected global::System.Web.UI.WebControls.Panel pnlResponse;
        protected global::System.Web.UI.WebControls.TextBox txtCallResponse;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbe;
        protected global::System.Web.UI.WebControls.HiddenField hfReturnURL;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalCallDetail;
    }
}
