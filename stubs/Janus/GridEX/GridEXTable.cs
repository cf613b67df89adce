// Stand-in for Janus GridEX (Janus.Windows.GridEX): a grid table (root or child) with its columns,
// format conditions, groups and row styles; format styles; the layout that describes tables.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Janus.Windows.GridEX
{
    public class GridEXTable
    {
        internal GridEXTable(GridEX grid, string key, int hierarchyLevel)
        {
            GridEX = grid;
            Key = key;
            HierarchyLevel = hierarchyLevel;
            Columns = new GridEXColumnCollection(this);
            FormatConditions = new GridEXFormatConditionCollection(this);
            Groups = new GridEXGroupCollection(this);
            RowFormatStyle = new GridEXFormatStyle(grid);
            AlternatingRowFormatStyle = new GridEXFormatStyle(grid);
            ChildTables = new List<GridEXTable>();
        }

        public GridEX GridEX { get; private set; }
        /// <summary>Empty for the root table.</summary>
        public string Key { get; private set; }
        /// <summary>0 for the root table, 1 for its child tables, and so on.</summary>
        public int HierarchyLevel { get; private set; }
        public GridEXColumnCollection Columns { get; private set; }
        public GridEXFormatConditionCollection FormatConditions { get; private set; }
        public GridEXGroupCollection Groups { get; private set; }
        public GridEXFormatStyle RowFormatStyle { get; private set; }
        public GridEXFormatStyle AlternatingRowFormatStyle { get; private set; }

        /// <summary>Property (or DataTable relation) of a parent item that holds this table's items.</summary>
        internal string DataMember { get; set; }
        internal List<GridEXTable> ChildTables { get; private set; }

        internal void ColumnsChanged()
        {
            if (GridEX != null) GridEX.StructureChanged();
        }

        /// <summary>
        /// Reads a table element of a layout: Columns (one child element per column, with Key or
        /// an ID attribute, DataMember, Caption, Width, Visible), Groups (one child element per
        /// group, with ColumnKey) and ChildTables (one child element per table, with Key,
        /// DataMember and the same parts again).
        /// </summary>
        internal void ReadLayout(XElement element)
        {
            var columns = element.Element("Columns");
            if (columns != null)
            {
                Columns.Clear();
                foreach (var c in columns.Elements())
                {
                    string key = (string)c.Element("Key") ?? (string)c.Attribute("ID");
                    var column = new GridEXColumn { Key = key, DataMember = (string)c.Element("DataMember") ?? key };
                    column.Caption = (string)c.Element("Caption") ?? key;
                    column.Width = (int?)c.Element("Width") ?? column.Width;
                    column.Visible = c.Element("Visible") == null || bool.Parse(c.Element("Visible").Value);
                    Columns.Add(column);
                }
            }
            var groups = element.Element("Groups");
            if (groups != null)
            {
                Groups.Clear();
                foreach (var g in groups.Elements())
                    Groups.Add(new GridEXGroup(Columns[(string)g.Element("ColumnKey")]));
            }
            var children = element.Element("ChildTables");
            if (children != null)
            {
                ChildTables.Clear();
                foreach (var t in children.Elements())
                {
                    var child = new GridEXTable(GridEX, (string)t.Element("Key") ?? "", HierarchyLevel + 1);
                    child.DataMember = (string)t.Element("DataMember") ?? child.Key;
                    child.ReadLayout(t);
                    ChildTables.Add(child);
                }
            }
            ColumnsChanged();
        }

        internal IEnumerable<GridEXColumn> VisibleColumns { get { return Columns.Cast<GridEXColumn>().Where(c => c.Visible); } }
    }

    /// <summary>Grouping of a table's records by the values of a column.</summary>
    public class GridEXGroup
    {
        internal GridEXGroup(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; private set; }
    }

    public class GridEXGroupCollection : Collection<GridEXGroup>
    {
        private readonly GridEXTable table;
        internal GridEXGroupCollection(GridEXTable table) { this.table = table; }

        protected override void InsertItem(int index, GridEXGroup item)
        {
            Changing(item, CollectionChangeAction.Add, index);
            base.InsertItem(index, item);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            Changing(this[index], CollectionChangeAction.Remove, index);
            base.RemoveItem(index);
            Changed();
        }

        protected override void ClearItems()
        {
            for (int i = 0; i < Count; i++)
                Changing(this[i], CollectionChangeAction.Remove, i);
            base.ClearItems();
            Changed();
        }

        private void Changing(GridEXGroup group, CollectionChangeAction action, int position)
        {
            if (table.GridEX != null) table.GridEX.RaiseGroupsChanging(new GroupsChangingEventArgs(group, action, position));
        }

        private void Changed()
        {
            table.ColumnsChanged();
            if (table.GridEX != null) table.GridEX.RaiseGroupsChanged(new GroupsChangedEventArgs(table));
        }
    }

    /// <summary>
    /// Paints the cells of TargetColumn (the whole row when it is null) with FormatStyle in the
    /// rows whose Column value meets the condition.
    /// </summary>
    public class GridEXFormatCondition
    {
        public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2)
        {
            Column = column;
            ConditionOperator = conditionOperator;
            Value1 = value1;
            Value2 = value2;
        }

        public GridEXColumn Column { get; private set; }
        public ConditionOperator ConditionOperator { get; private set; }
        public object Value1 { get; private set; }
        public object Value2 { get; private set; }
        public GridEXColumn TargetColumn { get; set; }
        public string Key { get; set; }
        public GridEXFormatStyle FormatStyle { get; set; }

        public GridEXFormatCondition Clone()
        {
            return new GridEXFormatCondition(Column, ConditionOperator, Value1, Value2)
            {
                TargetColumn = TargetColumn,
                Key = Key,
                FormatStyle = FormatStyle == null ? null : new GridEXFormatStyle(FormatStyle)
            };
        }

        internal bool AppliesTo(GridEXRow row, GridEXColumn column)
        {
            if (TargetColumn != null && TargetColumn != column) return false;
            var cell = row.Cells[Column];
            return cell != null && GridEX.ValuesEqual(cell.Value, Value1);
        }
    }

    public class GridEXFormatConditionCollection : Collection<GridEXFormatCondition>
    {
        private readonly GridEXTable table;
        internal GridEXFormatConditionCollection(GridEXTable table) { this.table = table; }

        protected override void InsertItem(int index, GridEXFormatCondition item)
        {
            base.InsertItem(index, item);
            if (table.GridEX != null) table.GridEX.Invalidate();
        }
    }

    /// <summary>Colours and font of rows or cells; unset parts come from the grid.</summary>
    public class GridEXFormatStyle
    {
        private readonly GridEX grid;

        internal GridEXFormatStyle(GridEX grid) { this.grid = grid; }

        public GridEXFormatStyle(GridEXFormatStyle style)
        {
            grid = style.grid;
            BackColor = style.BackColor;
            ForeColor = style.ForeColor;
            FontBold = style.FontBold;
            FontSize = style.FontSize;
        }

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public TriState FontBold { get; set; }
        /// <summary>Points; zero keeps the grid's size.</summary>
        public float FontSize { get; set; }

        public Font Font
        {
            get
            {
                var font = grid != null ? grid.Font : Control.DefaultFont;
                if (FontBold == TriState.Default && FontSize <= 0) return font;
                var style = FontBold == TriState.True ? font.Style | FontStyle.Bold
                    : FontBold == TriState.False ? font.Style & ~FontStyle.Bold : font.Style;
                return new Font(font.FontFamily, FontSize > 0 ? FontSize : font.Size, style);
            }
        }
    }

    /// <summary>
    /// A grid layout as XML: &lt;GridEXLayoutData&gt;&lt;RootTable&gt;...&lt;/RootTable&gt;&lt;/GridEXLayoutData&gt;,
    /// where the root table element is read as GridEXTable.ReadLayout describes.
    /// </summary>
    public class GridEXLayout
    {
        public string LayoutString { get; set; }

        internal void ApplyTo(GridEXTable root)
        {
            if (string.IsNullOrEmpty(LayoutString)) return;
            var table = XElement.Parse(LayoutString).Element("RootTable");
            if (table != null) root.ReadLayout(table);
        }
    }
}
