/*
 * Lists service visits (appointments) for every location of the signed-in user's company. On the
 * first request, the load step reads the company id from the user identity and passes it to the
 * appointment list control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.Bliss.Services;
using com.Bliss.ServiceFacade.Post.Request;
using com.Bliss.ServiceFacade.User.Request;
using com.Bliss.ServiceFacade.Company.Request;
using com.Bliss.ServiceFacade.Location.Request;
using com.Bliss.ServiceFacade.Issue.Request;
using com.Bliss;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN
{
	public class RSViewVisits: RSBasePage
	{
        protected Panel pnlIssueList;
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationAppointmentListControl ucLocationAppointmentListControl;

        #region Private Variables

        /// <summary>
        /// The field is reset to 0 on every request and set only during the first load, so
        /// postbacks do not reload the list from here.
        /// </summary>
        private int _companyid = 0;

        #endregion

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
		{
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Service Visits");
                
                RSUserIdentity rUserIdentity = this.GetRSUserIdentity();

                _companyid = rUserIdentity.RSCompanyId;

                // When the company id is 0 or less, the control is left unloaded and the list
                // shows no data.
                if (_companyid > 0)

                    ucLocationAppointmentListControl.LoadAppointmentDataByAll(_companyid);
            }

        }
	}
}
