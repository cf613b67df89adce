namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Tipo de conteúdo que um campo aceita.
    /// </summary>
    public enum ValidationTypeEnum
    {
        /// <summary>Texto livre.</summary>
        DESCRITIVO,
        /// <summary>Número, com as casas decimais do campo.</summary>
        NUMERO
    }
}
