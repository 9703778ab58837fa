using System;
using System.Web;
using System.Web.UI;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.Enums;

namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSTasks : RSBasePage
    {
        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        #endregion

        #region Page Load

        /// <summary>
        /// Every page setup goes through InitializeNordaVioPage; this page passes an empty
        /// title and does nothing else on load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            InitializeNordaVioPage("");
        }

        #endregion
    }
}
