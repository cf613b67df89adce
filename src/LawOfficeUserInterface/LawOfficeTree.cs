/*
 * Extends the Crownwood TreeControl with hover highlighting, click reporting that ignores checkbox
 * toggles, a delayed AfterSelect event, blocked expand and collapse on leaf nodes, vertical-scroll
 * helpers and search by Tag. The mouse overrides share NodeClicked and NodeBeingChecked.
 * Mouse-down records the node under the pointer, OnAfterCheck cancels that record, and mouse-up
 * raises AfterNodeClick and then clears the state. Selection goes through a 200 ms Windows Forms
 * timer: each OnAfterSelect restarts it, and the tick raises AfterSelect for LastNodeSelected, so
 * a quick run of selections produces one event.
 */
using System;
using System.Drawing;
using Crownwood.DotNetMagic.Controls;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace LawOfficeUserInterface
{
    public delegate void LawOfficeTreeNodeEvent(LawOfficeTreeNodeEventArgs e);

    public class LawOfficeTreeNodeEventArgs : NodeEventArgs
    {
        public LawOfficeTreeNodeEventArgs(Node node)
            :base(node)
        {
        }
    }

    public class LawOfficeTree : TreeControl
    {
        /// <summary>
        /// This is the node currently painted with the hover color; LastNodeMouse exposes it.
        /// </summary>
        private Node _lastNodeChanged = null;
        /// <summary>
        /// Set on mouse-down and used on mouse-up to raise AfterNodeClick.
        /// </summary>
        private Node NodeClicked = null;
        /// <summary>
        /// Set by OnAfterCheck and cleared on mouse-up or mouse-leave. While it is set, mouse-down
        /// does not record a click.
        /// </summary>
        private Node NodeBeingChecked = null;
        /// <summary>
        /// Updated on every selection and read when the timer ticks, so the event reports the most
        /// recent selection.
        /// </summary>
        public Node LastNodeSelected = null;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;

        private const int SB_LINEUP = 0;
        private const int SB_LINELEFT = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_LINERIGHT = 1;
        private const int SB_PAGEUP = 2;
        private const int SB_PAGELEFT = 2;
        private const int SB_PAGEDOWN = 3;
        private const int SB_PAGERIGHT = 3;
        private const int SB_TOP = 6;
        private const int SB_LEFT = 6;
        private const int SB_BOTTOM = 7;
        private const int SB_RIGHT = 7;
        private const int SB_ENDSCROLL = 8;

        public event LawOfficeTreeNodeEvent AfterNodeClick;
        /// <summary>
        /// This class raises it only from _timer_Tick, after the selection has stayed the same for
        /// one timer interval.
        /// </summary>
        public event NodeEventHandler AfterSelect;

        /// <summary>
        /// The SelectedBackColor and SelectedForeColor properties below only read and write these
        /// two fields.
        /// </summary>
        private Color _selectedBackColor = SystemColors.InactiveCaption;
        private Color _selectedForeColor = SystemColors.ControlText;

        #region Timer para processar AfterSelect
        /// <summary>
        /// This is a System.Windows.Forms Timer, so Tick runs on the UI thread and can raise events
        /// that touch the control.
        /// </summary>
        private Timer _timer = new Timer();


        #endregion

        #region Constructore e destrutor
        public LawOfficeTree()
        {
            this.ColumnWidth = 15;
            this.VerticalNodeGap = 1;
            this.SelectedBackColor = _selectedBackColor;
            this.SelectedForeColor = _selectedForeColor;
            // If a second selection comes within 200 ms of the first, the wait starts over, and
            // only the second selection is reported.
            _timer.Interval = 200;
            _timer.Tick += new EventHandler(_timer_Tick);
        }

        public Node LastNodeMouse
        {
            get {return this._lastNodeChanged;}
        }

        #endregion

        #region Funções auxiliares em eventos de Mouse

        // Grupo de funções auxiliares, as eventos de mouse
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove (e);
            try
            {
                // Returning early when the pointer stays on the same node avoids resetting and
                // repainting that node on every move.
                Node node = GetNodeAt( e.X, e.Y );
                if( _lastNodeChanged != null && node == _lastNodeChanged )
                    return;

                if( node != null )
                {
                    // The hovered node gets a semi-transparent color (alpha 100 of 255). The node
                    // it replaces goes back to the tree's BackColor, not to any color of its own
                    // it had before.
                    node.BackColor = Color.FromArgb(100, 255, 177, 43);
                    if( _lastNodeChanged != null ) _lastNodeChanged.BackColor = this.BackColor;
                    _lastNodeChanged = node;
                }
                else if( _lastNodeChanged != null )
                {
                    _lastNodeChanged.BackColor = this.BackColor;
                    _lastNodeChanged = null;
                }
            }
            catch( Exception )
            {
                // On any exception the tracked node is forgotten, but its BackColor is not reset
                // here.
                _lastNodeChanged = null;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control clears the highlight and any pending click or check. A press
            // that starts in the tree and ends outside it therefore raises no AfterNodeClick.
            if(_lastNodeChanged != null)
            {
                _lastNodeChanged.BackColor = this.BackColor;
                _lastNodeChanged = null;
            }
            NodeClicked = null;
            NodeBeingChecked = null;
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown (e);
            // No click is recorded while a checkbox toggle is in progress.
            if (this.NodeBeingChecked == null)
                NodeClicked = GetNodeAt(e.X, e.Y); 
        }

        /// <summary>
        /// Marks the node being checked and drops any recorded click, so toggling a checkbox is not
        /// reported as a node click. If the base class raises the check while handling mouse-down,
        /// NodeBeingChecked is already set when OnMouseDown reaches its own test.
        /// </summary>
        public override void OnAfterCheck(Node n)
        {
            base.OnAfterCheck (n);
            this.NodeBeingChecked = n;
            NodeClicked = null;
        }
        
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp (e);
            // AfterNodeClick fires only when mouse-down recorded a node and nothing cancelled it
            // since.
            if (NodeClicked != null && this.AfterNodeClick != null)
            {
                this.AfterNodeClick(new LawOfficeTreeNodeEventArgs(NodeClicked));
                NodeClicked = null;
            }
            // The check state always ends with the mouse-up, so the next press can record a click
            // again.
            this.NodeBeingChecked = null;
        }

        #endregion

        public override bool OnBeforeCollapse(Node n)
        {
            // A node whose child collection is null or empty cannot collapse: false is returned
            // without consulting the base class.
            if (n.Nodes == null || n.Nodes.Count == 0)
                return false;
            return base.OnBeforeCollapse(n);
        }

        public override bool OnBeforeExpand(Node n)
        {
            // Expanding works the same way: a node with no children returns false before the base
            // class is asked.
            if (n.Nodes == null || n.Nodes.Count == 0)
                return false;
            return base.OnBeforeExpand(n);
        }

        public override void OnAfterSelect(Node n)
        {
            base.OnAfterSelect (n);
            // Stopping before starting resets the timer's countdown, which turns a burst of
            // selections into one delayed tick.
            _timer.Stop();
            LastNodeSelected = n;
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it fires once per burst. A null LastNodeSelected
            // raises nothing.
            _timer.Stop();
            if (this.AfterSelect != null)
                if(LastNodeSelected != null)
                    this.AfterSelect(this, new NodeEventArgs(LastNodeSelected));
        }

        public void ScrollTreeControl()
        {
            VScrollBar scroll = getVScrollBar();
            if (scroll != null)
            {
                int posicao;
                int largeChange;
                int maximo;
                int minimo;

                posicao = scroll.Value;                
                maximo = scroll.Maximum;
                largeChange = scroll.LargeChange;
                minimo = scroll.Minimum;
            }
        }

        public void VScrollCopyFrom(LawOfficeTree tree)
        {
            VScrollBar myScroll = getVScrollBar();
            // Copies the other tree's scroll position into this one. Nothing happens if either
            // tree lacks a VScrollBar child.
            VScrollBar auxScroll = tree.getVScrollBar();

            if (myScroll != null && auxScroll != null)
            {
                myScroll.Value = auxScroll.Value;
            }
        }

        protected VScrollBar getVScrollBar()
        {
            // Returns the first VScrollBar among the direct child controls only, or null when
            // there is none.
            foreach (Control control in this.Controls)
            {
                if (control is VScrollBar)
                {
                    return (VScrollBar)control;
                }
            }

            return null;
        }

        public VScrollBar VScrollBar 
        { 
            get { return this.getVScrollBar(); }
        }
        /// <summary>
        /// Acrescenta um valor ao valor atual de VScroll, desde que respeitadas as regras do componente
        /// </summary>
        /// <param name="value">Valor a ser acrescentado</param>
        public void addVScrollValue(int value)
        {
            VScrollBar vscroll = this.getVScrollBar();
            // A hidden bar is left alone. The sum is kept between Minimum and Maximum: Value 90
            // plus 20 with Maximum 100 gives 100.
            if ((vscroll != null) && (vscroll.Visible))
            {
                // Negative values scroll up and stop at Minimum: Value 5 plus -10 with Minimum 0
                // gives 0.
                if (vscroll.Value + value < vscroll.Minimum)
                {
                    vscroll.Value = vscroll.Minimum;
                }
                else if (vscroll.Value + value <= vscroll.Maximum)
                {
                    vscroll.Value = vscroll.Value + value;
                }
                else
                {
                    vscroll.Value = vscroll.Maximum;
                }
            }
        }

        public Color SelectedBackColor
        {
            get {return this._selectedBackColor;}
            set {_selectedBackColor = value;}
        }

        public Color SelectedForeColor
        {
            get {return this._selectedForeColor;}
            set {_selectedForeColor = value;}
        }

        /// <summary>
        /// Método que busca por Nodes com o Tag solicitado
        /// </summary>
        /// <param name="Tag">String com a procura</param>
        /// <returns>Retorna o Node com o Tag encontrado</returns>
        public Node FindByTag(string Tag)
        {
            // Searches the whole tree, starting from the root nodes.
            return FindNode(this.Nodes, Tag);
        }

        /// <summary>
        /// Método que busca por Nodes com o Tag solicitado. A busca é feita a partir de um node específico
        /// </summary>
        /// <param name="parentNode">Node progenitor</param>
        /// <param name="Tag">String com a procura</param>
        /// <returns>Retorna o Node com o Tag encontrado</returns>
        public Node FindByTag(Node parentNode, string Tag)
        {
            // Only the descendants of parentNode are searched, not parentNode itself.
            return FindNode(parentNode.Nodes, Tag);
        }

        //Método auxiliar que vasculha a tree procurando pelo texto contido no Tag e o retorna 
        private Node FindNode(NodeCollection nodes, string searchString)
        {	
            // The search is depth-first in collection order and returns the first match. Each Tag
            // is compared through ToString with String.CompareTo equal to zero, and a null
            // searchString never matches a non-null Tag string.
            if (nodes == null)
                return null;

            foreach (Node n in nodes)
            {				
                // The children of an untagged node are searched as well.
                if (n.Tag != null && n.Tag.ToString().CompareTo(searchString) == 0)
                {
                    return n;
                }
                else if (n.Nodes.Count > 0)
                {
                    Node find;
                    find = FindNode(n.Nodes, searchString);
                    if (find != null)
                    {
                        return find;
                    }
                }
            }

            return null;
        }

    }
}
