namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyListControl
    {
        protected global::System.Web.UI.WebControls.Button btnAddNew;
        protected global::System.Web.UI.WebControls.GridView gvPropertyList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
    }
}
