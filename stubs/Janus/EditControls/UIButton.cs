// Stand-in for Janus edit controls (Janus.Windows.EditControls): a push button.
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    public class UIButton : Button
    {
    }
}
