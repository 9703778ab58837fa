/*
 * Completes an RS registration after the site account has been created. On first load, for a
 * signed-in user, it reads the registration PIN and employee id from the account's custom
 * properties. It passes them with account details to the rs_uspUpdateUserRegistration stored
 * procedure. The procedure's return value decides which message is shown: positive means
 * completed, anything else means under review.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


using com.Bliss;
using com.Bliss.UI.Common;
using com.Bliss.Library;
using com.Bliss.Infrastructure.Data;
using com.Bliss.ServiceFacade;

using priraLio.Web;
using priraLio.Web.Usercontrols;

using priraLio.Business;
using priraLio.Web.Framework;
using System.Data.SqlTypes;

using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.Secure
{
    public class RSAfterRegistrationHandler : mojoBasePage
    {
        protected System.Web.UI.WebControls.Label lblRegistrationResultMessage;

        #region OnInit
        /// <summary>
        /// The page menu is suppressed before load, so it is hidden on every request, including
        /// postbacks.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            base.SuppressPageMenu();

        }
        #endregion

        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Anonymous visitors get no message and no database call.
                if (Request.IsAuthenticated)
                {
                    SiteUser user = SiteUtils.GetCurrentSiteUser();
                    string PIN = user.GetCustomPropertyAsString("RegistrationPIN");

                    // The employee id is stored as a string custom property. A non-numeric value
                    // makes Convert.ToInt32 throw a FormatException.
                    int rsEmployeeId = Convert.ToInt32(user.GetCustomPropertyAsString("EmployeeID"));
                    int mpUserId = user.UserId;
                    string username = user.LoginName;
                    string password = user.Password;
                    string email = user.Email;
                    string firstname = user.FirstName;
                    string lastname = user.LastName;
                    // First and last name are joined with no separator, so "Ann" and "Lee" give
                    // "AnnLee". The result is sent as @CurrentUser, whose parameter is declared 25
                    // characters long.
                    string currentUser = firstname + lastname;
                    bool isUnderReview = true;

                    // Only a positive return value counts as completed. Zero or a negative value
                    // leaves the registration under review.
                    if (UpdateNordaVioUserRegistration(PIN, rsEmployeeId, mpUserId, username, password, email, currentUser) > 0)
                        isUnderReview = false;

                    if (isUnderReview == false)
                        lblRegistrationResultMessage.Text = "Registration Completed Successfully.  Thank You!";
                    else
                        lblRegistrationResultMessage.Text = "Your Registrastion Is Under Review For Approval.  Thank You!";
                }
            }
        }
        #endregion


            private int UpdateNordaVioUserRegistration(string PIN, int rsEmployeeId, int mpUserId, string username, string password, string email, string currentUser)
            {
                SqlCommand IDCmd = new SqlCommand();

                SQLHelper.AddParamToSQLCmd(IDCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@PIN", SqlDbType.NVarChar, 15, ParameterDirection.Input, PIN);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@rsEmployeeId", SqlDbType.Int, 0, ParameterDirection.Input, rsEmployeeId);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@mpUserId", SqlDbType.Int, 0, ParameterDirection.Input, mpUserId);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@UserName", SqlDbType.NVarChar, 50, ParameterDirection.Input, username);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@Password", SqlDbType.NVarChar, 25, ParameterDirection.Input, password);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@Email", SqlDbType.NVarChar, 50, ParameterDirection.Input, email);
                SQLHelper.AddParamToSQLCmd(IDCmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, currentUser);
                
                SQLHelper.SetCommandType(IDCmd, CommandType.StoredProcedure, "rs_uspUpdateUserRegistration");
                SQLHelper.ExecuteScalarCmd_NordaVioMain(IDCmd);

                int returnvalue = Convert.ToInt32(IDCmd.Parameters["@ReturnValue"].Value);

                return returnvalue;
            }
     

    }
}
