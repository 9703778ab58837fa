/*
 * Works only as a redirect: each load clears the downline-lead flag in Session, which the client
 * list control reads to hide Add New, then sends the browser to RSMyAgents.aspx.
 */
using System;
using System.Web.UI.WebControls;
using priraLio.Web.RS.CRM;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;



namespace priraLio.Web.RS.CRM
{

    public partial class RSAccounts : RSBasePage
    {

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // ensure all values null
            Session["SELECTED_AGENTID_IS_MY_DOWNLINE_LEAD"] = null;

            // re-direct
            Response.Redirect("~/RS/CRM/RSMyAgents.aspx");
        }






    }
}
