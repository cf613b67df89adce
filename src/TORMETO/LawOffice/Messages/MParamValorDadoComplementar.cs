namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Parâmetro de dado complementar com os valores gravados no processo.
    /// </summary>
    public class MParamValorDadoComplementar : MParamDadoComplementar
    {
        public MProcessoValorDadoComplementar[] Valores { get; set; }
    }
}
