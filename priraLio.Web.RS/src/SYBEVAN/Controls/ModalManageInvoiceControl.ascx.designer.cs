namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalManageInvoiceControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalInvoice;
        protected global::System.Web.UI.UpdatePanel UpdatePanelInvoice;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtWorkOrderId;
        protected global::System.Web.UI.WebControls.TextBox txtInvoiceId;
        protected global::System.Web.UI.WebControls.TextBox txtBillingContactId;
        protected global::System.Web.UI.WebControls.DropDownList ddlInvoiceStatus;
        protected global::System.Web.UI.WebControls.TextBox txtTotalMaterialCost;
        protected global::System.Web.UI.WebControls.TextBox txtTotalLaborCost;
        protected global::System.Web.UI.WebControls.TextBox txtTotalCost;
        protected global::System.Web.UI.WebControls.TextBox txtTaxPercent;
        protected global::System.Web.UI.WebControls.TextBox txtAdditionalFeeAmount;
        protected global::System.Web.UI.WebControls.TextBox txtAdditionalDiscountAmount;
        protected global::System.Web.UI.WebControls.TextBox txtDepositAmount;
        protected global::System.Web.UI.WebControls.TextBox txtBalanceDue;
        protected global::System.Web.UI.WebControls.TextBox txtCreateDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CreateDate;
        protected global::System.Web.UI.WebControls.TextBox txtDueDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_DueDate;
        protected global::System.Web.UI.WebControls.TextBox txtSentDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_SentDate;
        protected global::System.Web.UI.WebControls.TextBox txtComment;
        protected global::System.Web.UI.WebControls.Button btnEditInvoice;
        protected global::System.Web.UI.WebControls.Button btnSaveInvoice;
        protected global::System.Web.UI.WebControls.Button btnRemoveInvoice;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveInvoiceConfirm;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeRemoveInvoiceConfirm;
        protected global::System.Web.UI.WebControls.HiddenField hfRedirectURL;
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalInvoice;
    }
}
