namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSShoppingPart
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ShoppingPartListControl ucShoppingPartListControl;

        protected global::System.Web.UI.WebControls.DropDownList ddlInventoryCategory;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::System.Web.UI.WebControls.GridView gvInventoryList;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
