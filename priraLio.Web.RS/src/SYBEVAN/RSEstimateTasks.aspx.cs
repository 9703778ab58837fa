/*
 * Shows the task list for one estimate inside a tab container and switches to sibling estimate
 * pages when another tab is chosen. On first load it reads the estimate id from the query string
 * and looks up the estimate's location. It then fills the location header, the task list and a
 * label. Tab changes and the add button re-read the id from the query string because the fields
 * start at 0 on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using com.Bliss.UI.Common;
using com.Bliss.Library;
using com.Bliss.ServiceFacade;

using priraLio.Web;
using priraLio.Business;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public class RSEstimateTasks : RSBasePage
    {
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected System.Web.UI.UpdateProgress UpdateProgress;
        protected AjaxControlToolkit.TabContainer tcEstimateDetail;
        protected AjaxControlToolkit.TabPanel tpEstimateDetail;
        protected System.Web.UI.WebControls.Panel pnlEstimateDetail;
        protected AjaxControlToolkit.TabPanel tpEstimateTasks;
        protected System.Web.UI.WebControls.Label lblEstimateTask;
        protected priraLio.Web.RS.SYBEVAN.Controls.EstimateTaskListControl ucEstimateTaskListControl;
        protected AjaxControlToolkit.TabPanel tpEstimateParts;
        protected System.Web.UI.WebControls.Panel pnlParts;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// These fields are filled only in the first-load branch. Postback handlers must read the
        /// query string again.
        /// </summary>
        private int _companyid = 0;
        private int _estimateid = 0;
        private int _location = 0;

        #region OnInit

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        #endregion

        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {


            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Estimate Detail");
                RSUserIdentity usid = GetRSUserIdentity();
                _companyid = usid.RSCompanyId;

                // ASP.NET query string lookups ignore case, so "estimateid" and "Estimateid" read
                // the same value.
                if (Request.QueryString["estimateid"] != null)
                    _estimateid = Convert.ToInt32(Request.QueryString["Estimateid"].ToString());

                // A missing or zero id skips the location lookup, the header, the task list and
                // the label, and the page shows only its static content.
                if (_estimateid > 0)
                 {
                     // The location is derived from the estimate, for example estimate 42 maps to
                     // whatever location GetLocationIDByEstimateID returns for company and 42.
                     // That location feeds the header control.
                     _location = RSSBMCommonFunctions.GetLocationIDByEstimateID(_companyid, _estimateid);
                     ucLocationHeaderControl.LoadLocationHeader(_companyid, _location, true, true);

                    ucEstimateTaskListControl.LoadEstimateTaskList(_companyid, _estimateid);
                    lblEstimateTask.Text = "Estimate ID: " + _estimateid.ToString();

                 }
                

            }
        }
        #endregion

        /// <summary>
        /// Tab index 0 goes to the estimate detail page and index 2 to the parts page. Index 1 is
        /// this page, so nothing happens. Any other index, or an id of 0 or less, also does
        /// nothing.
        /// </summary>
        private void ActiveTabChanged(int Estimateid)
        {
            if (Estimateid > 0)
            {
                switch (tcEstimateDetail.ActiveTabIndex)
                {
                    case 0:
                        Response.Redirect("RSEstimateDetail.aspx?estimateid=" + Estimateid);
                        break;
                    
                    case 1:
                        break;

                    case 2:
                        Response.Redirect("RSEstimateParts.aspx?estimateid=" + Estimateid);
                        break;


                }
            }

        }

        #region Activate Tab Events

        /// <summary>
        /// Reads the id from the query string again, since _estimateid is reset to 0 on each
        /// postback.
        /// </summary>
        protected void tcEstimateDetail_OnActiveTabChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Request.QueryString["estimateid"]))
                _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());

            ActiveTabChanged(_estimateid);

        }

        #endregion


        /// <summary>
        /// Only users whose identity grants write access are sent to the add-task page; everyone
        /// else gets a modal message. For ?estimateid=42 the redirect target is
        /// "~/RS/SYBEVAN/RSManageEstimateTask.aspx?action=add&amp;Estimateid=42". Without the query
        /// value, the id sent is 0.
        /// </summary>
        protected void btnAddTask_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUserIdentity = GetRSUserIdentity();

            if (rsUserIdentity.RSCanWrite)
            {
                if (!String.IsNullOrEmpty(Request.QueryString["estimateid"]))
                    _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());

                Response.Redirect("~/RS/SYBEVAN/RSManageEstimateTask.aspx?action=add&Estimateid=" + _estimateid);

            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
         
        }
    }
}
