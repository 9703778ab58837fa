/*
 * Shows the Add Property page, setting its title and loading the embedded property control for the
 * current user's company on the first request.
 */
using System;
using com.Bliss.UI.Common;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Security.Cryptography;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.PRM
{
    public partial class RSAddProperty : RSBasePage
    {

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Add Property");
                RSUserIdentity viewUser = GetRSUserIdentity();
                // Passes 0 as the second argument, where an existing id could go; postbacks skip
                // this call.
                ucAddPropertyControl.LoadPropertyData(viewUser.RSCompanyId, 0);
            }
        }

    }
}
