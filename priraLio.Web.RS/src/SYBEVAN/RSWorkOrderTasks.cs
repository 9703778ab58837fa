/*
 * Shows the task list of one work order, one page in a set where each tab of the work order view
 * is a separate page. On the first request it reads workorderid from the query string and takes
 * the company from the user's RS identity. It then looks up the work order's location and loads
 * the location header and the task list control. Because the id fields reset on every postback,
 * the tab handler reads workorderid from the query string again and redirects to the page for the
 * chosen tab.
 */
using System;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.SYBEVAN.Controls;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

using CALDATO.BLL;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSWorkOrderTasks : RSBasePage
    {
        protected LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcWorkOrderDetail;
        protected AjaxControlToolkit.TabPanel tpWorkOrderDetail;
        protected Panel pnlWorkOrder;
        protected AjaxControlToolkit.TabPanel tpTasks;
        protected Label lblWorkOrderTask;
        protected WorkOrderTaskListControl ucWorkOrderTaskListControl;
        protected AjaxControlToolkit.TabPanel tpParts;
        protected Panel pnlParts;
        protected AjaxControlToolkit.TabPanel tpEquip;
        protected Panel pnlEquip;
        protected AjaxControlToolkit.TabPanel tpIssues;
        protected Panel pnlIssues;
        protected AjaxControlToolkit.TabPanel tpInvoices;
        protected Panel pnlInvoices;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// These fields are set per request and start at zero on each postback, since a new page
        /// instance serves every request.
        /// </summary>
        private int _companyid = 0;
        private int _workorderid = 0;
        private int _locationid = 0;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                InitializeNordaVioPage("WorkOrder Detail");
                // Only null is screened here, so a present but empty or non-numeric workorderid
                // makes Convert.ToInt32 throw FormatException.
                if (Request.QueryString["workorderid"] != null)
                    _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                if (_workorderid > 0)
                {
                    RSUserIdentity curRSUser = GetRSUserIdentity();
                    _companyid = curRSUser.RSCompanyId;
                    // The location is looked up from the work order within the user's company, and
                    // the header then shows that location.
                    _locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(_companyid, _workorderid);
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);

                    ucWorkOrderTaskListControl.LoadWorkOrderTaskListByID(_companyid, _workorderid);
                    lblWorkOrderTask.Text = "WorkOrder ID: " + _workorderid.ToString();
                }
            }
        }

        /// <summary>
        /// Maps the selected tab to its page: 0 detail, 2 parts, 3 equipment, 4 issues, 5 invoices.
        /// Tab 1 is this tasks page, so selecting it stays here, and a workorderid of zero never
        /// redirects.
        /// </summary>
        private void ActiveTabChanged(int workorderid)
        {
            if (workorderid > 0)
            {
                switch (tcWorkOrderDetail.ActiveTabIndex)
                {
                    case 0:
                        Response.Redirect("RSWorkOrderDetail.aspx?workorderid=" + workorderid);
                        break;
                    case 1:
                        break;
                    case 2:
                        Response.Redirect("RSWorkOrderParts.aspx?workorderid=" + workorderid);
                        break;
                    case 3:
                        Response.Redirect("RSWorkOrderEquips.aspx?workorderid=" + workorderid);
                        break;
                    case 4:
                        Response.Redirect("RSWorkOrderIssues.aspx?workorderid=" + workorderid);
                        break;
                    case 5:
                        Response.Redirect("RSWorkOrderInvoices.aspx?workorderid=" + workorderid);
                        break;
                }
            }
        }

        protected void tcWorkOrderDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            // An empty workorderid, as in "?workorderid=", leaves the id at zero, so
            // ActiveTabChanged does nothing instead of Convert.ToInt32 throwing.
            if (!string.IsNullOrEmpty(Request.QueryString["workorderid"]))
                _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            ActiveTabChanged(_workorderid);
        }
    }
}
