namespace priraLio.Web.RS.Modules.MLS.Controls
{

    public partial class MLSListControl
    {

        protected global::System.Web.UI.WebControls.Button btnAddNew;

        protected global::System.Web.UI.WebControls.DropDownList ddlMLSType;

        protected global::System.Web.UI.WebControls.GridView gvMLSList;

        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
    }
}
