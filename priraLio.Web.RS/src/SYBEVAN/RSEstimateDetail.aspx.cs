/*
 * Shows one estimate's detail tab and sends the user to separate pages for its other tabs. On the
 * first request it reads estimateid, finds the estimate's location, and loads the location header
 * and estimate controls. A tab change reads estimateid again, because the private fields reset on
 * each postback, and then redirects for the task or parts tab.
 */
using com.Bliss.UI.Common;
using System;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSEstimateDetail : RSBasePage
    {
        int _companyid = 0;
        int _estimateid = 0;
        int _location = 0;
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Estimate Detail");

                RSUserIdentity userIdentity = GetRSUserIdentity();
                _companyid = userIdentity.RSCompanyId;

                // Query string keys match regardless of case, so estimateid and Estimateid read
                // the same value. A non-numeric value throws.
                if (Request.QueryString["estimateid"] != null) _estimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());
                if (_estimateid > 0)
                {
                        
                    //Location Header
                    _location = priraLio.Web.RS.SYBEVAN.AppCode.Lib.RSSBMCommonFunctions.GetLocationIDByEstimateID(_companyid, _estimateid);
                    // The location is looked up from the estimate, so the header shows the
                    // estimate's own location.
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _location, true, true);

                    var result = ucEstimateControl.LoadEstimateDataByID(_companyid, _location, _estimateid);
                    if (result)
                    {
                       
                    }
                    
                }
            }
        }
        private void ActiveTabChanged(int Estimateid)
        {
            // Without a positive estimate id, no tab change redirects. Index 1 goes to the task
            // page and index 2 to the parts page, each carrying the id.
            if (Estimateid > 0)
            {
                // Detail tab
                if (tcEstimateDetail.ActiveTabIndex == 0)
                {

                    
                }
                // Tasks tab
                if (tcEstimateDetail.ActiveTabIndex == 1)
                {
                    Response.Redirect("RSEstimateTasks.aspx?estimateid=" + Estimateid);
                }
                // Parts tab
                if (tcEstimateDetail.ActiveTabIndex == 2)
                {
                    Response.Redirect("RSEstimateParts.aspx?estimateid=" + Estimateid);
                }
               
            }
        }

        protected void tcEstimateDetail_OnActiveTabChanged(Object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["estimateid"])) _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());
            ActiveTabChanged(_estimateid);
        }

    }
}
