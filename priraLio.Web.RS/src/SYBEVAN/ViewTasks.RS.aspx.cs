/*
 * On the first request it sets up the page as Tasks. When the current RS identity has a positive
 * company id, it asks the task list control to load every task of that company. Post-backs reload
 * nothing here.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
	public partial class RSViewTasks : RSBasePage
	{
        private int _companyid = 0;
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                InitializeNordaVioPage("Tasks");

                RSUserIdentity myrsuseridentity = GetRSUserIdentity();
                _companyid = myrsuseridentity.RSCompanyId;
                if (_companyid > 0)
                    ucWorkOrderTaskListControl.LoadWorkOrderTaskListByAll(_companyid);
            }           

        }
	}
}
