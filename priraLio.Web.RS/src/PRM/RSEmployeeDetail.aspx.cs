/*
 * On first load, checks the user's group name and PIN with ValidatePermission. A permitted user
 * gets an Add or Edit header and the employee control loaded for their company and for the
 * EmployeeID in the query string, which is 0 when absent. Anyone else sees a refusal message, and
 * the employee panel is hidden.
 */
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.Bliss.Security.AppCode.API;
using BlissService = com.Bliss.ServiceFacade.AppCode.API;
using priraLio.Web.RS.AppCode.Lib;
using com.Bliss;

namespace priraLio.Web.RS.PRM
{
    public partial class RSEmployeeDetail : RSBasePage
    {
        /// <summary>
        /// Set only during the first load; a new page object is built on each request, so both
        /// fields start again at 0.
        /// </summary>
        private int _companyid = 0;
        private int _EmployeeID = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                RSUserIdentity rsui = GetRSUserIdentity();
                if (RSCommonFunctions.ValidatePermission(rsui.RSGroupName, rsui.RSPIN))
                {
                    // Any action other than "add", including no action at all, gives the Edit
                    // header.
                    if (Request.QueryString["action"] == "add") SetRSPageHeader("Add Employee");
                    else SetRSPageHeader("Edit Employee");

                    _companyid = rsui.RSCompanyId;
                    // A non-numeric EmployeeID makes Convert.ToInt32 throw.
                    if (!string.IsNullOrEmpty(Request.QueryString["EmployeeID"])) _EmployeeID = Convert.ToInt32(Request.QueryString["EmployeeID"].ToString());

                    if (_companyid > 0)
                    {
                        ucEmployeeControl.LoadEmployeeData(_companyid, _EmployeeID);
                    }
                }
                else
                {
                    SetRSPageHeader("");
                    lblMessage.Text = "You Do Not Have Permission To View This Page!";
                    pnlEmployee.Visible = false;
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
    }
}
