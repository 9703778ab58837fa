using System;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSLocationHistoryEstimates : RSBasePage
    {
        #region Variables

        private int _companyid = 0;
        private int _locationid = 0;

        #endregion

        #region Events (override)

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The id is read on every request because it is not kept between requests. A missing
            // or zero id leaves the header and list empty.
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Location History");

                if (_locationid > 0)
                {
                    RSUserIdentity identity = GetRSUserIdentity();
                    _companyid = identity.RSCompanyId;

                    //load location header
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    //load estimate list
                    ucLocationEstimateListControl.LoadLocationEstimateListByID(_companyid, _locationid);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the lnkMapIt control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity identity = GetRSUserIdentity();
            int icompanyid = identity.RSCompanyId;
            int iLocationId = ucLocationHeaderControl.LocationId;

            // The map opens only when a company is known and the header control holds a location
            // id.
            if (icompanyid > 0 && iLocationId > 0)
                ucModalViewMapControl.ShowMapDataByLocationID(icompanyid, iLocationId);
        }

        /// <summary>
        /// Activetabs the changed.
        /// </summary>
        /// <param name="locationid">The locationid.</param>
        private void ActiveTabChanged(int locationid)
        {
            // Each tab index stands for the position of a tab in tcLocationHistory. Reordering the
            // tabs in markup breaks this mapping. Index 3 is the current page, so it stays.
            // Response.Redirect ends the request, so the break statements after it are not
            // reached.
            if (locationid > 0)
            {
                switch (tcLocationHistory.ActiveTabIndex)
                {
                    case 0:  //Calls
                        Response.Redirect("RSLocationHistoryCalls.aspx?locationid=" + locationid);
                        break;

                    case 1://Contacts
                        Response.Redirect("RSLocationHistoryContacts.aspx?locationid=" + locationid);
                        break;

                    case 2://Visit
                        Response.Redirect("RSLocationHistoryVisits.aspx?locationid=" + locationid);
                        break;

                    case 3://Estimates
                        break;

                    case 4://WorkOrders
                        Response.Redirect("RSLocationHistoryWorkOrders.aspx?locationid=" + locationid);
                        break;

                    case 5://Invoice
                        Response.Redirect("RSLocationHistoryInvoices.aspx?locationid=" + locationid);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the OnActiveTabChanged event of the tcLocationHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void tcLocationHistory_OnActiveTabChanged(object sender, EventArgs e)
        {
            //confirm if query available
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            // The id is re-read from the query string before switching tabs, because _locationid
            // is reset on each new page instance.
            ActiveTabChanged(_locationid);
        }

        #endregion

    }
}
