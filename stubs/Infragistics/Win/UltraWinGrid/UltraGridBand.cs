// Stand-in for the bands, columns and column filters of the UltraGrid control
// (Infragistics.Win.UltraWinGrid): a band per bound table, its columns in their visible order,
// hidden or shown, and the filter conditions that hide rows.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        internal readonly List<UltraGridBand> List = new List<UltraGridBand>();

        public UltraGridBand this[int index] => List[index];

        public IEnumerator<UltraGridBand> GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The rows of one table: the root band is the bound table, child bands its related tables.</summary>
    public class UltraGridBand
    {
        internal readonly UltraGridLayout Layout;
        internal readonly DataTable Table;
        /// <summary>Columns in their visible order (a column's VisiblePosition is its index here).</summary>
        internal readonly List<UltraGridColumn> Order = new List<UltraGridColumn>();
        /// <summary>Columns the rows are sorted by, in order; group-by columns among them group the rows.</summary>
        internal readonly List<UltraGridColumn> SortedColumns = new List<UltraGridColumn>();

        internal UltraGridBand(UltraGridLayout layout, DataTable table)
        {
            Layout = layout;
            Table = table;
            Columns = new ColumnsCollection();
            foreach (DataColumn column in table.Columns)
                if (column.ColumnMapping != MappingType.Hidden)
                    Columns.List.Add(new UltraGridColumn(this, column.ColumnName));
            Order.AddRange(Columns.List);
            ColumnFilters = new ColumnFiltersCollection(this);
        }

        internal string Key => Table.TableName;

        public ColumnsCollection Columns { get; }

        public UltraGridOverride Override { get; } = new UltraGridOverride();

        public ColumnFiltersCollection ColumnFilters { get; }

        internal List<UltraGridColumn> VisibleColumns => Order.Where(c => !c.Hidden).ToList();

        internal IEnumerable<UltraGridColumn> GroupByColumns => SortedColumns.Where(c => c.IsGroupByColumn);

        /// <summary>The DataView sort: group-by columns first, then the other sorted columns.</summary>
        internal string SortExpression(bool grouped) => string.Join(", ",
            (grouped ? GroupByColumns : Enumerable.Empty<UltraGridColumn>())
            .Concat(SortedColumns.Where(c => !grouped || !c.IsGroupByColumn))
            .Select(c => "[" + c.Key.Replace("]", "\\]") + "]" + (c.Descending ? " DESC" : " ASC")));
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        internal readonly List<UltraGridColumn> List = new List<UltraGridColumn>();

        public UltraGridColumn this[int index] => List[index];

        internal UltraGridColumn this[string key] => List.FirstOrDefault(c => c.Key == key);

        public IEnumerator<UltraGridColumn> GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridColumn
    {
        private bool hidden;

        internal UltraGridColumn(UltraGridBand band, string key)
        {
            Band = band;
            Key = key;
            Header = new ColumnHeader(this);
        }

        internal UltraGridBand Band { get; }

        public string Key { get; }

        public ColumnHeader Header { get; }

        internal bool Hidden
        {
            get { return hidden; }
            set { hidden = value; Band.Layout.Changed(); }
        }

        internal int Width { get; set; } = 100;
        internal bool Descending { get; set; }
        internal bool IsGroupByColumn { get; set; }
    }

    public class ColumnHeader
    {
        private readonly UltraGridColumn column;

        internal ColumnHeader(UltraGridColumn column)
        {
            this.column = column;
        }

        /// <summary>The column's place among the band's columns; setting it moves the others along.</summary>
        public int VisiblePosition
        {
            get { return column.Band.Order.IndexOf(column); }
            set
            {
                List<UltraGridColumn> order = column.Band.Order;
                order.Remove(column);
                order.Insert(System.Math.Max(0, System.Math.Min(value, order.Count)), column);
                column.Band.Layout.Changed();
            }
        }
    }

    /// <summary>The band's filter conditions, one per column: a value the cell equals or starts with.</summary>
    public class ColumnFiltersCollection
    {
        private readonly UltraGridBand band;
        internal readonly Dictionary<UltraGridColumn, (string Operand, bool StartsWith)> Conditions =
            new Dictionary<UltraGridColumn, (string, bool)>();

        internal ColumnFiltersCollection(UltraGridBand band)
        {
            this.band = band;
        }

        public void ClearAllFilters()
        {
            Conditions.Clear();
            band.Layout.Changed();
        }

        /// <summary>Sets the column's condition; an empty operand removes it.</summary>
        internal void Set(UltraGridColumn column, string operand, bool startsWith)
        {
            if (string.IsNullOrEmpty(operand))
                Conditions.Remove(column);
            else
                Conditions[column] = (operand, startsWith);
            band.Layout.Changed();
        }

        internal string Operand(UltraGridColumn column) =>
            Conditions.TryGetValue(column, out var condition) ? condition.Operand : null;

        /// <summary>The conditions as a DataView row filter, compared as text.</summary>
        internal string Expression() => string.Join(" AND ", Conditions.Select(c =>
            "Convert([" + c.Key.Key.Replace("]", "\\]") + "], 'System.String') " + (c.Value.StartsWith
                ? "LIKE '" + System.Text.RegularExpressions.Regex.Replace(c.Value.Operand, @"[\*%\[\]]", "[$0]").Replace("'", "''") + "*'"
                : "= '" + c.Value.Operand.Replace("'", "''") + "'")));
    }
}
