namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationAppointmentListControl
    {
        protected global::System.Web.UI.UpdatePanel upnlLocationAppointmentList;

        protected global::System.Web.UI.WebControls.Button btnAddAppointment;

        protected global::System.Web.UI.WebControls.Label lblAppointment;

        protected global::System.Web.UI.WebControls.GridView gvLocationAppointment;

        protected global::System.Web.UI.WebControls.HiddenField hfLocationId;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalManageAppointmentControl ucModalManageAppointmentControl;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
