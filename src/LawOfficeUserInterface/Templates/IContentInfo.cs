/*
 * Read-only contract for an info text string; implementers supply only a getter.
 */
using System.Windows.Forms;

namespace LawOfficeUserInterface.Templates
{
    public interface IContentInfo
    {
        string InfoText { get; }
    }
}
