using LawOfficeUserInterface.Helpers;

namespace LawOfficeUserInterface.Templates
{
    public interface IRefresh
    {
        /// <summary>
        /// Utilizado para atualizar os Views
        /// </summary>
        void RefreshView<T>(T itemType, CascadeItemAction action, CascadeItemRelation relation, int itemId);
    }
}
