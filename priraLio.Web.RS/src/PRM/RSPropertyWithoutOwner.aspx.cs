/*
 * A page shell that sets its title on the first request only and declares a
 * PropertyWithOutOwnerControl field for the user control in its markup.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Lib;

using priraLio.Business;
using System.Net.Mail;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using com.Bliss.WebUtilityHelpers;
using com.Bliss.Web.Utilities;
using priraLio.Web.RS.PRM.Controls;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.PRM
{
    public class RSPropertyWithoutOwner : RSBasePage
    {
        protected priraLio.Web.RS.PRM.Controls.PropertyWithOutOwnerControl ucPropertyWithoutOwnerControl;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip initialization, so the title is set once per visit rather than on
            // every round trip, and OnInit only defers to the base page.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Add Property To Owner");
                RSUserIdentity rsUserIdentity = GetRSUserIdentity();
            }            
        }
    }
}
