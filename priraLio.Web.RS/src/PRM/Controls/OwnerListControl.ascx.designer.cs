namespace priraLio.Web.RS.PRM.Controls
{
    public partial class OwnerListControl
    {
        protected global::System.Web.UI.WebControls.TextBox txtOwnerFirstName;
        protected global::System.Web.UI.WebControls.TextBox txtOwnerLastName;
        protected global::System.Web.UI.WebControls.Button btnSearchOwner;
        protected global::System.Web.UI.WebControls.Button btnAddOwner;
        protected global::System.Web.UI.WebControls.GridView gvOwners;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.PRM.Controls.ModalOwnerControl ucModalOwnerControl;
    }
}
