// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): a group that tiles its open panels
// (top to bottom or side by side), SplitterSize pixels apart. Panels with a maximum extent keep it;
// the others share the rest of the room in proportion to their sizes.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    public class UIPanelGroup : UIPanelBase
    {
        private PanelGroupStyle groupStyle;

        public UIPanelGroup()
        {
            Panels = new UIPanelCollection(this);
        }

        public UIPanelCollection Panels { get; private set; }

        public PanelGroupStyle GroupStyle
        {
            get { return groupStyle; }
            set
            {
                groupStyle = value;
                PerformLayout();
                Invalidate(true);
            }
        }

        /// <summary>The group keeps its panels together (this stand-in never moves panels between groups).</summary>
        public bool StaticGroup { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var open = Panels.Where(p => !p.Closed).ToList();
            bool stacked = groupStyle == PanelGroupStyle.HorizontalTiles;
            Rectangle area = DisplayRectangle;
            int gap = PanelManager?.SplitterSize ?? 0;
            int room = System.Math.Max(0, (stacked ? area.Height : area.Width) - gap * (open.Count - 1));
            int free = room - open.Where(p => p.MaxExtent(stacked) > 0).Sum(p => System.Math.Min(p.MaxExtent(stacked), room));
            int weights = open.Where(p => p.MaxExtent(stacked) <= 0).Sum(p => p.TileSize);
            int pos = stacked ? area.Top : area.Left;
            foreach (UIPanelBase panel in open)
            {
                int size = System.Math.Min(panel.MaxExtent(stacked), room);
                if (size <= 0)
                {
                    size = weights > 0 ? System.Math.Max(0, free) * panel.TileSize / weights : 0;
                    free -= size;
                    weights -= panel.TileSize;
                }
                panel.Bounds = stacked ? new Rectangle(area.Left, pos, area.Width, size) : new Rectangle(pos, area.Top, size, area.Height);
                pos += size + gap;
            }
        }
    }

    /// <summary>The panels of a group, or of the panel manager (owner null).</summary>
    public class UIPanelCollection : Collection<UIPanelBase>
    {
        private readonly UIPanelGroup owner;
        private readonly UIPanelManager manager;

        internal UIPanelCollection(UIPanelGroup owner)
        {
            this.owner = owner;
        }

        internal UIPanelCollection(UIPanelManager manager)
        {
            this.manager = manager;
        }

        protected override void InsertItem(int index, UIPanelBase item)
        {
            base.InsertItem(index, item);
            item.Group = owner;
            item.Manager = manager;
            owner?.Controls.Add(item);
        }

        protected override void RemoveItem(int index)
        {
            owner?.Controls.Remove(this[index]);
            base.RemoveItem(index);
        }
    }
}
