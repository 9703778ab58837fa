namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalManageAppointmentControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalManageAppointment;
        protected global::System.Web.UI.UpdatePanel UpdatePanelManageAppointment;
        protected global::System.Web.UI.WebControls.HiddenField hfRedirectURL;
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::System.Web.UI.WebControls.Button btnEditAppointment;
        protected global::System.Web.UI.WebControls.Button btnSaveAppointment;
        protected global::System.Web.UI.WebControls.Button btnDeleteAppointment;
        protected global::System.Web.UI.WebControls.Button btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtAppointmentId;
        protected global::System.Web.UI.WebControls.DropDownList ddlAppointmentType;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtStartTime;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_CallDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CallDate;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_CallTime;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_CallTime;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndTime;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender1;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender1;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator1;
        protected global::System.Web.UI.WebControls.CheckBoxList chkAssignTo;
        protected global::System.Web.UI.WebControls.TextBox txtSubject;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtResponse;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveAppointmentConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeDeleteAppoinmentConfirm;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalManageAppointment;
    }
}
