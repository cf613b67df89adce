/*
 * Contract that receives an array of characters to find.
 */
using System.Windows.Forms;
using TORMETO.LawOffice.Messages;

namespace LawOfficeUserInterface.Templates
{
    public interface ICharFinder
    {
        void FindChars(char[] chars);

    }
}
