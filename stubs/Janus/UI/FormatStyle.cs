// Stand-in for Janus UI (Janus.Windows.UI): the colours an owner control paints a part of itself
// with (e.g. UITab.TabStripFormatStyle); a change repaints the owner.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
    public class FormatStyle
    {
        private readonly Control owner;
        private Color backColor;
        private Color backColorGradient;

        internal FormatStyle(Control owner, Color color)
        {
            this.owner = owner;
            backColor = backColorGradient = color;
        }

        /// <summary>Colour at the top of the painted part.</summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; owner.Invalidate(); }
        }

        /// <summary>Colour at the bottom: the part is painted as a vertical gradient.</summary>
        public Color BackColorGradient
        {
            get { return backColorGradient; }
            set { backColorGradient = value; owner.Invalidate(); }
        }
    }
}
