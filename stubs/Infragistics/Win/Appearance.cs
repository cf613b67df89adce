// Stand-in for the shared types of Infragistics.Win that the report grid uses: defaultable
// booleans, alpha modes, appearances (colours of a part of a control) and a control's UI element.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum Alpha { Default, Transparent }

    /// <summary>Colours of one part of a control; Color.Empty keeps the control's own colour.</summary>
    public class Appearance
    {
        public Color BackColor { get; set; }

        /// <summary>Transparent leaves the part's background unpainted.</summary>
        public Alpha BackColorAlpha { get; set; }
    }

    /// <summary>The element that lays out and draws a control.</summary>
    public class UIElement
    {
        private readonly Action dirty;

        internal UIElement(Action dirty)
        {
            this.dirty = dirty;
        }

        /// <summary>Has the control's parts laid out and drawn again from its current settings.</summary>
        public void DirtyChildElements()
        {
            dirty();
        }
    }
}
