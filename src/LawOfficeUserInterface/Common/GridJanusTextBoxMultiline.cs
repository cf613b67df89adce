using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Common
{
    /// <summary>
    /// Editor do texto de uma célula do grid numa caixa de várias linhas, aberto num PopUp pela
    /// GridExTextBoxMultiLineColumn. O texto só volta para a célula quando o usuário confirma.
    /// </summary>
    public class GridJanusTextBoxMultiline : UserControl
    {
        private TextBox txtTexto;
        private Button btnOK;
        private Button btnCancelar;
        private GridEXCell _cell;
        private bool _required;

        public GridJanusTextBoxMultiline()
        {
            txtTexto = new TextBox { Multiline = true, ScrollBars = System.Windows.Forms.ScrollBars.Vertical, AcceptsReturn = true, Dock = DockStyle.Fill };
            btnOK = new Button { Text = "OK", Anchor = AnchorStyles.Right | AnchorStyles.Top, Location = new Point(230, 6) };
            btnCancelar = new Button { Text = "Cancelar", Anchor = AnchorStyles.Right | AnchorStyles.Top, Location = new Point(315, 6) };
            var painel = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Controls.Add(txtTexto);
            Controls.Add(painel);
            Size = new Size(400, 200);
            painel.Controls.Add(btnOK);
            painel.Controls.Add(btnCancelar);
            btnOK.Click += btnOK_Click;
            btnCancelar.Click += btnCancelar_Click;
        }

        /// <summary>
        /// Carrega o texto da célula para edição, sem limite de tamanho e sem obrigatoriedade.
        /// </summary>
        public void Altera(GridEXCell cell)
        {
            Altera(cell, 0, false);
        }

        /// <summary>
        /// Carrega o texto da célula para edição; maxLength zero não limita o tamanho e, com
        /// required, o texto vazio não é aceito.
        /// </summary>
        public void Altera(GridEXCell cell, int maxLength, bool required)
        {
            _cell = cell;
            _required = required;
            txtTexto.MaxLength = maxLength > 0 ? maxLength : 32767;
            txtTexto.Text = Convert.ToString(cell.Value);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_required && txtTexto.Text.Trim().Length == 0)
            {
                MessageBox.Show("O preenchimento do campo é obrigatório", "LawOffice", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _cell.Value = txtTexto.Text;
            ParentForm.Close();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            ParentForm.Close();
        }
    }
}
