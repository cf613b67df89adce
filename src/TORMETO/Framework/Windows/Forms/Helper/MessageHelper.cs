using System;

namespace TORMETO.Framework.Windows.Forms.Helper
{
    /// <summary>
    /// Conversões entre mensagens.
    /// </summary>
    public static class MessageHelper
    {
        /// <summary>
        /// Copia cada mensagem do vetor numa nova instância do tipo filho (derivado do tipo dos
        /// itens), com as propriedades públicas do tipo base; devolve um vetor do tipo filho.
        /// </summary>
        public static Array BaseToChild(Array itens, Type tipoFilho)
        {
            Array filhos = Array.CreateInstance(tipoFilho, itens.Length);
            var propriedades = itens.GetType().GetElementType().GetProperties();
            for (int i = 0; i < itens.Length; i++)
            {
                object filho = Activator.CreateInstance(tipoFilho);
                foreach (var p in propriedades)
                {
                    if (p.CanRead && p.CanWrite)
                        p.SetValue(filho, p.GetValue(itens.GetValue(i), null), null);
                }
                filhos.SetValue(filho, i);
            }
            return filhos;
        }
    }
}
