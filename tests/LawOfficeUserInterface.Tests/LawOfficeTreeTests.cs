/*
 * Checks the tree's hover painting, click and select events, expand rules on leaves, tag search
 * and vertical scrolling. Most tests put the tree on a shown form 200 by 100 px and drive it with
 * mouse input at x = 120. Y finds a screen line for a node and Pixel samples the painted colour
 * near the right edge of that line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class LawOfficeTreeTests
    {
        /// <summary>
        /// A column inside every node's line, well past the check-box column that one test clicks
        /// at x = 20.
        /// </summary>
        private const int X = 120;

        /// <summary>A shown form holding a tree with the given root nodes.</summary>
        private static LawOfficeTree Show(Form form, params Node[] roots)
        {
            var tree = new LawOfficeTree { Dock = DockStyle.Fill };
            foreach (Node n in roots) tree.Nodes.Add(n);
            form.ClientSize = new Size(200, 100);
            form.Controls.Add(tree);
            form.Show();
            Application.DoEvents();
            return tree;
        }

        /// <summary>A client y inside the line of <paramref name="node"/>.</summary>
        private static int Y(LawOfficeTree tree, Node node)
        {
            // Scans down from the top and stops at the first y on the node's line; adding 2 px
            // moves the point off that line's edge.
            for (int y = 0; y < tree.ClientSize.Height; y++)
                if (tree.GetNodeAt(X, y) == node) return y + 2;
            // Only reached when no y in the client area lies on the node's line.
            throw new InvalidOperationException(node.Text + " is not on screen");
        }

        private static Color Pixel(LawOfficeTree tree, int y)
        {
            using (var bmp = new Bitmap(tree.Width, tree.Height))
            {
                tree.DrawToBitmap(bmp, new Rectangle(Point.Empty, tree.Size));
                // Sampled 10 px from the right edge, where the line's background is seen without
                // the node's text.
                return bmp.GetPixel(tree.Width - 10, y);
            }
        }

        [Fact]
        public void MouseOverANodePaintsItWithTheHoverColourAndBack()
        {
            using (var form = new Form())
            {
                Node a = new Node("A"), b = new Node("B");
                LawOfficeTree tree = Show(form, a, b);
                int ya = Y(tree, a), yb = Y(tree, b);
                Color back = Pixel(tree, ya);

                Mouse.Move(tree, X, ya);
                Assert.Same(a, tree.LastNodeMouse);
                Assert.NotEqual(back, Pixel(tree, ya));

                Mouse.Move(tree, X, yb);
                Assert.Equal(back, Pixel(tree, ya));
                Assert.NotEqual(back, Pixel(tree, yb));

                // y = 95 lies below both lines, so no node is under the mouse and the last hovered
                // line goes back to the plain colour.
                Mouse.Move(tree, X, 95);
                Assert.Null(tree.LastNodeMouse);
                Assert.Equal(back, Pixel(tree, yb));
            }
        }

        [Fact]
        public void AClickRaisesAfterNodeClickOnceButACheckBoxToggleDoesNot()
        {
            using (var form = new Form())
            {
                Node a = new Node("A"), b = new Node("B");
                LawOfficeTree tree = Show(form, a, b);
                tree.CheckBoxes = true;
                var clicked = new List<Node>();
                tree.AfterNodeClick += e => clicked.Add(e.Node);

                // x = 20 lies on the check box, so the click toggles it and does not count as a
                // node click.
                Mouse.Click(tree, 20, Y(tree, a));   // on A's check box
                Assert.True(a.Checked);
                Assert.Empty(clicked);

                Mouse.Click(tree, X, Y(tree, b));
                // A click on empty space below the last node raises no event, so only B's click is
                // recorded.
                Mouse.Click(tree, X, 95);            // below the last node
                Assert.Equal(new[] { b }, clicked);
            }
        }

        [Fact]
        public void ABurstOfSelectionsRaisesAfterSelectOnceForTheLastNode()
        {
            using (var form = new Form())
            {
                Node a = new Node("A"), b = new Node("B"), c = new Node("C");
                LawOfficeTree tree = Show(form, a, b, c);
                var selected = new List<Node>();
                tree.AfterSelect += (s, e) => selected.Add(e.Node);

                foreach (Node n in new[] { a, b, c })
                    Mouse.Click(tree, X, Y(tree, n));
                // No event yet: the three clicks come too fast for the deferred AfterSelect.
                Assert.Empty(selected);
                // After the pause a single AfterSelect fires, and it carries only the last node
                // clicked.
                MessageLoop.Run(600);
                Assert.Equal(new[] { c }, selected);
            }
        }

        [Fact]
        public void ALeafNeitherExpandsNorCollapses()
        {
            using (var form = new Form())
            {
                Node child = new Node("filho"), parent = new Node("pai"), leaf = new Node("folha");
                parent.Nodes.Add(child);
                LawOfficeTree tree = Show(form, parent, leaf);

                Mouse.DoubleClick(tree, X, Y(tree, leaf));
                Assert.False(leaf.Expanded);
                // Setting Expanded in code does stick on a leaf; the next double-click must not
                // undo it.
                leaf.Expanded = true;
                Mouse.DoubleClick(tree, X, Y(tree, leaf));
                Assert.True(leaf.Expanded);

                Mouse.DoubleClick(tree, X, Y(tree, parent));
                Assert.True(parent.Expanded);
                Mouse.DoubleClick(tree, X, Y(tree, parent));
                Assert.False(parent.Expanded);
            }
        }

        [Fact]
        public void FindByTagFindsANestedNode()
        {
            Node deep = new Node("1.1.1") { Tag = 111 }, mid = new Node("1.1") { Tag = 11 }, top = new Node("1") { Tag = 1 };
            mid.Nodes.Add(deep);
            top.Nodes.Add(mid);
            var tree = new LawOfficeTree();
            tree.Nodes.Add(new Node("2") { Tag = 2 });
            tree.Nodes.Add(top);
            Node underUntagged = new Node("3.1") { Tag = 31 }, untagged = new Node("3");
            untagged.Nodes.Add(underUntagged);
            tree.Nodes.Add(untagged);

            // Tags are matched by their text, so the int 111 is found with "111", even two levels
            // down.
            Assert.Same(deep, tree.FindByTag("111"));
            // The search also goes into the children of a node that has no tag.
            Assert.Same(underUntagged, tree.FindByTag("31"));
            Assert.Same(mid, tree.FindByTag(top, "11"));
            // The start node itself is not matched, only what lies below it.
            Assert.Null(tree.FindByTag(mid, "11"));
            // A node's Text is not its tag, so the untagged "3" is not found.
            Assert.Null(tree.FindByTag("3"));
        }

        [Fact]
        public void VerticalScrollIsAdvancedUpToMaximumAndCopied()
        {
            using (var form = new Form())
            using (var other = new Form())
            {
                var nodes = new Node[30];
                for (int i = 0; i < nodes.Length; i++) nodes[i] = new Node("n" + i);
                LawOfficeTree tree = Show(form, nodes);
                LawOfficeTree copy = Show(other, Array.ConvertAll(nodes, n => new Node(n.Text)));
                VScrollBar bar = tree.VScrollBar;

                // From 0, adding 10 gives exactly 10.
                tree.addVScrollValue(10);
                Assert.Equal(10, bar.Value);
                bar.Value = bar.Maximum - 5;
                // Maximum - 5 plus 20 would go past the end, so the value stops at Maximum.
                tree.addVScrollValue(20);
                Assert.Equal(bar.Maximum, bar.Value);

                bar.Value = 40;
                // Only the value is copied, onto a second tree holding the same 30 lines.
                copy.VScrollCopyFrom(tree);
                Assert.Equal(40, copy.VScrollBar.Value);
            }
        }
    }
}
