namespace LawOfficeUserInterface.Helpers
{
	/// <summary>
	/// Same parameters as IRefresh.RefreshView. The default zero of both enums is None.
	/// </summary>
	public delegate void RefreshViewDelegate<T>(T itemType, CascadeItemAction action, CascadeItemRelation relation, int itemId);

	/// <summary>
	/// Mostra qual ação foi feita nesse item
	/// </summary>
	public enum CascadeItemAction
	{
		None,
		Change,
		Delete
	}

	/// <summary>
	/// Mostra qual é o relacionamento do item que sofreu a alteração em relação ao item que está no parametro
	/// </summary>
	public enum CascadeItemRelation
	{
		None,

		/// <summary>
		/// O item que recebeu a mudança é o filho do item que está no parametro no qual requisitou a mudança
		/// </summary>
		IAm,

		/// <summary>
		/// O item que recebeu a mudança é o pai do item que está no parametro no qual requisitou a mudança
		/// </summary>
		IHave
	}
}
