/*
 * Hosts IssueControl for adding or editing an issue of a work order, with the ids taken from the
 * query string. On the first request it sets the page header from the action value. When a work
 * order id is present, it also asks the control to load the issue for the user's company.
 */
namespace priraLio.Web.RS.SYBEVAN
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using AjaxControlToolkit;
    using priraLio.Web.RS.AppCode.Lib;

	public partial class RSManageIssue : RSBasePage
	{
        protected Panel pnlTask;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.IssueControl ucIssueControl;

        /// <summary>
        /// The ids are parsed from the query string on every request, postbacks included.
        /// _companyid is filled only on the first request.
        /// </summary>
        private int _companyid = 0;
        private int _workorderid = 0;
        private int _issueid = 0;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing key leaves the id at 0. A non-numeric value makes Convert.ToInt32 throw
            // FormatException.
            if (Request.QueryString["workorderid"] != null) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
            if (Request.QueryString["issueid"] != null) _issueid = Convert.ToInt32(Request.QueryString["issueid"].ToString());

            if (!this.Page.IsPostBack)
            {
                this.InitializeNordaVioPage(string.Empty);
                RSUserIdentity rsUser = this.GetRSUserIdentity();
                _companyid = rsUser.RSCompanyId;

                if (_companyid > 0)
                {
                    if (Request.QueryString["action"] == "add")
                        this.SetRSPageHeader("Add Issue");
                    else
                        this.SetRSPageHeader("Edit Issue");

                    if (_workorderid > 0)
                    {
                        // Runs only with a positive work order id. When the query string has no
                        // issueid, 0 is passed, e.g. for ?action=add&workorderid=7.
                        bool bret = ucIssueControl.LoadIssueDataByID(_companyid, _workorderid, _issueid);
                    }
                }
            }
        }

	}
}
