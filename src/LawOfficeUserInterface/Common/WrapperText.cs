/*
 * Wraps text for grid tooltips. GetText measures the text at a given width and, only if it needs
 * more height than one line of "W", passes it to wrapForConsole with a line length of width
 * divided by the width of "W". The AjustaToolTip methods walk grid rows and set the tooltips of
 * the listed columns. The static buffer and StringFormat are shared by every call; the buffer is
 * emptied at the start of each wrap.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Common
{
  public class WrapperText
  {
    static StringBuilder consoleBuffer;
    static System.Drawing.StringFormat stringFormat;

    static WrapperText()
    {
      consoleBuffer = new StringBuilder(8000);
      stringFormat = new System.Drawing.StringFormat();

      stringFormat.Alignment = System.Drawing.StringAlignment.Near;
      stringFormat.LineAlignment = System.Drawing.StringAlignment.Near;
      stringFormat.Trimming = System.Drawing.StringTrimming.Character;
      stringFormat.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox;
    }

    public static string wrapForConsole(string message, string firstLinePrefix, string normalLinePrefix, int lineSize)
    {
      consoleBuffer.Remove(0, consoleBuffer.Length);
      // Int32.MinValue means 80 characters.
      int length = lineSize == Int32.MinValue ? 80 : lineSize;
      consoleBuffer.Append(firstLinePrefix);
      int currentLineLength = consoleBuffer.Length;
      foreach (string word in message.Split(' '))
      {
        int position = word.IndexOf("\r\n");
        //Caso caiba na linha
        if (currentLineLength + word.Length < length)
        {
          consoleBuffer.Append(word);
          consoleBuffer.Append(' ');
          // A word holding "\r\n" restarts the count from the break: "ab\r\ncd" has position 2 and
          // length 6, so the count becomes 4.
          if (position > -1)
            currentLineLength = (word.Length - position);
          else
            currentLineLength = currentLineLength + word.Length + 1;
        }
        else
        {
          //Remova o espaço no final da linha
          if (consoleBuffer.Length - 1 >= 0 && consoleBuffer[consoleBuffer.Length - 1] == ' ')
            consoleBuffer.Remove(consoleBuffer.Length - 1, 1);

          consoleBuffer.Append(Environment.NewLine);
          consoleBuffer.Append(normalLinePrefix);
          consoleBuffer.Append(word);
          consoleBuffer.Append(' ');
          if (position > -1)
            currentLineLength = normalLinePrefix.Length + (word.Length - position);
          else
            currentLineLength = normalLinePrefix.Length + word.Length + 1;
        }
      }
      // The last word keeps its trailing space.
      return consoleBuffer.ToString();
    }

    public static string GetText(String text, System.Drawing.Font f, int width)
    {
      //Cria um buffer para capturar o tamanho do Texto
      System.Drawing.Bitmap objBitmap = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      System.Drawing.Graphics objGraphics = System.Drawing.Graphics.FromImage(objBitmap);
      try
      {
        objGraphics.MeasureString(text, f, width, stringFormat);

        return GetText(objGraphics, text, f, width);
      }
      finally
      {
        if (objGraphics != null)
          objGraphics.Dispose();
        objBitmap.Dispose();
      }
    }

    public static string GetText(System.Drawing.Graphics g, String text, System.Drawing.Font f, int width)
    {
      //Captura o tamanho do texto
      System.Drawing.SizeF newSize = g.MeasureString(text, f, width, stringFormat);
      //Captura o tamanho da linha base para o fonte
      System.Drawing.SizeF baseSize = g.MeasureString("W", f);

      //Caso o tamanho do texto seja maior que o tamanho do fonte.
      if (newSize.Height > baseSize.Height)
      {
        // Width 300 with a "W" 12 pixels wide gives 25 characters per line.
        int columns = (int)(Convert.ToDouble(width) / baseSize.Width);
        return wrapForConsole(text,
          "", "",
          columns);
      }

      return text;
    }

    /// <summary>
    /// Group header rows recurse into their children; records with children are handled per
    /// child row.
    /// </summary>
    public static void AjustaToolTipInGrid(GridEX grid, GridEXRow[] rows, GridEXColumn[] cols)
    {
      foreach (GridEXRow row in rows)
      {
        if (row.RowType == RowType.GroupHeader)
        {
          AjustaToolTipInGrid(grid, row.GetChildRows(), cols);
        }
        else if (row.RowType == RowType.Record && row.Children == 0)
        {
          AjustaToolTipInCols(row, cols);
        }
        else if (row.RowType == RowType.Record && row.Children > 0)
        {
          AjustaToolTipInColsSubTable(row, cols);
        }
      }
    }

    public static void AjustaToolTipInCols(GridEXRow row, GridEXColumn[] cols)
    {
      foreach (GridEXColumn col in cols)
      {
        // A Graphics is created from the grid's window for each column and disposed at once by the
        // using block.
        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(row.GridEX.Handle))
          row.Cells[col].ToolTipText = GetText(g, (String)row.Cells[col].Value, row.GridEX.Font, row.GridEX.Width);
      }
    }

    public static void AjustaToolTipInColsSubTable(GridEXRow row, GridEXColumn[] cols)
    {

      foreach (GridEXRow subRow in row.GetChildRows())
      {
        foreach (GridEXColumn col in cols)
        {


          // Only columns belonging to the child row's table are set, and each such column is
          // switched to ShowOnHotCell.
          if (subRow.Table.Key.Equals(col.Table.Key))
          {
            col.CellToolTip = CellToolTip.ShowOnHotCell;
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(row.GridEX.Handle))
              subRow.Cells[col].ToolTipText = GetText(g, (String)subRow.Cells[col].Value, row.GridEX.Font, row.GridEX.Width);
          }
        }

      }
    }

  }
}
