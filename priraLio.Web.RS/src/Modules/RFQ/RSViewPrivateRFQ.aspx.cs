/*
 * Shows the request-for-quote page and loads its list control with the signed-in user's company
 * id.
 */
using System;
using System.Data.SqlClient;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.Controls;
using priraLio.Web.RS.Modules.RFQ.Controls;

namespace priraLio.Web.RS.Modules.RFQ
{
    public partial class RSViewPrivateRFQ : RSBasePage
    {
        #region Event Handlers

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is loaded only on the first request, so on postbacks the list control keeps
            // its own state.
            if (!this.Page.IsPostBack)
            {
                InitializeNordaVioPage("Request For Quote");
                RSUserIdentity RSIdentity = GetRSUserIdentity();
                ucRFQListControl.LoadRFQ(RSIdentity.RSCompanyId);
            }
        }
        #endregion

    }
}
