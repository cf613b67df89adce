using System;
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
    }
}
