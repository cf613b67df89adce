// Stand-in for the UltraGrid control (Infragistics.Win.UltraWinGrid): shows the rows of a bound
// DataSet's table in a plain DataGridView, with the layout's column order and hidden columns,
// sorting on header click, filtering by a header menu or a filter row, grouping by the columns
// dropped on the group-by box, and a column chooser.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    /// <summary>
    /// The arguments carry nothing in this stub; UltraGrid's give the layout being initialized
    /// through their Layout property.
    /// </summary>
    public class InitializeLayoutEventArgs : EventArgs
    {
    }

    public class UltraGrid : Control, ISupportInitialize
    {
        /// <summary>The display row that holds the filter cells.</summary>
        private static readonly object FilterRow = new object();

        private readonly DataGridView view = new DataGridView();
        private readonly FlowLayoutPanel groupByBox = new FlowLayoutPanel();
        /// <summary>Display rows: FilterRow, a group's caption (string) or a DataRowView.</summary>
        private readonly List<object> rows = new List<object>();
        private bool refreshing;
        private int dragColumn = -1;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(RefreshView);
            view.Dock = DockStyle.Fill;
            view.VirtualMode = true;
            view.AllowUserToAddRows = false;
            view.AllowUserToDeleteRows = false;
            view.AllowUserToOrderColumns = true;
            view.RowHeadersWidth = 24;
            view.CellValueNeeded += (s, e) => e.Value = CellValue(rows[e.RowIndex], ColumnAt(e.ColumnIndex));
            view.CellValuePushed += (s, e) => SetFilter(ColumnAt(e.ColumnIndex), e.Value as string);
            // Only filter-row cells take edits in this stub, so data cells are always read-only,
            // unlike UltraGrid, where cells can be edited unless the layout forbids it.
            view.CellBeginEdit += (s, e) => e.Cancel = rows[e.RowIndex] != FilterRow;
            view.EditingControlShowing += OnEditingControlShowing;
            view.CellFormatting += OnCellFormatting;
            view.RowPostPaint += OnRowPostPaint;
            view.RowHeaderMouseClick += (s, e) =>
            {
                if (rows[e.RowIndex] == FilterRow && DisplayLayout.Override.FilterClearButtonLocation == FilterClearButtonLocation.RowAndCell)
                    Root.ColumnFilters.ClearAllFilters();
            };
            view.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            view.CellMouseDown += (s, e) => dragColumn = e.RowIndex == -1 && e.Button == MouseButtons.Left ? e.ColumnIndex : -1;
            // A click on the top-left header cell always opens the column chooser in this stub;
            // UltraGrid offers a chooser button there only when its row selector header is set to
            // show one.
            view.CellMouseClick += (s, e) => { if (e.RowIndex == -1 && e.ColumnIndex == -1) ShowColumnChooser(); };
            view.MouseMove += OnViewMouseMove;
            view.ColumnWidthChanged += (s, e) => { if (!refreshing) ColumnAt(e.Column.Index).Width = e.Column.Width; };
            view.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            groupByBox.Dock = DockStyle.Top;
            groupByBox.AllowDrop = true;
            groupByBox.Visible = false;
            groupByBox.BackColor = SystemColors.ControlDark;
            groupByBox.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(typeof(UltraGridColumn)) ? DragDropEffects.Move : DragDropEffects.None;
            groupByBox.DragDrop += (s, e) => GroupBy((UltraGridColumn)e.Data.GetData(typeof(UltraGridColumn)), true);
            Controls.Add(view);
            Controls.Add(groupByBox);
        }

        public UltraGridLayout DisplayLayout { get; }

        public event InitializeLayoutEventHandler InitializeLayout;

        public event BeforeColumnChooserDisplayedEventHandler BeforeColumnChooserDisplayed;

        private UltraGridBand Root => DisplayLayout.Bands.List.FirstOrDefault();

        private bool FilteringOn => DisplayLayout.Override.AllowRowFiltering == DefaultableBoolean.True;

        private bool Grouped => DisplayLayout.ViewStyleBand == ViewStyleBand.OutlookGroupBy && Root.GroupByColumns.Any();

        /// <summary>
        /// Binds the grid to a table of the DataSet (the first when dataMember is null): builds a band
        /// for it and for each table nested under it, raises InitializeLayout and shows the rows.
        /// </summary>
        public void SetDataBinding(DataSet dataSource, string dataMember)
        {
            DataTable table = dataMember == null ? dataSource.Tables[0] : dataSource.Tables[dataMember];
            DisplayLayout.Bands.List.Clear();
            AddBands(table);
            InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs());
            RefreshView();
        }

        private void AddBands(DataTable table)
        {
            DisplayLayout.Bands.List.Add(new UltraGridBand(DisplayLayout, table));
            foreach (DataRelation relation in table.ChildRelations)
                AddBands(relation.ChildTable);
        }

        /// <summary>Opens the column chooser; BeforeColumnChooserDisplayed can set it up first.</summary>
        public void ShowColumnChooser()
        {
            var dialog = new ColumnChooserDialog();
            dialog.ColumnChooserControl.SourceGrid = this;
            BeforeColumnChooserDisplayed?.Invoke(this, new BeforeColumnChooserDisplayedEventArgs(dialog));
            dialog.Show(FindForm());
        }

        /// <summary>The rows as shown (group captions and data rows), without the filter row.</summary>
        internal IEnumerable<object> DisplayRows => rows.Where(r => r != FilterRow);

        /// <summary>A display row's value in a column: a group's caption shows in the first visible column.</summary>
        internal object CellValue(object row, UltraGridColumn column)
        {
            if (row == FilterRow)
                return column.Band.ColumnFilters.Operand(column);
            if (row is DataRowView dataRow)
                return dataRow[column.Key];
            return column == column.Band.VisibleColumns.FirstOrDefault() ? row : null;
        }

        private UltraGridColumn ColumnAt(int viewIndex) => Root.Columns[view.Columns[viewIndex].Name];

        internal static bool IsGroupRow(object row) => row is string;

        private void RefreshView()
        {
            UltraGridBand band = Root;
            if (band == null || refreshing)
                return;
            refreshing = true;
            try
            {
                UltraGridOverride settings = DisplayLayout.Override;
                // The view's columns are the band's in their visible order, made again when it changes.
                if (!view.Columns.Cast<DataGridViewColumn>().Select(c => c.Name).SequenceEqual(band.Order.Select(c => c.Key)))
                {
                    view.RowCount = 0;
                    view.Columns.Clear();
                    foreach (UltraGridColumn column in band.Order)
                        view.Columns.Add(new DataGridViewTextBoxColumn { Name = column.Key, HeaderText = column.Key, SortMode = DataGridViewColumnSortMode.Programmatic });
                }
                foreach (DataGridViewColumn viewColumn in view.Columns)
                {
                    UltraGridColumn column = ColumnAt(viewColumn.Index);
                    viewColumn.Visible = !column.Hidden;
                    viewColumn.Width = column.Width;
                    viewColumn.HeaderCell.SortGlyphDirection = !band.SortedColumns.Contains(column) ? SortOrder.None
                        : column.Descending ? SortOrder.Descending : SortOrder.Ascending;
                }
                view.AllowUserToResizeColumns = settings.AllowColSizing != AllowColSizing.Default;
                if (!DisplayLayout.Appearance.BackColor.IsEmpty)
                    view.BackgroundColor = view.DefaultCellStyle.BackColor = DisplayLayout.Appearance.BackColor;

                rows.Clear();
                if (FilteringOn && settings.FilterUIType == FilterUIType.FilterRow)
                    rows.Add(FilterRow);
                // Only the root band's rows are shown in this stub, with no child rows under them,
                // unlike UltraGrid, which lets each row expand to show its related rows from the
                // child bands.
                var data = new DataView(band.Table, FilteringOn ? band.ColumnFilters.Expression() : "",
                    band.SortExpression(Grouped), DataViewRowState.CurrentRows);
                List<UltraGridColumn> groups = Grouped ? band.GroupByColumns.ToList() : new List<UltraGridColumn>();
                DataRowView previous = null;
                foreach (DataRowView row in data)
                {
                    int level = groups.FindIndex(c => previous == null || !Equals(previous[c.Key], row[c.Key]));
                    for (int i = Math.Max(level, 0); level >= 0 && i < groups.Count; i++)
                        rows.Add(new string(' ', 4 * i) + groups[i].Key + ": " + row[groups[i].Key]);
                    rows.Add(previous = row);
                }
                view.RowCount = rows.Count;
                if (rows.FirstOrDefault() == FilterRow)
                {
                    view.Rows[0].Frozen = true;
                    view.Rows[0].DividerHeight = settings.SpecialRowSeparator == SpecialRowSeparator.FilterRow ? 3 : 0;
                }

                groupByBox.Visible = DisplayLayout.ViewStyleBand == ViewStyleBand.OutlookGroupBy;
                groupByBox.Height = DisplayLayout.GroupByBox.Style == GroupByBoxStyle.Compact ? 26 : 40;
                groupByBox.Controls.Clear();
                if (groups.Count == 0)
                    groupByBox.Controls.Add(new Label { Text = DisplayLayout.GroupByBox.Prompt, AutoSize = true, Margin = new Padding(6) });
                foreach (UltraGridColumn column in groups)
                {
                    var button = new Button { Text = column.Key, AutoSize = true };
                    // In this stub a click on a column's button in the group-by box ungroups the
                    // column; in UltraGrid a click there toggles the group's sort direction, and
                    // the column is dragged out of the box to ungroup it.
                    button.Click += (s, e) => GroupBy(column, false);
                    groupByBox.Controls.Add(button);
                }
            }
            finally
            {
                refreshing = false;
            }
            view.Invalidate();
        }

        private void SetFilter(UltraGridColumn column, string operand)
        {
            if (column.Band.ColumnFilters.Operand(column) != operand)
                column.Band.ColumnFilters.Set(column, operand,
                    DisplayLayout.Override.FilterOperatorDefaultValue == FilterOperatorDefaultValue.StartsWith);
        }

        private void GroupBy(UltraGridColumn column, bool group)
        {
            column.IsGroupByColumn = group;
            column.Band.SortedColumns.Remove(column);
            if (group)
                column.Band.SortedColumns.Insert(column.Band.GroupByColumns.Count(), column);
            RefreshView();
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.TextChanged -= OnFilterTextChanged;
            if (DisplayLayout.Override.FilterEvaluationTrigger == FilterEvaluationTrigger.OnCellValueChange)
                e.Control.TextChanged += OnFilterTextChanged;
        }

        private void OnFilterTextChanged(object sender, EventArgs e)
        {
            if (view.IsCurrentCellInEditMode && rows[view.CurrentCell.RowIndex] == FilterRow)
                SetFilter(ColumnAt(view.CurrentCell.ColumnIndex), ((Control)sender).Text);
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            object row = rows[e.RowIndex];
            if (row == FilterRow && !DisplayLayout.Override.FilterRowAppearance.BackColor.IsEmpty)
                e.CellStyle.BackColor = DisplayLayout.Override.FilterRowAppearance.BackColor;
            else if (IsGroupRow(row))
            {
                e.CellStyle.BackColor = SystemColors.Control;
                e.CellStyle.Font = new Font(view.Font, FontStyle.Bold);
            }
        }

        /// <summary>Draws the filter row's prompt while it holds no filter, and the separator under it.</summary>
        private void OnRowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if (rows[e.RowIndex] != FilterRow)
                return;
            UltraGridOverride settings = DisplayLayout.Override;
            Rectangle bounds = e.RowBounds;
            if (settings.SpecialRowSeparator == SpecialRowSeparator.FilterRow)
            {
                Color color = settings.SpecialRowSeparatorAppearance.BackColor.IsEmpty ? SystemColors.ControlDark : settings.SpecialRowSeparatorAppearance.BackColor;
                using (var brush = new SolidBrush(color))
                    e.Graphics.FillRectangle(brush, bounds.Left, bounds.Bottom - 3, bounds.Width, 3);
            }
            if (Root.ColumnFilters.Conditions.Count > 0 || string.IsNullOrEmpty(settings.FilterRowPrompt) || view.IsCurrentCellInEditMode)
                return;
            var text = new Rectangle(bounds.Left + view.RowHeadersWidth, bounds.Top, bounds.Width - view.RowHeadersWidth, bounds.Height - 3);
            Appearance prompt = settings.FilterRowPromptAppearance;
            if (prompt.BackColorAlpha != Alpha.Transparent && !prompt.BackColor.IsEmpty)
                using (var brush = new SolidBrush(prompt.BackColor))
                    e.Graphics.FillRectangle(brush, text);
            TextRenderer.DrawText(e.Graphics, settings.FilterRowPrompt, view.Font, text, SystemColors.GrayText, TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Left click sorts by the column (SortMulti; with Ctrl, after the columns sorted already);
        /// right click, when filtering by columns, offers the column's values to filter by.
        /// </summary>
        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            UltraGridColumn column = ColumnAt(e.ColumnIndex);
            if (e.Button == MouseButtons.Left && DisplayLayout.Override.HeaderClickAction == HeaderClickAction.SortMulti)
            {
                List<UltraGridColumn> sorted = Root.SortedColumns;
                if ((ModifierKeys & Keys.Control) == 0)
                    sorted.RemoveAll(c => c != column && !c.IsGroupByColumn);
                column.Descending = sorted.Contains(column) && !column.Descending;
                if (!sorted.Contains(column))
                    sorted.Add(column);
                RefreshView();
            }
            else if (e.Button == MouseButtons.Right && FilteringOn && DisplayLayout.Override.FilterUIType == FilterUIType.Default)
            {
                var menu = new ContextMenuStrip();
                menu.Items.Add("(Todos)", null, (s, a) => Root.ColumnFilters.Set(column, null, false));
                foreach (string value in Root.Table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column.Key])).Distinct().OrderBy(v => v).Take(100))
                    menu.Items.Add(value, null, (s, a) => Root.ColumnFilters.Set(column, value, false));
                menu.Show(view, view.PointToClient(MousePosition));
            }
        }

        /// <summary>A header dragged out of the top of the rows is dropped on the group-by box.</summary>
        private void OnViewMouseMove(object sender, MouseEventArgs e)
        {
            if (dragColumn >= 0 && e.Button == MouseButtons.Left && e.Y < 0 && groupByBox.Visible)
            {
                UltraGridColumn column = ColumnAt(dragColumn);
                dragColumn = -1;
                view.DoDragDrop(column, DragDropEffects.Move);
            }
        }

        private void OnColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (refreshing)
                return;
            List<UltraGridColumn> order = Root.Order;
            order.Clear();
            order.AddRange(view.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => ColumnAt(c.Index)));
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
