namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EmployeeControl
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlReportsTo;
        protected global::System.Web.UI.WebControls.TextBox txtEmployeeId;
        protected global::System.Web.UI.WebControls.LinkButton lnkManagePermission;
        protected global::System.Web.UI.WebControls.TextBox txtTitleOfCourtesy;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtMiddleName;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtTitle;
        protected global::System.Web.UI.WebControls.TextBox txtHireDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_HireDate;
        protected global::System.Web.UI.WebControls.TextBox txtBirthDate;
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.TextBox txtHomePhone;
        protected global::System.Web.UI.WebControls.TextBox txtCellPhone;
        protected global::System.Web.UI.WebControls.TextBox txtStreet;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.TextBox txtPostalCode;
        protected global::System.Web.UI.WebControls.TextBox txtNote;
        protected global::System.Web.UI.WebControls.TextBox txtQuitDate;
        protected global::System.Web.UI.WebControls.Button btnEditEmployee;
        protected global::System.Web.UI.WebControls.Button btnSaveEmployee;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_HireDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_QuitDate;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_BirthDate;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.Controls.ModalManagePermissionControl ucModalManagePermissionControl;
    }
}
