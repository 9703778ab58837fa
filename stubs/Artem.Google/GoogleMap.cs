// Stand-in for Artem.Google (Artem GoogleMap control), written for this project: lists the map instead of drawing it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Artem.Google.UI
{
    /// <summary>Renders the map's address and, per marker, its title, address and info (HTML, as in an info
    /// window) as a plain list; no outside calls. Address and Zoom are kept in view state;
    /// Markers holds what this request added (or the markup declared).</summary>
    [ParseChildren(true), PersistChildren(false)]
    public class GoogleMap : WebControl
    {
        readonly List<Marker> markers = new List<Marker>();

        public GoogleMap() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<Marker> Markers { get { return markers; } }

        public string Address { get { return (string)ViewState["Address"]; } set { ViewState["Address"] = value; } }
        public int Zoom { get { return (int?)ViewState["Zoom"] ?? 8; } set { ViewState["Zoom"] = value; } }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(CssClass)) writer.AddAttribute(HtmlTextWriterAttribute.Class, "googlemap");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "map-address");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.WriteEncodedText(Address ?? "");
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "map-markers");
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (var m in markers)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "map-marker");
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                Div(writer, "marker-title", HttpUtility.HtmlEncode(m.Title));
                Div(writer, "marker-address", HttpUtility.HtmlEncode(m.Address));
                Div(writer, "marker-info", m.Info);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        static void Div(HtmlTextWriter writer, string css, string html)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, css);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.Write(html ?? "");
            writer.RenderEndTag();
        }
    }

    /// <summary>A point on the map, placed by Address; Info is the HTML of its info window.</summary>
    public class Marker
    {
        public string Address { get; set; }
        public string Title { get; set; }
        public string Info { get; set; }
    }
}
