// Stand-in for Janus Schedule (Janus.Windows.Schedule): how a schedule shows its days.
namespace Janus.Windows.Schedule
{
    public enum ScheduleView
    {
        /// <summary>One column per day in Dates.</summary>
        Daily,
        /// <summary>Whole weeks, from the week of Date.</summary>
        Weekly
    }
}
