// Stand-in for Janus GridEX (Janus.Windows.GridEX): the event data the grid hands to its On...
// methods and events.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public delegate void CurrentCellChangingEventHandler(object sender, CurrentCellChangingEventArgs e);

    public class ColumnActionEventArgs : EventArgs
    {
        public ColumnActionEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; private set; }
    }

    public class ColumnActionCancelEventArgs : CancelEventArgs
    {
        public ColumnActionCancelEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; private set; }
    }

    /// <summary>The cell about to become current (Cancel keeps the current one).</summary>
    public class CurrentCellChangingEventArgs : CancelEventArgs
    {
        public CurrentCellChangingEventArgs(GridEXColumn column, GridEXRow row) { Column = column; Row = row; }
        public GridEXColumn Column { get; private set; }
        public GridEXRow Row { get; private set; }
    }

    /// <summary>Raised before the editor opens; Value is the value it starts from.</summary>
    public class EditingCellEventArgs : CancelEventArgs
    {
        public EditingCellEventArgs(GridEXColumn column, object value) { Column = column; Value = value; }
        public GridEXColumn Column { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>The value parsed from the editor's text; a handler may replace it.</summary>
    public class ParseEditValueEventArgs : EventArgs
    {
        public ParseEditValueEventArgs(GridEXColumn column, string text, object value) { Column = column; Text = text; Value = value; }
        public GridEXColumn Column { get; private set; }
        public string Text { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>The value about to be stored in a cell (a handler may replace it).</summary>
    public class UpdatingCellEventArgs : EventArgs
    {
        public UpdatingCellEventArgs(GridEXColumn column, object initialValue, object value)
        {
            Column = column; InitialValue = initialValue; Value = value;
        }
        public GridEXColumn Column { get; private set; }
        public object InitialValue { get; private set; }
        public object Value { get; set; }
    }

    public class RowActionEventArgs : EventArgs
    {
        public RowActionEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; private set; }
    }

    public class RowActionCancelEventArgs : CancelEventArgs
    {
        public RowActionCancelEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; private set; }
    }

    public class RowLoadEventArgs : EventArgs
    {
        public RowLoadEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; private set; }
    }

    public class DropDownHideEventArgs : EventArgs
    {
        public DropDownHideEventArgs(GridEXColumn column, object valueSelected) { Column = column; ValueSelected = valueSelected; }
        public GridEXColumn Column { get; private set; }
        public object ValueSelected { get; private set; }
    }

    public class InitCustomEditEventArgs : EventArgs
    {
        public InitCustomEditEventArgs(GridEXRow row, GridEXColumn column, object value, char editChar)
        {
            Row = row; Column = column; Value = value; EditChar = editChar;
        }
        public GridEXRow Row { get; private set; }
        public GridEXColumn Column { get; private set; }
        public object Value { get; private set; }
        public char EditChar { get; private set; }
        public Control EditControl { get; set; }
    }

    public class EndCustomEditEventArgs : EventArgs
    {
        public EndCustomEditEventArgs(GridEXRow row, GridEXColumn column, Control editControl, object value)
        {
            Row = row; Column = column; EditControl = editControl; Value = value;
        }
        public GridEXRow Row { get; private set; }
        public GridEXColumn Column { get; private set; }
        public Control EditControl { get; private set; }
        public object Value { get; set; }
        public bool DataChanged { get; set; }
        public bool CancelUpdate { get; set; }
    }

    public class GroupActionEventArgs : EventArgs
    {
        public GroupActionEventArgs(GridEXGroup group) { Group = group; }
        public GridEXGroup Group { get; private set; }
    }

    public class GroupsChangedEventArgs : EventArgs
    {
        public GroupsChangedEventArgs(GridEXTable table) { Table = table; }
        public GridEXTable Table { get; private set; }
    }

    public class GroupsChangingEventArgs : EventArgs
    {
        public GroupsChangingEventArgs(GridEXGroup group, CollectionChangeAction action, int proposedPosition)
        {
            Group = group; Action = action; ProposedPosition = proposedPosition;
        }
        public GridEXGroup Group { get; private set; }
        public CollectionChangeAction Action { get; private set; }
        public int ProposedPosition { get; private set; }
    }
}
