using TORMETO.Framework;

namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Parâmetro de dado complementar com os itens que pode assumir.
    /// </summary>
    public class MParamDadoComplementar : IMessage
    {
        public MItemDadoComplementar[] Items { get; set; }
    }
}
