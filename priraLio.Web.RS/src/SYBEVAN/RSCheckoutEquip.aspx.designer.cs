// Designer fields of RSCheckoutEquip (the controls its code-behind uses, declared nowhere else).
namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSCheckoutEquip
    {
        protected global::System.Web.UI.WebControls.GridView gvInventoryList;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.CheckoutEquipListControl ucCheckoutEquipListControl;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
