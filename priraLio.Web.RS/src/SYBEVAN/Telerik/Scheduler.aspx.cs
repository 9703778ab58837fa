/*
 * Hosts a Telerik RadScheduler fed by a SqlDataSource. The data source gets its connection string
 * when that control initialises. Each appointment bound to the scheduler is coloured from its
 * AppointmentColor attribute and given a tooltip made of its subject and description.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using com.Bliss.Web.Security;
using com.Bliss.Security.AppCode.API;
using com.Bliss.Web.Security.AppCode.API;
using System.Drawing;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Telerik
{
    public partial class Scheduler : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Runs in the data source's own Init, so the connection string is set before the scheduler
        /// asks it for data.
        /// </summary>
        protected void SqlDataSource1_OnInit(object sender, EventArgs e)
        {
            SqlDataSource1.ConnectionString = ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString();
        }

        protected void RadScheduler1_SchedulerDataBound(object sender, SchedulerEventArgs e)
        {
            // The attribute holds an integer ARGB value; for example -65536, which is 0xFFFF0000,
            // gives opaque red with a 1-pixel black solid border.
            string colorStr = e.Appointment.Attributes["AppointmentColor"];
            if (!string.IsNullOrEmpty(colorStr))
            {
                int colorInt = 0;
                // Text that is not an integer leaves the default colours and border.
                if (int.TryParse(colorStr, out colorInt))
                {
                    Color appointmentColor = Color.FromArgb(colorInt);
                    e.Appointment.BackColor = appointmentColor;
                    e.Appointment.BorderColor = Color.Black;
                    e.Appointment.BorderStyle = System.Web.UI.WebControls.BorderStyle.Solid;
                    e.Appointment.BorderWidth = Unit.Pixel(1);
                }
            }
            // Set for every appointment; with an empty description the tooltip ends in ": ".
            e.Appointment.ToolTip = e.Appointment.Subject + ": " + e.Appointment.Description;
        }

        protected void RadScheduler1_FormCreated(object sender, SchedulerFormCreatedEventArgs e)
        {
            if (e.Container.Mode == SchedulerFormMode.AdvancedInsert || e.Container.Mode == SchedulerFormMode.AdvancedEdit)
            {
            }
        }
    }
}
