using System.Windows.Forms;

namespace LawOfficeUICommon.Helpers
{
    /// <summary>
    /// Caixas de mensagem padronizadas do LawOffice.
    /// </summary>
    public static class DialogsHelper
    {
        /// <summary>
        /// Mostra um erro crítico ao usuário (ícone de erro, só o botão OK).
        /// </summary>
        public static void ShowCritical(string text)
        {
            MessageBox.Show(text, "LawOffice", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
