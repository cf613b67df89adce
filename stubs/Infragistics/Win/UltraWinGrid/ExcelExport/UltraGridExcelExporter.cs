// Stand-in for the grid's Excel exporter (Infragistics.Win.UltraWinGrid.ExcelExport): writes the
// grid's rows as shown (visible columns in their order under a header row, group captions) to an
// .xlsx workbook through ClosedXML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using ClosedXML.Excel;
using Infragistics.Documents.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public delegate void InitializeColumnEventHandler(object sender, InitializeColumnEventArgs e);

    public delegate void EndExportEventHandler(object sender, EndExportEventArgs e);

    public class InitializeColumnEventArgs : EventArgs
    {
        internal InitializeColumnEventArgs(UltraGridColumn column)
        {
            Column = column;
        }

        public UltraGridColumn Column { get; }

        /// <summary>The Excel number format of the column's cells; null keeps the default.</summary>
        public string ExcelFormatStr { get; set; }
    }

    public class EndExportEventArgs : EventArgs
    {
        internal EndExportEventArgs(int currentRowIndex)
        {
            CurrentRowIndex = currentRowIndex;
        }

        /// <summary>The zero-based worksheet row written last (the header is row 0).</summary>
        public int CurrentRowIndex { get; }
    }

    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>Raised for each exported column before its cells are written.</summary>
        public event InitializeColumnEventHandler InitializeColumn;

        public event EndExportEventHandler EndExport;

        public void Export(UltraGrid grid, string fileName, WorkbookFormat workbookFormat)
        {
            using (var workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("Sheet1");
                List<UltraGridColumn> columns = grid.DisplayLayout.Bands[0].VisibleColumns;
                for (int c = 0; c < columns.Count; c++)
                {
                    var args = new InitializeColumnEventArgs(columns[c]);
                    InitializeColumn?.Invoke(this, args);
                    if (args.ExcelFormatStr != null)
                        sheet.Column(c + 1).Style.NumberFormat.Format = args.ExcelFormatStr;
                    sheet.Cell(1, c + 1).Value = columns[c].Key;
                    sheet.Cell(1, c + 1).Style.Font.Bold = true;
                }
                int row = 0;
                foreach (object item in grid.DisplayRows)
                {
                    row++;
                    for (int c = 0; c < columns.Count; c++)
                        sheet.Cell(row + 1, c + 1).Value = XLCellValue.FromObject(grid.CellValue(item, columns[c]));
                    sheet.Row(row + 1).Style.Font.Bold = UltraGrid.IsGroupRow(item);
                }
                workbook.SaveAs(fileName);
                EndExport?.Invoke(this, new EndExportEventArgs(row));
            }
        }
    }
}
