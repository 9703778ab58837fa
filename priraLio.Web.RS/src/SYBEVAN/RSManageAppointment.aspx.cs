/*
 * Reads the location and appointment IDs from the query string on every request. On first load, it
 * sets an Add or Edit header and loads the appointment control for the user's company, but only
 * when a location ID is present.
 */
using System;
using System.Data.SqlClient;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageAppointment : RSBasePage
    {
        private int _CompanyId = 0;
        private int _LocationId = 0;
        private int _AppointmentId = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Parsed before the postback check, so the fields are filled on postbacks as well; a
            // non-numeric value throws.
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"])) _LocationId = Convert.ToInt32(Request.QueryString["locationid"].ToString());
            if (!string.IsNullOrEmpty(Request.QueryString["appointmentid"])) _AppointmentId = Convert.ToInt32(Request.QueryString["appointmentid"].ToString());
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Appointment");
                RSUserIdentity rsui = GetRSUserIdentity();
                _CompanyId = rsui.RSCompanyId;
                if (_CompanyId > 0)
                {
                    if (Request.QueryString["action"] == "add") SetRSPageHeader("Add Appointment");
                    else SetRSPageHeader("Edit Appointment");

                    // A missing appointmentid reaches the control as 0.
                    if (_LocationId > 0) ucAppointmentControl.LoadAppointmentByID(_CompanyId, _LocationId, _AppointmentId);
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
    }
}
