namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewInventoryEquip
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlCheckoutReturnEquip;
        protected global::System.Web.UI.WebControls.Button btnViewCheckoutReturnEquip;
        protected global::System.Web.UI.WebControls.Button btnAddInventory;
        protected global::System.Web.UI.WebControls.GridView gvInventoryParentList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalViewCheckoutReturnEquipControl ucModalViewCheckoutReturnEquipControl;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
