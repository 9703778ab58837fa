/*
 * Opens the service-call form for the signed-in user's company, reading the call id from the query
 * string on every request. On first load it picks the page header from the action value and asks
 * the call detail control to load the call by company and id.
 */
using System;
using System.Web;
using System.Web.UI;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageCall : RSBasePage
    {
        int _companyId = 0;
        int _callId = 0;

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            // This is parsed before the postback check, so the call id is set on postbacks too,
            // and it stays 0 when the parameter is missing.
            if (Request.QueryString["callid"] != null) _callId = Convert.ToInt32(Request.QueryString["callid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                RSUserIdentity regIdentity = GetRSUserIdentity();

                _companyId = regIdentity.RSCompanyId;

                if (_companyId > 0)
                {
                    // set the page header
                    if (Request.QueryString["action"] == "add") SetRSPageHeader("Add Service Call");
                    // An action other than add or edit leaves the header at the empty title passed
                    // to InitializeNordaVioPage.
                    if (Request.QueryString["action"] == "edit") SetRSPageHeader("Edit Service Call");

                    // load the current record
                    ucCallDetailControl.LoadCallDataByID(_companyId, _callId);
                }
            }
        }

        #endregion
    }
}
