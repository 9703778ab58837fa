// The RFQ confirmation of the mailed link: marks the visitor's request confirmed when its id and token match, as PublicMLSConfirmControl does for a listing.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.Modules.RFQ.Controls
{
    public class PublicRFQConfirmControl : RSBaseUserControl
    {
        protected Label lblMessage;

        /// <summary>
        /// Confirms the public request with this id and token and names its subject; with another token no request
        /// matches and nothing is confirmed.
        /// </summary>
        public void ConfirmRFQ(int rfqid, string rfqtoken)
        {
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@RFQID", SqlDbType.Int, 0, ParameterDirection.Input, rfqid);
            SQLHelper.AddParamToSQLCmd(cmd, "@RFQToken", SqlDbType.NVarChar, 50, ParameterDirection.Input, rfqtoken);
            SQLHelper.SetCommandType(cmd, CommandType.Text,
                "UPDATE rs_tblRFQ SET IsConfirmed=1, Audit_UpdateBy='public', Audit_UpdateDt=GETDATE() WHERE RFQID=@RFQID AND RFQToken=@RFQToken AND CompanyID IS NULL; "
                + "SELECT Subject FROM rs_tblRFQ WHERE RFQID=@RFQID AND RFQToken=@RFQToken AND CompanyID IS NULL");
            object subject = SQLHelper.ExecuteScalarCmd_NordaVioMain(cmd);

            if (subject == null)
            {
                lblMessage.Text = "Sorry.  Your RFQ entry could not be confirmed.";
                lblMessage.ForeColor = System.Drawing.Color.DarkRed;
                return;
            }
            lblMessage.Text = "Thank you.  Your Request For Quote \"" + HttpUtility.HtmlEncode(subject.ToString()) + "\" has been confirmed.";
        }
    }
}
