/*
 * Shows the issues tab of a work order. On first load with a positive workorderid in the query
 * string, it looks up the work order's location, loads the location header and the issue list, and
 * labels the tab with the ID. Page fields start at 0 on each request, so the add-issue handler and
 * the tab-change handler read workorderid from the query string again before they use it. Changing
 * tabs redirects to the page for the chosen tab.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSWorkOrderIssues : RSBasePage
    {
        private int _companyid = 0;
        private int _workorderid = 0;
        private int _locationid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("WorkOrder Detail");
                // This checks only for null, unlike the handlers below, so an empty workorderid
                // reaches Convert.ToInt32 and throws a FormatException.
                if (Request.QueryString["workorderid"] != null) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                
                if (_workorderid > 0)
                {
                    RSUserIdentity rsui = GetRSUserIdentity();
                    _companyid = rsui.RSCompanyId;
                    // The location is found from the work order itself, because the query string
                    // carries no location ID.
                    _locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(_companyid, _workorderid);
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    ucWorkOrderIssueListControl.LoadWorkOrderIssueListByID(_companyid, _workorderid);
                    lblWorkOrderIssue.Text = "WorkOrder ID: " + _workorderid.ToString();
                }
            }
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void btnAddIssues_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            if (rsui.RSCanWrite)
            {
                // Without workorderid in the query string the field stays 0, and the redirect
                // carries workorderid=0.
                if (!string.IsNullOrEmpty(Request.QueryString["workorderid"])) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                Response.Redirect("~/RS/SYBEVAN/RSManageIssue.aspx?action=add&workorderid=" + _workorderid);
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        //Used to navigate from 1 tab to another
        private void ActiveTabChanged(int workorderid)
        {
            // An ID of zero or less does no redirect, so the user stays on this page.
            if (workorderid > 0)
            {
                // Index 4 has no redirect, so choosing it keeps the user here; the relative URLs
                // resolve against this page's folder.
                switch (tcWorkOrderDetail.ActiveTabIndex)
                {
                    case 0:
                        Response.Redirect("RSWorkOrderDetail.aspx?workorderid=" + workorderid);   
                        break;
                    case 1:
                        Response.Redirect("RSWorkOrderTasks.aspx?workorderid=" + workorderid);
                        break;
                    case 2:
                        Response.Redirect("RSWorkOrderParts.aspx?workorderid=" + workorderid);
                        break;
                    case 3:
                        Response.Redirect("RSWorkOrderEquips.aspx?workorderid=" + workorderid);
                        break;
                    case 4:
                        break;
                    case 5:
                        Response.Redirect("RSWorkOrderInvoices.aspx?workorderid=" + workorderid);
                        break;
                }
            }
        }

        protected void tcWorkOrderDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            // The field is refilled here because this postback does not repeat the first-load
            // parsing.
            if (!string.IsNullOrEmpty(Request.QueryString["workorderid"])) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
            ActiveTabChanged(this._workorderid);
        }
    }
}
