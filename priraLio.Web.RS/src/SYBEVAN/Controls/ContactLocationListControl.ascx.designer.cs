namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ContactLocationListControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedContactId;
        protected global::System.Web.UI.WebControls.LinkButton lnkViewLocations;
        protected global::System.Web.UI.WebControls.GridView gvLocationContactList;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;
    }
}
