namespace priraLio.Web.RS.SYBEVAN.Controls
{

    public partial class LocationWorkOrderListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;
        protected global::System.Web.UI.UpdatePanel upnlLocationWorkOrder;
        protected global::System.Web.UI.WebControls.Button btnAddWorkOrder;
        protected global::System.Web.UI.WebControls.Label lblWorkOrderList;
        protected global::System.Web.UI.WebControls.GridView gvLocationWorkOrderList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
