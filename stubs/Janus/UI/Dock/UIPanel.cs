// Stand-in for Janus UI docking panels (Janus.Windows.UI.Dock): a panel whose inner container fills
// it (inside a one-pixel border unless BorderPanel is False). The panels have no caption.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    public class UIPanel : UIPanelBase
    {
        private UIPanelInnerContainer innerContainer;
        private InheritableBoolean borderPanel;
        private PanelInnerAreaStyle innerAreaStyle;

        public UIPanel()
        {
            InnerContainerFormatStyle = new FormatStyle(this, SystemColors.Control);
        }

        public UIPanelInnerContainer InnerContainer
        {
            get { return innerContainer; }
            set
            {
                if (innerContainer != null)
                    Controls.Remove(innerContainer);
                innerContainer = value;
                if (value != null)
                    Controls.Add(value);
                LayoutInner();
            }
        }

        public InheritableBoolean BorderPanel
        {
            get { return borderPanel; }
            set { borderPanel = value; LayoutInner(); Invalidate(); }
        }

        public PanelInnerAreaStyle InnerAreaStyle
        {
            get { return innerAreaStyle; }
            set { innerAreaStyle = value; innerContainer?.Invalidate(); }
        }

        /// <summary>Colours of the inner area when InnerAreaStyle is UseFormatStyle.</summary>
        public FormatStyle InnerContainerFormatStyle { get; private set; }

        /// <summary>Whether the user may resize the panel (this stand-in has no draggable splitters).</summary>
        public InheritableBoolean AllowResize { get; set; }

        /// <summary>The largest size the panel's group gives it; a component of 0 or less is no limit.</summary>
        public new Size MaximumSize { get; set; }

        internal override int MaxExtent(bool stacked) => stacked ? MaximumSize.Height : MaximumSize.Width;

        internal Color InnerBackColor =>
            innerAreaStyle == PanelInnerAreaStyle.Window ? SystemColors.Window :
            innerAreaStyle == PanelInnerAreaStyle.UseFormatStyle ? InnerContainerFormatStyle.BackColor : BackColor;

        private bool HasBorder => borderPanel != InheritableBoolean.False;

        /// <summary>The inner container is sized before Resize is raised, so handlers see its new size.</summary>
        protected override void OnResize(System.EventArgs e)
        {
            LayoutInner();
            base.OnResize(e);
        }

        private void LayoutInner()
        {
            Rectangle r = ClientRectangle;
            if (HasBorder)
                r.Inflate(-1, -1);
            innerContainer?.SetBounds(r.X, r.Y, System.Math.Max(0, r.Width), System.Math.Max(0, r.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (HasBorder)
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
        }
    }
}
