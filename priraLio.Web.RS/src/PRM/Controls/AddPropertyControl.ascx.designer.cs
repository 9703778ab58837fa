namespace priraLio.Web.RS.PRM.Controls
{
    public partial class AddPropertyControl
    {
        protected global::System.Web.UI.WebControls.Image imgPropertyPhoto;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.TextBox txtSubdivisionName;
        protected global::System.Web.UI.WebControls.TextBox txtYearBuilt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_YearBuilt;
        protected global::System.Web.UI.WebControls.TextBox txtSqFt;
        protected global::System.Web.UI.WebControls.TextBox txtBedNum;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_BedNum;
        protected global::System.Web.UI.WebControls.TextBox txtBathNum;
        protected global::System.Web.UI.WebControls.DropDownList ddlPropertyType;
        protected global::System.Web.UI.WebControls.TextBox txtAppraisedValue;
        protected global::System.Web.UI.WebControls.TextBox txtAssessedValue;
        protected global::System.Web.UI.WebControls.TextBox txtStreet;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.TextBox txtCounty;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.WebControls.TextBox txtZip;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.TextBox txtElementarySchool;
        protected global::System.Web.UI.WebControls.TextBox txtMiddleSchool;
        protected global::System.Web.UI.WebControls.TextBox txtHighSchool;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
