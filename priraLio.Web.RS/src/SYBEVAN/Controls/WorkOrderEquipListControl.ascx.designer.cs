// Designer fields of WorkOrderEquipListControl (the controls its code-behind uses, declared nowhere else).
namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderEquipListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfWorkOrderId;
        protected global::System.Web.UI.WebControls.GridView gvWorkOrderEquipList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
