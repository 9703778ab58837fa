namespace priraLio.Web.RS.SYBEVAN.Controls
{

    public partial class PaymentControl
    {
        protected global::System.Web.UI.UpdatePanel upnlPayment;
        protected global::System.Web.UI.WebControls.TextBox txtInvoiceId;
        protected global::System.Web.UI.WebControls.TextBox txtPaymentId;
        protected global::System.Web.UI.WebControls.DropDownList ddlPaymentType;
        protected global::System.Web.UI.WebControls.TextBox txtPaymentAmount;
        protected global::System.Web.UI.WebControls.TextBox txtPaymentDT;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_PaymentDate;
        protected global::System.Web.UI.WebControls.TextBox txtCCName;
        protected global::System.Web.UI.WebControls.TextBox txtCCNumber;
        protected global::System.Web.UI.WebControls.TextBox txtCCExpireDT;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_txtCCExpireDT;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CCExpireDate;
        protected global::System.Web.UI.WebControls.TextBox txtCVV;
        protected global::System.Web.UI.WebControls.TextBox txtPaymentNote;
        protected global::System.Web.UI.WebControls.Button btnEditPayment;
        protected global::System.Web.UI.WebControls.Button btnSavePayment;
        protected global::System.Web.UI.WebControls.Button btnDeletePayment;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeDeletePayment;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
