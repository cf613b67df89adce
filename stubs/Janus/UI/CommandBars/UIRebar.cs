// Stand-in for Janus UI command bars (Janus.Windows.UI.CommandBars): a docked strip that stacks
// its command bars by RowIndex and takes their total height (or width, docked left or right).
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    public class UIRebar : Control, ISupportInitialize
    {
        public UIRebar()
        {
            CommandBars = new UICommandBarCollection(() => PerformLayout());
        }

        public UICommandBarCollection CommandBars { get; private set; }

        public UICommandManager CommandManager { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            bool vertical = Dock == DockStyle.Left || Dock == DockStyle.Right;
            int offset = 0;
            foreach (UICommandBar commandBar in CommandBars.OrderBy(b => b.RowIndex))
            {
                if (vertical)
                {
                    commandBar.SetBounds(offset, 0, commandBar.Width, ClientSize.Height);
                    offset += commandBar.Width;
                }
                else
                {
                    commandBar.SetBounds(0, offset, ClientSize.Width, commandBar.Height);
                    offset += commandBar.Height;
                }
            }
            if (vertical)
                Width = offset;
            else
                Height = offset;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
