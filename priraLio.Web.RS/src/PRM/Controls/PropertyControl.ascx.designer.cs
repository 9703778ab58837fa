namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyControl
    {
        protected System.Web.UI.WebControls.TextBox txtPropertyID;
        protected System.Web.UI.WebControls.TextBox txtTenantID;
        protected System.Web.UI.WebControls.CheckBox chkIsOccupied;
        protected System.Web.UI.WebControls.TextBox txtLeaseID;
        protected System.Web.UI.WebControls.DropDownList ddlPropertyOwner;
        protected System.Web.UI.WebControls.Image imgPropertyPhoto;
        protected System.Web.UI.WebControls.FileUpload FileUpload1;
        protected System.Web.UI.WebControls.TextBox txtSubdivisionName;
        protected System.Web.UI.WebControls.TextBox txtYearBuilt;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredField_YearBuilt;
        protected System.Web.UI.WebControls.TextBox txtSqFt;
        protected System.Web.UI.WebControls.TextBox txtBedNum;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredField_BedNum;
        protected System.Web.UI.WebControls.TextBox txtBathNum;
        protected System.Web.UI.WebControls.DropDownList ddlPropertyType;
        protected System.Web.UI.WebControls.TextBox txtAppraisedValue;
        protected System.Web.UI.WebControls.TextBox txtAssessedValue;
        protected System.Web.UI.WebControls.TextBox txtStreet;
        protected System.Web.UI.WebControls.TextBox txtCity;
        protected System.Web.UI.WebControls.TextBox txtCounty;
        protected System.Web.UI.WebControls.TextBox txtState;
        protected System.Web.UI.WebControls.TextBox txtZip;
        protected System.Web.UI.WebControls.TextBox txtCountry;
        protected System.Web.UI.WebControls.TextBox txtElementarySchool;
        protected System.Web.UI.WebControls.TextBox txtMiddleSchool;
        protected System.Web.UI.WebControls.TextBox txtHighSchool;
        protected System.Web.UI.WebControls.TextBox txtDescription;
        protected System.Web.UI.WebControls.Button btnEdit;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnReturn;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
