/*
 * Picks an access-denied message from the "code" query string value and writes it to the message
 * label when the page loads, with the general denial text as the fallback when no code is given.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace priraLio.Web.RS
{
	public class RSAccessDenied: mojoBasePage
	{
        protected Label lblCodeTitle;
        protected Label lblCodeMessage;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
		{

            string lblCode = "";
            string lblMessage = "";


            if (Request.QueryString["code"] != null)
            {
                lblCode = Request.QueryString["code"].ToString();
                // A code other than "denied" or "unknownpin" matches neither test, so lblMessage
                // stays empty and the label is shown blank. For example, "?code=expired" gives an
                // empty message.
                if (lblCode == "denied")
                {
                    lblMessage = "You Are Not Authorized To Access Company System At This Time.  Please Contact your Manager.";
                }
                if (lblCode == "unknownpin")
                {
                    lblMessage = "Your PIN is not recognized in the system.  Please Contact your Manager.";
                }

            }
            else
                lblMessage = "You Are Not Authorized To Access Company System At This Time.  Please Contact your Manager.";


            // lblCodeTitle is not assigned in this method; only the message label receives text.
            lblCodeMessage.Text = lblMessage;

		}
	}
}
