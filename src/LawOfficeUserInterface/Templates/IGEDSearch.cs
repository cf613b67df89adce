/*
 * Contract for searching GED files by a text string.
 */
using TORMETO.LawOffice.Messages;

namespace LawOfficeUserInterface.Templates
{
	public interface IGEDSearch
	{
		void SearchGEDFiles(string text);
	}
}
