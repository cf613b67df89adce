using TORMETO.Framework;

namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Item (opção) de um dado complementar: o valor gravado e o texto mostrado.
    /// </summary>
    public class MItemDadoComplementar : IMessage
    {
        public string dsValor { get; set; }

        public string dsTexto { get; set; }
    }
}
