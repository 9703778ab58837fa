namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationListControl
    {
        protected global::System.Web.UI.WebControls.TextBox txtLocationID;
        protected global::System.Web.UI.WebControls.Button btnGo;
        protected global::System.Web.UI.WebControls.TextBox txtStreet;
        protected global::System.Web.UI.WebControls.DropDownList ddlCity;
        protected global::System.Web.UI.WebControls.DropDownList ddlState;
        protected global::System.Web.UI.WebControls.DropDownList ddlCounty;
        protected global::System.Web.UI.WebControls.Button btnSearchLocations;
        protected global::System.Web.UI.WebControls.Button btnResetSearch;
        protected global::System.Web.UI.WebControls.Button btnAddLocation;
        protected global::System.Web.UI.WebControls.Label lblLocationCount;
        protected global::System.Web.UI.WebControls.GridView gvLocationList;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected ModalManageLocationControl ucModalManageLocationControl;
    }
}
