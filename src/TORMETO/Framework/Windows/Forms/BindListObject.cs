using System;
using System.ComponentModel;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Item de lista ligada a um controle: Text é exibido (DisplayMember "Text") e Value é o valor
    /// guardado (ValueMember "Value").
    /// </summary>
    public class BindListObject
    {
        public string Text { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Traduz o nome de um membro de enum para o texto da sua Description. Ex.:
        /// Translate(typeof(MoedaSigla), "Real") dá "R$". Sem membro ou sem descrição, devolve o
        /// próprio nome.
        /// </summary>
        public static string Translate(Type type, string key)
        {
            var field = key == null ? null : type.GetField(key);
            if (field == null)
                return key;
            var description = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return description == null ? key : description.Description;
        }
    }
}
