/*
 * Shows a modal asking whether to add a new service location or pick an existing one, and
 * redirects on the choice.
 */
using System;
using com.Bliss.UI.Common;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSAddNew : RSBasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }
        protected void Page_Load(object sender, EventArgs e)
        {         
               
            InitializeNordaVioPage("");
            // The modal is shown on every load, postbacks included.
            mpeModalNewLocation.Show();
        }

        protected void btnModalNewLocation_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSLocationDetail.aspx?action=add");
        }
        protected void btnModalExistingLocation_Click(object sender, EventArgs e)
        {
            // The current query string is parsed and appended to the existing-locations page, so
            // its parameters carry over.
            System.Collections.Specialized.NameValueCollection qscoll = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            string newpage = "RSViewLocations.aspx";
            string querystring = "?" + qscoll.ToString();
            Response.Redirect(newpage + querystring);
        }

    }
}
