/*
 * Hosts a Telerik RadScheduler fed by a SqlDataSource whose connection string is chosen per
 * company when the data source initialises. As each appointment is bound, its AppointmentColor
 * attribute, if numeric, sets the background and a thin black border, and every appointment gets a
 * "subject: description" tooltip.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using priraLio.Web.RS.AppCode.Lib;
using System.Drawing;

namespace priraLio.Web.RS.SYBEVAN.Telerik
{
    public class Announcement : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager1;
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadScheduler RadScheduler1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs at the data source's Init, so the company connection string is in place before the
        /// scheduler asks it for data.
        /// </summary>
        protected void SqlDataSource1_OnInit(object sender, EventArgs e)
        {
            SqlDataSource1.ConnectionString = ConfigurationManager.ConnectionStrings[RSCommonFunctions.GetRSCompanyConnectionString()].ToString();
        }

        /// <summary>
        /// The colour attribute is read as a signed 32-bit ARGB value, so "-65536" (0xFFFF0000)
        /// gives opaque red; an empty or non-numeric value keeps the default look, but the tooltip
        /// is set either way.
        /// </summary>
        protected void RadScheduler1_AnnouncementDataBound(object sender, global::Telerik.Web.UI.SchedulerEventArgs e)
        {
            string appointmentColor = e.Appointment.Attributes["AppointmentColor"];

            if (!string.IsNullOrEmpty(appointmentColor))
            {
                int parsedColor;
                if (int.TryParse(appointmentColor, out parsedColor))
                {
                    Color color = Color.FromArgb(parsedColor);
                    e.Appointment.BackColor = color;
                    e.Appointment.BorderColor = Color.Black;
                    e.Appointment.BorderStyle = BorderStyle.Solid;
                    e.Appointment.BorderWidth = Unit.Pixel(1);
                }
            }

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
