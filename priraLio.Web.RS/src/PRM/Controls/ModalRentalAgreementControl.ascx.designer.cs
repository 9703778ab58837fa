namespace priraLio.Web.RS.PRM.Controls
{
    public partial class ModalRentalAgreementControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalCreateRentalAgreement;
        protected global::System.Web.UI.UpdatePanel UpdatePanelCreateRentalAgreement;
        protected global::System.Web.UI.WebControls.HiddenField hfIsDirty;
        protected global::System.Web.UI.WebControls.ImageButton btnModalOK;
        protected global::System.Web.UI.WebControls.HiddenField hfPropertyID;
        protected global::System.Web.UI.WebControls.HiddenField hfLeaseID;
        protected global::System.Web.UI.WebControls.HiddenField hfTenantID;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.CheckBox chkIsHead;
        protected global::System.Web.UI.WebControls.DropDownList ddlTenant;
        protected global::System.Web.UI.WebControls.TextBox txtRelationship;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtHomePhone;
        protected global::System.Web.UI.WebControls.TextBox txtMiddleName;
        protected global::System.Web.UI.WebControls.TextBox txtMobile;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtFax;
        protected global::System.Web.UI.WebControls.TextBox txtBirthDay;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_txtBirthDay;
        protected global::System.Web.UI.WebControls.TextBox txtDLN;
        protected global::System.Web.UI.WebControls.TextBox txtSSN;
        protected global::System.Web.UI.WebControls.TextBox txtDLNState;
        protected global::System.Web.UI.WebControls.DropDownList ddlLeaseStatus;
        protected global::System.Web.UI.WebControls.TextBox txtDepositAmount;
        protected global::System.Web.UI.WebControls.TextBox txtLeaseAmount;
        protected global::System.Web.UI.WebControls.DropDownList ddlPaymentDueDay;
        protected global::System.Web.UI.WebControls.DropDownList ddlLeaseTerm;
        protected global::System.Web.UI.WebControls.TextBox txtMoveInDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_txtMoveInDate;
        protected global::System.Web.UI.WebControls.TextBox txtMoveOutDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator_txtMoveOutDate;
        protected global::System.Web.UI.WebControls.TextBox txtResidentQty;
        protected global::System.Web.UI.WebControls.TextBox txtHouseholdIncome;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtBirthDay;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtMoveInDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtMoveOutDate;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalCreateRentalAgreement;
    }
}
