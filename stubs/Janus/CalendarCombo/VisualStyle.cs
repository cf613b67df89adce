// Stand-in for Janus calendar combo (Janus.Windows.CalendarCombo): the look of the drop-down
// calendar. Every style of this stand-in paints the plain month calendar.
namespace Janus.Windows.CalendarCombo
{
    public enum VisualStyle
    {
        Office2007
    }
}
