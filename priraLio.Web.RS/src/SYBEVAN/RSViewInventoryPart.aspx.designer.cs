namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewInventoryPart
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlInventoryCategory;

        protected global::System.Web.UI.WebControls.Button btnAddInventory;

        protected global::System.Web.UI.WebControls.GridView gvInventoryParentList;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalProductControl ucModalProductControl;
    }
}
