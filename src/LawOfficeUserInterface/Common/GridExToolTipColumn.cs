/*
 * Plain column that sets a cell's tooltip to its string value, wrapped to the grid's font and
 * width by WrapperText.GetText; a null row or column does nothing.
 */
using System;
using Janus.Windows.GridEX;
using System.Windows.Forms;

namespace LawOfficeUserInterface.Common
{
  public class GridExToolTipColumn : Janus.Windows.GridEX.GridEXColumn, IGridEXColumnToolTip
  {
    public GridExToolTipColumn()
    {
    }

    #region IGridEXColumnToolTip Members
    public void Text(GridEXRow row, GridEXColumn col)
    {
      if (row != null && col != null)

        row.Cells[col].ToolTipText = WrapperText.GetText((String)row.Cells[col].Value, row.GridEX.Font, row.GridEX.Width);

    }
    #endregion
  }
}
