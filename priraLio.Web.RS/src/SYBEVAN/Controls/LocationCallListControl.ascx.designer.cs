namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationCallListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedCallId;

        protected global::System.Web.UI.WebControls.GridView gvLocationCallList;

        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalManageLocationControl ucModalManageLocationControl;
    }
}
