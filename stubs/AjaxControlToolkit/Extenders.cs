// Stand-in for AjaxControlToolkit, written for this project: the extenders, with server-side behaviour only.
using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>Base of the extenders. A plain Control rather than System.Web.UI.ExtenderControl: Mono's
    /// ExtenderControl demands a ScriptManager and registers client script at PreRender, and its Visible
    /// setter throws.</summary>
    public abstract class ToolkitExtenderBase : Control
    {
        [IDReferenceProperty] public string TargetControlID { get; set; }

        /// <summary>An extender renders nothing of its own and leaves its target unchanged.</summary>
        protected override void Render(HtmlTextWriter writer) { }
    }

    /// <summary>Shows and hides the panel named by PopupControlID on the server. The shown state is kept in
    /// control state; at PreRender the panel's Visible follows it, so a hidden popup is not rendered at all.
    /// Posting the CancelControlID button hides it, as clicking it does in a browser.</summary>
    public class ModalPopupExtender : ToolkitExtenderBase
    {
        bool shown;

        [IDReferenceProperty] public string PopupControlID { get; set; }
        [IDReferenceProperty] public string CancelControlID { get; set; }
        public string BackgroundCssClass { get; set; }

        public void Show() { shown = true; Apply(); }
        public void Hide() { shown = false; Apply(); }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresControlState(this);
            // The page's PreRender comes before any child's, so the panel's Visible is settled before it is pre-rendered.
            Page.PreRender += (s, a) => Apply();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Page.IsPostBack && Posted(CancelControlID)) Hide();
        }

        bool Posted(string id)
        {
            var c = string.IsNullOrEmpty(id) ? null : NamingContainer.FindControl(id);
            var form = Page.Request.Form;
            return c != null && (form[c.UniqueID] != null || form["__EVENTTARGET"] == c.UniqueID);
        }

        void Apply()
        {
            if (string.IsNullOrEmpty(PopupControlID)) return;
            var popup = NamingContainer.FindControl(PopupControlID);
            if (popup == null)
                throw new HttpException("ModalPopupExtender '" + ID + "': no control '" + PopupControlID + "' for PopupControlID.");
            popup.Visible = shown;
        }

        protected override object SaveControlState() { return shown ? (object)true : null; }
        protected override void LoadControlState(object state) { shown = state is bool && (bool)state; }
    }

    /// <summary>Declared only: the date picker is client script in the real toolkit.</summary>
    public class CalendarExtender : ToolkitExtenderBase { }

    /// <summary>Declared only: no confirm() dialog without script, so the button posts back unconfirmed.</summary>
    public class ConfirmButtonExtender : ToolkitExtenderBase
    {
        public string ConfirmText { get; set; }
    }

    /// <summary>Declared only: the input mask is client script in the real toolkit.</summary>
    public class MaskedEditExtender : ToolkitExtenderBase
    {
        public string Mask { get; set; }
        public string MaskType { get; set; }
        public string AcceptAMPM { get; set; }
    }

    /// <summary>Declared only (cosmetic).</summary>
    public class RoundedCornersExtender : ToolkitExtenderBase { }

    /// <summary>Declared only (cosmetic).</summary>
    public class AlwaysVisibleControlExtender : ToolkitExtenderBase { }

    /// <summary>Checks the text of ControlToValidate by the MaskType of its ControlExtender: a time (h:mm, or h:mm AM/PM
    /// where AcceptAMPM), a date (M/d/yyyy) or a number. In the browser it runs as ASP.NET's own regular-expression check
    /// (RegularExpressionValidatorEvaluateIsValid), so a bad value stops the post as the other validators do; the server
    /// checks the same and IsValidEmpty. It shows InvalidValueMessage.</summary>
    public class MaskedEditValidator : BaseValidator
    {
        [IDReferenceProperty] public string ControlExtender { get; set; }
        public bool IsValidEmpty { get; set; } = true;
        public string InvalidValueMessage { get; set; }

        string Pattern()
        {
            var extender = NamingContainer.FindControl(ControlExtender ?? "") as MaskedEditExtender;
            switch (extender == null ? null : extender.MaskType)
            {
                case "Time": return "([01]?\\d|2[0-3]):[0-5]\\d" + (extender.AcceptAMPM == "true" ? "|(0?[1-9]|1[0-2]):[0-5]\\d ?[AaPp][Mm]" : "");
                case "Date": return "(0?[1-9]|1[0-2])/(0?[1-9]|[12]\\d|3[01])/\\d{4}";
                case "Number": return "-?\\d+(\\.\\d+)?";
                default: return null;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (string.IsNullOrEmpty(ErrorMessage)) ErrorMessage = InvalidValueMessage;
        }

        protected override bool DetermineRenderUplevel() { return Pattern() != null && base.DetermineRenderUplevel(); }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!RenderUplevel) return;
            Page.ClientScript.RegisterExpandoAttribute(ClientID, "evaluationfunction", "RegularExpressionValidatorEvaluateIsValid");
            Page.ClientScript.RegisterExpandoAttribute(ClientID, "validationexpression", "^(" + Pattern() + ")$");
        }

        protected override bool EvaluateIsValid()
        {
            string text = (GetControlValidationValue(ControlToValidate) ?? "").Trim();
            if (text.Length == 0) return IsValidEmpty;
            string pattern = Pattern();
            return pattern == null || Regex.IsMatch(text, "^(" + pattern + ")$");
        }
    }
}
