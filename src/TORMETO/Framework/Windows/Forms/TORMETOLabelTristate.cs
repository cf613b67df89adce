namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Escolha de comportamento de um TORMETOLabel: Default deixa o label como um Label comum;
    /// MustSet liga o comportamento.
    /// </summary>
    public enum TORMETOLabelTristate
    {
        Default,
        MustSet
    }
}
