namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Item de dado complementar com a chave do valor já gravado no processo (0 quando não há);
    /// mostra o seu texto nas listas.
    /// </summary>
    public class MItemDadoComplementar2 : MItemDadoComplementar
    {
        public int cdProcessoValorDadoComplementar { get; set; }

        public override string ToString()
        {
            return dsTexto;
        }
    }
}
