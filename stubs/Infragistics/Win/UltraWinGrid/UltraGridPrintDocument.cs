// Stand-in for the grid print document of Infragistics.Win.UltraWinGrid: prints the grid's rows
// as shown (visible columns in their order, group captions, filtered and sorted rows), page by page.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridPrintDocument : PrintDocument
    {
        private List<object> rows;

        public UltraGridPrintDocument(IContainer container)
        {
            container?.Add(this);
        }

        public UltraGrid Grid { get; set; }

        /// <summary>Draws the pages into pictures of an A4 page (a hundredth of an inch a pixel) for the preview.</summary>
        internal List<Image> RenderPages()
        {
            var pages = new List<Image>();
            var bounds = new Rectangle(0, 0, 827, 1169);
            PrintPageEventArgs args;
            OnBeginPrint(new PrintEventArgs());
            do
            {
                var page = new Bitmap(bounds.Width, bounds.Height);
                using (Graphics graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    OnPrintPage(args = new PrintPageEventArgs(graphics, Rectangle.Inflate(bounds, -100, -100), bounds, null));
                }
                pages.Add(page);
            }
            while (args.HasMorePages);
            OnEndPrint(new PrintEventArgs());
            return pages;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            rows = Grid.DisplayRows.ToList();
            base.OnBeginPrint(e);
        }

        /// <summary>Draws the column headers, then as many rows as the page holds.</summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            List<UltraGridColumn> columns = Grid.DisplayLayout.Bands[0].VisibleColumns;
            Rectangle page = e.MarginBounds;
            float width = (float)page.Width / Math.Max(columns.Count, 1);
            using (var bold = new Font(Grid.Font, FontStyle.Bold))
            {
                float height = bold.GetHeight(e.Graphics) + 4;
                float y = page.Top;
                for (int i = 0; i < columns.Count; i++)
                    e.Graphics.DrawString(columns[i].Key, bold, Brushes.Black, new RectangleF(page.Left + i * width, y, width, height));
                y += height;
                e.Graphics.DrawLine(Pens.Black, page.Left, y - 2, page.Right, y - 2);
                while (rows.Count > 0 && y + height <= page.Bottom)
                {
                    object row = rows[0];
                    rows.RemoveAt(0);
                    for (int i = 0; i < columns.Count; i++)
                        e.Graphics.DrawString(Convert.ToString(Grid.CellValue(row, columns[i])), UltraGrid.IsGroupRow(row) ? bold : Grid.Font,
                            Brushes.Black, new RectangleF(page.Left + i * width, y, UltraGrid.IsGroupRow(row) ? page.Width : width, height));
                    y += height;
                }
            }
            e.HasMorePages = rows.Count > 0;
        }
    }
}
