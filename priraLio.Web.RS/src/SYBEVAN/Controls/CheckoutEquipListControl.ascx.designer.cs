namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class CheckoutEquipListControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlEquipmentList;
        protected global::System.Web.UI.WebControls.Label lblCheckoutEquipList;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.WebControls.GridView gvEquipmentList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
