using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Common
{
    /// <summary>
    /// Interface responsável pela validação de se as informações na Célula são Válidas
    /// </summary>
    public interface IGridEXColumnValidation
    {
        /// <summary>
        /// Indica se a célula é válida
        /// </summary>
        bool isValid();

        /// <summary>
        /// Indica se a célula é válida em relação ao conteúdo da linha
        /// </summary>
        bool ValidFrom(GridEXRow row);

        /// <summary>
        /// Caso uma célula não esteja como Válida, indica o que deve ser feito.
        /// </summary>
        void HideError();
    }
}
