// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): what a panel and a group of panels
// share: the id the panel manager's layout information names, and whether the panel is closed.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    public abstract class UIPanelBase : Control, ISupportInitialize
    {
        private bool closed;

        public Guid Id { get; set; }

        /// <summary>A closed panel is hidden and its group gives its room to the other panels.</summary>
        public bool Closed
        {
            get { return closed; }
            set
            {
                closed = value;
                Visible = !value;
                Group?.PerformLayout();
            }
        }

        /// <summary>The group holding the panel, or null for the manager's own panels.</summary>
        internal UIPanelGroup Group { get; set; }

        internal UIPanelManager Manager { get; set; }

        internal UIPanelManager PanelManager => Manager ?? Group?.PanelManager;

        /// <summary>The panel's share of its group along the tiling direction (set by the layout information).</summary>
        internal int TileSize { get; set; } = 1;

        /// <summary>The largest extent the panel takes along the tiling direction; 0 is no limit.</summary>
        internal virtual int MaxExtent(bool stacked) => 0;

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
