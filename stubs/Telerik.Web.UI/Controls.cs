// Stand-in for Telerik.Web.UI, written for this project: the editor and the two page-level managers.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>HTML editor as a plain textarea: Content is kept in view state and takes the posted text.</summary>
    public class RadEditor : WebControl, IPostBackDataHandler
    {
        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Textarea; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, "15");
            writer.AddAttribute(HtmlTextWriterAttribute.Cols, "80");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Content));
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted != null) Content = posted;
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }
    }

    /// <summary>The page's script manager (the real one is a ScriptManager too); it adds nothing of its own.</summary>
    public class RadScriptManager : ScriptManager
    {
    }

    /// <summary>Combines the controls' style sheets in the real library; here there are none, so it renders nothing.</summary>
    public class RadStyleSheetManager : Control
    {
        protected override void Render(HtmlTextWriter writer) { }
    }
}
