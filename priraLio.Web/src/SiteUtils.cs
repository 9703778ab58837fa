// Stand-in for the host portal, in its plainest working form: its helpers that the RS pages call (priraLio.Web.SiteUtils).
using System.Web;
using priraLio.Business;

namespace priraLio.Web
{
    public static class SiteUtils
    {
        /// <summary>The signed-in portal user, read once a request; null when nobody is signed in.</summary>
        public static SiteUser GetCurrentSiteUser()
        {
            HttpContext context = HttpContext.Current;
            if (context == null || !context.Request.IsAuthenticated) return null;
            if (!context.Items.Contains("SiteUser"))
                context.Items["SiteUser"] = SiteUser.GetByLoginName(context.User.Identity.Name);
            return (SiteUser)context.Items["SiteUser"];
        }

        public static string GetCurrentPageUrl()
        {
            return HttpContext.Current.Request.Url.AbsoluteUri;
        }
    }
}
