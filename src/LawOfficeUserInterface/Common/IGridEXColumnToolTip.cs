/*
 * Contract called with a GridEX row and column to handle tooltip text.
 */
using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Common
{
    public interface IGridEXColumnToolTip
    {
        void Text(GridEXRow row, GridEXColumn col);
    }
}
