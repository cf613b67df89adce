/*
 * Contract exposing a cell's value as a decimal and its text as a string.
 */
using Janus.Windows.GridEX;

namespace LawOfficeUserInterface.Common
{
	public interface IGridEXGenericColumn
	{
		decimal GetCellValue();
		string GetCellText();
	}
}
