// Stand-in for the ActiveReports report viewer (DataDynamics.ActiveReports.Viewer): the library
// only recognises it among a form's controls (PopUp disposes it), so it is a plain control.
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Viewer
{
    public class Viewer : Control
    {
    }
}
