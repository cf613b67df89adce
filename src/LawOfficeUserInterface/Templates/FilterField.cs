using System;
using System.Collections.Generic;

namespace LawOfficeUserInterface.Templates
{
    /// <summary>
    /// Permite adicionar um controle de filtro de pagina para um campo especificado na
    /// propriedade FilterField
    /// </summary>
    public class FilterField
    {
        /// <summary>
        /// Nome largo do campo alvo, é o nome que será apresentado na lista de campos disponiveis. Deve ser um alias
        /// do FieldKey, mais inteligivel ao ser humano.
        /// </summary>
        public string FieldName;
        /// <summary>
        /// Nome interno do campo alvo, ou nome da propriedade do campo a ser filtrado dentro do dataset
        /// </summary>
        public string FieldKey;
        /// <summary>
        /// Tipo de campo, usado para definir o controle que realiza o filtro. Os tipos permitidos são:
        /// Datetime -> campo de data esta sendo filtrado
        /// Decimal e Double -> campo numerico decimal, filteragem especifica de 'maior que'
        /// Int, Int64 e Short -> campo inteiro, permite filteragem especifica de 'maior que'
        /// Outros -> permite filteragem por indexação do texto
        /// </summary>
        public Type FieldType;

        /// <summary>
        /// Classe de suporte a ordernação ascendente por FieldName
        /// Esta classe deve ser usada apenas quando for necessário ordenar uma lista de objetos FilterField
        /// Exemplo:
        ///     FilterField.ComparerByFieldName comp = new FilterField.ComparerByFieldName();
        ///     fields.Sort(comp);
        /// </summary>
        public class ComparerByFieldName : System.Collections.IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Both arguments are cast to FilterField, so any other type throws
            /// InvalidCastException. A null FieldName on x throws NullReferenceException. The names
            /// are compared with culture-sensitive string ordering.
            /// </summary>
            public int Compare(object x, object y)
            {
                FilterField objetoA;
                FilterField objetoB;
                objetoA = (FilterField)x;
                objetoB = (FilterField)y;
                return (objetoA.FieldName.CompareTo(objetoB.FieldName));
            }

            #endregion
        }
        /// <summary>
        /// Values are stored without checks. FieldType selects the filter control as listed on the
        /// field.
        /// </summary>
        public FilterField(string fieldName, string fieldKey, Type fieldType)
        {
            FieldName = fieldName;
            FieldKey = fieldKey;
            FieldType = fieldType;
        }
    }
}
