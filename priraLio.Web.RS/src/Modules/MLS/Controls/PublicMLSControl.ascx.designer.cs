namespace priraLio.Web.RS.Modules.MLS.Controls
{
    public partial class PublicMLSControl
    {
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.TextBox txtMLSID;
        protected global::System.Web.UI.WebControls.DropDownList ddlMLSStatus;
        protected global::System.Web.UI.WebControls.CheckBox chkIsOccupied;
        protected global::System.Web.UI.WebControls.Image imgPropertyPhoto;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.DropDownList ddlMLSType;
        protected global::System.Web.UI.WebControls.Label lblListPrice;
        protected global::System.Web.UI.WebControls.TextBox txtListPrice;
        protected global::System.Web.UI.WebControls.Panel pnlSaleLeasePrice;
        protected global::System.Web.UI.WebControls.TextBox txtSalePrice;
        protected global::System.Web.UI.WebControls.TextBox txtRentPrice;
        protected global::System.Web.UI.WebControls.TextBox txtTax;
        protected global::System.Web.UI.WebControls.TextBox txtHOAFee;
        protected global::System.Web.UI.WebControls.DropDownList ddlHOATerm;
        protected global::System.Web.UI.WebControls.TextBox txtSubdivisionName;
        protected global::System.Web.UI.WebControls.TextBox txtYearBuilt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_YearBuilt;
        protected global::System.Web.UI.WebControls.TextBox txtSqFt;
        protected global::System.Web.UI.WebControls.DropDownList ddlBedNum;
        protected global::System.Web.UI.WebControls.DropDownList ddlBathNum;
        protected global::System.Web.UI.WebControls.DropDownList ddlPropertyType;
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
        protected global::System.Web.UI.WebControls.TextBox txtEmail;
        protected global::System.Web.UI.WebControls.Panel pnlToken;
        protected global::System.Web.UI.WebControls.Label lblMLSToken;
        protected global::System.Web.UI.WebControls.TextBox txtMLSToken;
        protected global::System.Web.UI.WebControls.Button btnEdit;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
