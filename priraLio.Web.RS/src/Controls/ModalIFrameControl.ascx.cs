/*
 * Shows a modal popup that holds an iframe: ShowModal sets the iframe's source, width and height,
 * then opens the popup, and the OK button hides it.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using priraLio.Business;
using priraLio.Business.WebHelpers;
using priraLio.Web;
using AjaxControlToolkit;



namespace priraLio.Web.RS.Controls
{
    public partial class ModalIFrameControl : RSBaseUserControl
    {


        protected void Page_Load(object sender, EventArgs e)
        {

        }
        



        public void ShowModal(string url, string width, string height)
        {
            // The URL and sizes are written into the attributes exactly as given, as strings such
            // as "600".
            _iframe.Attributes["src"] = url;
            _iframe.Attributes["width"] = width;
            _iframe.Attributes["height"] = height;

            mpeModalActionMessageResult.Show();
        }

        protected void btnModalOK_Click(object sender, EventArgs e)
        {
            mpeModalActionMessageResult.Hide();
        }




    }
}
