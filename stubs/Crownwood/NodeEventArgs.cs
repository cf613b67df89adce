// Stand-in for DotNetMagic's node event data (Crownwood.DotNetMagic.Controls.NodeEventArgs and
// NodeEventHandler): the node an event is about.
using System;

namespace Crownwood.DotNetMagic.Controls
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(Node node) { Node = node; }

        public Node Node { get; }
    }
}
