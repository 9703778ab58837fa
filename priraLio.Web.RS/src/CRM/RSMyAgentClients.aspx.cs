using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Data;
using priraLio.Business;
using priraLio.Web.RS.AppCode.Lib.Errors;
using priraLio.Web.RS.AppCode.Lib.PageLog;

using priraLio.Business.RS.CRM;

namespace priraLio.Web.RS.CRM
{
    /// <summary>
    /// Defines the my agent clients page.
    /// </summary>
    public partial class RSMyAgentClients : RSBasePage
    {
        #region "PAGE LOAD"
        // PAGE INITIALIZED
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        // PAGE LOAD
        protected void Page_Load(object sender, EventArgs e)
        {
            // Client data loads only on the first request; on postback the list relies on view
            // state.
            if (!Page.IsPostBack)
            {
                // REQUIRED TO UPDATE THE PARENT PAGE HEADER.                
                InitializeNordaVioPage("Clients");

                // GET INITIAL DATA
                ucAgentHeaderControl.LoadAgentData(GetRSUserIdentity().RSCompanyId, GetRSUserIdentity().RSEmployeeId);
                ucMyAgentClientListControl.LoadAllClientWhoseAgentReportToMe(ucAgentHeaderControl.CompanyID,ucAgentHeaderControl.AgentID);



            } // END IF IN POST BACK
        } // END FUNCTION LOAD
        #endregion


        #region "Controls"
        protected priraLio.Web.RS.CRM.Controls.AgentHeaderControl ucAgentHeaderControl;
        protected priraLio.Web.RS.CRM.Controls.MyAgentClientListControl ucMyAgentClientListControl;
        #endregion



    } // END CLASS
} // END NAMESPACE
