using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace TORMETO.Framework.Windows.Forms.Helper
{
    /// <summary>
    /// Conversão dos valores ligados aos controles para os tipos das mensagens.
    /// </summary>
    public static class BindCastHelper
    {
        /// <summary>
        /// Converte o valor para o tipo, na cultura atual (texto lido com o conversor do tipo,
        /// ex.: "01:30" para TimeSpan). Lança a exceção da conversão quando o valor não serve ao
        /// tipo. Null continua null.
        /// </summary>
        public static object CastToMessage(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
                return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            return TypeDescriptor.GetConverter(type).ConvertFrom(null, CultureInfo.CurrentCulture, value);
        }

        /// <summary>
        /// Monta a lista de um controle (DisplayMember "Text", ValueMember "Value") com as
        /// propriedades de valor e de texto de cada mensagem (MENSAGEM_DEFAULT: lidas por nome);
        /// o texto passa pela máscara do tipo do campo. Com primeiroItem, a lista começa por um
        /// item com esse texto e sem valor ("nenhum").
        /// </summary>
        public static BindListObject[] FormatDataSource(IEnumerable itens, string propriedadeValor, string propriedadeTexto, string primeiroItem, MessageType tipoMensagem, ValidationTypeEnum tipo, int casasDecimais)
        {
            var lista = new List<BindListObject>();
            if (primeiroItem != null)
                lista.Add(new BindListObject { Text = primeiroItem });
            foreach (object item in itens)
            {
                Type t = item.GetType();
                lista.Add(new BindListObject
                {
                    Value = t.GetProperty(propriedadeValor).GetValue(item, null),
                    Text = FormaterHelper.FormataMascara(Convert.ToString(t.GetProperty(propriedadeTexto).GetValue(item, null)), tipo, casasDecimais)
                });
            }
            return lista.ToArray();
        }
    }
}
