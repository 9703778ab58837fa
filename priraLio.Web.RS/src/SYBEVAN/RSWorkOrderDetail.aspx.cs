/*
 * Shows the detail tab of a tabbed work order view. On first load it reads the work order id from
 * the query string and looks up the location that work order belongs to. It then fills the
 * location header and the work order control for the user's company. Picking another tab redirects
 * to a separate page for that tab with the same work order id, while the detail tab stays here.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib;
using System.Data.SqlClient;
using priraLio.Web.RS.SYBEVAN.Controls;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSWorkOrderDetail : RSBasePage
    {
        #region Controls - start

        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcWorkOrderDetail;
        protected AjaxControlToolkit.TabPanel tpWorkOrderDetail;
        protected priraLio.Web.RS.SYBEVAN.Controls.WorkOrderControl ucWorkOrderControl;
        protected AjaxControlToolkit.TabPanel tpTasks;
        protected Label lblWorkOrderTask;
        protected Panel pnlTasks;
        protected AjaxControlToolkit.TabPanel tpParts;
        protected Panel pnlParts;
        protected AjaxControlToolkit.TabPanel tpEquip;
        protected Panel pnlEquip;
        protected AjaxControlToolkit.TabPanel tpIssues;
        protected Panel pnlIssues;
        protected AjaxControlToolkit.TabPanel tpInvoices;
        protected Panel pnlInvoices;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        #endregion Controls - finish

        #region Variables - start

        /// <summary>
        /// These start at 0 on each request. Page_Load sets them only on first load, so a postback
        /// handler must set them itself.
        /// </summary>
        private int _companyid = 0;
        private int _workorderid = 0;
        private int _locationid = 0;

        #endregion Variables - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("WorkOrder Detail");

                // Unlike the location pages, this read sits inside the first-load branch, so
                // _workorderid is still 0 on postbacks.
                if (Request.QueryString["workorderid"] != null)
                    _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

                // A missing workorderid leaves the id at 0, and then the header and work order
                // control are not loaded.
                if (_workorderid > 0)
                {
                    //get the session information of the user
                    RSUserIdentity rsUser = GetRSUserIdentity();
                    _companyid = rsUser.RSCompanyId;
                    // The location id is not in the URL. It comes from the work order through this
                    // lookup, and the header is then loaded for that location.
                    _locationid = RSSBMCommonFunctions.GetLocationIDByWorkOrderID(_companyid, _workorderid);
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    bool _blnLoad = ucWorkOrderControl.LoadWorkOrderDataByID(_companyid, _workorderid);
                }
            }
        }

        #endregion Paging Event - finish

        #region PRIVATE METHOD - start

        /// <summary>
        /// Maps the selected tab index to its page, e.g. index 2 with work order 15 redirects to
        /// RSWorkOrderParts.aspx?workorderid=15. A work order id of 0, or an index outside 0 to 5,
        /// causes no redirect.
        /// </summary>
        private void ActiveTabChanged(int workorderid)
        {
            if (workorderid > 0)
            {
                switch (tcWorkOrderDetail.ActiveTabIndex)
                {
                    // Index 0 is the detail tab this page already shows, so it stays put.
                    case 0:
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
                        Response.Redirect("RSWorkOrderIssues.aspx?workorderid=" + workorderid);
                        break;

                    case 5:
                        Response.Redirect("RSWorkOrderInvoices.aspx?workorderid=" + workorderid);
                        break;
                }
            }
        }

        #endregion PRIVATE METHOD - finish

        #region Control Event - start

        protected void tcWorkOrderDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            // This read is required, because Page_Load does not read the id on a postback. If it
            // is missing or empty, _workorderid stays 0 and no redirect happens.
            if (!string.IsNullOrEmpty(Request.QueryString["workorderid"]))
                _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());

            ActiveTabChanged(_workorderid);
        }

        #endregion Control Event - finish
    }
}
