// Stand-in for the host portal, in its plainest working form: its welcome-message control of the master page (priraLio.Web.UI.WelcomeMessage).
using System.Web;
using System.Web.UI;
using priraLio.Business;

namespace priraLio.Web.UI
{
    public class WelcomeMessage : Control
    {
        /// <summary>Replaces the format "Welcome {0}" ({0} is the signed-in user's name) when set.</summary>
        public string OverrideFormat { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            SiteUser user = SiteUtils.GetCurrentSiteUser();
            if (user == null) return;
            string format = string.IsNullOrEmpty(OverrideFormat) ? "Welcome {0}" : OverrideFormat;
            writer.Write("<span class=\"welcome\">" + HttpUtility.HtmlEncode(string.Format(format, user.FirstName + " " + user.LastName)) + "</span>");
        }
    }
}
