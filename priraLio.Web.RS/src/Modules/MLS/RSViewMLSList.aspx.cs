/*
 * Hosts an MLS list control. On the first request only, it sets the page title and fills the list
 * for the signed-in user's company with type 0; postbacks leave the list to the control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace priraLio.Web.RS.Modules.MLS
{
    public partial class RSViewMLSList : RSBasePage
    {

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("NordaVio MLS");
                RSUserIdentity rui = GetRSUserIdentity();
                ucMLSListControl.LoadMLSList(rui.RSCompanyId, 0);
            }
        }

        
    }


}
