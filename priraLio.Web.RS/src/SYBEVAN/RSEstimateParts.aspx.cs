/*
 * Shows the parts tab of an estimate: on first load it reads the estimate id from the query
 * string, finds its location, and fills the location header, the parts list and a label. Switching
 * to another tab redirects to that tab's page, and adding parts redirects to the shopping-part
 * page in estimate add mode.
 */
using System;
using com.Bliss.UI.Common;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Security.Cryptography;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSEstimateParts : RSBasePage
    {
        /// <summary>
        /// Each request gets a new page instance with these at 0, so the postback handlers reread
        /// estimateid from the query string instead of relying on Page_Load.
        /// </summary>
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
                RSUserIdentity viewUser = GetRSUserIdentity();
                _companyid = viewUser.RSCompanyId;
                // Request.QueryString ignores key case, so the check on "estimateid" and the read
                // of "Estimateid" see the same value.
                if (Request.QueryString["estimateid"] != null)
                    _estimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());
                if (_estimateid > 0)
                {
                    // The location is derived from the estimate, so only the estimate id has to be
                    // in the URL.
                    _location = RSSBMCommonFunctions.GetLocationIDByEstimateID(_companyid, _estimateid);


                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _location, true, true);


                    ucEstimatePartListControl.LoadEstimatePartListByID(_companyid, _estimateid);


                    lblEstimatePart.Text = "Estimate ID: " + _estimateid.ToString();
                }
            }
        }
        void ActiveTabChanged(int Estimateid)
        {
            if (Estimateid > 0)
            {
                // Tab 0 goes to the detail page and tab 1 to the tasks page; tab 2 is this page,
                // so nothing happens. Response.Redirect ends the response, so the breaks after it
                // are not reached.
                switch (tcEstimateDetail.ActiveTabIndex)
                {
                    case 0:
                        {
                            Response.Redirect("RSEstimateDetail.aspx?estimateid=" + Estimateid);
                            break;
                        }
                    case 1:
                        {
                            Response.Redirect("RSEstimateTasks.aspx?estimateid=" + Estimateid);
                            break;
                        }
                    case 2:
                        {
                            break;
                        }
                }
            }
        }
        protected void tcEstimateDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["estimateid"]))
                _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());
            ActiveTabChanged(_estimateid);
        }
        protected void btnAddParts_Click(object sender, EventArgs e)
        {
            //Get RS Security 
            RSUserIdentity viewUser = GetRSUserIdentity();
            if (viewUser.RSCanWrite)
            {
                if (!string.IsNullOrEmpty(Request.QueryString["estimateid"]))
                    _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());
                // Needs write rights; the redirect carries isestimate=1 and action=add with the
                // estimate id, which is 0 when the query string has none.
                Response.Redirect("~/RS/SYBEVAN/RSShoppingPart.aspx?isestimate=1&action=add&estimateid=" + _estimateid);
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
    }
}
