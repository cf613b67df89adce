namespace TORMETO.Framework
{
    /// <summary>
    /// Tipo das mensagens (IMessage) ligadas às listas dos controles.
    /// </summary>
    public enum MessageType
    {
        /// <summary>Mensagem simples: os valores são lidos das suas propriedades públicas.</summary>
        MENSAGEM_DEFAULT
    }
}
