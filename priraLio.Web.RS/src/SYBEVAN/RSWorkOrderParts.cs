/*
 * Shows the parts list of one work order, one page in a set where each tab of the work order view
 * is a separate page. On the first request it reads workorderid from the query string and takes
 * the company from the user's RS identity. It then looks up the work order's location and loads
 * the location header and the parts list control. The id fields do not survive postbacks, so the
 * button and tab handlers read workorderid from the query string again. Adding parts needs write
 * permission, and changing tab redirects to the page for that tab.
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
    public class RSWorkOrderParts : RSBasePage
    {
        protected LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcWorkOrderDetail;
        protected AjaxControlToolkit.TabPanel tpWorkOrderDetail;
        protected Panel pnlWorkOrder;
        protected AjaxControlToolkit.TabPanel tpTasks;
        protected Panel pnlTasks;
        protected AjaxControlToolkit.TabPanel tpParts;
        protected Label lblWorkOrderPart;
        protected Button btnAddParts;
        protected Label lblWorkOrderList;
        protected WorkOrderPartListControl ucWorkOrderPartListControl;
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
            // The header and the parts list are loaded only on the first request; postbacks do not
            // reload them.
            if (!this.Page.IsPostBack)
            {
                InitializeNordaVioPage("WorkOrder Detail");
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
                    ucWorkOrderPartListControl.LoadWorkOrderPartListByID(_companyid, _workorderid);
                    lblWorkOrderPart.Text = "WorkOrder ID: " + _workorderid.ToString();
                }
            }
        }

        protected void btnAddParts_Click(object sender, EventArgs e)
        {
            RSUserIdentity curRSUser = GetRSUserIdentity();
            // Users without RSCanWrite get a modal message instead of the redirect.
            if (curRSUser.RSCanWrite)
            {
                if (Request.QueryString["workorderid"] != null)
                    _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
                if (_workorderid > 0)
                {
                    // Response.Redirect with one argument ends the current response, so nothing
                    // after it runs.
                    Response.Redirect("~/RS/SYBEVAN/RSShoppingPart.aspx?action=add&workorderid=" + _workorderid);
                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Maps the selected tab to its page: 0 detail, 1 tasks, 3 equipment, 4 issues, 5 invoices.
        /// Tab 2 is this parts page, so selecting it stays here. A workorderid of zero never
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
                        Response.Redirect("RSWorkOrderTasks.aspx?workorderid=" + workorderid);
                        break;
                    case 2:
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
            if (Request.QueryString["workorderid"] != null)
                _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            // The id comes from the query string again because _workorderid is zero on every
            // postback.
            ActiveTabChanged(_workorderid);
        }

    }
}
