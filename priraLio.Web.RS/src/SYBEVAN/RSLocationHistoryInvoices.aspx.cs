/*
 * Shows a location's invoice history. On the first request it reads locationid from the query
 * string, takes the company from the signed-in user's identity, and fills the location header and
 * the invoice list. The tab strip works as navigation: each other tab redirects to its own history
 * page with the same locationid. The map link works from the header control's location, and the ad
 * hoc invoice button works from the query string.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSLocationHistoryInvoices : RSBasePage
    {
        /// <summary>
        /// Both ids start at 0 on each request, and 0 means not supplied. The loads in Page_Load
        /// are skipped unless the location is positive.
        /// </summary>
        int _companyid = 0;
        int _locationid = 0;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on every request, postbacks included; a missing or empty parameter leaves
            // the location at 0.
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Location History");

                if (_locationid > 0)
                {
                    RSUserIdentity rsui = GetRSUserIdentity();

                    _companyid = rsui.RSCompanyId;

                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);

                    ucLocationInvoiceListControl.LoadInvoiceDataByLocationID(_companyid, _locationid);
                }
            }
        }

        /// <summary>
        /// Uses the location held by the header control rather than the query string, and shows the
        /// map only when both ids are positive.
        /// </summary>
        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();

            int _companyid = rsui.RSCompanyId;
            int _locationid = ucLocationHeaderControl.LocationId;

            if (_companyid > 0 && _locationid > 0)
                ucModalViewMapControl.ShowMapDataByLocationID(_companyid, _locationid);
        }
        /// <summary>
        /// For example, locationid 42 with tab index 2 redirects to
        /// RSLocationHistoryVisits.aspx?locationid=42. Index 5 issues no redirect, so the user
        /// stays on this page, and a location of 0 makes the tab change do nothing.
        /// </summary>
        private void ActiveTabChanged(int locationid)
        {
            if (locationid > 0)
            {
                switch (tcLocationHistory.ActiveTabIndex)
                {
                    case 0:
                        Response.Redirect("RSLocationHistoryCalls.aspx?locationid=" + locationid);
                        break;
                    case 1:
                        Response.Redirect("RSLocationHistoryContacts.aspx?locationid=" + locationid);
                        break;
                    case 2:
                        Response.Redirect("RSLocationHistoryVisits.aspx?locationid=" + locationid);
                        break;
                    case 3:
                        Response.Redirect("RSLocationHistoryEstimates.aspx?locationid=" + locationid);
                        break;
                    case 4:
                        Response.Redirect("RSLocationHistoryWorkOrders.aspx?locationid=" + locationid);
                        break;
                    case 5:
                        break;
                    default:
                        break;
                }
            }
        }

        protected void tcLocationHistory_OnActiveTabChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            ActiveTabChanged(_locationid);
        }

        /// <summary>
        /// Does nothing when the query string has no locationid; otherwise it opens the ad hoc
        /// invoice page for that location.
        /// </summary>
        protected void btnAdHocInvoice_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
            {
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
                Response.Redirect("RSAdHocInvoice.aspx?locationid=" + _locationid);
            }
        }
    }
}
