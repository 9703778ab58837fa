// Stand-in for the host portal, in its plainest working form: its site-title control of the master page (priraLio.Web.UI.SiteTitle).
using System.Configuration;
using System.Web;
using System.Web.UI;

namespace priraLio.Web.UI
{
    public class SiteTitle : Control
    {
        /// <summary>Shown instead of the site name of the appSetting SiteName when set.</summary>
        public string OverrideTitle { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            string title = string.IsNullOrEmpty(OverrideTitle) ? ConfigurationManager.AppSettings["SiteName"] : OverrideTitle;
            writer.Write("<span class=\"sitetitle\">" + HttpUtility.HtmlEncode(title) + "</span>");
        }
    }
}
