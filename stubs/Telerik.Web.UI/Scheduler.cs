// Stand-in for Telerik.Web.UI (RadScheduler), written for this project: appointments listed by date, with a form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Scheduler bound to DataSource or DataSourceID on every request (after the postback events). It raises
    /// AppointmentDataBound per appointment and lists the appointments by date with the colours, border and
    /// tooltip the handler set. When its data source can insert/update/delete, submit buttons open a form
    /// (FormCreated, mode AdvancedInsert/AdvancedEdit) that saves through the data source with the Data*Field names.
    /// </summary>
    public class RadScheduler : DataBoundControl, IPostBackDataHandler
    {
        const string DateFormat = "yyyy-MM-dd HH:mm";
        readonly List<Appointment> appointments = new List<Appointment>();
        bool bound, canInsert, canUpdate, canDelete;
        string command;
        NameValueCollection posted;

        public string DataKeyField { get; set; }
        public string DataSubjectField { get; set; }
        public string DataStartField { get; set; }
        public string DataEndField { get; set; }
        public string DataDescriptionField { get; set; }

        [System.ComponentModel.TypeConverter(typeof(StringArrayConverter))]
        public string[] CustomAttributeNames { get; set; }

        public event EventHandler<SchedulerEventArgs> AppointmentDataBound;
        public event EventHandler<SchedulerFormCreatedEventArgs> FormCreated;

        /// <summary>The open form: null, "insert", or the key of the appointment being edited.</summary>
        string Form
        {
            get { return (string)ViewState["Form"]; }
            set { ViewState["Form"] = value; }
        }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void OnPreRender(EventArgs e)
        {
            if (!bound) DataBind();
            base.OnPreRender(e);
            var view = GetData();
            canInsert = view.CanInsert;
            canUpdate = view.CanUpdate && !string.IsNullOrEmpty(DataKeyField);
            canDelete = view.CanDelete && !string.IsNullOrEmpty(DataKeyField);
            if (Page != null) Page.RegisterRequiresPostBack(this);
            var handler = FormCreated;
            if (Form != null && handler != null)
                handler(this, new SchedulerFormCreatedEventArgs(new SchedulerFormContainer(
                    Form == "insert" ? SchedulerFormMode.AdvancedInsert : SchedulerFormMode.AdvancedEdit)));
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            base.PerformDataBinding(data);
            bound = true;
            appointments.Clear();
            if (data == null) return;
            foreach (object row in data)
            {
                var a = new Appointment
                {
                    Key = RadTreeList.Value(row, DataKeyField) ?? appointments.Count.ToString(CultureInfo.InvariantCulture),
                    Subject = RadTreeList.Value(row, DataSubjectField) ?? "",
                    Description = RadTreeList.Value(row, DataDescriptionField) ?? "",
                    Start = ToDate(row, DataStartField),
                    End = ToDate(row, DataEndField),
                };
                foreach (string name in CustomAttributeNames ?? new string[0])
                    a.Attributes[name] = RadTreeList.Value(row, name);
                var handler = AppointmentDataBound;
                if (handler != null) handler(this, new SchedulerEventArgs(a));
                appointments.Add(a);
            }
        }

        static DateTime ToDate(object row, string field)
        {
            object value = string.IsNullOrEmpty(field) ? null : DataBinder.GetPropertyValue(row, field);
            DateTime date;
            if (value is DateTime) return (DateTime)value;
            return DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string prefix = UniqueID + "$";
            foreach (string name in postCollection.AllKeys)
            {
                if (name == null || !name.StartsWith(prefix, StringComparison.Ordinal)) continue;
                string c = name.Substring(prefix.Length);
                if (c == "add" || c == "save" || c == "cancel" || c == "delete" || c.StartsWith("edit$", StringComparison.Ordinal))
                {
                    command = c;
                    posted = postCollection;
                    return true;
                }
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            string prefix = UniqueID + "$";
            if (command == "add") Form = "insert";
            else if (command.StartsWith("edit$", StringComparison.Ordinal)) Form = command.Substring(5);
            else if (command == "cancel") Form = null;
            else if (Form == null || (Form != "insert" && string.IsNullOrEmpty(DataKeyField))) return;
            else if (command == "delete" && Form != "insert")
            {
                // Deletes straight through the data source view without first raising an
                // AppointmentDelete event, unlike Telerik's scheduler, whose handlers can cancel
                // the delete.
                GetData().Delete(new OrderedDictionary { { DataKeyField, Form } }, null, (n, ex) => false);
                Form = null;
            }
            else if (command == "save")
            {
                DateTime start, end;
                if (!DateTime.TryParse(posted[prefix + "start"], CultureInfo.InvariantCulture, DateTimeStyles.None, out start)
                    || !DateTime.TryParse(posted[prefix + "end"], CultureInfo.InvariantCulture, DateTimeStyles.None, out end))
                    return;
                var values = new OrderedDictionary();
                if (!string.IsNullOrEmpty(DataSubjectField)) values[DataSubjectField] = posted[prefix + "subject"] ?? "";
                if (!string.IsNullOrEmpty(DataStartField)) values[DataStartField] = start;
                if (!string.IsNullOrEmpty(DataEndField)) values[DataEndField] = end;
                if (!string.IsNullOrEmpty(DataDescriptionField)) values[DataDescriptionField] = posted[prefix + "description"] ?? "";
                // Insert and update likewise go straight to the data source view, with no
                // AppointmentInsert or AppointmentUpdate event before saving, unlike Telerik's
                // scheduler.
                if (Form == "insert") GetData().Insert(values, (n, ex) => false);
                else GetData().Update(new OrderedDictionary { { DataKeyField, Form } }, values, null, (n, ex) => false);
                Form = null;
            }
            bound = false;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string prefix = UniqueID + "$";
            // Always writes today's date, then lists every bound appointment grouped by day,
            // whereas Telerik's scheduler shows only the range around its SelectedDate in a day,
            // week or month view.
            writer.Write("<p class=\"rsSelectedDate\">" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "</p>");
            if (canInsert && Form == null) Submit(writer, prefix + "add", "Add appointment");
            if (Form != null) RenderForm(writer, prefix);
            if (appointments.Count == 0) writer.Write("<p class=\"rsEmpty\">No appointments.</p>");
            foreach (var day in appointments.OrderBy(a => a.Start).GroupBy(a => a.Start.Date))
            {
                writer.Write("<div class=\"rsDay\"><h3>" + day.Key.ToString("dddd, yyyy-MM-dd", CultureInfo.InvariantCulture) + "</h3>");
                foreach (var a in day)
                {
                    new Style { BackColor = a.BackColor, BorderColor = a.BorderColor, BorderStyle = a.BorderStyle, BorderWidth = a.BorderWidth }.AddAttributesToRender(writer);
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "rsApt");
                    if (!string.IsNullOrEmpty(a.ToolTip)) writer.AddAttribute(HtmlTextWriterAttribute.Title, a.ToolTip);
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                    writer.Write("<span class=\"rsAptTime\">" + a.Start.ToString("HH:mm", CultureInfo.InvariantCulture) + " - " + a.End.ToString("HH:mm", CultureInfo.InvariantCulture) + "</span> ");
                    writer.Write("<strong class=\"rsAptSubject\">" + HttpUtility.HtmlEncode(a.Subject) + "</strong>");
                    writer.Write("<div class=\"rsAptDescription\">" + HttpUtility.HtmlEncode(a.Description) + "</div>");
                    if (canUpdate || canDelete) Submit(writer, prefix + "edit$" + a.Key, "Edit");
                    writer.RenderEndTag();
                }
                writer.Write("</div>");
            }
        }

        void RenderForm(HtmlTextWriter writer, string prefix)
        {
            var a = appointments.FirstOrDefault(x => x.Key == Form);
            DateTime start = a != null ? a.Start : DateTime.Today.AddHours(9);
            writer.Write("<fieldset class=\"rsAdvancedForm\"><legend>" + (Form == "insert" ? "New appointment" : "Edit appointment") + "</legend>");
            Field(writer, prefix + "subject", "Subject", a != null ? a.Subject : "");
            Field(writer, prefix + "start", "Start", start.ToString(DateFormat, CultureInfo.InvariantCulture));
            Field(writer, prefix + "end", "End", (a != null ? a.End : start.AddHours(1)).ToString(DateFormat, CultureInfo.InvariantCulture));
            writer.Write("<label>Description <textarea name=\"" + prefix + "description\" rows=\"3\" cols=\"40\">" + HttpUtility.HtmlEncode(a != null ? a.Description : "") + "</textarea></label> ");
            Submit(writer, prefix + "save", "Save");
            Submit(writer, prefix + "cancel", "Cancel");
            if (canDelete && Form != "insert") Submit(writer, prefix + "delete", "Delete");
            writer.Write("</fieldset>");
        }

        static void Field(HtmlTextWriter writer, string name, string label, string value)
        {
            writer.Write("<label>" + label + " <input type=\"text\" name=\"" + name + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" /></label> ");
        }

        static void Submit(HtmlTextWriter writer, string name, string text)
        {
            writer.Write("<input type=\"submit\" name=\"" + HttpUtility.HtmlAttributeEncode(name) + "\" value=\"" + text + "\" /> ");
        }
    }

    /// <summary>One appointment as bound; AppointmentDataBound handlers style it.</summary>
    public class Appointment
    {
        readonly AttributeCollection attributes = new AttributeCollection(new StateBag());
        /// <summary>
        /// Key, Start and End are internal, so AppointmentDataBound handlers cannot read them,
        /// unlike Telerik's Appointment, which exposes ID, Start and End publicly.
        /// </summary>
        internal string Key;
        internal DateTime Start, End;

        internal Appointment() { }

        public AttributeCollection Attributes { get { return attributes; } }
        public string Subject { get; internal set; }
        public string Description { get; internal set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public Unit BorderWidth { get; set; }
        public string ToolTip { get; set; }
    }

    /// <summary>
    /// Only the two advanced modes exist here, whereas Telerik's enum also has Hidden, Insert and
    /// Edit.
    /// </summary>
    public enum SchedulerFormMode { AdvancedInsert, AdvancedEdit }

    /// <summary>The insert/edit form that was opened.</summary>
    public class SchedulerFormContainer
    {
        internal SchedulerFormContainer(SchedulerFormMode mode) { Mode = mode; }
        public SchedulerFormMode Mode { get; private set; }
    }

    public class SchedulerEventArgs : EventArgs
    {
        internal SchedulerEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class SchedulerFormCreatedEventArgs : EventArgs
    {
        internal SchedulerFormCreatedEventArgs(SchedulerFormContainer container) { Container = container; }
        public SchedulerFormContainer Container { get; private set; }
    }
}
