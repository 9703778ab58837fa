/*
 * Shows the contacts tab of a tabbed location history for the user's company. The location id
 * comes from the query string on every request. On first load, if that id is positive, the page
 * fills the location header and the contact list. Picking another tab redirects to a separate page
 * for that tab with the same location id, while the contacts tab stays here. A map link opens a
 * modal map for the location the header control holds.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.Controls;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSLocationHistoryContacts : RSBasePage
    {
        #region Controls - start

        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcLocationHistory;
        protected AjaxControlToolkit.TabPanel tpLocationCall;
        protected Panel pnlLocationCall;
        protected AjaxControlToolkit.TabPanel tpLocationContact;
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationContactListControl ucLocationContactListControl;
        protected AjaxControlToolkit.TabPanel tpLocationVisit;
        protected Panel pnlLocationAppointment;
        protected AjaxControlToolkit.TabPanel tcpLocationEstimate;
        protected Panel pnlLocationEstimate;
        protected AjaxControlToolkit.TabPanel tcpLocationWorkOrders;
        protected Panel pnlLocationWorkOrder;
        protected AjaxControlToolkit.TabPanel tpLocationInvoice;
        protected Panel pnlLocationInvoice;
        protected priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;

        #endregion Controls - finish

        #region Variables - start

        /// <summary>
        /// Both start at 0 on each request. _locationid is set from the query string in Page_Load,
        /// and _companyid only on first load.
        /// </summary>
        private int _companyid = 0;
        private int _locationid = 0;

        #endregion Variables - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs before the postback check, so the location id is available on postbacks
            // too.
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Location History");

                // With a missing or empty locationid, the header and contact list are left
                // unloaded.
                if (_locationid > 0)
                {
                    RSUserIdentity rsUser = GetRSUserIdentity();
                    _companyid = rsUser.RSCompanyId;
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    ucLocationContactListControl.LoadContactData(_companyid, _locationid);
                }

            }
        }

        /// <summary>
        /// Local variables with the field names hide the fields here. The location id comes from
        /// the header control, not the query string, so it reflects whatever that control loaded.
        /// </summary>
        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();
            int _companyid = rsUser.RSCompanyId;
            int _locationid = ucLocationHeaderControl.LocationId;

            // If either id is 0, the click does nothing and no map is shown.
            if (_companyid > 0 && _locationid > 0)
                ucModalViewMapControl.ShowMapDataByLocationID(_companyid, _locationid);
        }

        #endregion Paging Event - finish

        /// <summary>
        /// Maps the selected tab index to its page, e.g. index 3 with location 42 redirects to
        /// RSLocationHistoryEstimates.aspx?locationid=42. A location id of 0, or an index outside 0
        /// to 5, causes no redirect.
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

                    // Index 1 is the contacts tab this page already shows, so it stays put.
                    case 1:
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
                        Response.Redirect("RSLocationHistoryInvoices.aspx?locationid=" + locationid);
                        break;
                }
            }
        }

        protected void tcLocationHistory_OnActiveTabChanged(object sender, EventArgs e)
        {
            // If the query string has no locationid, the value from Page_Load is kept, which is
            // also 0 in that case. ActiveTabChanged then does nothing.
            if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            ActiveTabChanged(_locationid);
        }

    }
}
