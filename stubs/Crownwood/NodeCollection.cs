// Stand-in for DotNetMagic's node collection (Crownwood.DotNetMagic.Controls.NodeCollection): the
// child nodes of a node or the root nodes of a tree; adding or removing one lays the tree out again.
using System.Collections.ObjectModel;

namespace Crownwood.DotNetMagic.Controls
{
    public class NodeCollection : Collection<Node>
    {
        private readonly Node _parent;
        private readonly TreeControl _tree;

        internal NodeCollection(Node parent) { _parent = parent; }
        internal NodeCollection(TreeControl tree) { _tree = tree; }

        private TreeControl Tree => _tree ?? _parent.Tree;

        protected override void InsertItem(int index, Node item)
        {
            item.Parent = _parent;
            item.TreeOwner = _tree;
            base.InsertItem(index, item);
            Tree?.NodesChanged();
        }

        protected override void SetItem(int index, Node item)
        {
            Detach(this[index]);
            item.Parent = _parent;
            item.TreeOwner = _tree;
            base.SetItem(index, item);
            Tree?.NodesChanged();
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
            Tree?.NodesChanged();
        }

        protected override void ClearItems()
        {
            foreach (Node n in this) Detach(n);
            base.ClearItems();
            Tree?.NodesChanged();
        }

        private void Detach(Node n)
        {
            Tree?.Forget(n);
            n.Parent = null;
            n.TreeOwner = null;
        }
    }
}
