using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace LawOfficeUICommon.Controls
{
    /// <summary>
    /// Janela que lista as colunas da grade do relatório: desmarcar oculta a coluna e marcar
    /// exibe de novo uma coluna oculta.
    /// </summary>
    public class CustomColumnChooser : Form
    {
        private UltraGridColumnChooser columnChooser;

        public CustomColumnChooser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grade cujas colunas são listadas.
        /// </summary>
        public UltraGrid Grid
        {
            get { return columnChooser.SourceGrid; }
            set { columnChooser.SourceGrid = value; }
        }

        private void InitializeComponent()
        {
            this.columnChooser = new UltraGridColumnChooser();
            this.SuspendLayout();
            this.columnChooser.Dock = DockStyle.Fill;
            this.columnChooser.Name = "columnChooser";
            this.ClientSize = new Size(200, 300);
            this.Controls.Add(this.columnChooser);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "CustomColumnChooser";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Escolher colunas";
            this.ResumeLayout(false);
        }
    }
}
