// Stand-in for the print preview dialog of Infragistics.Win.Printing: a window showing the pages
// of its grid print document, drawn into pictures, at the zoom of its preview settings, with a
// button that prints them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Win.Printing
{
    public class UltraPrintPreviewDialog : Form
    {
        private readonly FlowLayoutPanel pages = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown,
            WrapContents = false, BackColor = SystemColors.AppWorkspace
        };

        public UltraPrintPreviewDialog(IContainer container)
        {
            container?.Add(this);
            var tools = new ToolStrip();
            tools.Items.Add("Imprimir", null, (s, e) => Document?.Print());
            Controls.Add(pages);
            Controls.Add(tools);
            PreviewSettings = new PrintPreviewSettings(ShowPages);
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
        }

        public UltraGridPrintDocument Document { get; set; }

        public PrintPreviewSettings PreviewSettings { get; }

        /// <summary>After the Load handlers have set the preview up, draws the document's pages.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            foreach (PictureBox page in pages.Controls.Cast<PictureBox>().ToList())
            {
                page.Image.Dispose();
                page.Dispose();
            }
            foreach (Image page in Document?.RenderPages() ?? Enumerable.Empty<Image>())
                pages.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle });
            ShowPages();
        }

        private void ShowPages()
        {
            foreach (PictureBox page in pages.Controls)
                page.Size = new Size((int)(page.Image.Width * PreviewSettings.Zoom), (int)(page.Image.Height * PreviewSettings.Zoom));
        }
    }

    public class PrintPreviewSettings
    {
        private readonly Action changed;
        private double zoom = 1;

        internal PrintPreviewSettings(Action changed)
        {
            this.changed = changed;
        }

        /// <summary>The pages' scale: 1.0 is their actual size.</summary>
        public double Zoom
        {
            get { return zoom; }
            set { zoom = value; changed(); }
        }
    }
}
