namespace priraLio.Web.RS.SYBEVAN.Controls {

    public partial class ModalWorkOrderTaskControl {

        protected global::System.Web.UI.WebControls.Panel pnlModalWorkOrderTask;

        protected global::System.Web.UI.UpdatePanel UpdatePanelWorkOrderTask;

        protected global::System.Web.UI.WebControls.Button btnEditTask;

        protected global::System.Web.UI.WebControls.Button btnSaveTask;

        protected global::System.Web.UI.WebControls.Button btnDeleteTask;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;

        protected global::System.Web.UI.WebControls.TextBox txtWorkOrderId;

        protected global::System.Web.UI.WebControls.TextBox txtTaskId;

        protected global::System.Web.UI.WebControls.DropDownList ddlTaskStatus;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator6;

        protected global::System.Web.UI.WebControls.TextBox txtStartDate;

        protected global::System.Web.UI.WebControls.TextBox txtStartTime;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_StartDate;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_StartDate;

        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_StartTime;

        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_StartTime;

        protected global::System.Web.UI.WebControls.TextBox txtEndDate;

        protected global::System.Web.UI.WebControls.TextBox txtEndTime;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_EndDate;

        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_EndTime;

        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_EndTime;

        protected global::System.Web.UI.WebControls.TextBox txtLaborCost;

        protected global::System.Web.UI.WebControls.TextBox txtDiscountPercent;

        protected global::System.Web.UI.WebControls.TextBox txtDiscountAmount;

        protected global::System.Web.UI.WebControls.CheckBoxList chkAssignTo;

        protected global::System.Web.UI.WebControls.TextBox txtTaskName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox txtDescription;

        protected global::System.Web.UI.WebControls.TextBox txtResponse;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtStartDate;

        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtEndDate;

        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveConfirm;

        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeRemoveConfirm;

        protected global::System.Web.UI.WebControls.HiddenField hfRedirectURL;

        protected global::System.Web.UI.WebControls.Button btnModalHidden;

        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;

        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalWorkOrderTask;
    }
}
