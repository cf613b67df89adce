// Stand-in for DotNetMagic's TreeControl (Crownwood.DotNetMagic.Controls): a tree that lays its
// visible nodes out one per line (ColumnWidth of indent a level, VerticalNodeGap between lines),
// paints them plainly, shows a VScrollBar child when they overflow, and calls the virtual
// OnAfterSelect, OnAfterCheck, OnBeforeExpand and OnBeforeCollapse on the mouse actions they name:
// a press on a line selects its node, on the box left of the text expands or collapses it, on the
// check box (CheckBoxes) toggles it; a double-click on a line expands or collapses its node.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public class TreeControl : Control
    {
        private const int CheckSize = 13;
        private readonly VScrollBar _vscroll = new VScrollBar();
        private int _columnWidth = 19, _verticalNodeGap;
        private bool _checkBoxes;
        private Node _selected;

        public TreeControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Nodes = new NodeCollection(this);
            _vscroll.Dock = DockStyle.Right;
            _vscroll.Visible = false;
            _vscroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(_vscroll);
        }

        public NodeCollection Nodes { get; }

        /// <summary>Indent of one level, also the width of the expand box.</summary>
        public int ColumnWidth
        {
            get { return _columnWidth; }
            set { _columnWidth = value; NodesChanged(); }
        }

        /// <summary>Pixels left between two lines.</summary>
        public int VerticalNodeGap
        {
            get { return _verticalNodeGap; }
            set { _verticalNodeGap = value; NodesChanged(); }
        }

        public bool CheckBoxes
        {
            get { return _checkBoxes; }
            set { _checkBoxes = value; Invalidate(); }
        }

        public virtual void OnAfterSelect(Node n) { }
        public virtual void OnAfterCheck(Node n) { }
        public virtual bool OnBeforeExpand(Node n) { return true; }
        public virtual bool OnBeforeCollapse(Node n) { return true; }

        /// <summary>The node on the line at client point (x, y), or null below the last line.</summary>
        public Node GetNodeAt(int x, int y)
        {
            if (x < 0 || x >= TextRight) return null;
            int line = (y + _vscroll.Value) / LineHeight;
            List<Node> lines = VisibleNodes();
            return y >= 0 && line < lines.Count ? lines[line] : null;
        }

        private int LineHeight => Font.Height + 2 + _verticalNodeGap;
        private int TextRight => _vscroll.Visible ? ClientSize.Width - _vscroll.Width : ClientSize.Width;

        private List<Node> VisibleNodes()
        {
            var list = new List<Node>();
            AddVisible(Nodes, list);
            return list;
        }

        private static void AddVisible(NodeCollection nodes, List<Node> list)
        {
            foreach (Node n in nodes)
            {
                list.Add(n);
                if (n.Expanded) AddVisible(n.Nodes, list);
            }
        }

        private static int Level(Node n)
        {
            int level = 0;
            for (Node p = n.Parent; p != null; p = p.Parent) level++;
            return level;
        }

        /// <summary>Called when nodes come, go, show or hide: the scroll bar is fitted again.</summary>
        internal void NodesChanged()
        {
            if (Nodes == null) return; // a resize from the base constructor
            int content = VisibleNodes().Count * LineHeight, page = ClientSize.Height;
            if (content > page && page > 0)
            {
                _vscroll.Maximum = content - 1;
                _vscroll.LargeChange = page;
                _vscroll.SmallChange = LineHeight;
                if (_vscroll.Value > content - page) _vscroll.Value = content - page;
                _vscroll.Visible = true;
            }
            else
            {
                _vscroll.Value = 0;
                _vscroll.Visible = false;
            }
            Invalidate();
        }

        /// <summary>A node leaving the tree is no longer the selected one.</summary>
        internal void Forget(Node n)
        {
            for (Node s = _selected; s != null; s = s.Parent)
                if (s == n) _selected = null;
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            NodesChanged();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Node n = GetNodeAt(e.X, e.Y);
            if (n == null || e.Button != MouseButtons.Left) return;
            int boxLeft = Level(n) * _columnWidth;
            if (e.X >= boxLeft && e.X < boxLeft + _columnWidth)
            {
                if (n.Nodes.Count > 0) Toggle(n);
            }
            else if (_checkBoxes && e.X >= boxLeft + _columnWidth && e.X < boxLeft + _columnWidth + CheckSize + 2)
            {
                n.Checked = !n.Checked;
                OnAfterCheck(n);
            }
            else if (n != _selected)
            {
                _selected = n;
                Invalidate();
                OnAfterSelect(n);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Node n = GetNodeAt(e.X, e.Y);
            if (n != null) Toggle(n);
        }

        private void Toggle(Node n)
        {
            if (n.Expanded ? OnBeforeCollapse(n) : OnBeforeExpand(n))
                n.Expanded = !n.Expanded;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int h = LineHeight, y = -_vscroll.Value, right = TextRight;
            foreach (Node n in VisibleNodes())
            {
                if (y + h > 0 && y < ClientSize.Height)
                {
                    int x = Level(n) * _columnWidth;
                    var line = new Rectangle(x, y, right - x, h - _verticalNodeGap);
                    if (!n.BackColor.IsEmpty)
                        using (var b = new SolidBrush(n.BackColor)) g.FillRectangle(b, line);
                    if (n.Nodes.Count > 0)
                    {
                        int cx = x + _columnWidth / 2, cy = y + line.Height / 2;
                        g.DrawRectangle(SystemPens.GrayText, cx - 4, cy - 4, 8, 8);
                        g.DrawLine(SystemPens.ControlText, cx - 2, cy, cx + 2, cy);
                        if (!n.Expanded) g.DrawLine(SystemPens.ControlText, cx, cy - 2, cx, cy + 2);
                    }
                    x += _columnWidth;
                    if (_checkBoxes)
                    {
                        ControlPaint.DrawCheckBox(g, x, y + (line.Height - CheckSize) / 2, CheckSize, CheckSize,
                            n.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                        x += CheckSize + 2;
                    }
                    Size size = TextRenderer.MeasureText(n.Text, Font);
                    var text = new Rectangle(x, y, size.Width, line.Height);
                    Color fore = ForeColor;
                    if (n == _selected)
                    {
                        g.FillRectangle(SystemBrushes.Highlight, text);
                        fore = SystemColors.HighlightText;
                    }
                    TextRenderer.DrawText(g, n.Text, Font, text, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
                }
                y += h;
            }
        }
    }
}
