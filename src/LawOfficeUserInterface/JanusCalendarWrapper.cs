/*
 * Keeps a Janus Calendar and a linked Schedule showing the same dates, in both directions. A
 * calendar selection drives the schedule's view and dates, and a schedule date change becomes the
 * calendar's selection. Each flag is set around one side's update and cleared in finally, so the
 * other side's handler does not echo it back.
 */
using System;
using Janus.Windows.Schedule;

namespace LawOfficeUserInterface
{
    public class JanusCalendarWrapper : Calendar
    {
        private Schedule _schedule;
        /// <summary>
        /// True while schedule dates are being pushed into the calendar, so OnSelectionChanged
        /// leaves the schedule alone.
        /// </summary>
        bool _isSchedule;
        /// <summary>
        /// True while the calendar updates the schedule, so _schedule_DatesChanged ignores
        /// DatesChanged raised meanwhile.
        /// </summary>
        bool _isCalendar;

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);

            if (!_isSchedule && _schedule != null)
            {
                try
                {
                    _isCalendar = true;
                    int length = this.SelectedDates.Length;

                    // Weekly view only for a consecutive run of at least 14 days: 14 dates
                    // starting on the 1st must end on the 14th.
                    if (this.SelectedDates[0].AddDays(length -1) == this.SelectedDates[length-1] && this.SelectedDates.Length > 13)
                    {
                        _schedule.View = ScheduleView.Weekly;
                        _schedule.Dates.Clear();
                        // Weeks from the first selected day's week to the last one's.
                        int offset = ((int)this.SelectedDates[0].DayOfWeek - (int)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
                        // Example: a Wednesday start with Sunday as first weekday gives offset 3,
                        // so 14 days span (3+14+6)/7 = 3 weeks.
                        _schedule.Weeks = (offset + length + 6) / 7;
                        _schedule.Date = this.SelectedDates[0];
                    }
                    else
                    {
                        _schedule.View = ScheduleView.Daily;
                        _schedule.Dates.Clear();
                        for (int i = 0; i < this.SelectedDates.Length; i++)
                        {
                            _schedule.Dates.Add(this.SelectedDates[i]);
                        }
                    }
                }
                finally
                {
                    _isCalendar = false;
                }
            }

        }

        public Schedule Schedule
        {
            set
            {
                // Null is ignored. The previous schedule's handler is detached first, so it stops
                // driving this calendar.
                if (value != null)
                {
                    if (_schedule != null)
                    {
                        _schedule.DatesChanged -= new EventHandler(_schedule_DatesChanged);
                    }

                    _schedule = value;
                    _schedule.DatesChanged += new EventHandler(_schedule_DatesChanged);
                }
            }
            get { return _schedule; }
        }

        private void _schedule_DatesChanged(object sender, EventArgs e)
        {
            if (!_isCalendar)
            {
                try
                {
                    _isSchedule = true;
                    DateTime[] dates = new DateTime[_schedule.Dates.Count];

                    for (int j = 0; j < _schedule.Dates.Count; j++)
                    {
                        dates[j] = _schedule.Dates[j];
                    }

                    // Assumes at least one date; an empty schedule makes dates[0] throw.
                    if (this.DatesRange.Start >= dates[0])
                    {
                        // Scrolls back one month when the first date is at or before the visible
                        // start, otherwise forward when the last date reaches the visible end.
                        this.FirstMonth = this.FirstMonth.AddMonths(-1);
                    }
                    else if (this.DatesRange.End <= dates[dates.Length - 1])
                    {
                        this.FirstMonth = this.FirstMonth.AddMonths(1);
                    }

                    this.SelectedDates = dates;
                }
                finally
                {
                    _isSchedule = false;
                }
            }
        }
    }
}
