/*
 * View contract that is refreshable and gives access to its Janus UICommandManager.
 */
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace LawOfficeUserInterface.Templates
{
    public interface IView : IRefresh
    {
        UICommandManager GetCommandManager();
    }
}
