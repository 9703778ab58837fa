namespace priraLio.Web.RS.SYBEVAN.Controls
{
    using priraLio.Web.RS.AppCode.Lib;

    public partial class IssueControl
    {
        protected LocationHeaderControl ucLocationHeaderControl;
        protected global::System.Web.UI.WebControls.TextBox txtWorkOrderId;
        protected global::System.Web.UI.WebControls.TextBox txtIssueId;
        protected global::System.Web.UI.WebControls.TextBox txtIssueDate;
        protected global::System.Web.UI.WebControls.TextBox txtIssueTime;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_IssueDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_IssueDate;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_IssueTime;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_IssueTime;
        protected global::System.Web.UI.WebControls.DropDownList ddlIssueStatus;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;
        protected global::System.Web.UI.WebControls.TextBox txtCloseDate;
        protected global::System.Web.UI.WebControls.TextBox txtCloseTime;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CloseDate;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_CloseTime;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_CloseTime;
        protected global::System.Web.UI.WebControls.CheckBoxList chkAssignTo;
        protected global::System.Web.UI.WebControls.TextBox txtIssueName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtResponse;
        protected global::System.Web.UI.WebControls.Button btnEditIssue;
        protected global::System.Web.UI.WebControls.Button btnSaveIssue;
        protected global::System.Web.UI.WebControls.Button btnDeleteIssue;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtIssueDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtCloseDate;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeRemoveConfirm;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
