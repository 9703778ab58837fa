/*
 * Shows one announcement callout to the signed-in user. On the first request of a session it reads
 * the active announcement settings into a DataTable and caches it in session state. Every later
 * load in that session reuses the cached table, so edits to the settings aren't seen until a new
 * session starts. The first row's text is shown only when that row has no company or matches the
 * user's company.
 */
using System.Configuration;
using System.Data;
using priraLio.Business;
using priraLio.Web.Framework;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using System;
using System.Data.SqlClient;
using priraLio.Web.UI;

namespace priraLio.Web.RS.Modules
{
    public partial class RSAnnouncementControl : RSBaseUserControl
    {
        
        public SiteUser siteUser;
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Page_Load is attached to Load here, after the base class has finished its
            // initialization.
            this.Load += new EventHandler(Page_Load);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // The announcement is looked up only on the first request, not on postbacks.
            if (!Page.IsPostBack)
            {
                GetAnnouncement();
            }
        }

        private void GetAnnouncement()
        {
            // Get identity information of where this user belongs to
            SiteUser siteUser = SiteUtils.GetCurrentSiteUser();
            // With no current site user nothing is queried and the callout is left as the markup
            // defines it.
            if (siteUser != null)
            {
                //db populate datatable for announcement
                if (Session["DATATABLE_ANNOUNCEMENT"] == null)
                {
                    //set datatable
                    string sql;
                    SqlCommand cmd;
                    SqlConnection conn;
                    SqlDataReader dr = null;

                    // Several active rows may come back, but only the first is used below, and
                    // with no ORDER BY the database decides which row that is.
                    sql = "SELECT Value, Width, CompanyID FROM rs_tblAppSetting WHERE [Key]='Announcement' AND Active=1";

                    conn = new SqlConnection(ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
                    cmd = new SqlCommand(sql, conn);

                    conn.Open();

                    dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                    DataTable dt = new DataTable();
                    dt.Load(dr);

                    // The table is cached even when it is empty, so a session with no active
                    // announcement doesn't query again.
                    Session["DATATABLE_ANNOUNCEMENT"] = dt;

                    conn.Close();
                }

                if (Session["DATATABLE_ANNOUNCEMENT"] != null)
                {
                    DataTable dt = Session["DATATABLE_ANNOUNCEMENT"] as DataTable;

                    // An empty table leaves the callout hidden.
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dw = dt.Rows[0];

                        //check the company id to see if it's visible; the identity is read only for a company's own announcement
                        if (dw["CompanyID"] == DBNull.Value || int.Parse(dw["CompanyID"].ToString()) == GetRSUserIdentity().RSCompanyId)
                        {
                            // Reached when CompanyID is NULL, meaning every company sees it, or
                            // equals the user's company; e.g. CompanyID 5 shows only to users
                            // whose RSCompanyId is 5.
                            pnlCallout.Visible = true;
                            // Width must hold an integer; a NULL turns into an empty string here
                            // and int.Parse throws on it.
                            pnlCallout.Width = int.Parse(dw["Width"].ToString());

                            // A Literal in its default mode writes the text without HTML encoding,
                            // so Value may carry markup.
                            ltAnnouncement.Text = dw["Value"].ToString();

                        }
                    }
                }
                
                
            }

        }
    }
}
