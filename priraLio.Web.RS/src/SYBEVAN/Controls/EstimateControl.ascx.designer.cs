namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EstimateControl
    {
        protected global::System.Web.UI.UpdatePanel upnlEstimateControl;
        protected global::System.Web.UI.WebControls.HiddenField hfProjectId;
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::System.Web.UI.WebControls.Button btnRollEstimateIntoWorkOrder;
        protected global::System.Web.UI.WebControls.Button btnViewEstimateReport;
        protected global::System.Web.UI.WebControls.TextBox txtEstimateId;
        protected global::System.Web.UI.WebControls.DropDownList ddlEstimateStatus;
        protected global::System.Web.UI.WebControls.DropDownList ddlBillingContactId;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkOrderType;
        protected global::System.Web.UI.WebControls.DropDownList ddlScheduleType;
        protected global::System.Web.UI.WebControls.TextBox txtLaborCost;
        protected global::System.Web.UI.WebControls.TextBox txtDiscountPercent;
        protected global::System.Web.UI.WebControls.TextBox txtDiscountAmount;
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
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_EndDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_EndDate;
        protected global::System.Web.UI.WebControls.TextBox txtPONumber;
        protected global::System.Web.UI.WebControls.TextBox txtWorkOrderName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtTerm;
        protected global::System.Web.UI.WebControls.TextBox txtAdditionalInstruction;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.TextBox txtResponse;
        protected global::System.Web.UI.WebControls.Button btnEditEstimate;
        protected global::System.Web.UI.WebControls.Button btnSaveEstimate;
        protected global::System.Web.UI.WebControls.Button btnRemoveEstimate;
        protected global::System.Web.UI.WebControls.Button btnCancel;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveEstimateConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeRemoveEstimateConfirm;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
