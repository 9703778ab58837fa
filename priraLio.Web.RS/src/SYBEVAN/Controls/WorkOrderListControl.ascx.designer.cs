namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderListControl
    {
        protected global::System.Web.UI.WebControls.Button btnAddWorkOrder;
        protected global::System.Web.UI.WebControls.Label lblEstimate;
        protected global::System.Web.UI.WebControls.DropDownList ddlWorkOrderStatus;
        protected global::System.Web.UI.WebControls.GridView gvWorkOrderListGrid;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
