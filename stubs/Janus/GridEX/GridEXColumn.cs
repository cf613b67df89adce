// Stand-in for Janus GridEX (Janus.Windows.GridEX): a grid table's columns (what they show, how
// they format and total their values, how they edit) and the column collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Janus.Windows.GridEX
{
    public class GridEXColumn
    {
        private string caption;
        private int width = 100;
        private bool visible = true;

        public string Key { get; set; }
        /// <summary>Name of the bound item's property (or DataTable column) the cells show.</summary>
        public string DataMember { get; set; }
        public string Caption { get { return caption ?? Key; } set { caption = value; } }
        public ColumnBoundMode BoundMode { get; set; }
        public ColumnType ColumnType { get; set; }

        public string FormatString { get; set; }
        /// <summary>AlwaysUseSpecified also formats text values that read as numbers.</summary>
        public FormatMode FormatMode { get; set; }
        /// <summary>Shown for a null value.</summary>
        public string NullText { get; set; }
        /// <summary>The value stored when an edit leaves the text empty.</summary>
        public object EmptyStringValue { get; set; }
        public object DefaultValue { get; set; }
        public string InputMask { get; set; }
        public char MaskPrompt { get; set; }

        /// <summary>Sum shows the column's total in the total row and its subtotal in group rows.</summary>
        public AggregateFunction AggregateFunction { get; set; }
        public string TotalFormatString { get; set; }
        public FormatMode TotalFormatMode { get; set; }
        public string DefaultGroupPrefix { get; set; }
        public string DefaultGroupFormatString { get; set; }
        public FormatMode DefaultGroupFormatMode { get; set; }

        public EditType EditType { get; set; }
        public EditTarget EditTarget { get; set; }
        /// <summary>A column that is not selectable never becomes current by mouse or keyboard.</summary>
        public bool Selectable { get; set; } = true;
        public TextAlignment TextAlignment { get; set; }
        public TextAlignment HeaderAlignment { get; set; }
        public NullableBool RightToLeft { get; set; } = NullableBool.False;
        public CellToolTip CellToolTip { get; set; }
        public int MaxLines { get; set; } = 1;
        public bool WordWrap { get; set; }
        public bool AllowSize { get; set; } = true;
        public bool AllowDrag { get; set; } = true;
        public bool AllowRemove { get; set; } = true;
        public object Tag { get; set; }

        public int Width
        {
            get { return width; }
            set { width = value; Invalidate(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Invalidate(); }
        }

        public GridEXTable Table { get; internal set; }
        public GridEX GridEX { get { return Table == null ? null : Table.GridEX; } }
        public int Index { get { return Table == null ? -1 : Table.Columns.IndexOf(this); } }

        /// <summary>The column's place in its table; setting it moves the column there.</summary>
        public int Position
        {
            get { return Index; }
            set
            {
                if (Table == null || value == Index || value < 0 || value >= Table.Columns.Count) return;
                var columns = Table.Columns;
                columns.Remove(this);
                columns.Insert(value, this);
            }
        }

        private void Invalidate()
        {
            if (GridEX != null) GridEX.Invalidate();
        }

        /// <summary>The value as text under the given format (the cell format when null).</summary>
        internal string FormatValue(object value, string format, FormatMode mode)
        {
            if (value == null || value is DBNull) return NullText ?? "";
            var culture = CultureInfo.CurrentCulture;
            decimal number;
            if (mode == FormatMode.AlwaysUseSpecified && value is string
                && decimal.TryParse((string)value, NumberStyles.Number, culture, out number))
                value = number;
            if (string.IsNullOrEmpty(format)) return Convert.ToString(value, culture);
            if (format.Contains("{0")) return string.Format(culture, format, value);
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(format, culture) : value.ToString();
        }
    }

    /// <summary>A table's columns in display order, found by key (enumerated as objects).</summary>
    public class GridEXColumnCollection : IEnumerable
    {
        private readonly GridEXTable table;
        private readonly List<GridEXColumn> columns = new List<GridEXColumn>();

        internal GridEXColumnCollection(GridEXTable table) { this.table = table; }

        public GridEX GridEX { get { return table.GridEX; } }
        public int Count { get { return columns.Count; } }
        public GridEXColumn this[int index] { get { return columns[index]; } }

        /// <summary>The column with that key, or null.</summary>
        public GridEXColumn this[string key] { get { return columns.Find(c => c.Key == key); } }

        public bool Contains(string key) { return this[key] != null; }
        public int IndexOf(GridEXColumn column) { return columns.IndexOf(column); }
        public void Add(GridEXColumn column) { Insert(columns.Count, column); }

        public void Insert(int index, GridEXColumn column)
        {
            column.Table = table;
            columns.Insert(index, column);
            table.ColumnsChanged();
        }

        public void Remove(GridEXColumn column)
        {
            if (!columns.Remove(column)) return;
            column.Table = null;
            table.ColumnsChanged();
        }

        public void Clear()
        {
            foreach (var column in columns) column.Table = null;
            columns.Clear();
            table.ColumnsChanged();
        }

        public IEnumerator GetEnumerator() { return columns.ToList().GetEnumerator(); }
    }
}
