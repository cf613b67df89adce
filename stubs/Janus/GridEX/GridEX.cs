// Stand-in for Janus GridEX (Janus.Windows.GridEX): the grid control. It binds to a list, an
// array, a DataTable or a DataSet (first table), shows one row per item (grouped, with child rows
// and a total row when its tables say so), keeps a current cell, edits it in a text box and raises
// its On... methods along the way. Plain painting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Rows are built lazily: setting DataSource, a list change, a header click or StructureChanged
    /// marks them stale, and EnsureRows, called before rows are read, rebuilds roots, shown and
    /// totalRow and raises FormattingRow for each row. Every move of the current cell goes through
    /// MoveTo, which closes any open edit before the move. Editing runs StartEditing, then
    /// EndEditing, which passes a changed text to Commit to parse and store. Most On... methods are
    /// empty here, so only a subclass that overrides them sees those notifications, whereas the
    /// real GridEX raises public events such as FormattingRow and SelectionChanged.
    /// </summary>
    public class EditorsControlStyle
    {
        public ButtonAppearance ButtonAppearance { get; set; }
    }

    public class GridEX : Control, ISupportInitialize
    {
        private const int Indent = 16;
        private readonly GridEXTable rootTable;
        private readonly TextBox editBox;
        private readonly VScrollBar scrollBar;
        private readonly ToolTip toolTip = new ToolTip();
        private object dataSource;
        private IList list;
        private IBindingList bindingList;
        private List<GridEXRow> roots = new List<GridEXRow>();
        private List<GridEXRow> shown = new List<GridEXRow>();
        private GridEXRow totalRow;
        private bool rowsValid = true;
        private int row = -1;
        private GridEXColumn currentColumn;
        private int firstShown;
        private GridEXRow editRow;
        private GridEXColumn editColumn;
        private object editInitial;
        private string editStartText;
        private bool loadingEdit;
        private GridEXRow changedRow;
        private GridEXColumn sortColumn;
        private bool sortDescending;
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        private string hotToolTip;

        public GridEX()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            rootTable = new GridEXTable(this, "", 0);
            SelectedItems = new GridEXSelectedItemCollection(this);
            EditorsControlStyle = new EditorsControlStyle();
            ColumnHeaders = InheritableBoolean.True;
            GroupByBoxVisible = true;
            UpdateOnLeave = true;
            editBox = new TextBox { BorderStyle = BorderStyle.None, Visible = false };
            editBox.TextChanged += EditBox_TextChanged;
            editBox.KeyDown += EditBox_KeyDown;
            editBox.KeyPress += (s, e) => OnKeyPress(e);
            scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };
            scrollBar.Scroll += ScrollBar_Scroll;
            Controls.Add(editBox);
            Controls.Add(scrollBar);
        }

        #region Settings

        /// <summary>A click on a cell also opens its editor.</summary>
        public bool AutoEdit { get; set; }
        /// <summary>Leaving the grid writes the current row's pending cell values.</summary>
        public bool UpdateOnLeave { get; set; }
        public bool ColumnAutoResize { get { return autoResize; } set { autoResize = value; Invalidate(); } }
        private bool autoResize;
        public InheritableBoolean ColumnHeaders { get; set; }
        public bool GroupByBoxVisible { get { return groupBox; } set { groupBox = value; Invalidate(); } }
        private bool groupBox;
        public GridLines GridLines { get; set; }
        public ScrollBars ScrollBars { get; set; }
        /// <summary>
        /// Stored only and never read when painting in this stub, unlike the real grid, whose look
        /// follows the chosen visual style.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public EditorsControlStyle EditorsControlStyle { get; private set; }
        public BorderStyle BorderStyle { get { return borderStyle; } set { borderStyle = value; Invalidate(); } }

        public GridEXTable RootTable { get { return rootTable; } }
        /// <summary>The current row's table (the root table when there is no current row).</summary>
        public GridEXTable CurrentTable { get { var r = GetRow(); return r != null ? r.Table : rootTable; } }
        public GridEXFormatStyle RowFormatStyle { get { return rootTable.RowFormatStyle; } }
        public bool Hierarchical { get { return rootTable.ChildTables.Count > 0; } }
        public GridEXSelectedItemCollection SelectedItems { get; private set; }

        /// <summary>Sets the tables' columns, groups and child tables from the layout.</summary>
        public GridEXLayout DesignTimeLayout
        {
            get { return layout; }
            set { layout = value; if (value != null) value.ApplyTo(rootTable); }
        }
        private GridEXLayout layout;

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        #endregion

        #region Binding and rows

        /// <summary>
        /// The items shown. With no columns yet, a column is made for each property of the first
        /// item. The first row becomes current.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                EndEditing(false);
                if (bindingList != null) bindingList.ListChanged -= List_ListChanged;
                dataSource = value;
                var set = value as DataSet;
                object source = set != null && set.Tables.Count > 0 ? set.Tables[0] : value;
                list = source == null ? null
                    : ListBindingHelper.GetList(source) as IList ?? ((IEnumerable)source).Cast<object>().ToList();
                bindingList = list as IBindingList;
                if (bindingList != null) bindingList.ListChanged += List_ListChanged;
                if (rootTable.Columns.Count == 0 && list != null && list.Count > 0)
                    foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(list[0]))
                        if (p.IsBrowsable) rootTable.Columns.Add(new GridEXColumn { Key = p.Name, DataMember = p.Name });
                row = -1;
                firstShown = 0;
                StructureChanged();
                EnsureRows();
                if (currentColumn == null) currentColumn = rootTable.VisibleColumns.FirstOrDefault(c => c.Selectable);
                if (shown.Count > 0)
                {
                    row = 0;
                    SelectCurrentRow();
                }
            }
        }

        public event EventHandler RowCountChanged;

        public int RowCount { get { EnsureRows(); return shown.Count; } }

        /// <summary>The current row, or null.</summary>
        public GridEXRow GetRow() { return GetRow(Row); }

        /// <summary>The i-th row shown (records, group rows and child rows, top to bottom), or null.</summary>
        public GridEXRow GetRow(int position)
        {
            EnsureRows();
            return position >= 0 && position < shown.Count ? shown[position] : null;
        }

        /// <summary>The top-level rows (group rows when the root table is grouped).</summary>
        public GridEXRow[] GetRows()
        {
            EnsureRows();
            return roots.ToArray();
        }

        internal int PositionOf(GridEXRow r)
        {
            EnsureRows();
            return shown.IndexOf(r);
        }

        internal void StructureChanged()
        {
            rowsValid = false;
            if (currentColumn != null && currentColumn.Table == null) currentColumn = null;
            Invalidate();
        }

        private void List_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) StructureChanged();
        }

        /// <summary>Builds the rows again after a change, then raises FormattingRow for each.</summary>
        private void EnsureRows()
        {
            if (rowsValid) return;
            rowsValid = true;
            int oldCount = shown.Count;
            var records = new List<GridEXRow>();
            if (list != null)
                foreach (object item in list) records.Add(NewRecord(rootTable, item));
            if (sortColumn != null && sortColumn.Table == rootTable)
            {
                var sorted = records.OrderBy(r => r.Cells[sortColumn].Value, Comparer<object>.Default);
                records = (sortDescending ? sorted.Reverse() : sorted).ToList();
            }
            roots = rootTable.Groups.Count > 0 ? Group(records, 0) : records;
            shown = new List<GridEXRow>();
            foreach (var r in roots) AddShown(r);
            totalRow = null;
            if (rootTable.Columns.Cast<GridEXColumn>().Any(c => c.AggregateFunction != AggregateFunction.None))
            {
                totalRow = new GridEXRow(this, rootTable, RowType.TotalRow, null);
                totalRow.ChildRows.AddRange(roots);
            }
            if (row >= shown.Count) row = shown.Count - 1;
            if (SelectedItems.Count > 0) SelectCurrentRow();
            UpdateScrollBar();
            foreach (var r in shown.ToList()) OnFormattingRow(new RowLoadEventArgs(r));
            if (totalRow != null) OnFormattingRow(new RowLoadEventArgs(totalRow));
            if (oldCount != shown.Count) OnRowCountChanged(EventArgs.Empty);
        }

        private GridEXRow NewRecord(GridEXTable table, object item)
        {
            var record = new GridEXRow(this, table, RowType.Record, item);
            foreach (var child in table.ChildTables)
            {
                var property = TypeDescriptor.GetProperties(item).Find(child.DataMember, true);
                var items = property == null ? null : property.GetValue(item) as IEnumerable;
                if (items != null && !(items is string))
                    foreach (object childItem in items) record.ChildRows.Add(NewRecord(child, childItem));
            }
            return record;
        }

        private List<GridEXRow> Group(List<GridEXRow> records, int level)
        {
            var column = rootTable.Groups[level].Column;
            var headers = new List<GridEXRow>();
            foreach (var group in records.GroupBy(r => r.Cells[column].Value))
            {
                var header = new GridEXRow(this, rootTable, RowType.GroupHeader, null) { GroupColumn = column, GroupValue = group.Key };
                var members = group.ToList();
                header.ChildRows.AddRange(level + 1 < rootTable.Groups.Count ? Group(members, level + 1) : members);
                headers.Add(header);
            }
            return headers;
        }

        private void AddShown(GridEXRow r)
        {
            shown.Add(r);
            // Every child row and group member is always added to shown, so nothing can be
            // collapsed in this stub, whereas the real grid lets group rows and parent rows be
            // expanded and collapsed.
            foreach (var child in r.ChildRows) AddShown(child);
        }

        /// <summary>
        /// Selects the first row after startRow (before it, for a negative direction) whose
        /// column value meets the condition; false when there is none.
        /// </summary>
        public bool Find(GridEXColumn column, ConditionOperator conditionOperator, object value, int startRow, int direction)
        {
            EnsureRows();
            int step = direction < 0 ? -1 : 1;
            for (int i = startRow + step; i >= 0 && i < shown.Count; i += step)
            {
                var cell = shown[i].RowType == RowType.Record ? shown[i].Cells[column] : null;
                // Only ConditionOperator.Equal is tested in this stub, so any other operator never
                // matches and Find returns false, unlike the real grid's Find, which applies the
                // operator it is given.
                if (cell != null && conditionOperator == ConditionOperator.Equal && ValuesEqual(cell.Value, value))
                {
                    Row = i;
                    return true;
                }
            }
            return false;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || b == null) return a == b;
            return a.Equals(b) || a.Equals(GridEXCell.ConvertTo(b, a.GetType()));
        }

        #endregion

        #region Current cell and selection

        /// <summary>Position of the current row (-1 for none); setting it also selects the row.</summary>
        public int Row
        {
            get { EnsureRows(); return row; }
            set
            {
                MoveTo(value, currentColumn);
                SelectCurrentRow();
            }
        }

        /// <summary>Index of the current column in its table (-1 for none).</summary>
        public int Col
        {
            get { return currentColumn == null ? -1 : currentColumn.Index; }
            set
            {
                var columns = CurrentTable.Columns;
                MoveTo(Row, value >= 0 && value < columns.Count ? columns[value] : null);
            }
        }

        public GridEXColumn CurrentColumn
        {
            get { return currentColumn; }
            set { MoveTo(Row, value); }
        }

        public event CurrentCellChangingEventHandler CurrentCellChanging;
        public event EventHandler CurrentCellChanged;

        /// <summary>
        /// Ends an open edit, writes the pending values of a row being left, raises
        /// CurrentCellChanging (which can cancel) and CurrentCellChanged.
        /// </summary>
        private void MoveTo(int newRow, GridEXColumn column)
        {
            EnsureRows();
            if (newRow < -1 || newRow >= shown.Count || (newRow == row && column == currentColumn)) return;
            EndEditing(true);
            if (newRow != row && GetRow() != null) GetRow().EndEdit();
            var e = new CurrentCellChangingEventArgs(column, newRow >= 0 ? shown[newRow] : null);
            OnCurrentCellChanging(e);
            if (e.Cancel) return;
            row = newRow;
            currentColumn = column;
            ScrollTo(row);
            OnCurrentCellChanged(EventArgs.Empty);
            Invalidate();
        }

        private void SelectCurrentRow()
        {
            var r = GetRow();
            if (SelectedItems.Count == 1 && SelectedItems[0] == r) return;
            SelectedItems.Clear();
            if (r != null) SelectedItems.Add(r);
        }

        internal void SelectionChanged()
        {
            OnSelectionChanged(EventArgs.Empty);
            Invalidate();
        }

        #endregion

        #region Editing

        public EditMode EditMode
        {
            get { return editRow != null ? EditMode.EditOn : EditMode.EditOff; }
            set
            {
                if (value == EditMode.EditOn) StartEditing(null);
                else EndEditing(true);
            }
        }

        /// <summary>The editor over the current cell while EditMode is EditOn; otherwise null.</summary>
        public TextBox EditTextBox { get { return editRow != null ? editBox : null; } }

        /// <summary>Opens the editor on the current cell (not for NoEdit columns) after EditingCell.</summary>
        private void StartEditing(string typed)
        {
            var r = GetRow();
            var c = currentColumn;
            if (editRow != null || r == null || c == null || r.RowType != RowType.Record || c.EditType == EditType.NoEdit || !AllowEdit)
                return;
            var cell = r.Cells[c];
            if (cell == null) return;
            var e = new EditingCellEventArgs(c, cell.Value);
            OnEditingCell(e);
            if (e.Cancel) return;
            // Every editable column gets the same plain text box in this stub, whatever its
            // EditType, whereas the real grid opens a drop-down, check box or other editor to
            // match the column's EditType.
            editRow = r;
            editColumn = c;
            editInitial = cell.Value;
            loadingEdit = true;
            editBox.Text = editStartText = typed ?? (e.Value == null ? "" : c.FormatValue(e.Value, c.FormatString, c.FormatMode));
            loadingEdit = false;
            editBox.Font = Font;
            editBox.TextAlign = c.TextAlignment == TextAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            var bounds = GetCellBounds(row, c);
            editBox.SetBounds(bounds.X + 2, bounds.Y + 3, Math.Max(bounds.Width - 4, 1), Math.Max(bounds.Height - 5, 1));
            editBox.Visible = true;
            if (ContainsFocus) editBox.Focus();
            editBox.SelectionStart = editBox.Text.Length;
            OnEditModeChanged(EventArgs.Empty);
        }

        /// <summary>The drop-down of a combo turns editing off.</summary>
        internal bool AllowEdit { get; set; } = true;

        /// <summary>Closes the editor; with commit, a changed text is stored in the cell.</summary>
        private void EndEditing(bool commit)
        {
            if (editRow == null) return;
            var r = editRow;
            var c = editColumn;
            string text = editBox.Text;
            bool focused = editBox.ContainsFocus;
            editRow = null;
            editColumn = null;
            editBox.Visible = false;
            if (focused) Focus();
            if (!commit) OnCellEditCanceled(new ColumnActionEventArgs(c));
            else if (text != editStartText) Commit(r, c, text);
            OnEditModeChanged(EventArgs.Empty);
            Invalidate();
        }

        /// <summary>
        /// Stores the edited text: ParseEditValue, UpdatingCell, the value and the
        /// typed text in the cell, CellUpdated, CellEdited, UpdatingRecord (can cancel), the row's
        /// values written to its item, RecordUpdated; then the row and totals are formatted again and
        /// the grid lays itself out.
        /// </summary>
        private void Commit(GridEXRow r, GridEXColumn c, string text)
        {
            var cell = r.Cells[c];
            var parse = new ParseEditValueEventArgs(c, text, Parse(cell, text));
            OnParseEditValue(parse);
            var updating = new UpdatingCellEventArgs(c, editInitial, parse.Value);
            OnUpdatingCell(updating);
            cell.Value = updating.Value;
            cell.Text = text;
            OnCellUpdated(new ColumnActionEventArgs(c));
            OnCellEdited(new ColumnActionEventArgs(c));
            var record = new CancelEventArgs();
            OnUpdatingRecord(record);
            if (!record.Cancel)
            {
                r.EndEdit();
                changedRow = null;
                OnRecordUpdated(EventArgs.Empty);
            }
            r.ClearTexts();
            OnFormattingRow(new RowLoadEventArgs(r));
            if (totalRow != null)
            {
                totalRow.ClearTexts();
                OnFormattingRow(new RowLoadEventArgs(totalRow));
            }
            PerformLayout();
        }

        /// <summary>
        /// The text read in the cell's type (numbers may keep format symbols and separators); the
        /// column's EmptyStringValue for no text; the old value when the text does not read.
        /// </summary>
        private object Parse(GridEXCell cell, string text)
        {
            if (text.Length == 0) return cell.Column.EmptyStringValue;
            var type = cell.ValueType;
            var culture = CultureInfo.CurrentCulture;
            try
            {
                if (type == typeof(string) || type == typeof(object)) return text;
                if (type != typeof(decimal) && (!type.IsPrimitive || type == typeof(bool) || type == typeof(char)))
                    return TypeDescriptor.GetConverter(type).ConvertFromString(null, culture, text);
                var nf = culture.NumberFormat;
                var number = new string(text.Where(ch => char.IsDigit(ch) || ch == '-' || ch == '(' || ch == ')'
                    || nf.NumberDecimalSeparator.IndexOf(ch) >= 0 || nf.NumberGroupSeparator.IndexOf(ch) >= 0).ToArray());
                return Convert.ChangeType(decimal.Parse(number, NumberStyles.Number | NumberStyles.AllowParentheses, culture), type, culture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException
                                      || e is NotSupportedException || e is ArgumentException)
            {
                return editInitial;
            }
        }

        private void CancelEditing()
        {
            var e = new ColumnActionCancelEventArgs(editColumn);
            OnCancelingCellEdit(e);
            if (!e.Cancel) EndEditing(false);
        }

        private void EditBox_TextChanged(object sender, EventArgs e)
        {
            if (loadingEdit || editRow == null) return;
            if (changedRow != editRow)
            {
                changedRow = editRow;
                OnFirstChange(new RowActionEventArgs(editRow));
            }
            OnCellValueChanged(new ColumnActionEventArgs(editColumn));
        }

        /// <summary>The editor's keys reach the grid's KeyDown first; a handled key goes no further.</summary>
        private void EditBox_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled || editRow == null) return;
            switch (e.KeyCode)
            {
                case Keys.Enter: EndEditing(true); break;
                case Keys.Escape: CancelEditing(); break;
                case Keys.Up: case Keys.Down: case Keys.Tab: Navigate(e.KeyCode, e.Shift); break;
                default: return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        #endregion

        #region Keyboard, mouse and scrolling

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Enter: case Keys.Tab:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || editRow != null) return;
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.F2) StartEditing(null);
            else if (!Navigate(e.KeyCode, e.Shift)) return;
            e.Handled = true;
        }

        /// <summary>A typed character opens the editor on the current cell and goes into it.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            bool start = editRow == null && !char.IsControl(e.KeyChar);
            if (start) StartEditing("");
            base.OnKeyPress(e);
            if (start && editRow != null)
            {
                if (!e.Handled) editBox.SelectedText = e.KeyChar.ToString();
                e.Handled = true;
                editBox.Focus();
            }
        }

        private bool Navigate(Keys key, bool back)
        {
            switch (key)
            {
                case Keys.Up: Row = Math.Max(Row - 1, 0); return true;
                case Keys.Down: Row = Math.Min(Row + 1, RowCount - 1); return true;
                case Keys.Left: case Keys.Right: case Keys.Tab:
                    var columns = CurrentTable.VisibleColumns.Where(c => c.Selectable).ToList();
                    int i = columns.IndexOf(currentColumn) + (key == Keys.Left || back ? -1 : 1);
                    if (i >= 0 && i < columns.Count) CurrentColumn = columns[i];
                    return true;
            }
            return false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (!ContainsFocus) Focus();
            EnsureRows();
            // Group boxes are fixed 100-pixel slots here, and a click in one only raises
            // OnGroupByBoxHeaderClick. The real grid also lets columns be dragged into and out of
            // the group-by box to change the grouping.
            if (e.Y < GroupBoxHeight)
            {
                var group = rootTable.Groups.ElementAtOrDefault(e.X / 100);
                if (group != null) OnGroupByBoxHeaderClick(new GroupActionEventArgs(group));
                return;
            }
            if (e.Y < RowsTop)
            {
                var header = ColumnAt(rootTable, e.X);
                if (header == null) return;
                sortDescending = header == sortColumn && !sortDescending;
                sortColumn = header;
                StructureChanged();
                OnSortKeysChanged(EventArgs.Empty);
                return;
            }
            int i = RowAt(e.Y);
            if (i >= shown.Count) return;
            var column = ColumnAt(shown[i].Table, e.X);
            Row = i;
            if (column != null && column.Selectable) CurrentColumn = column;
            if (AutoEdit && column != null && column == currentColumn && row == i) StartEditing(null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int i = RowAt(e.Y);
            var r = e.Y >= RowsTop ? GetRow(i) : null;
            var cell = r == null ? null : r.Cells[ColumnAt(r.Table, e.X)];
            string text = cell == null ? null : cell.ToolTipText;
            if (text == hotToolTip) return;
            hotToolTip = text;
            toolTip.SetToolTip(this, text);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            VerticalScrollPosition = firstShown - e.Delta / 40;
        }

        protected override void OnLeave(EventArgs e)
        {
            EndEditing(true);
            if (UpdateOnLeave && GetRow() != null) GetRow().EndEdit();
            base.OnLeave(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateScrollBar();
        }

        /// <summary>Index of the first row shown.</summary>
        public int VerticalScrollPosition
        {
            get { return firstShown; }
            set
            {
                int v = Math.Max(0, Math.Min(value, Math.Max(0, RowCount - VisibleRowCount)));
                if (v == firstShown) return;
                firstShown = v;
                if (scrollBar.Visible) scrollBar.Value = Math.Min(v, scrollBar.Maximum);
                OnScroll(EventArgs.Empty);
                Invalidate();
            }
        }

        private void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            OnScrollBarScroll((int)e.Type);
            OnScrollBarScrollEvent(e);
            OnScroll(e);
            VerticalScrollPosition = e.NewValue;
        }

        private void ScrollTo(int position)
        {
            if (position < 0) return;
            if (position < firstShown) VerticalScrollPosition = position;
            else if (position >= firstShown + VisibleRowCount) VerticalScrollPosition = position - VisibleRowCount + 1;
        }

        private void UpdateScrollBar()
        {
            int count = shown.Count;
            scrollBar.Visible = ScrollBars != ScrollBars.None && count > VisibleRowCount;
            if (!scrollBar.Visible) return;
            scrollBar.Maximum = count - 1;
            scrollBar.LargeChange = Math.Max(1, VisibleRowCount);
        }

        #endregion

        #region Layout and painting

        private int RowHeight { get { return Font.Height + 6; } }
        private int GroupBoxHeight { get { return GroupByBoxVisible ? RowHeight + 8 : 0; } }
        private int RowsTop { get { return GroupBoxHeight + (ColumnHeaders != InheritableBoolean.False ? RowHeight : 0); } }
        private int RowsWidth { get { return ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0); } }
        private int VisibleRowCount { get { return Math.Max(1, (ClientSize.Height - RowsTop) / RowHeight - (totalRow != null ? 1 : 0)); } }

        /// <summary>
        /// A row is one line high, or as many lines as its tallest cell of a WordWrap column takes
        /// at the column's width, up to the column's MaxLines.
        /// </summary>
        private int HeightOf(GridEXRow r)
        {
            int lines = 1;
            foreach (var p in ColumnBounds(r.Table, 0))
                if (p.Key.WordWrap && p.Key.MaxLines > 1)
                    lines = Math.Max(lines, Math.Min(p.Key.MaxLines, (TextRenderer.MeasureText(r.Cells[p.Key].Text, Font,
                        new Size(Math.Max(p.Value.Width - 4, 1), 0), TextFormatFlags.WordBreak).Height + Font.Height - 1) / Font.Height));
            return RowHeight + (lines - 1) * Font.Height;
        }

        /// <summary>Position of the shown row at a height in the grid (RowCount below the last row).</summary>
        private int RowAt(int y)
        {
            int i = firstShown;
            for (y -= RowsTop; i < shown.Count && y >= HeightOf(shown[i]); i++) y -= HeightOf(shown[i]);
            return i;
        }

        /// <summary>Left edge and width of each shown column of a table (scaled to fit with ColumnAutoResize).</summary>
        private IEnumerable<KeyValuePair<GridEXColumn, Rectangle>> ColumnBounds(GridEXTable table, int y, int height = 0)
        {
            var columns = table.VisibleColumns.ToList();
            int x = table.HierarchyLevel * Indent;
            int total = columns.Sum(c => c.Width);
            float scale = ColumnAutoResize && total > 0 ? (float)(RowsWidth - x) / total : 1;
            foreach (var c in columns)
            {
                int w = (int)(c.Width * scale);
                yield return new KeyValuePair<GridEXColumn, Rectangle>(c, new Rectangle(x, y, w, height > 0 ? height : RowHeight));
                x += w;
            }
        }

        private GridEXColumn ColumnAt(GridEXTable table, int x)
        {
            return ColumnBounds(table, 0).Where(p => x >= p.Value.Left && x < p.Value.Right).Select(p => p.Key).FirstOrDefault();
        }

        /// <summary>Where the cell of a shown row and a column is drawn (empty when not shown).</summary>
        public Rectangle GetCellBounds(int position, GridEXColumn column)
        {
            var r = GetRow(position);
            if (r == null || column == null) return Rectangle.Empty;
            int y = RowsTop;
            for (int i = firstShown; i < position; i++) y += HeightOf(shown[i]);
            for (int i = position; i < firstShown; i++) y -= HeightOf(shown[i]);
            return ColumnBounds(r.Table, y, HeightOf(r)).Where(p => p.Key == column).Select(p => p.Value).FirstOrDefault();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            editBox.Font = Font;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            EnsureRows();
            var g = e.Graphics;
            if (GroupByBoxVisible)
            {
                g.FillRectangle(SystemBrushes.ControlDark, 0, 0, RowsWidth, GroupBoxHeight);
                for (int i = 0; i < rootTable.Groups.Count; i++)
                {
                    var box = new Rectangle(i * 100 + 4, 4, 96, RowHeight);
                    g.FillRectangle(SystemBrushes.Control, box);
                    TextRenderer.DrawText(g, rootTable.Groups[i].Column.Caption, Font, box, ForeColor, TextFormatFlags.VerticalCenter);
                }
            }
            if (ColumnHeaders != InheritableBoolean.False)
                foreach (var p in ColumnBounds(rootTable, GroupBoxHeight))
                {
                    g.FillRectangle(SystemBrushes.Control, p.Value);
                    g.DrawRectangle(SystemPens.ControlDark, p.Value.X, p.Value.Y, p.Value.Width - 1, p.Value.Height - 1);
                    DrawText(g, p.Key.Caption, Font, p.Value, ForeColor, p.Key.HeaderAlignment);
                }
            int y = RowsTop;
            for (int i = firstShown; i < shown.Count && y < ClientSize.Height; y += HeightOf(shown[i]), i++)
                PaintRow(g, shown[i], i, y);
            if (totalRow != null) PaintRow(g, totalRow, -1, y);
            if (BorderStyle == BorderStyle.Fixed3D) ControlPaint.DrawBorder3D(g, ClientRectangle);
            else if (BorderStyle == BorderStyle.FixedSingle) ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
        }

        private void PaintRow(Graphics g, GridEXRow r, int position, int y)
        {
            var style = position % 2 == 1 && !r.Table.AlternatingRowFormatStyle.BackColor.IsEmpty
                ? r.Table.AlternatingRowFormatStyle : r.Table.RowFormatStyle;
            bool selected = SelectedItems.Contains(r);
            Color back = selected ? SystemColors.Highlight : r.RowType != RowType.Record ? SystemColors.Control
                : style.BackColor.IsEmpty ? BackColor : style.BackColor;
            Color fore = selected ? SystemColors.HighlightText : style.ForeColor.IsEmpty ? ForeColor : style.ForeColor;
            int height = HeightOf(r);
            var line = new Rectangle(r.Table.HierarchyLevel * Indent, y, RowsWidth, height);
            using (var brush = new SolidBrush(back)) g.FillRectangle(brush, line);
            if (r.RowType == RowType.GroupHeader)
            {
                var c = r.GroupColumn;
                DrawText(g, (c.DefaultGroupPrefix ?? c.Caption + ":") + " " + r.Cells[c].Text, Font, line, fore, TextAlignment.Near);
            }
            foreach (var p in ColumnBounds(r.Table, y, height))
            {
                var cell = r.Cells[p.Key];
                if (r.RowType == RowType.GroupHeader && (p.Key == r.GroupColumn || p.Key.AggregateFunction == AggregateFunction.None))
                    continue;
                Color cellBack = back, cellFore = fore;
                var font = Font;
                var styles = r.Table.FormatConditions.Where(f => f.FormatStyle != null && f.AppliesTo(r, p.Key))
                    .Select(f => f.FormatStyle).Concat(new[] { cell.FormatStyle }).Where(s => s != null);
                foreach (var s in styles)
                {
                    if (!s.BackColor.IsEmpty) cellBack = s.BackColor;
                    if (!s.ForeColor.IsEmpty && !selected) cellFore = s.ForeColor;
                    font = s.Font;
                }
                if (cellBack != back)
                    using (var brush = new SolidBrush(cellBack)) g.FillRectangle(brush, p.Value);
                var textBounds = p.Value;
                if (cell.Image != null)
                {
                    g.DrawImage(cell.Image, p.Value.X + 2, p.Value.Y + (height - 16) / 2, 16, 16);
                    textBounds = new Rectangle(textBounds.X + 18, textBounds.Y, textBounds.Width - 18, textBounds.Height);
                }
                bool wrap = p.Key.WordWrap && p.Key.MaxLines > 1;
                if (wrap) textBounds.Inflate(0, -Math.Max(0, height - RowHeight - (p.Key.MaxLines - 1) * Font.Height) / 2);
                if (r.RowType != RowType.GroupHeader || p.Key.AggregateFunction != AggregateFunction.None)
                    DrawText(g, cell.Text, font, textBounds, cellFore, p.Key.TextAlignment, wrap);
                g.DrawLine(SystemPens.ControlLight, p.Value.Right - 1, y, p.Value.Right - 1, y + height - 1);
            }
            if (GridLines != GridLines.Vertical)
                g.DrawLine(SystemPens.ControlLight, line.Left, y + height - 1, line.Right, y + height - 1);
        }

        private static void DrawText(Graphics g, string text, Font font, Rectangle bounds, Color color, TextAlignment alignment, bool wrap = false)
        {
            var flags = TextFormatFlags.VerticalCenter | (wrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine) | TextFormatFlags.EndEllipsis
                        | (alignment == TextAlignment.Far ? TextFormatFlags.Right
                           : alignment == TextAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(g, text, font, Rectangle.Inflate(bounds, -2, 0), color, flags);
        }

        #endregion

        #region On... methods

        protected virtual void OnRowCountChanged(EventArgs e) { if (RowCountChanged != null) RowCountChanged(this, e); }
        protected virtual void OnCurrentCellChanging(CurrentCellChangingEventArgs e) { if (CurrentCellChanging != null) CurrentCellChanging(this, e); }
        protected virtual void OnCurrentCellChanged(EventArgs e) { if (CurrentCellChanged != null) CurrentCellChanged(this, e); }
        /// <summary>
        /// From here on the bodies are empty in this stub, so no SelectionChanged, FormattingRow,
        /// EditingCell or similar public event reaches a form. The real GridEX exposes these as
        /// events that callers subscribe to, while here only an override in a subclass sees them.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e) { }
        protected virtual void OnFormattingRow(RowLoadEventArgs e) { }
        protected virtual void OnEditingCell(EditingCellEventArgs e) { }
        protected virtual void OnEditModeChanged(EventArgs e) { }
        protected virtual void OnFirstChange(RowActionEventArgs e) { }
        protected virtual void OnCellValueChanged(ColumnActionEventArgs e) { }
        protected virtual void OnParseEditValue(ParseEditValueEventArgs e) { }
        protected virtual void OnUpdatingCell(UpdatingCellEventArgs e) { }
        protected virtual void OnCellUpdated(ColumnActionEventArgs e) { }
        protected virtual void OnCellEdited(ColumnActionEventArgs e) { }
        protected virtual void OnUpdatingRecord(CancelEventArgs e) { }
        protected virtual void OnRecordUpdated(EventArgs e) { }
        protected virtual void OnCancelingCellEdit(ColumnActionCancelEventArgs e) { }
        protected virtual void OnCellEditCanceled(ColumnActionEventArgs e) { }
        protected virtual void OnSortKeysChanged(EventArgs e) { }
        protected virtual void OnGroupsChanging(GroupsChangingEventArgs e) { }
        protected virtual void OnGroupsChanged(GroupsChangedEventArgs e) { }
        protected virtual void OnGroupByBoxHeaderClick(GroupActionEventArgs e) { }
        protected virtual void OnScroll(EventArgs e) { }
        protected virtual void OnScroll(ScrollEventArgs e) { }
        protected virtual void OnScrollBarScroll(int scrollCode) { }
        protected virtual void OnScrollBarScrollEvent(ScrollEventArgs e) { }
        // Raised by parts of the grid that no caller turns on here (adding and deleting records
        // from the grid, drop-down and custom editors): no row of this grid raises them.
        protected virtual void OnRecordAdded(EventArgs e) { }
        protected virtual void OnDeletingRecord(RowActionCancelEventArgs e) { }
        protected virtual void OnDeletingRecords(CancelEventArgs e) { }
        protected virtual void OnRecordsDeleted(EventArgs e) { }
        protected virtual void OnDropDown(ColumnActionEventArgs e) { }
        protected virtual void OnDropDownHide(DropDownHideEventArgs e) { }
        protected virtual void OnInitCustomEdit(InitCustomEditEventArgs e) { }
        protected virtual void OnEndCustomEdit(EndCustomEditEventArgs e) { }

        internal void RaiseGroupsChanging(GroupsChangingEventArgs e) { OnGroupsChanging(e); }
        internal void RaiseGroupsChanged(GroupsChangedEventArgs e) { OnGroupsChanged(e); }

        #endregion
    }
}
