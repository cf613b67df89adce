namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Moedas dos valores. A sigla de cada uma está no membro de mesmo nome de MoedaSigla.
    /// </summary>
    public enum Moeda
    {
        Real,
        Dolar,
        Euro
    }
}
