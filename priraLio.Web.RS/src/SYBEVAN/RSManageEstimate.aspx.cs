/*
 * Creates or edits an estimate tied to a location. The estimate and location ids are read from the
 * query string on every request. On first load the page sets its header from the action value,
 * fills the location header, and loads the estimate control when the location id is positive.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using priraLio.Web.RS.Controls;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSManageEstimate : RSBasePage
    {
        #region Controls - start

        protected priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected Panel pnlEstimate;
        protected priraLio.Web.RS.SYBEVAN.Controls.EstimateControl ucEstimateControl;

        #endregion Controls - finish

        #region Variables - start

        private int _companyid = 0;
        private int _estimateid = 0;
        private int _locationid = 0;

        #endregion Variables - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only a missing key is skipped here. A present but empty or non-numeric value goes
            // straight to Convert.ToInt32.
            if (Request.QueryString["estimateid"] != null)
                _estimateid = Convert.ToInt32(Request.QueryString["estimateid"].ToString());

            if (Request.QueryString["locationid"] != null)
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");

                //get the session information of the user
                RSUserIdentity rsUser = GetRSUserIdentity();
                _companyid = rsUser.RSCompanyId;

                if (_companyid > 0)
                {
                    // Only the exact value "add" gives the create header. Any other value, or
                    // none, shows "Edit Estimate".
                    if (Request.QueryString["action"] == "add")
                        SetRSPageHeader("Create Estimate");
                    else
                        SetRSPageHeader("Edit Estimate");

                    // The header is loaded even when the location id is 0. The estimate itself
                    // needs a positive location id, and the estimate id is passed as parsed, 0
                    // when it is absent.
                    ucLocationHeaderControl.LoadLocationHeader(_companyid, _locationid, true, true);
                    if (_companyid > 0 && _locationid > 0) ucEstimateControl.LoadEstimateDataByID(_companyid, _locationid, _estimateid);
                }
            }
        }

        #endregion Paging Event - finish

    }
}
