namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageLocation
    {
        protected global::System.Web.UI.WebControls.Panel pnlLookupLocation;

        protected global::System.Web.UI.WebControls.GridView gvLookupLocation;

        protected global::System.Web.UI.WebControls.Panel pnlLocationInformation;

        protected global::System.Web.UI.WebControls.TextBox txtCallId;

        protected global::System.Web.UI.WebControls.TextBox txtLocationId;

        protected global::System.Web.UI.WebControls.TextBox txtLocationName;

        protected global::System.Web.UI.WebControls.TextBox txtStreet;

        protected global::System.Web.UI.WebControls.TextBox txtCity;

        protected global::System.Web.UI.WebControls.TextBox txtCounty;

        protected global::System.Web.UI.WebControls.TextBox txtState;

        protected global::System.Web.UI.WebControls.TextBox txtZip;

        protected global::System.Web.UI.WebControls.TextBox txtLocationNote;

        protected global::System.Web.UI.WebControls.Button btnSaveLocation;

        protected global::System.Web.UI.WebControls.Button btnDeleteLocation;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::AjaxControlToolkit.ConfirmButtonExtender cbe;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
