// Stand-in for Janus UI command bars (Janus.Windows.UI.CommandBars): the command manager of a
// form or user control, holding its commands, command bars and the rebars they sit in.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    public class UICommandManager : Component, ISupportInitialize
    {
        public UICommandManager()
        {
            Commands = new UICommandCollection(this, RefreshBars);
            CommandBars = new UICommandBarCollection(null);
            EditContextMenu = new UIContextMenu();
        }

        public UICommandManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public UICommandCollection Commands { get; private set; }

        public UICommandBarCollection CommandBars { get; private set; }

        /// <summary>The form or user control whose commands these are.</summary>
        public ContainerControl ContainerControl { get; set; }

        public UIRebar TopRebar { get; set; }

        public UIRebar BottomRebar { get; set; }

        public UIRebar LeftRebar { get; set; }

        public UIRebar RightRebar { get; set; }

        public UIContextMenu EditContextMenu { get; private set; }

        public Guid Id { get; set; }

        /// <summary>Bars cannot be moved by the user (this stand-in never moves them).</summary>
        public bool LockCommandBars { get; set; }

        public bool ShowQuickCustomizeMenu { get; set; }

        public InheritableBoolean ShowAddRemoveButton { get; set; }

        /// <summary>Raised, with the manager as sender, when one of its commands is clicked.</summary>
        public event CommandEventHandler CommandClick;

        /// <summary>
        /// Copies another manager's commands (the same objects, so their state, handlers and
        /// manager stay theirs) and a copy of each of its command bars into this manager. A
        /// null manager merges nothing.
        /// </summary>
        public void MergeCommandManager(UICommandManager commandManager)
        {
            if (commandManager == null)
                return;
            foreach (UICommand command in commandManager.Commands)
            {
                if (!Commands.Contains(command.Key))
                    Commands.Add(command);
            }
            foreach (UICommandBar source in commandManager.CommandBars)
            {
                UICommandBar commandBar = new UICommandBar();
                commandBar.CommandManager = this;
                commandBar.Key = source.Key;
                commandBar.Text = source.Text;
                commandBar.CommandBarType = source.CommandBarType;
                commandBar.RowIndex = source.RowIndex;
                commandBar.Wrappable = source.Wrappable;
                commandBar.ShowCustomizeButton = source.ShowCustomizeButton;
                commandBar.ShowAddRemoveButton = source.ShowAddRemoveButton;
                commandBar.ShowToolTips = source.ShowToolTips;
                foreach (UICommand command in source.Commands)
                    commandBar.Commands.Add(command);
                CommandBars.Add(commandBar);
            }
        }

        internal void OnCommandClick(CommandEventArgs e)
        {
            CommandClick?.Invoke(this, e);
        }

        internal void RefreshBars()
        {
            foreach (UICommandBar commandBar in CommandBars)
            {
                commandBar.PerformLayout();
                commandBar.Invalidate();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
