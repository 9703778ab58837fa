/*
 * Shows the current company's property list by passing the user's company id to the embedded list
 * control on the first request. Postbacks are left to that control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using priraLio.Business;
using priraLio.Web.Controls;
using priraLio.Web.Framework;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.PRM.Controls;

namespace priraLio.Web.RS.PRM
{
    public partial class RSViewPropertyList : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Page setup and the list load happen only on the first request.
            if (Page.IsPostBack == false)
            {
                //initialize
                InitializeNordaVioPage("Property");

                //get current user info
                RSUserIdentity RSUser = GetRSUserIdentity();

                //call user control to show property data
                ucPropertyListControl.LoadPropertyList(RSUser.RSCompanyId);
            }
        }
    }
}
