// Stand-in for Janus edit controls (Janus.Windows.EditControls): a group box that frames the
// controls it holds. Every visual style of this stand-in paints the plain group box frame.
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.EditControls
{
    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        public PanelVisualStyle VisualStyle { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
