/*
 * Shows a message in a modal popup, dark blue for success and maroon otherwise. It stores an
 * optional return URL in a hidden field, so the URL is still there when OK posts back.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
using System.Data.SqlClient;
using System.Drawing;

namespace priraLio.Web.RS.Controls
{
    public partial class ModalActionMessageControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void ShowModal(string message, string returnurl = "", bool issucess = true)
        {
            if (issucess)
                lblActionMessage.ForeColor = Color.DarkBlue;
            else
                lblActionMessage.ForeColor = Color.Maroon;

            lblActionMessage.Text = message;
            hfReturnURL.Value = returnurl;
            mpeModalActionMessageResult.Show();
        }
        
        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            // With a return URL the OK button redirects there, for example to reload the page
            // after a delete; with the default empty URL it only closes the popup.
            if (hfReturnURL.Value.Length>0)
                Response.Redirect(hfReturnURL.Value);
            else
                mpeModalActionMessageResult.Hide();
        }
        
    }
}
