/*
 * Static grid helpers that blank out cells holding minimum-value placeholders and remove grouping
 * from a grid.
 */
using System;
using Janus.Windows.GridEX;
using System.Windows.Forms;

namespace LawOfficeUserInterface.Helpers
{
    public class GridHelper
    {
        public static void LimpaNulosNaGrid(GridEXRow row)
        {
            if (row == null || row.RowType != RowType.Record)
                return;

            foreach (GridEXCell cell in row.Cells)
            {
                if (cell.Value != null)
                {
                    bool limpa = false;
                    string cellValue = cell.Value.ToString();

                    // Values are compared as text against the MinValue strings of int, decimal,
                    // double and DateTime, all formatted with the current culture, so a decimal
                    // cell holding -2147483648 also matches the int case.
                    if (cellValue == Int32.MinValue.ToString())
                        limpa = true;
                    else if (cellValue == Decimal.MinValue.ToString())
                        limpa = true;
                    else if (cellValue == Double.MinValue.ToString())
                        limpa = true;
                    else if (cellValue == DateTime.MinValue.ToString())
                        limpa = true;

                    if (limpa)
                    {
                        // Only the displayed text is emptied; cell.Value keeps the placeholder.
                        cell.Text = string.Empty;
                    }
                }
            }
        }

        public static void LimpaGrupo(ref Janus.Windows.GridEX.GridEX grid)
        {
            // Any exception while clearing groups is swallowed, so a failure never reaches the
            // caller.
            try
            {
                if (grid.RootTable.Groups.Count > 0)
                    grid.RootTable.Groups.Clear();
            }
            catch (Exception)
            {}
        }
        
        public static void LimpaGrupo(ref LawOfficeUserInterface.Common.GridJanusAdvanced grid)
        {
            try
            {
                if (grid.RootTable.Groups.Count > 0)
                    grid.RootTable.Groups.Clear();
            }
            catch (Exception)
            {}
        }
    }
}
