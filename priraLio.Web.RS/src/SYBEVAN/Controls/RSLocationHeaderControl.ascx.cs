/*
 * Shows a location's full address in a header, with links that open a map or the location's call
 * history. The host page must call LoadLocationHeader to fill the address and id labels. The id
 * label's text then feeds the LocationId property and both click handlers. Links are hidden by the
 * flags given to LoadLocationHeader, or on the first request when the URL is the history or
 * contact page.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
	public partial class LocationHeaderControl: RSBaseUserControl
	{

        public int LocationId
        {
            // An empty label means no location was loaded, so the property gives 0.
            get { return lblLocationId.Text == "" ? 0 : Convert.ToInt32(lblLocationId.Text); }
        }

        public string LocationFullAddress
        {
            get { return lblLocationFullAddress.Text.Trim();}
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //do not display history button when display LocationHistoryCalls 
                if (Request.RawUrl.Contains("RSLocationHistoryCalls.aspx")) lnkLocationHistory.Visible = false;
                //do not display history button when display ManageContact 
                if (Request.RawUrl.Contains("RSManageContact.aspx")) lnkLocationHistory.Visible = false;
            }
        }

        /// <summary>
        /// This only ever hides the links; passing true leaves an earlier hidden state unchanged.
        /// </summary>
        public void LoadLocationHeader(int companyid, int locationid, bool displayHistory = true, bool enableMapIt = true)
        {
            //call utility function to build location address
            lblLocationFullAddress.Text = RSSBMCommonFunctions.GetLocationFullAddressByID(companyid, locationid);
            lblLocationId.Text = locationid.ToString();
            if (!displayHistory) lnkLocationHistory.Visible = false;
            if (!enableMapIt) lnkMapIt.Visible = false;
        }

        protected void lnkMapIt_Click(object sender, EventArgs e)
        {
            RSUserIdentity lRSUserIdentity = GetRSUserIdentity();
            // The company comes from the signed-in user, not from the companyid given to
            // LoadLocationHeader, and the map opens only when both ids are positive.
            int companyid = lRSUserIdentity.RSCompanyId;
            int locationid = 0;
            if (lblLocationId.Text.Length > 0) locationid = Convert.ToInt32(lblLocationId.Text);
            if (companyid > 0 && locationid > 0) ucModalViewMapControl.ShowMapDataByLocationID(companyid, locationid);     
        }

        protected void lnkLocationHistory_Click(object sender, EventArgs e)
        {
            int locationid = 0;
            if (lblLocationId.Text.Length > 0) locationid = Convert.ToInt32(lblLocationId.Text);

            // With no location loaded this still redirects, with locationid=0.
            Response.Redirect("~/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid=" + locationid);
        }

	}
}
