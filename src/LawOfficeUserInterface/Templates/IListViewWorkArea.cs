/*
 * List view contract that adds a settable WorkAreaBase work area property.
 */
using Janus.Windows.GridEX;
using TORMETO.Framework;
using LawOfficeUserInterface;

namespace LawOfficeUserInterface.Templates
{
    public interface IListViewWorkArea : IListView
    {
        WorkAreaBase Workarea { get; set; }
    }

}
