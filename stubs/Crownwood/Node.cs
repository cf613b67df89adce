// Stand-in for DotNetMagic's tree node (Crownwood.DotNetMagic.Controls.Node): text, tag, back
// colour, check state and child nodes; changes repaint the tree that holds the node.
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls
{
    public class Node
    {
        private string _text;
        private Color _backColor = Color.Empty;
        private bool _checked, _expanded;

        public Node(string text)
        {
            _text = text;
            Nodes = new NodeCollection(this);
        }

        public object Tag { get; set; }
        public NodeCollection Nodes { get; }
        internal Node Parent;
        internal TreeControl TreeOwner;
        internal TreeControl Tree => Parent != null ? Parent.Tree : TreeOwner;

        public string Text
        {
            get { return _text; }
            set { _text = value; Tree?.Invalidate(); }
        }

        /// <summary>Color.Empty paints the row with the tree's BackColor.</summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; Tree?.Invalidate(); }
        }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; Tree?.Invalidate(); }
        }

        /// <summary>Shows or hides the children; set in code it asks no one.</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set { _expanded = value; Tree?.NodesChanged(); }
        }
    }
}
