namespace priraLio.Web.RS.CRM.Controls
{
   public partial class AgentControl
   {
      protected global::System.Web.UI.WebControls.TextBox txtReportsTo;
      protected global::System.Web.UI.WebControls.HiddenField hfReportsTo;
      protected global::System.Web.UI.WebControls.Image imgAgentPhoto;
      protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
      protected global::System.Web.UI.WebControls.TextBox txtEmployeeID;
      protected global::System.Web.UI.WebControls.CheckBox chkIsLicensed;
      protected global::System.Web.UI.WebControls.TextBox txtTitleOfCourtesy;
      protected global::System.Web.UI.WebControls.TextBox txtFirstName;
      protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_FirstName;
      protected global::System.Web.UI.WebControls.TextBox txtMiddleName;
      protected global::System.Web.UI.WebControls.TextBox txtLastName;
      protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_LastName;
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
      protected global::System.Web.UI.WebControls.Button btnEditAgent;
      protected global::System.Web.UI.WebControls.Button btnSaveAgent;
      protected global::System.Web.UI.WebControls.Button btnReturn;
      protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_HireDate;
      protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_BirthDate;
      protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
   }
}
