// Stand-in for AjaxControlToolkit, written for this project: Accordion and AccordionPane as plain HTML.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    /// <summary>Renders every pane, header then content; SelectedIndex is kept in view state. Panes are declared in
    /// markup inside &lt;Panes&gt;.</summary>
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

        public bool RequireOpenedPane { get; set; }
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

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Controls.Add(header);
            Controls.Add(content);
            if (Header != null) Header.InstantiateIn(header);
            if (Content != null) Content.InstantiateIn(content);
        }
    }
}
