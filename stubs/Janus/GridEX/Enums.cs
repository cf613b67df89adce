// Stand-in for Janus GridEX (Janus.Windows.GridEX): the settings the library assigns and compares
// (only the members it names; a first member stands for "not set" where a setting needs a default).
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public enum AggregateFunction { None, Sum }
    public enum ButtonAppearance { Standard }
    public enum CellToolTip { ShowOnHotCell }
    public enum ColumnType { Text }
    public enum ColumnBoundMode { Bound, Unbound }
    public enum ComboStyle { DropDownList }
    public enum ConditionOperator { Equal }
    public enum EditMode { EditOff, EditOn }
    public enum EditTarget { Field, InputMask, None }
    public enum EditType { TextBox, NoEdit, Checkbox, ComboBox, CustomEdit }
    public enum FormatMode { UseIfAvailable, AlwaysUseSpecified }
    public enum GridLines { Default, Vertical }
    public enum InheritableBoolean { Default, False, True }
    public enum RowType { Record, GroupHeader, GroupFooter, TotalRow, ColumnHeader }
    public enum ScrollBars { Default, None }
    public enum TextAlignment { Default, Near, Center, Far }
    public enum TriState { Default, False, True }
    public enum VisualStyle { Office2007 }

    /// <summary>
    /// A yes/no/unset flag. A column's RightToLeft takes it, and also takes the Windows Forms
    /// RightToLeft values (Yes, No, Inherit), so both kinds of assignment work.
    /// </summary>
    public struct NullableBool
    {
        private readonly int value;
        private NullableBool(int value) { this.value = value; }

        public static readonly NullableBool Default = new NullableBool(0);
        public static readonly NullableBool False = new NullableBool(1);
        public static readonly NullableBool True = new NullableBool(2);

        public static implicit operator NullableBool(RightToLeft r)
        {
            return r == RightToLeft.Yes ? True : r == RightToLeft.No ? False : Default;
        }

        public static bool operator ==(NullableBool a, NullableBool b) { return a.value == b.value; }
        public static bool operator !=(NullableBool a, NullableBool b) { return a.value != b.value; }
        public override bool Equals(object obj) { return obj is NullableBool && ((NullableBool)obj).value == value; }
        public override int GetHashCode() { return value; }
        public override string ToString() { return value == 2 ? "True" : value == 1 ? "False" : "Default"; }
    }
}
