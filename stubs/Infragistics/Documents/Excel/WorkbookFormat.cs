// Stand-in for Infragistics.Documents.Excel's workbook formats: the file format an export writes.
namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat
    {
        /// <summary>The Office Open XML workbook (.xlsx).</summary>
        Excel2007
    }
}
