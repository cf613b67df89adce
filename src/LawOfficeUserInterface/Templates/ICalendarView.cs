/*
 * View contract that also exposes its Janus Schedule calendar control.
 */
using Janus.Windows.Schedule;

namespace LawOfficeUserInterface.Templates
{
    public interface ICalendarView : IView
    {
        Schedule CalendarControl { get; }
    }
}
