/*
 * Base page for the RS screens. It keeps three per-session values under fixed Session keys: the
 * user identity, the company connection string and the PIN check result. Each is computed once and
 * then reused. Derived pages call InitializeNordaVioPage, which runs in a fixed order: it records
 * the referrer on first load, checks the PIN, then checks authentication, then adjusts the master
 * page banner and header.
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
	public class RSBasePage : mojoBasePage
    {
        protected System.Web.UI.WebControls.Label lblRSCompanyName;
        protected System.Web.UI.WebControls.Label lblRSUser;

        #region Constructor
        public RSBasePage()
		{
		}
		#endregion

        /// <summary>
        /// Builds the identity only when the session has none. Building it runs the RSUserIdentity
        /// constructor, which loads the user and also writes "RSUSER" and "COMPANYID" into the
        /// session. Every later call in the same session returns that same object.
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
        /// Reads the company connection string through RSCommonFunctions once per session and
        /// serves it from the session afterwards. A stored empty string is non-null, so it is kept
        /// and not fetched again.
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

        /// <summary>
        /// Both outcomes are written to "ISVALID_USERPIN". After the first check, the stored value
        /// is returned without calling RSCommonFunctions again, so a false result holds for the
        /// rest of the session unless the key is removed.
        /// </summary>
        public bool ValidateNordaVioUserPIN()
        {
            bool ValidatedPIN = false;

            if (Session["ISVALID_USERPIN"] != null)
            {
                ValidatedPIN = (bool)Session["ISVALID_USERPIN"];
            }
            else
            {
                if (RSCommonFunctions.ValidateNordaVioUserPIN())
                    ValidatedPIN = true;
                else
                    ValidatedPIN = false;
            }

            Session["ISVALID_USERPIN"] = ValidatedPIN;

            return ValidatedPIN;
        }


        #region Public Methods

        /// <summary>
        /// Writes "PreviousURL" only when the referrer differs from the stored value. A request
        /// with no referrer leaves the stored value as it is.
        /// </summary>
        public void SetPrevURL()
        {
            if (Request.UrlReferrer != null)
            {
                String currenturl = Request.UrlReferrer.ToString();
                String prevurl = string.Empty;
  
                if(Session["PreviousURL"] != null) prevurl = Session["PreviousURL"].ToString();

                if (prevurl != currenturl)
                    Session["PreviousURL"] = Request.UrlReferrer.ToString();

            }
        }

        /// <summary>
        /// The PIN check runs before GetRSUserIdentity, so the identity and its user lookup are
        /// only built once the PIN has passed. Response.Redirect(url) ends the response, so the
        /// later checks do not run after a redirect.
        /// </summary>
        public void ValidateUserSession()
        {

            if (this.Context.Session == null)
            {
                System.Web.HttpContext.Current.Response.Clear();
                Session.Abandon();
                Response.Redirect("~/Secure/Login.aspx");
            }

            if (!ValidateNordaVioUserPIN())
                Response.Redirect("~/RS/RSAccessDenied.aspx?code=unknownpin");

            RSUserIdentity usid = GetRSUserIdentity();
            if (!usid.RSIsUserAuthenticated)
                Response.Redirect("~/RS/RSAccessDenied.aspx?code=denied");
        }
        
        

        /// <summary>
        /// The referrer is recorded only on the first load, so postbacks do not overwrite
        /// "PreviousURL". Validation runs on every call. Master controls that are not found are
        /// skipped. An empty header leaves the header label unchanged.
        /// </summary>
        public void InitializeNordaVioPage(String pgheader = "")
        {

            if (!Page.IsPostBack)
                SetPrevURL();

            ValidateUserSession();

            SuppressPageMenu();

            Panel div_RSBnr = (Panel)Master.FindControl("divNordaVioPageHeader");
            if (div_RSBnr != null)
                div_RSBnr.Visible = true;

            Panel pnl_RSBnr = (Panel)Master.FindControl("pnlRSBanner");
            if (pnl_RSBnr != null)
                pnl_RSBnr.Visible = false;

            if (pgheader != "")
                SetRSPageHeader(pgheader);

        }

        /// <summary>
        /// Looks the label up by ID on the master page and does nothing if it is missing.
        /// </summary>
        public void SetRSPageHeader(String pgheader)
        {
            Label lblNordaVioPageHeader = (Label)Master.FindControl("lblNordaVioPageHeader");
            if (lblNordaVioPageHeader != null)
                lblNordaVioPageHeader.Text = pgheader;
        }
        #endregion
    }
}
