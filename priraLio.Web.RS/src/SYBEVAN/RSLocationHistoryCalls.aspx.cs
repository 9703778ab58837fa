/*
 * Shows the calls tab of a location's history. The location id in the query string drives the
 * location header and the call list on the first load. The other tabs are not filled here:
 * changing tab redirects to a sibling page for the same location, so each tab lives on its own
 * page. The map link opens a modal map for the location shown in the header.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Net.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ASPNETPortal.Data;
using Microsoft.ApplicationBlocks.Data;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

using System.Data.SqlClient;
namespace priraLio.Web.RS.SYBEVAN
{
    public class RSLocationHistoryCalls : RSBasePage
    {
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcLocationHistory;
        protected AjaxControlToolkit.TabPanel tpLocationCall;
        protected priraLio.Web.RS.SYBEVAN.Controls.CallListControl ucCallListControl;
        protected AjaxControlToolkit.TabPanel tpLocationContact;
        protected System.Web.UI.WebControls.Panel pnlLocationContact;
        protected AjaxControlToolkit.TabPanel tpLocationVisit;
        protected System.Web.UI.WebControls.Panel pnlLocationAppointment;
        protected AjaxControlToolkit.TabPanel tcpLocationEstimate;
        protected System.Web.UI.WebControls.Panel pnlLocationEstimate;
        protected AjaxControlToolkit.TabPanel tcpLocationWorkOrders;
        protected System.Web.UI.WebControls.Panel pnlLocationWorkOrder;
        protected AjaxControlToolkit.TabPanel tpLocationInvoice;
        protected System.Web.UI.WebControls.Panel pnlLocationInvoice;
        protected priraLio.Web.RS.Controls.ModalViewMapControl ucModalViewMapControl;

        #region Private Properties
        /// <summary>
        /// Set only during the first load, so it is 0 on postbacks because page fields do not
        /// outlive a request.
        /// </summary>
        private int _companyid = 0;
        /// <summary>
        /// Read from the query string on every request, postbacks included; it stays 0 when the
        /// value is absent.
        /// </summary>
        private int _locationid = 0;
        #endregion

        #region OnInit
        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        #endregion

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Request.QueryString["locationid"]))
            {
                // A non-numeric locationid throws here.
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
            }
            if (!Page.IsPostBack)
            {
                //Initialize Web Page Security and Data
                InitializeNordaVioPage("Location History");
                // Without a location id, the header and the call list stay empty.
                if (_locationid > 0)
                {
                    RSUserIdentity ruser= GetRSUserIdentity();
                    _companyid = ruser.RSCompanyId;
                    //Load Location Header Data From User Control
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    //Load Call Control
                    ucCallListControl.LoadCallDataByLocationID(_companyid, _locationid);
                }
            }
        }

        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity ruser = GetRSUserIdentity();
            int companyid = ruser.RSCompanyId;
            // This local takes the location from the header control rather than from the query
            // string, and hides the field of the same name.
            int _locationid = ucLocationHeaderControl.LocationId;
            if (companyid > 0 && _locationid > 0)
            {
                ucModalViewMapControl.ShowMapDataByLocationID(companyid, _locationid);
            }
        }
        #endregion

        #region Panel Content Change Methods
        /// <summary>
        /// Tab index 0 is this calls page, so nothing happens. Indexes 1 to 5 redirect; for
        /// example, index 3 with location 12 goes to
        /// "RSLocationHistoryEstimates.aspx?locationid=12". Any other index, or a location id of 0,
        /// does nothing.
        /// </summary>
        private void ActiveTabChanged(int locationid)
        {
            if (locationid > 0)
            {
                switch (tcLocationHistory.ActiveTabIndex)
                {
                    case 0:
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
                        Response.Redirect("RSLocationHistoryInvoices.aspx?locationid=" + locationid);
                        break;

                }// end switch
            }//end if locationid
        }
        #endregion

        #region Tab Change Event
        protected void tcLocationHistory_OnActiveTabChanged(object sender, EventArgs e)
        {
            // The location id is taken again from the query string before deciding where to
            // redirect.
            if (!String.IsNullOrEmpty(Request.QueryString["locationid"]))
            {
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
            }
            ActiveTabChanged(_locationid);
        }
        #endregion
    }// end main class
}// end namespace
