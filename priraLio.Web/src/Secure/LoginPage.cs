// Stand-in for the host portal, in its plainest working form: code of its sign-in page, ~/Secure/Login.aspx.
using System;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Business;

namespace priraLio.Web.Secure
{
    public class LoginPage : Page
    {
        protected TextBox txtLoginName;
        protected TextBox txtPassword;
        protected Button btnLogin;
        protected Label lblMessage;

        /// <summary>Signs in a stored user whose password matches and goes on to the after-sign-in address.</summary>
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            SiteUser user = txtLoginName.Text.Trim().Length == 0 ? null : SiteUser.GetByLoginName(txtLoginName.Text.Trim());
            if (user == null || user.Password != txtPassword.Text)
            {
                lblMessage.Text = "Invalid login name or password.";
                return;
            }
            // Signing in starts the session afresh: what a visit cached there (such as a visitor's RS identity) is dropped.
            Session.Clear();
            FormsAuthentication.SetAuthCookie(user.LoginName, false);
            Response.Redirect(ConfigurationManager.AppSettings["AfterSignInUrl"]);
        }
    }
}
