/*
 * Shows the add or edit form for one service location, and titles the page according to the action
 * query value.
 */
using System;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSLocationDetail : RSBasePage
    {
        int _callid = 0;
        int _companyid = 0;
        int _locationid=0;
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // add new or edit
                if (Request.QueryString["action"] == "add")
                    InitializeNordaVioPage("Add New Service Location");
                else
                    InitializeNordaVioPage("Service Location Detail");

                RSUserIdentity userIdentity = GetRSUserIdentity();
                _companyid = userIdentity.RSCompanyId;
                // Missing ids stay 0, so an add request without locationid loads the control with
                // location 0. Non-numeric values throw.
                if (Request.QueryString["callid"] != null) _callid = Convert.ToInt32(Request.QueryString["callid"].ToString());
                if (Request.QueryString["locationid"] != null) _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

                // Location details
                ucLocationControl.LoadLocationDataByID(_companyid, _locationid);

            }
        }
    }
}
