/*
 * Shows a per-company navigation menu on RS pages. It looks up the signed-in user's employee and
 * company record by mobile PIN and caches the result in session state. When the company has a site
 * map provider name, it points RSSiteMapDataSource1 at that provider, shows the menu panel and
 * overrides the sibling SiteTitle and WelcomeMessage controls. Otherwise it clears the data source
 * and hides the panel.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.Modules
{
    public partial class RSMenuSiteMapControl : System.Web.UI.UserControl
    {

        public priraLio.Business.SiteUser siteUser;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Page_Load is attached to the Load event here, so it runs on every request, postbacks
            // included.
            this.Load += new EventHandler(Page_Load);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //LOAD RS SITEMAP PROVIDER
            SetRSMenuSiteMapProvider();
            
            LoadSettings();
            PopulateLabels();
            PopulateControls();
            
        }

        private void PopulateControls()
        {

        }

        private void PopulateLabels()
        {

        }

        private void LoadSettings()
        {

        }

        /// <summary>
        /// Does nothing unless a user is signed in with a non-empty MobilePin and either the
        /// current page URL or the request path contains "/RS/". In that case the panel keeps the
        /// state its markup gives it.
        /// </summary>
        public void SetRSMenuSiteMapProvider()
        {
            priraLio.Business.SiteUser SiteUser = priraLio.Web.SiteUtils.GetCurrentSiteUser();

            if (SiteUser != null && SiteUser.MobilePin.Length > 0 &&
                (priraLio.Web.SiteUtils.GetCurrentPageUrl().Contains("/RS/") || Request.Url.AbsolutePath.Contains("/RS/")))
            {
                //Get RSSiteMapProvider Object/s
                RSSiteMapProvider rssitemapprovider=null;
                // The provider is reused for the rest of the session, whichever PIN produced it. A
                // failed lookup stores null, which reads back as missing, so the database is
                // queried again on the next request.
                if (Session["RSSITEMAP_PROVIDER"] != null)
                {
                    rssitemapprovider = (RSSiteMapProvider)Session["RSSITEMAP_PROVIDER"];
                }
                else
                {
                    rssitemapprovider = GetRSSiteMapProvider(SiteUser.MobilePin);
                    Session["RSSITEMAP_PROVIDER"] = rssitemapprovider;
                }

                if (rssitemapprovider != null && rssitemapprovider.siteMapProvider.Length > 0)
                {
                    // Both controls are looked up among the parent's children; if either is
                    // absent, its override is skipped. The welcome text becomes "First Last".
                    priraLio.Web.UI.SiteTitle siteTitle = (priraLio.Web.UI.SiteTitle)this.Parent.FindControl("SiteTitle");
                    if (siteTitle != null)
                        siteTitle.OverrideTitle = rssitemapprovider.companyName;
                    priraLio.Web.UI.WelcomeMessage welcommeMessage = (priraLio.Web.UI.WelcomeMessage)this.Parent.FindControl("WelcomeMessage");
                    if (welcommeMessage != null)
                        welcommeMessage.OverrideFormat = rssitemapprovider.firstName + " " + rssitemapprovider.lastName;
                    lblNordaVioSpecialHeader.Text = "";
                    RSSiteMapDataSource1.SiteMapProvider = rssitemapprovider.siteMapProvider;
                    divNordaVioSiteMap.Visible = true;
                }
                else
                {
                    //Clear RSSiteMapDataSource1
                    RSSiteMapDataSource1.SiteMapProvider = "";
                    divNordaVioSiteMap.Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns the first active, login-enabled employee with the given PIN, joined to their
        /// company, holding first name, last name, company name and site map provider name. Returns
        /// null when no row matches; any further matching rows are ignored.
        /// </summary>
        public RSSiteMapProvider GetRSSiteMapProvider(string pin)
        {
            RSSiteMapProvider rssitemapprovider = null;

            string sql = "select c.companyid, e.FirstName, e.LastName, c.companyname, c.sitemapprovider " +
                   "from rs_tblEmployee e inner join rs_tblcompany c on e.companyid=c.companyid " +
                   "where e.PIN=@pin and e.EnableLogin=1 and e.IsActive=1";

            SqlCommand command;

            SqlParameter parm;
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
            SqlDataReader sqlReader = null;

            command = new SqlCommand(sql, conn);

            parm = new SqlParameter();
            parm.SqlDbType = SqlDbType.NVarChar;
            parm.ParameterName = "@pin";
            parm.Value = pin;
            command.Parameters.Add(parm);

            conn.Open();
            
            sqlReader = command.ExecuteReader(CommandBehavior.CloseConnection);
            if (sqlReader.HasRows)
            {
                sqlReader.Read();

                rssitemapprovider = new RSSiteMapProvider();
                rssitemapprovider.firstName = sqlReader["FirstName"].ToString();
                rssitemapprovider.lastName = sqlReader["LastName"].ToString();
                rssitemapprovider.companyName = sqlReader["CompanyName"].ToString();
                rssitemapprovider.siteMapProvider = sqlReader["SiteMapProvider"].ToString();
            }

            conn.Close();


            return rssitemapprovider;
        }
    }
}
