/*
 * List view contract: an IView and IRefresh that also exposes its GridEX grid.
 */
using Janus.Windows.GridEX;
using TORMETO.Framework;
using LawOfficeUserInterface;

namespace LawOfficeUserInterface.Templates
{
    public interface IListView : IView, IRefresh
    {
        GridEX GridControl { get; }
    }
}
