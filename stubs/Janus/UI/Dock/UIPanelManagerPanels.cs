// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): the panel manager of a container
// control. Its layout information (given between BeginPanelInfo and EndPanelInfo) docks the root
// panels, sets the groups' tiling and each panel's share of its group. Panels never float here.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    public partial class UIPanelManager : Component, ISupportInitialize
    {
        public UIPanelManager(IContainer container)
        {
            container.Add(this);
            Panels = new UIPanelCollection(this);
        }

        public ContainerControl ContainerControl { get; set; }

        /// <summary>The panels docked in the container (their Controls.Add is the container's own).</summary>
        public UIPanelCollection Panels { get; private set; }

        public PanelSettings DefaultPanelSettings { get; } = new PanelSettings();

        /// <summary>Space between the container's edges and its docked panels.</summary>
        public PanelPaddingSettings PanelPadding { get; } = new PanelPaddingSettings();

        /// <summary>Pixels between the tiled panels of a group.</summary>
        public int SplitterSize { get; set; }

        public void BeginPanelInfo()
        {
            ContainerControl?.SuspendLayout();
        }

        public void EndPanelInfo()
        {
            ContainerControl?.ResumeLayout(false);
        }

        /// <summary>A root panel or group, docked in the container.</summary>
        public void AddDockPanelInfo(Guid id, PanelGroupStyle groupStyle, PanelDockStyle dockStyle, bool staticGroup, Size size, bool visible)
        {
            UIPanelBase panel = Find(id);
            if (panel == null)
                return;
            panel.Dock = DockStyle.Fill;
            panel.Size = size;
            if (panel is UIPanelGroup group)
                group.GroupStyle = groupStyle;
        }

        /// <summary>A group inside another group, taking a share of size pixels.</summary>
        public void AddDockPanelInfo(Guid id, Guid parentId, PanelGroupStyle groupStyle, bool staticGroup, int size, bool visible)
        {
            AddDockPanelInfo(id, parentId, size, visible);
            if (Find(id) is UIPanelGroup group)
                group.GroupStyle = groupStyle;
        }

        /// <summary>A panel inside a group, taking a share of size pixels.</summary>
        public void AddDockPanelInfo(Guid id, Guid parentId, int size, bool visible)
        {
            UIPanelBase panel = Find(id);
            if (panel != null && size > 0)
                panel.TileSize = size;
        }

        /// <summary>Where a panel would float; panels never float in this stand-in.</summary>
        public void AddFloatingPanelInfo(Guid id, PanelGroupStyle groupStyle, bool staticGroup, Point location, Size size, bool visible)
        {
        }

        public void AddFloatingPanelInfo(Guid id, Point location, Size size, bool visible)
        {
        }

        private UIPanelBase Find(Guid id)
        {
            return Panels.SelectMany(Flatten).FirstOrDefault(p => p.Id == id);
        }

        private static System.Collections.Generic.IEnumerable<UIPanelBase> Flatten(UIPanelBase panel)
        {
            var group = panel as UIPanelGroup;
            return new[] { panel }.Concat(group == null ? Enumerable.Empty<UIPanelBase>() : group.Panels.SelectMany(Flatten));
        }

        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>Applies PanelPadding to the container.</summary>
        void ISupportInitialize.EndInit()
        {
            if (ContainerControl != null)
                ContainerControl.Padding = new Padding(PanelPadding.Left, PanelPadding.Top, PanelPadding.Right, PanelPadding.Bottom);
        }
    }

    /// <summary>Settings of the manager's panels: they show no caption in this stand-in.</summary>
    public class PanelSettings
    {
        public bool CaptionVisible { get; set; }

        public PanelInnerAreaStyle InnerAreaStyle { get; set; }
    }

    public class PanelPaddingSettings
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }
}
