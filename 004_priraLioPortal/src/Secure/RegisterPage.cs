// Code of the portal's registration page, ~/Secure/Register.aspx.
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
        /// after-registration handler), signs the user in and goes on to the after-registration address.
        /// </summary>
        protected void btnRegister_Click(object sender, EventArgs e)
        {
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
                MobilePin = txtPIN.Text.Trim()
            };
            user.Create();
            user.SetCustomProperty("RegistrationPIN", user.MobilePin);
            user.SetCustomProperty("EmployeeID", txtEmployeeID.Text.Trim());
            FormsAuthentication.SetAuthCookie(user.LoginName, false);
            Response.Redirect(ConfigurationManager.AppSettings["AfterRegistrationUrl"]);
        }
    }
}
