namespace LawOfficeUserInterface.Templates
{
	/// <summary>
	/// SupportedViews can combine ViewMode flags, as Card | OneCard.
	/// </summary>
	public interface IChangeGridViewSupport : IListView
	{
		/// <summary>
		/// Indica quais são as visões que suportam o formulário
		/// </summary>
		ViewMode SupportedViews { get; }

		/// <summary>
		/// Para mudar a visão da tela
		/// </summary>
		/// <param name="view"></param>
		void ChangeView(ViewMode view);
	}
}
