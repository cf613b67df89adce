// Stand-in for Janus UI command bars (Janus.Windows.UI.CommandBars): the enums, event arguments
// and collections of the command bars.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Janus.Windows.UI.CommandBars
{
    public enum CommandBarType
    {
        ToolBar,
        Menu
    }

    /// <summary>What a toolbar button shows: Default shows the image alone when there is one.</summary>
    public enum CommandStyle
    {
        Default,
        TextImage
    }

    public enum CommandType
    {
        Command,
        ToggleButton,
        Separator
    }

    public enum TextImageRelation
    {
        ImageBeforeText,
        ImageAboveText
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command)
        {
            Command = command;
        }

        /// <summary>The manager's command that was clicked.</summary>
        public UICommand Command { get; private set; }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    /// <summary>The context menu that a manager gives to edit controls, named by Key.</summary>
    public class UIContextMenu
    {
        public string Key { get; set; }
    }

    /// <summary>
    /// Commands of a manager, of a command bar or of a command (sub-commands). A manager's command
    /// belongs to the first manager that receives it.
    /// </summary>
    public class UICommandCollection : Collection<UICommand>
    {
        private readonly UICommandManager owner;
        private readonly Action changed;

        internal UICommandCollection(UICommandManager owner, Action changed)
        {
            this.owner = owner;
            this.changed = changed;
        }

        public UICommand this[string key]
        {
            get { return this.FirstOrDefault(c => c.Key == key); }
        }

        public void AddRange(UICommand[] commands)
        {
            foreach (UICommand command in commands)
                Add(command);
        }

        public bool Contains(string key)
        {
            return this[key] != null;
        }

        protected override void InsertItem(int index, UICommand item)
        {
            base.InsertItem(index, item);
            if (owner != null && item.CommandManager == null)
                item.CommandManager = owner;
            changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            changed?.Invoke();
        }
    }

    public class UICommandBarCollection : Collection<UICommandBar>
    {
        private readonly Action changed;

        internal UICommandBarCollection(Action changed)
        {
            this.changed = changed;
        }

        public void AddRange(UICommandBar[] commandBars)
        {
            foreach (UICommandBar commandBar in commandBars)
                Add(commandBar);
        }

        protected override void InsertItem(int index, UICommandBar item)
        {
            base.InsertItem(index, item);
            changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            changed?.Invoke();
        }
    }
}
