// Stand-in for Janus UI tabs (Janus.Windows.UI.Tab): a page of a UITab and its collection. A page
// is shown only while it is its tab control's selected page; TabVisible hides or shows its tab.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    public class UITabPage : Panel
    {
        private bool tabVisible = true;
        private Image image;

        internal UITab Owner { get; set; }

        /// <summary>Image shown on the page's tab.</summary>
        public Image Image
        {
            get { return image; }
            set { image = value; Owner?.Invalidate(); }
        }

        public bool TabVisible
        {
            get { return tabVisible; }
            set
            {
                tabVisible = value;
                Owner?.PagesChanged();
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Owner?.Invalidate();
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value && (Owner == null || Owner.SelectedTab == this));
        }
    }

    public class UITabPageCollection : Collection<UITabPage>
    {
        private readonly UITab owner;

        internal UITabPageCollection(UITab owner)
        {
            this.owner = owner;
        }

        public void AddRange(UITabPage[] pages)
        {
            foreach (UITabPage page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, UITabPage item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
            owner.Controls.Add(item);
            item.Visible = false;
            owner.PagesChanged();
        }

        protected override void RemoveItem(int index)
        {
            UITabPage page = this[index];
            base.RemoveItem(index);
            owner.Controls.Remove(page);
            page.Owner = null;
            owner.PagesChanged();
        }
    }
}
