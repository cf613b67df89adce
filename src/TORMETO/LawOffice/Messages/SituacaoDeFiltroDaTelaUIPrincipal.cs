namespace TORMETO.LawOffice.Messages
{
    /// <summary>
    /// Situação do filtro da tela principal: quais registros a lista mostra (IFilterSupport.AlteraInativoAtivo
    /// alterna entre elas e UltimoFiltroUsado guarda a última).
    /// </summary>
    public enum SituacaoDeFiltroDaTelaUIPrincipal
    {
        Ativos,
        Inativos,
        Todos
    }
}
