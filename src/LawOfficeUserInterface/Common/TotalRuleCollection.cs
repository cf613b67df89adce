using System;
using System.Collections;
using System.Linq;

namespace LawOfficeUserInterface.Common
{
    /// <summary>
    /// Este delegate é uma forma de permitir a esta coleção de lembrar os eventos de cada inserção de uma nova regra de totalização.
    /// O evento client chama-se RuleAdded.
    /// </summary>
    /// <param name="rule"></param>
    public delegate void TotalRuleCollectionEvent(TotalRule rule);
    

    /// <summary>
    /// Esta classe é responsável por guardar as regras de totalização da linha total.
    /// </summary>
    public class TotalRuleCollection : CollectionBase
    {
        /// <summary>
        /// Raised by Add, Insert and the indexer setter, so the total row hooks every rule placed
        /// here. Remove does not raise it.
        /// </summary>
        public event TotalRuleCollectionEvent RuleAdded; 

        /// <summary>
        /// Método responsável por adicionar uma nova regra de totalização na coleção.
        /// Caso exista algum manipulador de evento, ele será chamado.
        /// O manipulador de evento em nosso caso é a própria classe responsável por 
        /// iniciar o monitoramento de suas propriedades, para que a linha rodapé possa adicionar os dados necessários.
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public int Add(TotalRule rule)
        {
            // The rule is stored before the event fires, so a handler already finds it in the
            // collection. The returned index is its position.
            int index = List.Add(rule);
            if (RuleAdded != null)
            {
                RuleAdded(rule);
            }
            return index;
        }

        /// <summary>
        /// Método responsável por inserir regras.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="rule"></param>
        public void Insert(int index, TotalRule rule)
        {
            // Raises RuleAdded like Add, so the inserted rule is hooked to the total row.
            List.Insert(index, rule);
            if (RuleAdded != null)
            {
                RuleAdded(rule);
            }
        }

        /// <summary>
        /// Método responsável por remover itens.
        /// Este método não dispara eventos.
        /// O monitoramento de remoção pode ser feito por herança da classe, e não com event manner.
        /// </summary>
        /// <param name="rule"></param>
        public void Remove(TotalRule rule)
        {
            // CollectionBase throws ArgumentException when the rule is not in the collection.
            List.Remove(rule);
        }

        /// <summary>
        /// Métodos padrões de uma collectionBase, verifica se exite a regra e o index dela e também efetua uma cópia da coleção em um array
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public bool Contains(TotalRule rule)
        {
            return List.Contains(rule);
        }

        public int IndexOf(TotalRule rule)
        {
            return List.IndexOf(rule);
        }

        public void CopyTo(TotalRule[] array, int index)
        {
            // Throws when the array is too short for the rules from index on.
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Regra padrão do indexer, para que exista a possibilidade de verificar valores em um índex.
        /// </summary>
        public TotalRule this[int index]
        {
            get { return (TotalRule)List[index]; }
            // Replacing a rule here raises RuleAdded, so the new rule is hooked to the total row.
            set { List[index] = value; if (RuleAdded != null) RuleAdded(value); }
        }
    }

    public enum TotalRuleFormatCondition
    {
        LessThan,
    }

    public enum TotalRuleType
    {
        Sum
    }

    /// <summary>
    /// Values start at 1, so a default zero matches neither member.
    /// </summary>
    public enum TypeGetValues
    {
        /// <summary>
        /// Vai pegar sempre todas as linhas daquela coluna não importando o filtro
        /// </summary>
        ByColumn = 1,

        /// <summary>
        /// Vai pegar somente as linhas daquela coluna que estiver de acordo com o filtro criado para esta regra
        /// </summary>
        ByRowData = 2
    }
}
