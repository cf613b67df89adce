/*
 * Contract for searching by a CNJ string passed as the only argument.
 */
using TORMETO.LawOffice.Messages;

namespace LawOfficeUserInterface.Templates
{
	public interface ICNJSearch
	{
		void SearchCNJ(string CNJ);
	}
}
