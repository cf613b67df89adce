// Stand-in for Janus GridEX (Janus.Windows.GridEX): the grid's rows (records bound to the data
// source's items, group rows, the total row) and their cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Janus.Windows.GridEX
{
    public class GridEXRow
    {
        private readonly Dictionary<GridEXColumn, GridEXCell> cells = new Dictionary<GridEXColumn, GridEXCell>();

        internal GridEXRow(GridEX grid, GridEXTable table, RowType rowType, object dataRow)
        {
            GridEX = grid;
            Table = table;
            RowType = rowType;
            DataRow = dataRow;
            Cells = new GridEXCellCollection(this);
            ChildRows = new List<GridEXRow>();
        }

        public GridEX GridEX { get; private set; }
        public GridEXTable Table { get; private set; }
        public RowType RowType { get; private set; }
        /// <summary>The bound item (a DataRowView for DataTable sources); null for other row types.</summary>
        public object DataRow { get; private set; }
        public GridEXCellCollection Cells { get; private set; }

        /// <summary>Index of the row among the grid's shown rows (GetRow(i)), or -1.</summary>
        public int Position { get { return GridEX.PositionOf(this); } }
        /// <summary>One-based position.</summary>
        public int AbsolutePosition { get { return Position + 1; } }

        public int Children { get { return ChildRows.Count; } }
        public GridEXRow[] GetChildRows() { return ChildRows.ToArray(); }

        internal List<GridEXRow> ChildRows { get; private set; }
        /// <summary>For a group row: the grouped value.</summary>
        internal object GroupValue { get; set; }
        internal GridEXColumn GroupColumn { get; set; }

        /// <summary>Starts an edit of the row: cell values set are kept until EndEdit.</summary>
        public void BeginEdit()
        {
            IsEditing = true;
        }

        /// <summary>Writes the cell values set since the last EndEdit into the bound item.</summary>
        public void EndEdit()
        {
            foreach (var cell in cells.Values)
                cell.Store();
            IsEditing = false;
            GridEX.Invalidate();
        }

        internal bool IsEditing { get; private set; }

        internal GridEXCell GetCell(GridEXColumn column)
        {
            if (column == null || column.Table != Table) return null;
            GridEXCell cell;
            if (!cells.TryGetValue(column, out cell))
                cells.Add(column, cell = new GridEXCell(this, column));
            return cell;
        }

        internal void ClearTexts()
        {
            foreach (var cell in cells.Values) cell.ClearText();
        }

        /// <summary>Records counted by a group or total row.</summary>
        internal IEnumerable<GridEXRow> Records()
        {
            foreach (var child in ChildRows)
            {
                if (child.RowType == RowType.Record) yield return child;
                else foreach (var r in child.Records()) yield return r;
            }
        }

        /// <summary>Value a group or total row shows for a column: the group value or the sum.</summary>
        internal object Computed(GridEXColumn column)
        {
            if (RowType == RowType.GroupHeader && column == GroupColumn) return GroupValue;
            if (column.AggregateFunction != AggregateFunction.Sum) return null;
            decimal sum = 0;
            foreach (var record in Records())
            {
                var value = record.Cells[column].Value;
                if (value != null) sum += Convert.ToDecimal(value, CultureInfo.CurrentCulture);
            }
            return sum;
        }
    }

    public class GridEXCell
    {
        private readonly GridEXRow row;
        private PropertyDescriptor property;
        private bool hasValue;
        private object value;
        private string text;

        internal GridEXCell(GridEXRow row, GridEXColumn column)
        {
            this.row = row;
            Column = column;
            if (row.DataRow != null && !string.IsNullOrEmpty(column.DataMember) && column.BoundMode == ColumnBoundMode.Bound)
                property = TypeDescriptor.GetProperties(row.DataRow).Find(column.DataMember, true);
        }

        public GridEXColumn Column { get; private set; }
        public string ToolTipText { get; set; }
        public GridEXFormatStyle FormatStyle { get; set; }
        public Image Image { get; set; }

        /// <summary>
        /// The bound item's property, or the value set on the cell since the row's last EndEdit
        /// (for an unbound cell, the value set on it). A set text stays a text.
        /// </summary>
        public object Value
        {
            get
            {
                if (hasValue) return value;
                if (property != null)
                {
                    var v = property.GetValue(row.DataRow);
                    return v is DBNull ? null : v;
                }
                return row.RowType == RowType.Record ? null : row.Computed(Column);
            }
            set
            {
                this.value = value is string ? value : ConvertTo(value, BoundType);
                hasValue = true;
                text = null;
                row.GridEX.Invalidate();
            }
        }

        /// <summary>The value under the column's format (total or group format in those rows), until set.</summary>
        public string Text
        {
            get
            {
                if (text != null) return text;
                if (row.RowType == RowType.TotalRow && Column.AggregateFunction != AggregateFunction.None)
                    return Column.FormatValue(Value, Column.TotalFormatString ?? Column.FormatString, Column.TotalFormatMode);
                if (row.RowType == RowType.GroupHeader && Column.AggregateFunction != AggregateFunction.None)
                    return Column.FormatValue(Value, Column.DefaultGroupFormatString ?? Column.FormatString, Column.DefaultGroupFormatMode);
                if (row.RowType != RowType.Record && Value == null) return "";
                return Column.FormatValue(Value, Column.FormatString, Column.FormatMode);
            }
            set
            {
                text = value;
                row.GridEX.Invalidate();
            }
        }

        /// <summary>Type of the bound property (null for an unbound cell or an object property).</summary>
        private Type BoundType
        {
            get
            {
                if (property == null || property.PropertyType == typeof(object)) return null;
                return Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            }
        }

        /// <summary>Type an edited text is read in: the bound type, else that of the current value (string when empty).</summary>
        internal Type ValueType
        {
            get
            {
                var v = Value;
                return BoundType ?? (v != null ? v.GetType() : typeof(string));
            }
        }

        internal void ClearText() { text = null; }

        internal void Store()
        {
            if (!hasValue || property == null) return;
            property.SetValue(row.DataRow, value ?? (row.DataRow is DataRowView ? DBNull.Value : null));
            hasValue = false;
        }

        /// <summary>The value in the given type when it converts; otherwise the value as given.</summary>
        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type == null || type.IsInstanceOfType(value) || !(value is IConvertible)
                || !typeof(IConvertible).IsAssignableFrom(type) || type.IsEnum)
                return value;
            try
            {
                return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return value;
            }
        }
    }

    /// <summary>The cells of a row, one per column of the row's table.</summary>
    public class GridEXCellCollection : IEnumerable<GridEXCell>
    {
        private readonly GridEXRow row;
        internal GridEXCellCollection(GridEXRow row) { this.row = row; }

        public int Count { get { return row.Table.Columns.Count; } }
        public GridEXCell this[int index] { get { return row.GetCell(row.Table.Columns[index]); } }
        /// <summary>Null when the row's table has no column with that key.</summary>
        public GridEXCell this[string key] { get { return row.GetCell(row.Table.Columns[key]); } }
        /// <summary>Null when the column is not one of the row's table.</summary>
        public GridEXCell this[GridEXColumn column] { get { return row.GetCell(column); } }

        public IEnumerator<GridEXCell> GetEnumerator()
        {
            return row.Table.Columns.Cast<GridEXColumn>().Select(row.GetCell).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The selected rows.</summary>
    public class GridEXSelectedItemCollection : Collection<GridEXRow>
    {
        private readonly GridEX grid;
        internal GridEXSelectedItemCollection(GridEX grid) { this.grid = grid; }

        protected override void InsertItem(int index, GridEXRow item)
        {
            base.InsertItem(index, item);
            grid.SelectionChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            grid.SelectionChanged();
        }

        protected override void ClearItems()
        {
            if (Count == 0) return;
            base.ClearItems();
            grid.SelectionChanged();
        }
    }
}
