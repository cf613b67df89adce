namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Controle de entrada que mostra um ícone de erro ao validar.
    /// </summary>
    public interface IPCAControl
    {
        /// <summary>
        /// Remove o ícone de erro.
        /// </summary>
        void ClearError();
    }
}
