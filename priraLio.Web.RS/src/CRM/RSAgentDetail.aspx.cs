/*
 * Renders the add or edit page for one agent, but only on the first request and only for a user
 * whose group name and PIN pass RSCommonFunctions.ValidatePermission. A permitted user gets a
 * header chosen by the "action" query value, and the agent control is loaded with the user's
 * company id and the EmployeeID query value. A refused user gets an empty header, a message and a
 * hidden agent panel.
 */
namespace priraLio.Web.RS.CRM
{
    using System;
    using System.Linq;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Security.Principal;
    using priraLio.Web.RS.AppCode.Lib;
    
    // *********************************************************************
    //  Namespace: priraLio.Web.RS.CRM
    //  Page Class	 : RSAgentDetail
    //
    /// <summary>
    /// Represents the Agent Detail page (Add/Edit) for CRM in RS
    /// </summary>
    // ***********************************************************************/
    public partial class RSAgentDetail : RSBasePage
    {
        #region Fields

        /// <summary>
        /// Set during Page_Load; a value of 0 or less means no agent data is loaded.
        /// </summary>
        private int _companyid = 0;

        /// <summary>
        /// Stays 0 when the query string has no EmployeeID, and that 0 is passed on to
        /// LoadAgentData.
        /// </summary>
        private int _EmployeeID = 0;

        #endregion

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Gets query string parameters from previous pages and fetches user's profile for editing
        /// depending upon action. (Add/Edit)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip the whole block, so the header and the agent control are filled only
            // on the initial request.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                
                RSUserIdentity currentRSUser = GetRSUserIdentity();
                if (RSCommonFunctions.ValidatePermission(currentRSUser.RSGroupName, currentRSUser.RSPIN))
                {
                    // Any other value, including a missing "action", gets the Edit header.
                    if (Request.QueryString["action"] == "add")
                        SetRSPageHeader("Add Agent");
                    else SetRSPageHeader("Edit Agent");
                    
                    _companyid = currentRSUser.RSCompanyId;

                    // Convert.ToInt32 throws a FormatException for a non-numeric EmployeeID, so
                    // such a value stops the page.
                    if (!string.IsNullOrEmpty(Request.QueryString["EmployeeID"]))
                        _EmployeeID = Convert.ToInt32(Request.QueryString["EmployeeID"].ToString());
                    if (_companyid > 0)
                    {
                        ucAgentControl.LoadAgentData(_companyid, _EmployeeID);
                    }
                }
                else
                {
                    // The header is cleared and the agent panel hidden, so none of the agent form
                    // is shown.
                    SetRSPageHeader("");
                    lblMessage.Text = "You Do Not Have Permission To View This Page!";
                    pnlAgent.Visible = false;
                }

            }

        }
        #endregion
    }
}
