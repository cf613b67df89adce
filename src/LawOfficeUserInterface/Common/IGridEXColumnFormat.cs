/*
 * Contract for formatting column text and for formatting a given GridEX row.
 */
using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Common
{
	public interface IGridEXColumnFormat
	{
		void FormatText();
		void FormattingRow(GridEXRow row);
	}
}
