/*
 * On first load sets up the page under the title "ZALTANEX Home" through InitializeNordaVioPage;
 * postbacks skip this, and OnInit only defers to the base page.
 */
using System;
using System.Web.UI.WebControls;
using priraLio.Web.RS.CRM;
using System.Web.UI;
using System.Web.UI.HtmlControls;



namespace priraLio.Web.RS.CRM
{

    public partial class RSZaltanexHome : RSBasePage
    {

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("ZALTANEX Home");

            }
        }





    }
}
