// Stand-in for com.Bliss, written for this project: the base of the community service's user controls, with messages shown in the control's error element and line breaks for posted text.
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace com.Bliss.UI.Common
{
    public class UserControlBase : UserControl
    {
        private string exceptionMessage, errorMessage;

        /// <summary>Shown in the control's diverror (or lblError, errorDiv) element.</summary>
        public string ExceptionMessage
        {
            get { return exceptionMessage; }
            set { exceptionMessage = value; Show(value); }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; Show(value); }
        }

        /// <summary>Hides the control's success and error elements.</summary>
        public void ClearMessage()
        {
            exceptionMessage = errorMessage = null;
            foreach (string id in new[] { "divsuccess", "diverror" })
            {
                Control c = FindControl(id);
                if (c != null) c.Visible = false;
            }
        }

        /// <summary>The user's text as HTML: encoded, with its line breaks as br elements.</summary>
        public string GetLineBreaks(string text)
        {
            return HttpUtility.HtmlEncode(text ?? "").Replace("\r\n", "\n").Replace("\n", "<br />");
        }

        private void Show(string text)
        {
            Control c = FindControl("diverror") ?? FindControl("lblError") ?? FindControl("errorDiv");
            if (c is HtmlGenericControl div) div.InnerText = text;
            else if (c is Label label) label.Text = text;
            else if (c == null) { Controls.Add(new LiteralControl("<div class=\"error\">" + HttpUtility.HtmlEncode(text) + "</div>")); return; }
            c.Visible = true;
        }
    }

    /// <summary>The service's data access helper; the controls only create it.</summary>
    public class DataBaseClass
    {
    }
}
