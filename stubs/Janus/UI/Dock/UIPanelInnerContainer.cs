// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): the area of a panel that holds its
// controls, painted as the panel's InnerAreaStyle says.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    public class UIPanelInnerContainer : ScrollableControl
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            UIPanel panel = Parent as UIPanel;
            if (panel == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (Brush brush = new SolidBrush(panel.InnerBackColor))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}
