namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationControl
    {
        protected global::System.Web.UI.UpdatePanel upnlLocationControl;
        protected global::System.Web.UI.WebControls.Button btnAddLocation;
        protected global::System.Web.UI.WebControls.Button btnViewLocationHistory;
        protected global::System.Web.UI.WebControls.TextBox txtLocationId;
        protected global::System.Web.UI.WebControls.LinkButton lnkMapIt;
        protected global::System.Web.UI.WebControls.TextBox txtLocationName;
        protected global::System.Web.UI.WebControls.TextBox txtStreet;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_Street;
        protected global::System.Web.UI.WebControls.TextBox txtCity;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_City;
        protected global::System.Web.UI.WebControls.TextBox txtState;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_State;
        protected global::System.Web.UI.WebControls.TextBox txtCounty;
        protected global::System.Web.UI.WebControls.TextBox txtZip;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_Zip;
        protected global::System.Web.UI.WebControls.TextBox txtLocationNote;
        protected global::System.Web.UI.WebControls.Button btnEditLocation;
        protected global::System.Web.UI.WebControls.Button btnSaveLocation;
        protected global::System.Web.UI.WebControls.Button btnDeleteLocation;
        protected global::System.Web.UI.WebControls.Button btnNext;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeDeleteLocation;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
