/*
 * Extension methods for the Janus GridEX grid and its rows: they switch a grid between enabled and
 * disabled looks, read its bound list or a row's bound object by type, pass null clearing to
 * GridHelper, and flatten a row hierarchy into one array. GetAllRows walks the top-level rows and
 * GetAllChildRows recurses into each row's children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Helpers
{
    public static class GridExtensions
    {
        public static void IsEnabled(this Janus.Windows.GridEX.GridEX grid, bool isEnabled)
        {
            // Enabling restores white rows alternating with light gray; disabling paints both row
            // styles in the system control color with dark gray text. Invalidate forces the
            // repaint in both cases.
            if (isEnabled)
            {
                grid.Enabled = true;

                grid.RootTable.AlternatingRowFormatStyle.BackColor = Color.LightGray;
                grid.RootTable.AlternatingRowFormatStyle.ForeColor = Color.Black;
                grid.RootTable.RowFormatStyle.BackColor = Color.White;
                grid.RootTable.RowFormatStyle.ForeColor = Color.Black;

                grid.Invalidate();
            }
            else
            {
                grid.Enabled = false;

                grid.RootTable.RowFormatStyle.BackColor = SystemColors.Control;
                grid.RootTable.RowFormatStyle.ForeColor = Color.DarkGray;

                grid.RootTable.AlternatingRowFormatStyle.BackColor = SystemColors.Control;
                grid.RootTable.AlternatingRowFormatStyle.ForeColor = Color.DarkGray;

                grid.Invalidate();
            }
        }

        public static IList<T> GetDataSource<T>(this Janus.Windows.GridEX.GridEX grid)
        {
            // When the data source isn't an IList<T>, a new empty list comes back, so items added
            // to it never reach the grid.
            return grid.DataSource as IList<T> ?? new List<T>();
        }

        public static T DataRow<T>(this Janus.Windows.GridEX.GridEXRow row) where T: class
        {
            return row.DataRow as T;
        }

        public static void LimparNulos(this GridEXRow row)
        {
            GridHelper.LimpaNulosNaGrid(row);
        }

        public static GridEXRow[] GetAllRows(this GridEX grid)
        {
            if (grid == null || grid.GetRows() == null)
                return new GridEXRow[] { };

            List<GridEXRow> rowsReturn = new List<GridEXRow>();

            // Depth first, each row comes right before its descendants: a root with children c1
            // and c2 yields root, c1, c1's children, then c2.
            foreach (GridEXRow row in grid.GetRows())
            {
                rowsReturn.Add(row);
                rowsReturn.AddRange(GetAllChildRows(row));
            }

            return rowsReturn.ToArray();
        }

        public static GridEXRow[] GetAllChildRows(GridEXRow row)
        {
            if (row.GetChildRows() == null)
                return new GridEXRow[] { };

            List<GridEXRow> rowsReturn = new List<GridEXRow>();
            foreach (GridEXRow r in row.GetChildRows())
            {
                rowsReturn.Add(r);
                rowsReturn.AddRange(GetAllChildRows(r));
            }
            return rowsReturn.ToArray();
        }
    }
}
