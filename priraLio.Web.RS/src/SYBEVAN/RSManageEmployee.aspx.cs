/*
 * Opens the employee form, but only for users who pass ValidatePermission and are also an
 * administrator, manager or superuser, or whose PIN appears in the configured system-admin PIN
 * setting. Users who fail ValidatePermission get a message and the employee panel is hidden. The
 * employee id comes from the query string and the company id from the user identity, and both go
 * to the employee control.
 */
using System;
using System.Web.UI;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageEmployee : RSBasePage
    {
        int _companyid = 0;
        int _employeeid = 0;
        
        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion        

        #region Page Load
 
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                RSUserIdentity regIdentity = GetRSUserIdentity();

                if (priraLio.Web.RS.AppCode.Lib.RSCommonFunctions.ValidatePermission(regIdentity.RSGroupName,regIdentity.RSPIN))
                {
                    
                   string SysAdmin = ConfigurationManager.AppSettings["NordaVioSysAdminPIN"].ToString();

                    // The PIN test is a substring match against the configured text. A user who
                    // passes ValidatePermission but fails this test gets neither a message nor any
                    // employee data.
                    if (regIdentity.RSGroupName == "ADMINISTRATOR" ||
                        regIdentity.RSGroupName == "MANAGER" ||
                        regIdentity.RSGroupName == "SUPERUSER" ||
                        SysAdmin.Contains(regIdentity.RSPIN))
                    {

                        // set the page header
                        if (Request.QueryString["action"] == "add") SetRSPageHeader("Add Employee");
                        else SetRSPageHeader("Edit Employee");

                        _companyid = regIdentity.RSCompanyId;
                        // An empty or missing employeeid leaves the id at 0, and that 0 is what
                        // goes to LoadEmployeeData.
                        if (!string.IsNullOrEmpty(Request.QueryString["employeeid"])) _employeeid = Convert.ToInt32(Request.QueryString["employeeid"].ToString());

                        if (_companyid > 0)
                        {
                            ucEmployeeControl.LoadEmployeeData(_companyid, _employeeid);
                        }      
                    }
                }
                else
                {
                    SetRSPageHeader("");
                    lblMessage.Text = "You Do Not Have Permission To View This Page!";
                    pnlEmployees.Visible = false;
                }
            }
        }

        #endregion
    }
}
