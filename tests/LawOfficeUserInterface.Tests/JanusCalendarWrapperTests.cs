/*
 * Checks that the calendar wrapper and the schedule keep each other's dates in step. The wrapper
 * opens on September 2024 with its handle created, and mouse messages are sent straight to it at
 * the cells of given days. A selection in the calendar sets the schedule's view, dates and weeks;
 * setting the schedule's date moves the calendar's selection and first month the other way.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.Schedule;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class JanusCalendarWrapperTests
    {
        private static readonly DateTime September = new DateTime(2024, 9, 1); // a Sunday

        private static JanusCalendarWrapper Wrapper(Schedule schedule)
        {
            var calendar = new JanusCalendarWrapper { FirstMonth = September, Schedule = schedule };
            // Creates the handle that At needs to build its messages.
            calendar.CreateControl();
            return calendar;
        }

        /// <summary>Sends the mouse message msg at the day's cell (1-based day of September).</summary>
        private static void At(Control c, int msg, int buttons, int day)
        {
            // Assumes cells 24 by 18 px, with the first week two cell rows down, and aims at each
            // cell's centre: day 14 gives x = 6*24+12 = 156 and y = (1+2)*18+9 = 63.
            int x = (day - 1) % 7 * 24 + 12, y = ((day - 1) / 7 + 2) * 18 + 9;
            // The standard mouse lParam packs y into the high word and x into the low word.
            Message m = Message.Create(c.Handle, msg, (IntPtr)buttons, (IntPtr)((y << 16) | x));
            // Dispatched through WindowTarget, so the wrapper handles the message at once instead
            // of waiting in the queue.
            c.WindowTarget.OnMessage(ref m);
        }

        [Fact]
        public void ScatteredDatesGiveADailyScheduleOfThoseDates()
        {
            var schedule = new Schedule { View = ScheduleView.Weekly };
            using (var calendar = Wrapper(schedule))
            {
                var dates = new[] { September.AddDays(2), September.AddDays(9), September.AddDays(20) };
                // The 3rd, 10th and 21st of September, which are not consecutive days.
                calendar.SelectedDates = dates;

                Assert.Equal(ScheduleView.Daily, schedule.View);
                Assert.Equal(dates, schedule.Dates);
            }
        }

        [Fact]
        public void DraggingOverFourteenDaysOrMoreGivesAWeeklyViewOfTheirWeeks()
        {
            var schedule = new Schedule();
            using (var calendar = Wrapper(schedule))
            {
                At(calendar, 0x201, 1, 1);   // button down on the 1st
                At(calendar, 0x200, 1, 14);  // drag to the 14th
                // Releasing the button at the 14th ends the drag, so the selection spans 14 days.
                At(calendar, 0x202, 0, 14);

                Assert.Equal(14, calendar.SelectedDates.Length);
                Assert.Equal(ScheduleView.Weekly, schedule.View);
                Assert.Equal(2, schedule.Weeks);
                Assert.Equal(Enumerable.Range(0, 14).Select(i => September.AddDays(i)), schedule.Dates);

                At(calendar, 0x201, 1, 4);   // 4 to 23 September: the weeks of the 1st to the 22nd
                At(calendar, 0x200, 1, 23);
                At(calendar, 0x202, 0, 23);
                // The weeks starting on Sunday the 1st, 8th, 15th and 22nd make four weeks, and
                // 4*7 days from the 1st ends on Saturday the 28th.
                Assert.Equal(4, schedule.Weeks);
                Assert.Equal(new DateTime(2024, 9, 28), schedule.Dates.Last());
            }
        }

        [Fact]
        public void ScheduleDatesComeBackAsTheCalendarSelectionScrollingItsMonths()
        {
            var schedule = new Schedule();
            using (var calendar = Wrapper(schedule))
            {
                schedule.Date = new DateTime(2024, 10, 3);

                Assert.Equal(new[] { new DateTime(2024, 10, 3) }, calendar.SelectedDates);
                Assert.Equal(new DateTime(2024, 10, 1), calendar.FirstMonth);
                Assert.Equal(new[] { new DateTime(2024, 10, 3) }, schedule.Dates); // no echo back into the schedule

                schedule.Date = new DateTime(2024, 9, 30);
                // A date in September scrolls the calendar back so that September is its first
                // month again.
                Assert.Equal(September, calendar.FirstMonth);
            }
        }
    }
}
