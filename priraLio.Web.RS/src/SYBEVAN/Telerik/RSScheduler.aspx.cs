/*
 * A scheduler page shell that sets its title through the base page on every request, postbacks
 * included, and whose OnInit adds nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace priraLio.Web.RS.SYBEVAN.Telerik
{
    public class RSScheduler : RSBasePage
    {
        #region Overrides

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeNordaVioPage("Scheduler");
        }
    }
}
