/*
 * Lists the service locations of the signed-in user's company. On first load it reads the company
 * id from the user identity and fills the location list control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSViewLocations : RSBasePage
    {
        #region Controls - start

        protected Panel pnlLocationList;
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationListControl ucLocationListControl;

        #endregion Controls - finish

        #region Variables - start

        private int _companyid = 0;

        #endregion Variables - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Service Locations");

                //get the session information of the user
                RSUserIdentity rsUser = GetRSUserIdentity();
                _companyid = rsUser.RSCompanyId;

                // A company id of 0 leaves the list unloaded, so the page shows the control
                // without data.
                if (_companyid > 0)
                {
                    ucLocationListControl.LoadLocationListData(_companyid);
                }
            }
        }

        #endregion Paging Event - finish
    }
}
