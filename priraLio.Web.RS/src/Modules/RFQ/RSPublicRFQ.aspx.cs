// Public request-for-quote page: hosts PublicRFQListControl, the open requests grouped by industry type.
using System;

namespace priraLio.Web.RS.Modules.RFQ
{
    public class RSPublicRFQ : RSBasePage
    {
        protected priraLio.Web.RS.Modules.RFQ.Controls.PublicRFQListControl ucPublicRFQListControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
                ucPublicRFQListControl.LoadPublicRFQ();
        }
    }
}
