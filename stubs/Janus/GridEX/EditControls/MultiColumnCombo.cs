// Stand-in for Janus GridEX (Janus.Windows.GridEX.EditControls): a combo whose drop-down list is a
// grid of its DataSource's items (shown in a borderless window under the combo); picking a row
// selects that item. Plain painting.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    public class MultiColumnCombo : Control, ISupportInitialize
    {
        private readonly GridEX grid;
        private readonly Form dropDown;
        private object dataSource;
        private int selectedIndex = -1;

        public MultiColumnCombo()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            grid = new GridEX { GroupByBoxVisible = false, BorderStyle = BorderStyle.FixedSingle, ColumnAutoResize = true, AllowEdit = false };
            grid.MouseUp += (s, e) => Pick();
            grid.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Pick(); };
            grid.Dock = DockStyle.Fill;
            dropDown = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
            dropDown.Controls.Add(grid);
            dropDown.Deactivate += (s, e) => dropDown.Hide();
        }

        protected override Size DefaultSize { get { return new Size(200, 20); } }

        /// <summary>The drop-down grid's root table (its Columns lead to the grid itself).</summary>
        public GridEXTable DropDownList { get { return grid.RootTable; } }

        public GridEXLayout DesignTimeLayout { set { grid.DesignTimeLayout = value; } }
        public ComboStyle ComboStyle { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool UseCompatibleTextRendering { get; set; }
        public VisualStyle VisualStyle { get; set; }
        /// <summary>The selected item also becomes the current item of the data source's binding.</summary>
        public bool SelectInDataSource { get; set; }
        /// <summary>Property of the items that the combo shows.</summary>
        public string DisplayMember { get; set; }
        /// <summary>Property of the items that Value reads and finds.</summary>
        public string ValueMember { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                grid.DataSource = value;
                SetSelected(-1);
            }
        }

        public event EventHandler ValueChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { SetSelected(value); }
        }

        public object SelectedItem
        {
            get { return selectedIndex >= 0 ? grid.GetRow(selectedIndex).DataRow : null; }
            set { SetSelected(IndexOf(item => Equals(item, value))); }
        }

        /// <summary>The ValueMember of the selected item; setting it selects the item that has it (none when no item has).</summary>
        public object Value
        {
            get { return SelectedItem == null ? null : Member(SelectedItem, ValueMember); }
            set { SetSelected(IndexOf(item => GridEX.ValuesEqual(Member(item, ValueMember), value))); }
        }

        private string DisplayText
        {
            get { return SelectedItem == null ? "" : Convert.ToString(Member(SelectedItem, DisplayMember)); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(this, e);
        }

        private void SetSelected(int index)
        {
            if (index < -1 || index >= grid.RowCount || index == selectedIndex) return;
            selectedIndex = index;
            if (index >= 0) grid.Row = index;
            if (SelectInDataSource && index >= 0 && BindingContext != null && dataSource != null)
                BindingContext[dataSource].Position = index;
            Invalidate();
            OnValueChanged(EventArgs.Empty);
        }

        private int IndexOf(Func<object, bool> match)
        {
            for (int i = 0; i < grid.RowCount; i++)
                if (match(grid.GetRow(i).DataRow)) return i;
            return -1;
        }

        private static object Member(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member)) return item;
            var property = TypeDescriptor.GetProperties(item).Find(member, true);
            return property == null ? null : property.GetValue(item);
        }

        private void Pick()
        {
            dropDown.Hide();
            SetSelected(grid.Row);
        }

        private void ShowDropDown()
        {
            int rowHeight = grid.Font.Height + 6;
            dropDown.Location = PointToScreen(new Point(0, Height));
            dropDown.ClientSize = new Size(Width, (Math.Min(Math.Max(grid.RowCount, 1), 8) + 1) * rowHeight);
            dropDown.Show(FindForm());
            grid.Focus();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (dropDown.Visible) dropDown.Hide();
            else ShowDropDown();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & Keys.KeyCode) == Keys.Up || (keyData & Keys.KeyCode) == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)) ShowDropDown();
            else if (e.KeyCode == Keys.Up && selectedIndex > 0) SelectedIndex = selectedIndex - 1;
            else if (e.KeyCode == Keys.Down) SelectedIndex = selectedIndex + 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var button = new Rectangle(Width - 18, 1, 17, Height - 2);
            var text = new Rectangle(2, 0, button.Left - 2, Height);
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis
                        | (TextAlignment == TextAlignment.Far ? TextFormatFlags.Right
                           : TextAlignment == TextAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, DisplayText, Font, text, Enabled ? ForeColor : SystemColors.GrayText, flags);
            ControlPaint.DrawComboButton(e.Graphics, button, Enabled ? ButtonState.Normal : ButtonState.Inactive);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }
}
