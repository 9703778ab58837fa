namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderPartListControl
    {
        protected global::System.Web.UI.UpdatePanel upnlWorkOrderPart;

        protected global::System.Web.UI.WebControls.GridView gvWorkOrderPartList;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
