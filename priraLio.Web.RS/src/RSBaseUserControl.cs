/*
 * Gives user controls the same session-cached identity and company connection string as
 * RSBasePage. It uses the same Session keys, so a page and its controls share one RSUserIdentity
 * and one connection string per session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Web;
using priraLio.Business;
using com.Bliss.ServiceFacade;

using priraLio.Web.RS.AppCode.Lib;



namespace priraLio.Web.RS
{
    public class RSBaseUserControl : System.Web.UI.UserControl
    {

        public RSBaseUserControl()
        {
        }


        /// <summary>
        /// Uses the "USER_IDENTITY" key, the same one RSBasePage uses. Whichever runs first creates
        /// the identity, and the other reuses it.
        /// </summary>
        public RSUserIdentity GetRSUserIdentity()
        {
            RSUserIdentity rsUserIdentity = null;

            if (Session["USER_IDENTITY"] != null)
            {
                rsUserIdentity = (RSUserIdentity)Session["USER_IDENTITY"];
            }
            else
            {
                rsUserIdentity = new RSUserIdentity();
                Session["USER_IDENTITY"] = rsUserIdentity;
            }

            return rsUserIdentity;
        }

        /// <summary>
        /// Uses the "COMPANY_CONNECTIONSTRING" key, the same one RSBasePage uses. The string is
        /// fetched once and then shared.
        /// </summary>
        public string GetRSCompanyConnectionString()
        {
            String connectionString = string.Empty;

            if (Session["COMPANY_CONNECTIONSTRING"] != null)
            {
                connectionString = Session["COMPANY_CONNECTIONSTRING"].ToString();
            }
            else
            {
                connectionString = RSCommonFunctions.GetRSCompanyConnectionString();
                Session["COMPANY_CONNECTIONSTRING"] = connectionString;
            }

            return connectionString;
        }

    }
}
