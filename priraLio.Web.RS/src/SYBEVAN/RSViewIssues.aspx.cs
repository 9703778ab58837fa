/*
 * On the first request only, takes the current user's company id and, when it is positive, fills
 * the issue list control with that company's issues, passing an empty string as the second
 * argument.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace priraLio.Web.RS.SYBEVAN
{
   public partial class RSViewIssues : RSBasePage
   {
      #region Variables
      int _companyid = 0;
      #endregion

      protected override void OnInit(EventArgs e)
      {
         base.OnInit(e);
      }

      #region Page Load
      protected void Page_Load(object sender, EventArgs e)
      {
         if (!Page.IsPostBack)
         {
            InitializeNordaVioPage("Issues");
            RSUserIdentity ui = GetRSUserIdentity();
            _companyid = ui.RSCompanyId;

            if (_companyid > 0)
               ucWorkOrderIssueListControl.LoadWorkOrderIssueListByAll(_companyid, "");
         }
      }
      #endregion
   }
}
