// Stand-in for Janus UI command bars (Janus.Windows.UI.CommandBars): a command. The manager's
// command carries the text, image, style and Click handlers; a command bar's button or a
// sub-command is a command that names the manager's command by Key.
using System.Drawing;

namespace Janus.Windows.UI.CommandBars
{
    public class UICommand
    {
        private bool isVisible = true;

        public UICommand(string key)
        {
            Key = key;
            Commands = new UICommandCollection(null, null);
        }

        public string Key { get; set; }

        public string Name { get; set; }

        public string Text { get; set; }

        public Image Image { get; set; }

        public CommandStyle CommandStyle { get; set; }

        public CommandType CommandType { get; set; }

        public TextImageRelation TextImageRelation { get; set; }

        /// <summary>Sub-commands, opened in a pop-up from the right end of the command's button.</summary>
        public UICommandCollection Commands { get; private set; }

        /// <summary>The manager the command belongs to; it raises CommandClick for it.</summary>
        public UICommandManager CommandManager { get; internal set; }

        /// <summary>A toggle button's state, flipped by each click.</summary>
        public bool IsChecked { get; private set; }

        /// <summary>A hidden command has no button on the bars nor item in the pop-ups.</summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                CommandManager?.RefreshBars();
            }
        }

        public event CommandEventHandler Click;

        /// <summary>
        /// A click on the command: a toggle button changes state first, then Click and the manager's
        /// CommandClick are raised.
        /// </summary>
        internal void PerformClick()
        {
            if (CommandType == CommandType.ToggleButton)
            {
                IsChecked = !IsChecked;
                CommandManager?.RefreshBars();
            }
            CommandEventArgs e = new CommandEventArgs(this);
            Click?.Invoke(this, e);
            CommandManager?.OnCommandClick(e);
        }
    }
}
