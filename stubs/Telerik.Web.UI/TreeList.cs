// Stand-in for Telerik.Web.UI (RadTreeList), written for this project: a self-referencing tree as an HTML table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Tree list over flat rows that name their parent (DataKeyNames / ParentDataKeyNames; a row whose parent is
    /// empty or not a key is a root). It asks for data with NeedDataSource and binds itself on the first request
    /// and after ExpandCollapse. Other postbacks rebuild the shown rows from view state, so the controls of the
    /// templates keep their state and their commands reach ItemCommand. Each row has submit buttons: "+"/"-"
    /// (ExpandCollapse, rows with children) and Select/Deselect. Children of collapsed rows are not shown.
    /// A node is known by its depth (NestedLevel) and its position among all nodes of that depth in tree order
    /// (LevelIndex); for roots that is their position in the data.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class RadTreeList : DataBoundControl, INamingContainer
    {
        readonly List<TreeListColumn> columns = new List<TreeListColumn>();
        readonly List<TreeListDataItem> items = new List<TreeListDataItem>();
        readonly List<TreeListHierarchyIndex> expanded = new List<TreeListHierarchyIndex>();
        bool restored, needBind;

        public event EventHandler<TreeListNeedDataSourceEventArgs> NeedDataSource;
        public event EventHandler<TreeListItemDataBoundEventArgs> ItemDataBound;
        public event EventHandler<TreeListCommandEventArgs> ItemCommand;

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] DataKeyNames { get; set; }

        [TypeConverter(typeof(StringArrayConverter))]
        public string[] ParentDataKeyNames { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<TreeListColumn> Columns { get { return columns; } }

        public List<TreeListDataItem> Items { get { return items; } }

        public List<TreeListHierarchyIndex> ExpandedIndexes { get { return expanded; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Table; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!restored) needBind = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            if (needBind)
            {
                needBind = false;
                var handler = NeedDataSource;
                if (handler != null) handler(this, new TreeListNeedDataSourceEventArgs());
                DataBind();
            }
            base.OnPreRender(e);
        }

        protected override void PerformDataBinding(IEnumerable data)
        {
            base.PerformDataBinding(data);
            if (data == null) return;
            var rows = data.Cast<object>().ToList();
            string keyField = First(DataKeyNames), parentField = First(ParentDataKeyNames);
            var keys = rows.Select(r => Value(r, keyField)).ToList();
            var keySet = new HashSet<string>(keys.Where(k => k != null));
            var roots = new List<int>();
            var children = new Dictionary<string, List<int>>();
            for (int i = 0; i < rows.Count; i++)
            {
                string parent = Value(rows[i], parentField);
                if (parent == null || parent == keys[i] || !keySet.Contains(parent)) { roots.Add(i); continue; }
                List<int> list;
                if (!children.TryGetValue(parent, out list)) children[parent] = list = new List<int>();
                list.Add(i);
            }
            var selected = new HashSet<string>(items.Where(x => x.Selected).Select(x => x.Key));
            Controls.Clear();
            items.Clear();
            var state = new List<object>();
            var counters = new List<int>();
            var seen = new HashSet<int>();
            Action<List<int>, int, bool> walk = null;
            walk = (list, depth, shown) =>
            {
                if (counters.Count <= depth) counters.Add(0);
                foreach (int i in list)
                {
                    if (!seen.Add(i)) continue;
                    int levelIndex = counters[depth]++;
                    List<int> kids = null;
                    if (keys[i] != null) children.TryGetValue(keys[i], out kids);
                    bool open = kids != null && IsExpanded(depth, levelIndex);
                    if (shown)
                    {
                        var meta = new object[] { keys[i], depth, levelIndex, kids != null, open };
                        state.AddRange(meta);
                        var item = AddItem(meta, rows[i]);
                        if (keys[i] != null && selected.Contains(keys[i])) item.Selected = true;
                    }
                    if (kids != null) walk(kids, depth + 1, shown && open);
                }
            };
            walk(roots, 0, true);
            ViewState["rows"] = state.ToArray();
        }

        TreeListDataItem AddItem(object[] meta, object dataItem)
        {
            var item = new TreeListDataItem(this, (string)meta[0], (int)meta[1], (int)meta[2]) { ID = "i" + items.Count };
            var commands = new TableCell();
            commands.Style["padding-left"] = (20 * item.Level) + "px";
            // Every row gets a leading cell with a Select/Deselect button in this stub, and rows
            // with children also get a "+"/"-" button; RadTreeList shows no select button unless a
            // select column is declared.
            if ((bool)meta[3])
                commands.Controls.Add(new Button { ID = "ec", Text = (bool)meta[4] ? "-" : "+", CommandName = "ExpandCollapse", CausesValidation = false });
            commands.Controls.Add(item.SelectButton = new Button { ID = "sel", Text = "Select", CommandName = "Select", CausesValidation = false });
            item.Cells.Add(commands);
            Controls.Add(item);
            items.Add(item);
            foreach (var column in columns)
            {
                var cell = new TableCell();
                item.Cells.Add(cell);
                column.InitializeCell(cell, dataItem);
            }
            if (dataItem != null)
            {
                item.DataItem = dataItem;
                item.DataBind();
                var handler = ItemDataBound;
                if (handler != null) handler(this, new TreeListItemDataBoundEventArgs(item));
            }
            return item;
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var e = args as TreeListCommandEventArgs;
            if (e == null) return false;
            var handler = ItemCommand;
            if (handler != null) handler(this, e);
            var item = e.Item as TreeListDataItem;
            if (item == null) return true;
            switch (e.CommandName)
            {
                case "ExpandCollapse":
                    if (expanded.RemoveAll(h => h.NestedLevel == item.Level && h.LevelIndex == item.LevelIndex) == 0)
                        expanded.Add(new TreeListHierarchyIndex { NestedLevel = item.Level, LevelIndex = item.LevelIndex });
                    needBind = true;
                    break;
                case "Select":
                    foreach (var other in items) other.Selected = other == item;
                    break;
                case "Deselect":
                    item.Selected = false;
                    break;
            }
            return true;
        }

        bool IsExpanded(int depth, int levelIndex)
        {
            return expanded.Exists(h => h.NestedLevel == depth && h.LevelIndex == levelIndex);
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            var exp = ViewState["exp"] as int[];
            if (exp != null)
            {
                expanded.Clear();
                for (int i = 0; i + 1 < exp.Length; i += 2)
                    expanded.Add(new TreeListHierarchyIndex { NestedLevel = exp[i], LevelIndex = exp[i + 1] });
            }
            var state = ViewState["rows"] as object[];
            if (state == null) return;
            restored = true;
            Controls.Clear();
            items.Clear();
            for (int i = 0; i + 4 < state.Length; i += 5)
                AddItem(state.Skip(i).Take(5).ToArray(), null);
        }

        protected override object SaveViewState()
        {
            ViewState["exp"] = expanded.SelectMany(h => new[] { h.NestedLevel, h.LevelIndex }).ToArray();
            return base.SaveViewState();
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Thead);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Th);
            writer.RenderEndTag();
            foreach (var column in columns)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.WriteEncodedText(column.HeaderText ?? column.Key ?? "");
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            if (items.Count == 0)
                writer.Write("<tr><td colspan=\"" + (columns.Count + 1) + "\">No records to display.</td></tr>");
            base.RenderContents(writer);
            writer.RenderEndTag();
        }

        internal int ColumnIndex(string uniqueName)
        {
            return columns.FindIndex(c => string.Equals(c.Key, uniqueName, StringComparison.OrdinalIgnoreCase));
        }

        static string First(string[] names)
        {
            return names != null && names.Length > 0 ? names[0] : null;
        }

        internal static string Value(object row, string field)
        {
            if (string.IsNullOrEmpty(field)) return null;
            object value = DataBinder.GetPropertyValue(row, field);
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A row of the tree list; it turns the commands raised inside it into TreeListCommandEventArgs.</summary>
    public abstract class TreeListItem : TableRow, INamingContainer
    {
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            var command = args as CommandEventArgs;
            if (command == null || command is TreeListCommandEventArgs) return false;
            RaiseBubbleEvent(this, new TreeListCommandEventArgs(this, command));
            return true;
        }
    }

    /// <summary>A data row: a leading cell with its command buttons, then one cell per column.</summary>
    public class TreeListDataItem : TreeListItem, IDataItemContainer
    {
        readonly RadTreeList owner;
        internal readonly string Key;
        internal readonly int Level, LevelIndex;
        internal Button SelectButton;
        internal object DataItem;

        internal TreeListDataItem(RadTreeList owner, string key, int level, int levelIndex)
        {
            this.owner = owner;
            Key = key;
            Level = level;
            LevelIndex = levelIndex;
        }

        /// <summary>The cell of the column with this UniqueName (a bound column without one goes by DataField).</summary>
        public TableCell this[string uniqueName]
        {
            get
            {
                int index = owner.ColumnIndex(uniqueName);
                if (index < 0) throw new ArgumentException("No column '" + uniqueName + "' in the tree list.");
                return Cells[index + 1];
            }
        }

        public bool Selected
        {
            get { return (bool?)ViewState["Selected"] ?? false; }
            set { ViewState["Selected"] = value; }
        }

        object IDataItemContainer.DataItem { get { return DataItem; } }
        int IDataItemContainer.DataItemIndex { get { return owner.Items.IndexOf(this); } }
        int IDataItemContainer.DisplayIndex { get { return owner.Items.IndexOf(this); } }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (SelectButton != null) SelectButton.Text = SelectButton.CommandName = Selected ? "Deselect" : "Select";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (Selected)
            {
                // The selected look is a fixed class and an inline background colour here, whereas
                // RadTreeList takes the look of a selected row from its skin.
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtlSelected");
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#dde8f8");
            }
        }
    }

    /// <summary>A column declared in the tree list's Columns.</summary>
    [ParseChildren(true), PersistChildren(false)]
    public abstract class TreeListColumn
    {
        public string UniqueName { get; set; }
        public string HeaderText { get; set; }
        internal virtual string Key { get { return UniqueName; } }
        internal abstract void InitializeCell(TableCell cell, object dataItem);
    }

    /// <summary>Shows the value of DataField as the cell's text (HTML-encoded).</summary>
    public class TreeListBoundColumn : TreeListColumn
    {
        public string DataField { get; set; }

        internal override string Key { get { return string.IsNullOrEmpty(UniqueName) ? DataField : UniqueName; } }

        internal override void InitializeCell(TableCell cell, object dataItem)
        {
            if (dataItem != null) cell.Text = HttpUtility.HtmlEncode(RadTreeList.Value(dataItem, DataField) ?? "");
        }
    }

    /// <summary>Instantiates ItemTemplate in the cell; its controls are found with FindControl on the item.</summary>
    public class TreeListTemplateColumn : TreeListColumn
    {
        [TemplateContainer(typeof(TreeListDataItem)), PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public ITemplate ItemTemplate { get; set; }

        internal override void InitializeCell(TableCell cell, object dataItem)
        {
            if (ItemTemplate != null) ItemTemplate.InstantiateIn(cell);
        }
    }

    /// <summary>Names an expanded node: its depth and its position among the nodes of that depth.</summary>
    public class TreeListHierarchyIndex
    {
        public int LevelIndex { get; set; }
        public int NestedLevel { get; set; }
    }

    public class TreeListNeedDataSourceEventArgs : EventArgs
    {
        internal TreeListNeedDataSourceEventArgs() { }
    }

    public class TreeListItemDataBoundEventArgs : EventArgs
    {
        internal TreeListItemDataBoundEventArgs(TreeListItem item) { Item = item; }
        public TreeListItem Item { get; private set; }
    }

    public class TreeListCommandEventArgs : CommandEventArgs
    {
        internal TreeListCommandEventArgs(TreeListItem item, CommandEventArgs command) : base(command) { Item = item; }
        public TreeListItem Item { get; private set; }
    }
}
