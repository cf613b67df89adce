namespace LawOfficeUserInterface.Common
{
	public delegate void TotalRuleCollectionEvent(TotalRule rule);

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
