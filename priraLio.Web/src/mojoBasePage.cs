// Stand-in for the host portal, in its plainest working form: its base page (priraLio.Web.mojoBasePage) that the RS pages derive from.
using System.IO;
using System.Web.UI;

namespace priraLio.Web
{
    public class mojoBasePage : Page
    {
        /// <summary>Hides the portal's own page menu of the master page (the control "PageMenu").</summary>
        public void SuppressPageMenu()
        {
            Control pageMenu = Master == null ? null : Master.FindControl("PageMenu");
            if (pageMenu != null)
                pageMenu.Visible = false;
        }

        /// <summary>Writes the page without indentation: Mono's indenting writer puts a tab inside each text area,
        /// which the browser posts back as part of its text.</summary>
        protected override HtmlTextWriter CreateHtmlTextWriter(TextWriter tw)
        {
            return new HtmlTextWriter(tw, "");
        }
    }
}
