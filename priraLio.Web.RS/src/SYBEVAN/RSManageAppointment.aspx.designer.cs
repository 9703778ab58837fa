namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageAppointment
    {
        protected global::System.Web.UI.WebControls.Panel pnlAppointment;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.AppointmentControl ucAppointmentControl;
    }
}
