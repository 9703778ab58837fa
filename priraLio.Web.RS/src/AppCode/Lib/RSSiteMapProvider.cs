/*
 * Holds four settable string properties about a person, a company and a site map provider, with no
 * logic of its own.
 */
using System.Web;
using com.Bliss;
using com.Bliss.ServiceFacade;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.AppCode.Lib
{
    public class RSSiteMapProvider
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string companyName { get; set; }
        public string siteMapProvider { get; set; }
    }
}
