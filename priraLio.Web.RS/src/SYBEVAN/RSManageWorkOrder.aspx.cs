/*
 * Opens the work order form for the signed-in user's company. The work order and location ids are
 * read from the query string on every request, postbacks included. On first load the page header
 * is set from the action value, which shows "Edit Work Order" for anything but add. It then fills
 * the location header from the query-string location and loads the work order into its control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageWorkOrder : RSBasePage
    {
        int _companyid = 0;
        int _workorderid = 0;
        int _locationid = 0;

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["workorderid"] != null) _workorderid = Convert.ToInt32(Request.QueryString["workorderid"].ToString());
            // A missing parameter leaves its id at 0, and that 0 is still passed on to the header
            // and work order controls.
            if (Request.QueryString["locationid"] != null) _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                RSUserIdentity regIdentity = GetRSUserIdentity();

                _companyid = regIdentity.RSCompanyId;

                if (_companyid > 0)
                {
                    // set the page header
                    if(Request.QueryString["action"] == "add") SetRSPageHeader("Add Work Order");
                    else SetRSPageHeader("Edit Work Order");

                    // load the header location section
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);

                    // load the current record
                    bool BlankForm = ucWorkOrderControl.LoadWorkOrderDataByID(_companyid, _workorderid);
                }
            }
        }

        #endregion
    }
}
