using TORMETO.Framework;

namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Valor de um dado complementar gravado no processo, com a chave da sua linha.
    /// </summary>
    public class MProcessoValorDadoComplementar : IMessage
    {
        public int cdProcessoValorDadoComplementar { get; set; }

        public string dsValor { get; set; }
    }
}
