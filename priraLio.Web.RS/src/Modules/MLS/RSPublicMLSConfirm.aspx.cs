// Landing page of the confirmation link (?p1=<MLSID>&p2=<MLSToken>): hands the id and token to PublicMLSConfirmControl, which asks for the e-mail.
using System;

namespace priraLio.Web.RS.Modules.MLS
{
    public class RSPublicMLSConfirm : RSBasePage
    {
        protected priraLio.Web.RS.Modules.MLS.Controls.PublicMLSConfirmControl ucPublicMLSConfirmControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            int mlsid;
            if (!Page.IsPostBack && int.TryParse(Request.QueryString["p1"], out mlsid))
                ucPublicMLSConfirmControl.LoadMLSData(mlsid, Request.QueryString["p2"] ?? "", "");
        }
    }
}
