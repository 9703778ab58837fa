/*
 * On every load, postbacks included, this only calls InitializeNordaVioPage with an empty string;
 * OnInit adds nothing beyond the base page.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Net.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ASPNETPortal.Data;
using Microsoft.ApplicationBlocks.Data;

using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSCalendar : RSBasePage
    {
        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Initialize Web Page Security and Data
            this.InitializeNordaVioPage("");
        }
    }
}
