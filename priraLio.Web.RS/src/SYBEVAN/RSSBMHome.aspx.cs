/*
 * Acts as a home menu of image buttons, each with a caption label. Every click handler sends the
 * browser to another page. On the first request, the load step only sets the page title. No state
 * is kept between requests, so the handlers can run in any order and each one ends the request
 * with a redirect.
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


namespace priraLio.Web.RS.SYBEVAN
{
	public class RSSBMHome: RSBasePage
	{
        protected ImageButton btnServiceCall;
        protected Label Label9;
        protected ImageButton btnLocation;
        protected Label Label10;
        protected ImageButton btnContact;
        protected Label Label11;
        protected ImageButton btnInventorys;
        protected Label Label6;
        protected ImageButton btnEstimate;
        protected Label lblEstimate;
        protected ImageButton btnWorkOrder;
        protected Label Label1;
        protected ImageButton btnIssue;
        protected Label Label2;
        protected ImageButton btnEquipment;
        protected Label Label7;
        protected ImageButton btnServiceVisit;
        protected Label Label3;
        protected ImageButton btnSchedules;
        protected Label Label4;
        protected ImageButton btnCommunicationBoards;
        protected Label Label5;
        protected ImageButton btnDocument;
        protected Label Label8;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
		{
            // The title is set only on the first load. Postbacks from the buttons skip it and go
            // straight to their click handler, which then redirects.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Home");
            }

        }

        #region Button Events

        /// <summary>
        /// Plain file names such as "RSViewCalls.aspx" resolve relative to this page's folder, so
        /// these targets must sit beside this page.
        /// </summary>
        protected void btnServiceCalls_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewCalls.aspx");
        }

        protected void btnLocations_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewLocations.aspx");
        }

        protected void btnContacts_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewContacts.aspx");
        }

        protected void btnEstimates_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewEstimates.aspx");
        }

        protected void btnWorkOrders_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewWorkOrders.aspx");
        }

        protected void btnIssues_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewIssues.aspx");
        }

        protected void btnServiceVisits_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewVisits.aspx");
        }

        /// <summary>
        /// A "~/" path is resolved from the application root, so these two targets are reached in a
        /// Telerik subfolder regardless of where this page is.
        /// </summary>
        protected void btnSchedule_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RS/SYBEVAN/Telerik/RSScheduler.aspx");
        }

        protected void btnCommunicationBoard_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/RS/SYBEVAN/Telerik/RSAnnouncement.aspx");
        }

        /// <summary>
        /// Parts and equipment go to two different inventory pages, even though both come from the
        /// same inventory area.
        /// </summary>
        protected void btnInventory_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewInventoryPart.aspx");
        }

        protected void btnEquipment_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSViewInventoryEquip.aspx");
        }

        protected void btnDocuments_Click(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
