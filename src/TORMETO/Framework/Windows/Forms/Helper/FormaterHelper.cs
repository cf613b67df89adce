using System.Globalization;
using System.Linq;

namespace TORMETO.Framework.Windows.Forms.Helper
{
    /// <summary>
    /// Formatação dos números digitados nos campos: a máscara e as letras são retiradas e os
    /// dígitos voltam formatados na cultura atual.
    /// </summary>
    public static class FormaterHelper
    {
        /// <summary>
        /// Retira os caracteres de máscara (separadores de milhar e decimal da cultura atual, e
        /// . , - / ( ) : e espaços). Ex.: "-1.234,50" dá "123450".
        /// </summary>
        public static string RetiraMascara(string texto)
        {
            var nf = CultureInfo.CurrentCulture.NumberFormat;
            string mascara = ".,-/():  " + nf.NumberGroupSeparator + nf.NumberDecimalSeparator;
            return new string((texto ?? "").Where(c => mascara.IndexOf(c) < 0).ToArray());
        }

        /// <summary>
        /// Retira as letras; com somenteNumeros retira também os símbolos, deixando só os dígitos.
        /// Ex.: "R$ 12%" dá "$ 12%", ou "12" com somenteNumeros.
        /// </summary>
        public static string RetiraLetras(string texto, bool somenteNumeros)
        {
            return new string((texto ?? "").Where(c => somenteNumeros ? char.IsDigit(c) : !char.IsLetter(c)).ToArray());
        }

        /// <summary>
        /// Lê os dígitos com as últimas casasDecimais como decimais e formata na cultura atual.
        /// Ex.: "123450" com 2 casas dá "1.234,50" (pt-BR); "0051" dá "0,51".
        /// </summary>
        public static string FormataNumero(string digitos, int casasDecimais)
        {
            decimal valor = decimal.Parse(digitos, NumberStyles.None, CultureInfo.InvariantCulture);
            for (int i = 0; i < casasDecimais; i++)
                valor /= 10;
            return valor.ToString("N" + casasDecimais, CultureInfo.CurrentCulture);
        }
    }
}
