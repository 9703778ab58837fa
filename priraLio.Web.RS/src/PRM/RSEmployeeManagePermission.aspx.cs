/*
 * Code-behind for a page that, on its first load only, checks the signed-in user's group name and
 * PIN with RSCommonFunctions.ValidatePermission. When that check passes, it loads the employee
 * list of the user's company into the embedded list control and sets the header. When it fails, it
 * shows a denial message and hides the main panel.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using priraLio.Business;
using priraLio.Web;
using priraLio.Web.RS.AppCode.BLL;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.PRM.Controls;

namespace priraLio.Web.RS.PRM
{
    /// <summary>
    /// Manage Permission
    /// </summary>
    public partial class RSEmployeeManagePermission : RSBasePage
    {
        protected override void  OnInit(EventArgs e)
        {
            base.OnInit(e);
        }


        #region Web Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            // The body runs only on the first request, so a postback repeats neither the
            // permission check nor the list load.
            if (!Page.IsPostBack)
            {
                //Bind NordaVio Page Info
                InitializeNordaVioPage("Manage Permission");

                RSUserIdentity rsUserIdentity = this.GetRSUserIdentity();


                #region Validating que section

                if (RSCommonFunctions.ValidatePermission(rsUserIdentity.RSGroupName, rsUserIdentity.RSPIN))
                {
                    // The list is limited to the user's own company. The header reads Add Employee
                    // only when the action query value is exactly add; any other value, or none,
                    // gives Edit Employee.
                    ucEmployeeListManagePermissionControl.LoadEmployeeList(rsUserIdentity.RSCompanyId);

                    //Show Page Header
                    if (Request.QueryString["action"] == "add")
                        SetRSPageHeader("Add Employee");
                    else
                        SetRSPageHeader("Edit Employee");

                }
                else
                {
                    lblMessage.Text = "You Do Not Have Permission To View This Page!";
                    // Hiding the panel keeps its contents from rendering when the permission check
                    // fails, so only the message is shown.
                    pnlAgent.Visible = false;
                }
                #endregion

            }
        }
        #endregion

    }
}
