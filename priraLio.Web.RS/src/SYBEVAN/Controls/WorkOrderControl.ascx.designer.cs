namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderControl
    {
        protected global::System.Web.UI.UpdatePanel upnlWorkOrderControl;
        protected global::System.Web.UI.WebControls.HiddenField hfProjectId;
        protected global::System.Web.UI.WebControls.HiddenField hfInvoiceId;
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::System.Web.UI.WebControls.Button btnRollbackWorkOrderIntoEstimate;
        protected global::System.Web.UI.WebControls.Button btnGenerateInvoice;
        protected global::System.Web.UI.WebControls.DropDownList ddlProjectId;
        protected global::System.Web.UI.WebControls.TextBox txtTicketNo;
        protected global::System.Web.UI.WebControls.TextBox txtInvoiceNo;
        protected global::System.Web.UI.WebControls.TextBox txtWorkOrderId;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkOrderStatus;
        protected global::System.Web.UI.WebControls.DropDownList ddlBillingContactId;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkOrderType;
        protected global::System.Web.UI.WebControls.DropDownList ddlScheduleType;
        protected global::System.Web.UI.WebControls.CheckBoxList chkAssignTo;
        protected global::System.Web.UI.WebControls.TextBox txtLaborCost;
        protected global::System.Web.UI.WebControls.TextBox txtDiscountPercent;
        protected global::System.Web.UI.WebControls.TextBox txtDiscountAmount;
        protected global::System.Web.UI.WebControls.TextBox txtDepositAmount;
        protected global::System.Web.UI.WebControls.TextBox txtStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtStartTime;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_StartTime;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_StartTime;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_StartDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_StartDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtEndTime;
        protected global::AjaxControlToolkit.MaskedEditExtender MaskedEditExtender_EndTime;
        protected global::AjaxControlToolkit.MaskedEditValidator MaskedEditValidator_EndTime;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_EndDate;
        protected global::System.Web.UI.WebControls.TextBox txtPONumber;
        protected global::System.Web.UI.WebControls.TextBox txtWorkOrderName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtTerm;
        protected global::System.Web.UI.WebControls.TextBox txtAdditionalInstruction;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtResponse;
        protected global::System.Web.UI.WebControls.Button btnEditWorkOrder;
        protected global::System.Web.UI.WebControls.Button btnSaveWorkOrder;
        protected global::System.Web.UI.WebControls.Button btnRemoveWorkOrder;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveWorkOrderConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeRemoveWorkOrderConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeRollbackWorkOrderIntoEstimate;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
