// Stand-in for AjaxControlToolkit, written for this project: TabContainer and TabPanel as plain HTML.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>Renders a submit button per visible TabPanel (name = UniqueID + "$tab" + index, value =
    /// HeaderText) and the active panel only. Pressing another tab's button sets ActiveTabIndex and raises
    /// ActiveTabChanged after the postback data is loaded, so no client script is needed.</summary>
    [ParseChildren(false), PersistChildren(true)]
    public class TabContainer : WebControl, IPostBackDataHandler
    {
        static readonly object ActiveTabChangedKey = new object();

        public TabContainer() : base(HtmlTextWriterTag.Div) { }

        public event EventHandler ActiveTabChanged
        {
            add { Events.AddHandler(ActiveTabChangedKey, value); }
            remove { Events.RemoveHandler(ActiveTabChangedKey, value); }
        }

        public int ActiveTabIndex
        {
            get { return (int?)ViewState["ActiveTabIndex"] ?? 0; }
            set { ViewState["ActiveTabIndex"] = value; }
        }

        /// <summary>Accepted for markup; the tab buttons always post back.</summary>
        public bool AutoPostBack { get; set; }

        IList<TabPanel> Panels { get { return Controls.OfType<TabPanel>().ToList(); } }

        protected override void AddParsedSubObject(object obj)
        {
            if (obj is TabPanel) base.AddParsedSubObject(obj);
            else if (!(obj is LiteralControl) || ((LiteralControl)obj).Text.Trim().Length > 0)
                throw new HttpException("TabContainer '" + ID + "' holds TabPanel controls only.");
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected virtual void OnActiveTabChanged(EventArgs e)
        {
            var handler = (EventHandler)Events[ActiveTabChangedKey];
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Tabs switch here, on a posted tab button, whereas the toolkit switches tabs in client
        /// script with no postback unless AutoPostBack is set.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            int count = Panels.Count;
            for (int i = 0; i < count; i++)
                if (postCollection[UniqueID + "$tab" + i] != null && i != ActiveTabIndex)
                {
                    ActiveTabIndex = i;
                    return true;
                }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { OnActiveTabChanged(EventArgs.Empty); }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_container");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var panels = Panels;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_header");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            for (int i = 0; i < panels.Count; i++)
            {
                if (!panels[i].Visible) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$tab" + i);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, panels[i].HeaderText ?? "");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, i == ActiveTabIndex ? "ajax__tab_tab ajax__tab_active" : "ajax__tab_tab");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_body");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // Only the active panel is written, unlike the toolkit, which renders every panel and
            // hides the inactive ones in the browser; inputs in other tabs are absent from the
            // page and post no values.
            if (ActiveTabIndex >= 0 && ActiveTabIndex < panels.Count) panels[ActiveTabIndex].RenderControl(writer);
            writer.RenderEndTag();
        }
    }

    /// <summary>One tab: HeaderText (kept in view state) and a ContentTemplate whose controls are the page's
    /// own fields (instantiated once, at Init).</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class TabPanel : WebControl
    {
        public TabPanel() : base(HtmlTextWriterTag.Div) { }

        public string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? ""; }
            set { ViewState["HeaderText"] = value; }
        }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate ContentTemplate { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (ContentTemplate != null) ContentTemplate.InstantiateIn(this);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, "ajax__tab_panel");
            base.AddAttributesToRender(writer);
        }
    }
}
