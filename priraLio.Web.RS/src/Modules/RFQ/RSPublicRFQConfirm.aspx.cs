// Landing page of the RFQ confirmation link (?p1=<RFQID>&p2=<RFQToken>): hands the id and token to PublicRFQConfirmControl, which confirms the request.
using System;

namespace priraLio.Web.RS.Modules.RFQ
{
    public class RSPublicRFQConfirm : RSBasePage
    {
        protected priraLio.Web.RS.Modules.RFQ.Controls.PublicRFQConfirmControl ucPublicRFQConfirmControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            int rfqid;
            if (!Page.IsPostBack && int.TryParse(Request.QueryString["p1"], out rfqid))
                ucPublicRFQConfirmControl.ConfirmRFQ(rfqid, Request.QueryString["p2"] ?? "");
        }
    }
}
