// Stand-in for Microsoft.ReportViewer.WebForms, written for this project: a local report rendered as HTML tables.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// Shows its LocalReport when it renders: the parameters (name: value), then one table per data source under
    /// a caption with the data source's name. The report setup (path, parameters, data source controls) is kept
    /// in view state, so later postbacks show the same report.
    /// </summary>
    public class ReportViewer : CompositeControl
    {
        readonly LocalReport localReport = new LocalReport();

        public LocalReport LocalReport { get { return localReport; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        /// <summary>
        /// The real ReportViewer lays the report out from its RDLC definition, with its own toolbar
        /// and paging. Here the output is only a list of the parameters and one plain bordered
        /// table per data source.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            localReport.Render(writer, Page);
        }

        protected override object SaveViewState()
        {
            var r = localReport;
            var sources = r.DataSources.Where(d => d.Value is Control).ToList();
            return new object[]
            {
                base.SaveViewState(), r.ReportPath,
                r.Parameters.Select(p => p.Name).ToArray(), r.Parameters.Select(p => p.Value).ToArray(),
                sources.Select(d => d.Name).ToArray(), sources.Select(d => ((Control)d.Value).UniqueID).ToArray(),
            };
        }

        protected override void LoadViewState(object savedState)
        {
            var state = savedState as object[];
            if (state == null || state.Length != 6) { base.LoadViewState(savedState); return; }
            base.LoadViewState(state[0]);
            localReport.ReportPath = (string)state[1];
            var names = (string[])state[2];
            var values = (string[])state[3];
            for (int i = 0; i < names.Length; i++) localReport.SetParameters(new ReportParameter(names[i], values[i]));
            var sourceNames = (string[])state[4];
            var ids = (string[])state[5];
            for (int i = 0; i < sourceNames.Length; i++)
                localReport.DataSources.Add(new ReportDataSource(sourceNames[i], null) { SourceId = ids[i] });
        }
    }

    /// <summary>A report processed in the page: ReportPath (an .rdlc file, optional), data sources and parameters.</summary>
    public class LocalReport
    {
        readonly Collection<ReportDataSource> dataSources = new Collection<ReportDataSource>();
        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        public Collection<ReportDataSource> DataSources { get { return dataSources; } }

        /// <summary>Nothing to do ahead of time: the data is selected when the viewer renders.</summary>
        public void Refresh() { }

        public void SetParameters(ReportParameter parameter)
        {
            int index = Parameters.FindIndex(p => p.Name == parameter.Name);
            if (index < 0) Parameters.Add(parameter);
            else Parameters[index] = parameter;
        }

        internal void Render(HtmlTextWriter writer, Page page)
        {
            var fields = ReadFields();
            if (Parameters.Count > 0)
            {
                writer.Write("<ul class=\"reportParameters\">");
                foreach (var p in Parameters)
                    writer.Write("<li>" + HttpUtility.HtmlEncode(p.Name) + ": " + HttpUtility.HtmlEncode(p.Value) + "</li>");
                writer.Write("</ul>");
            }
            foreach (var source in dataSources)
            {
                // Only an ObjectDataSource gives rows here. A DataTable or any other IEnumerable
                // passed as the value is accepted by the real ReportDataSource, but here it
                // renders as a table with headers and no rows.
                var value = (source.Value ?? (source.SourceId != null && page != null ? page.FindControl(source.SourceId) : null)) as ObjectDataSource;
                var rows = (value == null ? new object[0] : value.Select()).Cast<object>().ToList();
                List<string[]> columns;
                if (fields == null || !fields.TryGetValue(source.Name ?? "", out columns)) columns = new List<string[]>();
                writer.Write("<table class=\"reportTable\" border=\"1\"><caption>" + HttpUtility.HtmlEncode(source.Name) + "</caption><thead><tr>");
                foreach (var column in columns) writer.Write("<th>" + HttpUtility.HtmlEncode(column[0]) + "</th>");
                writer.Write("</tr></thead><tbody>");
                foreach (var row in rows)
                {
                    writer.Write("<tr>");
                    var props = TypeDescriptor.GetProperties(row);
                    foreach (var column in columns)
                    {
                        var prop = props.Find(column[1], true);
                        object cell = prop == null ? null : prop.GetValue(row);
                        writer.Write("<td>" + HttpUtility.HtmlEncode(cell is DBNull ? "" : Convert.ToString(cell)) + "</td>");
                    }
                    writer.Write("</tr>");
                }
                writer.Write("</tbody></table>");
            }
        }

        /// <summary>The columns of each DataSet of the .rdlc file: (field name, data field); null without a file.</summary>
        Dictionary<string, List<string[]>> ReadFields()
        {
            if (string.IsNullOrEmpty(ReportPath)) return null;
            string path = ReportPath.Replace('\\', '/');
            if (!Path.IsPathRooted(path)) path = Path.Combine(HttpRuntime.AppDomainAppPath ?? "", path.TrimStart('~', '/'));
            if (!File.Exists(path)) return null;
            var result = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            foreach (var dataSet in XDocument.Load(path).Descendants().Where(e => e.Name.LocalName == "DataSet"))
            {
                result[(string)dataSet.Attribute("Name") ?? ""] = dataSet.Descendants().Where(e => e.Name.LocalName == "Field")
                    .Select(f => new[]
                    {
                        (string)f.Attribute("Name"),
                        (string)f.Elements().FirstOrDefault(e => e.Name.LocalName == "DataField") ?? (string)f.Attribute("Name"),
                    }).ToList();
            }
            return result;
        }
    }

    /// <summary>Names a report data set and gives its data: an ObjectDataSource control, whose Select() gives the rows.</summary>
    public class ReportDataSource
    {
        internal readonly string Name;
        internal readonly object Value;
        internal string SourceId;

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }
    }

    public class ReportParameter
    {
        internal readonly string Name, Value;

        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
