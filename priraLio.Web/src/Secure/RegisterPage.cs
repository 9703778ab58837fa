// Stand-in for the host portal, in its plainest working form: code of its registration page, ~/Secure/Register.aspx.
using System;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Business;

namespace priraLio.Web.Secure
{
    public class RegisterPage : Page
    {
        protected TextBox txtLoginName;
        protected TextBox txtPassword;
        protected TextBox txtFirstName;
        protected TextBox txtLastName;
        protected TextBox txtEmail;
        protected TextBox txtPIN;
        protected TextBox txtEmployeeID;
        protected Button btnRegister;
        protected Label lblMessage;

        /// <summary>
        /// Creates the user with the registration PIN and employee id as custom properties (read by the
        /// after-registration handler) and a new single sign-on token, signs the user in and goes on to the
        /// after-registration address. A missing or non-numeric employee id is refused by the page's validators.
        /// </summary>
        protected void btnRegister_Click(object sender, EventArgs e)
        {
            if (!Page.IsValid) return;
            string loginName = txtLoginName.Text.Trim();
            if (loginName.Length == 0 || txtPassword.Text.Length == 0)
            {
                lblMessage.Text = "Login name and password are required.";
                return;
            }
            if (SiteUser.GetByLoginName(loginName) != null)
            {
                lblMessage.Text = "This login name is taken.";
                return;
            }
            SiteUser user = new SiteUser
            {
                LoginName = loginName,
                Password = txtPassword.Text,
                FirstName = txtFirstName.Text.Trim(),
                LastName = txtLastName.Text.Trim(),
                Email = txtEmail.Text.Trim(),
                MobilePin = txtPIN.Text.Trim(),
                SSOToken = Guid.NewGuid().ToString("N")
            };
            user.Create();
            user.SetCustomProperty("RegistrationPIN", user.MobilePin);
            user.SetCustomProperty("EmployeeID", txtEmployeeID.Text.Trim());
            // Signing in starts the session afresh: what a visit cached there (such as a visitor's RS identity) is dropped.
            Session.Clear();
            FormsAuthentication.SetAuthCookie(user.LoginName, false);
            Response.Redirect(ConfigurationManager.AppSettings["AfterRegistrationUrl"]);
        }
    }
}
