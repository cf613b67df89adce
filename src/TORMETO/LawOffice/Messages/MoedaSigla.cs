using System.ComponentModel;

namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Siglas das moedas, com os mesmos nomes de Moeda; a descrição é o símbolo exibido
    /// (BindListObject.Translate(typeof(MoedaSigla), moeda.ToString()) dá "R$" para Moeda.Real).
    /// </summary>
    public enum MoedaSigla
    {
        [Description("R$")]
        Real,
        [Description("US$")]
        Dolar,
        [Description("€")]
        Euro
    }
}
