// Stand-in for AjaxControlToolkit, written for this project: Accordion and AccordionPane as plain HTML.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>Renders every pane, header then content; the pane at SelectedIndex (kept in view state) gets
    /// the selected header class. Panes are declared in markup inside &lt;Panes&gt;.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class Accordion : WebControl
    {
        AccordionPaneCollection panes;

        public Accordion() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AccordionPaneCollection Panes { get { return panes ?? (panes = new AccordionPaneCollection(this)); } }

        public int SelectedIndex
        {
            get { return (int?)ViewState["SelectedIndex"] ?? 0; }
            set { ViewState["SelectedIndex"] = value; }
        }

        public string HeaderCssClass { get; set; }
        public string HeaderSelectedCssClass { get; set; }
        public string ContentCssClass { get; set; }
        public bool FadeTransitions { get; set; }
        public int TransitionDuration { get; set; }
        public int FramesPerSecond { get; set; }
        public bool RequireOpenedPane { get; set; }
        public bool SuppressHeaderPostbacks { get; set; }
        public string AutoSize { get; set; }
    }

    /// <summary>The panes of an Accordion; adding one makes it a child control of the Accordion.</summary>
    public class AccordionPaneCollection : Collection<AccordionPane>
    {
        readonly Accordion owner;

        internal AccordionPaneCollection(Accordion owner) { this.owner = owner; }

        protected override void InsertItem(int index, AccordionPane item)
        {
            base.InsertItem(index, item);
            owner.Controls.AddAt(index, item);
        }

        protected override void RemoveItem(int index)
        {
            owner.Controls.Remove(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var pane in this) owner.Controls.Remove(pane);
            base.ClearItems();
        }

        protected override void SetItem(int index, AccordionPane item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }
    }

    /// <summary>A pane: Header and Content templates, instantiated once at Init into two divs, so the controls
    /// in them are the page's own fields, keep their state and raise their events.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class AccordionPane : WebControl
    {
        readonly WebControl header = new WebControl(HtmlTextWriterTag.Div), content = new WebControl(HtmlTextWriterTag.Div);

        public AccordionPane() : base(HtmlTextWriterTag.Div) { }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Header { get; set; }

        [Browsable(false), PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate Content { get; set; }

        public string HeaderCssClass { get; set; }
        public string ContentCssClass { get; set; }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Controls.Add(header);
            Controls.Add(content);
            if (Header != null) Header.InstantiateIn(header);
            if (Content != null) Content.InstantiateIn(content);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var owner = Parent as Accordion;
            bool selected = owner != null && owner.Panes.IndexOf(this) == owner.SelectedIndex;
            header.CssClass = HeaderCssClass ?? (owner == null ? null : selected && owner.HeaderSelectedCssClass != null ? owner.HeaderSelectedCssClass : owner.HeaderCssClass);
            content.CssClass = ContentCssClass ?? (owner == null ? null : owner.ContentCssClass);
            header.RenderControl(writer);
            content.RenderControl(writer);
        }
    }
}
