/*
 * Captures the key value of a Janus GridEX's selected row so the selection can be restored with
 * Find after the grid is reloaded. The optional constructor also stores keys of nearby root-level
 * rows as fallbacks. If the row cannot be found, ReSelect clears the selection and the enclosing
 * ViewTemplate's preview, while ReSelect2 tries the fallbacks and then clears and scrolls to the
 * top. Static helpers select by value and switch editable columns between selectable and not
 * selectable.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Janus.Windows.GridEX;
using TORMETO.Framework.Windows.Forms;
using LawOfficeUserInterface.Templates;

namespace LawOfficeUserInterface.Helpers
{
    public class GridRowSelect : IDisposable
    {
        private bool _hasSelected;
        private object _value;
        private object[] _valuePreviousNext;
        private GridEX _gridControl;
        private UserControlBase _container;
        private string _columnKey;
        private bool _hasSelectedPreviousOrNext;

        /// <summary>
        /// Requires a selection and a current row that is bound to a data row.
        /// </summary>
        public static bool IsRowValid(GridEX gridControl)
        {
            return gridControl.SelectedItems.Count != 0
                && gridControl.GetRow(gridControl.Row) != null
                && gridControl.GetRow(gridControl.Row).DataRow != null;
        }

        public static bool IsGroupHeader(GridEX gridControl)
        {
            return gridControl.GetRow() != null && gridControl.GetRow().RowType == RowType.GroupHeader;
        }

        /// <summary>
        /// Also stores the key values of up to five following and up to five preceding root-level
        /// rows, so a nearby row can be selected when the original one is gone. Ten slots
        /// cover both directions.
        /// </summary>
        public GridRowSelect(GridEX gridControl, string columnKey, UserControlBase container, bool selectedPreviousOrNext)
            : this(gridControl, columnKey, container)
        {
            // Fallbacks are gathered only when a row was selected. Example: row = 2, count = 4.
            // Forward, only i = 3 passes (i < 4) and goes into slot 0. Backward, i = 1 and 0 go
            // into slots 1 and 2. Slots 3 to 9 stay null, and ReSelect2 skips them.
            if (_hasSelected)
            {
                this._hasSelectedPreviousOrNext = selectedPreviousOrNext;
                this._valuePreviousNext = new object[10];
                int row = gridControl.GetRow(gridControl.Row).AbsolutePosition - 1, count = gridControl.RowCount, nextSlot = 0;

                if (row < count)
                {
                    for (int i = row + 1; i < row + 6; i++)
                    {
                        // In a hierarchical grid only root-level rows are kept, because the later
                        // Find searches the root table column.
                        if (i < count
                            && (!gridControl.Hierarchical
                            || gridControl.GetRow(i).Table.HierarchyLevel == 0))
                        {
                            _valuePreviousNext[nextSlot++] = gridControl.GetRow(i).Cells[_columnKey].Value;
                        }
                    }
                }

                if (row > 0)
                {
                    for (int i = row - 1; i >= row - 5; i--)
                    {
                        if (i >= 0
                            && (!gridControl.Hierarchical
                            || gridControl.GetRow(i).Table.HierarchyLevel == 0))
                        {
                            _valuePreviousNext[nextSlot++] = gridControl.GetRow(i).Cells[_columnKey].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// _value stays null when the current row has no cell whose column key is columnKey.
        /// </summary>
        public GridRowSelect(GridEX gridControl, string columnKey, UserControlBase container)
        {
            this._gridControl = gridControl;
            this._container = container;
            this._columnKey = columnKey;
            this._hasSelected = gridControl.SelectedItems.Count != 0;

            if (_hasSelected)
            {
                var cell = (from c in gridControl.GetRow(gridControl.Row).Cells.OfType<GridEXCell>().EmptyIfNull()
                            where c.Column.Key == _columnKey
                            select c).FirstOrDefault();

                if (cell != null)
                    _value = cell.Value;
            }
        }

        public void ReSelect()
        {
            ReSelect(null);
        }

        public void ReSelect(object forcedValue)
        {
            // Either null or int.MinValue as forcedValue means "use the stored value"; any other
            // value is searched instead.
            object value = (forcedValue is int && (int)forcedValue == int.MinValue) ? this._value : (forcedValue ?? this._value);
            var col = _gridControl.RootTable.Columns[_columnKey];
            if (col == null)
                return;

            // The search fails when nothing was selected at capture time or the value is gone.
            // Then the preview of the nearest ViewTemplate ancestor is cleared along with the grid
            // selection.
            if (!_hasSelected
                || !this._gridControl.Find(col, ConditionOperator.Equal, value, -1, 1))
            {
                var viewTemplate = (ViewTemplate)_container.GetNextParent(typeof(ViewTemplate));
                if (viewTemplate != null)
                {
                    viewTemplate.Preview = null;
                }

                _gridControl.SelectedItems.Clear();
            }
        }

        /// <summary>
        /// Returns true only when a fallback neighbor was selected. Finding the original value, or
        /// finding nothing, returns false; in the second case the selection is cleared and the grid
        /// scrolls to the top.
        /// </summary>
        public bool ReSelect2()
        {
            if (!_hasSelected || !_gridControl.Find(_gridControl.RootTable.Columns[_columnKey], ConditionOperator.Equal, _value, -1, 1))
            {
                if (_hasSelected && _hasSelectedPreviousOrNext && _valuePreviousNext != null)
                {
                    // Slots are tried in stored order: following rows nearest first, then
                    // preceding rows nearest first.
                    for (int i = 0; i < _valuePreviousNext.Length; i++)
                        if (_valuePreviousNext[i] != null && _gridControl.Find(_gridControl.RootTable.Columns[_columnKey], ConditionOperator.Equal, _valuePreviousNext[i], -1, 1))
                            return true;
                }

                _gridControl.SelectedItems.Clear();
                _gridControl.VerticalScrollPosition = 0;
            }

            return false;
        }

        /// <summary>
        /// Resets selection and scroll before searching, so a failed search leaves the grid empty
        /// at the top.
        /// </summary>
        public bool BrutalSelect()
        {
            _gridControl.SelectedItems.Clear();
            _gridControl.VerticalScrollPosition = 0;

            return _gridControl.Find(_gridControl.RootTable.Columns[_columnKey], ConditionOperator.Equal, _value, -1, 1);
        }

        /// <summary>
        /// Retorna o valor selecionado. Se não houver linhas, retorna null.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                // Null when no row was selected; IdValue returns the raw stored value either way.
                return _hasSelected ? _value : null;
            }
        }

        public static bool Select(GridEX gridControl, string columnKey, object value)
        {
            var col = gridControl.RootTable.Columns[columnKey];
            return gridControl.Find(col, ConditionOperator.Equal, value, -1, 1);
        }

        /// <summary>
        /// Makes every column with an edit type non-selectable; NoEdit columns are left as they
        /// are.
        /// </summary>
        public static void DisableColumnEdits(GridEXTable grdTable)
        {
            if (grdTable.Columns == null || grdTable.Columns.Count == 0)
                return;

            foreach (GridEXColumn column in grdTable.Columns)
            {
                if (column.EditType != Janus.Windows.GridEX.EditType.NoEdit
                    && column.Selectable)
                {
                    column.Selectable = false;
                }
            }
        }

        /// <summary>
        /// Makes every editable column selectable again, except for the keys given; with no keys
        /// all of them qualify.
        /// </summary>
        public static void EnableColumnsToEdit(GridEXTable grdTable, params string[] exceptKeys)
        {
            if (grdTable.Columns == null || grdTable.Columns.Count == 0)
                return;

            foreach (GridEXColumn column in grdTable.Columns)
            {
                if (column.EditType != Janus.Windows.GridEX.EditType.NoEdit && Array.IndexOf(exceptKeys, column.Key) == -1)
                {
                    column.Selectable = true;
                }
            }
        }


        public object IdValue
        {
            get { return _value; }
        }

        #region IDisposable Members

        /// <summary>
        /// Only drops references; the grid and container themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            _gridControl = null;
            _container = null;
        }

        #endregion
    }
}
