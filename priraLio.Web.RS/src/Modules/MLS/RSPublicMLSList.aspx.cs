// Public MLS list page: hosts PublicMLSListControl with the confirmed public listings of every type.
using System;

namespace priraLio.Web.RS.Modules.MLS
{
    public class RSPublicMLSList : RSBasePage
    {
        protected priraLio.Web.RS.Modules.MLS.Controls.PublicMLSListControl ucPublicMLSListControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
                ucPublicMLSListControl.LoadMLSList(0, 0);
        }
    }
}
