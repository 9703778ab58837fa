namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyDetailControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfPropertyID;
        protected global::AjaxControlToolkit.Accordion Accordion1;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane0;
        protected global::System.Web.UI.WebControls.Label Label9;
        protected global::System.Web.UI.WebControls.Panel pnlPropertyAddress;
        protected global::System.Web.UI.WebControls.TextBox txtSubdivisionName;
        protected global::System.Web.UI.WebControls.TextBox txtStreet;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.TextBox txtCounty;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.WebControls.TextBox txtZip;
        protected global::System.Web.UI.WebControls.TextBox txtCountry;
        protected global::System.Web.UI.WebControls.Button btnSavePropertyAddress;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane1;
        protected global::System.Web.UI.WebControls.Label lblPropertyInfo;
        protected global::System.Web.UI.WebControls.Panel pnlPropertyInfo;
        protected global::System.Web.UI.WebControls.DropDownList ddlPropertyType;
        protected global::System.Web.UI.WebControls.TextBox txtYearBuilt;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_YearBuilt;
        protected global::System.Web.UI.WebControls.TextBox txtSqFt;
        protected global::System.Web.UI.WebControls.TextBox txtBedNum;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_BedNum;
        protected global::System.Web.UI.WebControls.TextBox txtAppraisedValue;
        protected global::System.Web.UI.WebControls.TextBox txtBathNum;
        protected global::System.Web.UI.WebControls.TextBox txtAssessedValue;
        protected global::System.Web.UI.WebControls.TextBox txtHOA;
        protected global::System.Web.UI.WebControls.TextBox txtInsurance;
        protected global::System.Web.UI.WebControls.TextBox txtTax;
        protected global::System.Web.UI.WebControls.TextBox txtElementarySchool;
        protected global::System.Web.UI.WebControls.TextBox txtMiddleSchool;
        protected global::System.Web.UI.WebControls.TextBox txtHighSchool;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Button btnSavePropertyInfo;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane2;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Panel pnlPropertyFeatures;
        protected global::System.Web.UI.UpdatePanel upnlFeature;
        protected global::priraLio.Web.RS.PRM.Controls.PropertyFeatureControl ucPropertyFeatureControl;
        protected global::AjaxControlToolkit.AccordionPane AccordionPane5;
        protected global::System.Web.UI.WebControls.Label Label4;
        protected global::System.Web.UI.WebControls.Panel Panel2;
        protected global::System.Web.UI.UpdatePanel upnlOwner;
        protected global::priraLio.Web.RS.PRM.Controls.OwnerControl ucOwnerControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
