// Stand-in for the column chooser of the UltraGrid control (Infragistics.Win.UltraWinGrid): a
// list of a band's columns, checked while shown, where the user hides columns or shows hidden
// ones again, and the dialog that the grid opens with it.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public delegate void BeforeColumnChooserDisplayedEventHandler(object sender, BeforeColumnChooserDisplayedEventArgs e);

    public class BeforeColumnChooserDisplayedEventArgs : EventArgs
    {
        internal BeforeColumnChooserDisplayedEventArgs(ColumnChooserDialog dialog)
        {
            Dialog = dialog;
        }

        public ColumnChooserDialog Dialog { get; }
    }

    public class ColumnChooserDialog : Form
    {
        public ColumnChooserDialog()
        {
            Text = "Colunas";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ColumnChooserControl.Dock = DockStyle.Fill;
            Controls.Add(ColumnChooserControl);
        }

        public UltraGridColumnChooser ColumnChooserControl { get; } = new UltraGridColumnChooser();
    }

    public class UltraGridColumnChooser : UserControl
    {
        private readonly ComboBox bands = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
        private UltraGrid sourceGrid;
        private ColumnChooserStyle style;
        private MultipleBandSupport multipleBandSupport;
        private bool busy;

        public UltraGridColumnChooser()
        {
            list.ItemCheck += (s, e) =>
            {
                if (busy)
                    return;
                busy = true;
                Band.Columns[(string)list.Items[e.Index]].Hidden = e.NewValue == CheckState.Unchecked;
                busy = false;
            };
            bands.SelectedIndexChanged += (s, e) => RefreshList();
            Controls.Add(list);
            Controls.Add(bands);
        }

        /// <summary>The chooser's own look, used when it does not take the grid's.</summary>
        public UltraGridLayout DisplayLayout { get; } = new UltraGridLayout(null);

        public bool SyncLookWithSourceGrid { get; set; } = true;

        /// <summary>AllColumns lists every column; HiddenColumnsOnly the hidden ones, to show them again.</summary>
        public ColumnChooserStyle Style
        {
            get { return style; }
            set { style = value; RefreshList(); }
        }

        public MultipleBandSupport MultipleBandSupport
        {
            get { return multipleBandSupport; }
            set { multipleBandSupport = value; RefreshList(); }
        }

        /// <summary>The grid whose columns are listed; the list follows its layout changes.</summary>
        public UltraGrid SourceGrid
        {
            get { return sourceGrid; }
            set
            {
                if (sourceGrid != null)
                    sourceGrid.DisplayLayout.LayoutChanged -= RefreshList;
                sourceGrid = value;
                if (sourceGrid != null)
                    sourceGrid.DisplayLayout.LayoutChanged += RefreshList;
                RefreshList();
            }
        }

        private UltraGridBand Band => sourceGrid.DisplayLayout.Bands.List.ElementAtOrDefault(Math.Max(bands.SelectedIndex, 0));

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            RefreshList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                SourceGrid = null;
            base.Dispose(disposing);
        }

        private void RefreshList()
        {
            if (busy || sourceGrid == null)
                return;
            busy = true;
            Appearance look = SyncLookWithSourceGrid ? sourceGrid.DisplayLayout.Appearance : DisplayLayout.Appearance;
            list.BackColor = look.BackColor.IsEmpty ? SystemColors.Window : look.BackColor;
            string[] keys = sourceGrid.DisplayLayout.Bands.Select(b => b.Key).ToArray();
            if (!bands.Items.Cast<string>().SequenceEqual(keys))
            {
                bands.Items.Clear();
                bands.Items.AddRange(keys);
            }
            bands.Visible = multipleBandSupport == MultipleBandSupport.ShowBandSelectionUI && keys.Length > 1;
            list.Items.Clear();
            foreach (UltraGridColumn column in Band?.Order ?? Enumerable.Empty<UltraGridColumn>())
                if (style == ColumnChooserStyle.AllColumns || column.Hidden)
                    list.Items.Add(column.Key, !column.Hidden);
            busy = false;
        }
    }
}
