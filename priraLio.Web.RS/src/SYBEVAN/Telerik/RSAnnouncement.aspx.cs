/*
 * Company announcements page: on every load, postbacks included, it calls InitializeNordaVioPage
 * with the title "Company Announcements".
 */
using System;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace priraLio.Web.RS.SYBEVAN.Telerik
{
    public class RSAnnouncement : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.InitializeNordaVioPage("Company Announcements");

        }

    }
}
