/*
 * On the first request it sets the page up as "Employees", reads the signed-in RS user's company
 * id and, when that id is positive, has the employee list control load that company's employees.
 * Postbacks leave the list to the control.
 */
using System;
using System.Web.UI.WebControls;
using priraLio.Business;
using priraLio.Web;
using priraLio.Web.RS;
using priraLio.Web.RS.SYBEVAN;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewEmployees : RSBasePage
    {
        /// <summary>
        /// Set only during the first request; on a postback it stays at 0.
        /// </summary>
        private int _companyid = 0;
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if(!Page.IsPostBack)
            {
                //Authorization and Initialization
                InitializeNordaVioPage("Employees");
                RSUserIdentity u = GetRSUserIdentity();
                _companyid = u.RSCompanyId;
                
                //Load Employees List
                if(_companyid > 0)
                    ucEmployeeListControl.LoadEmployeeDataList(_companyid);
            }

        }

    }
}
