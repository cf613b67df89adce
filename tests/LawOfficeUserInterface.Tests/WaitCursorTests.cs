using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using CalteNix.WaitCursor;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class WaitCursorTests
    {
        // Pumps messages (the monitor threads Invoke onto this one) until the condition holds,
        // then a little longer for the monitor's follow-up pass.
        static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.True(condition());
            for (watch.Restart(); watch.ElapsedMilliseconds < 300; )
                Application.DoEvents();
        }

        [Fact]
        public void ControlMonitorKeepsTheWaitCursorWhileEnabledAndRestoresTheControlsOwn()
        {
            // Already on for all forms: the monitor then sends no redraw message (user32, Windows-only).
            Application.UseWaitCursor = true;
            try
            {
                using (var form = new Form())
                {
                    var panel = new Panel { Cursor = Cursors.IBeam };
                    form.Controls.Add(panel);
                    form.Show();
                    var refreshes = new List<Cursor[]>();
                    var monitor = new StCursorControlMonitor<Panel>(Cursors.WaitCursor, panel);
                    monitor.RefreshCursor += (s, o, n) => { lock (refreshes) refreshes.Add(new[] { o, n }); };

                    monitor.Start();
                    WaitFor(() => panel.Cursor == Cursors.WaitCursor);
                    lock (refreshes) Assert.Equal(new[] { Cursors.IBeam, Cursors.WaitCursor }, refreshes[0]);

                    panel.Cursor = Cursors.Hand;
                    WaitFor(() => panel.Cursor == Cursors.WaitCursor);

                    // Turned off first, so Finish has no redraw message to send either.
                    Application.UseWaitCursor = false;
                    monitor.Finish();
                    Assert.Equal(Cursors.IBeam, panel.Cursor);
                    monitor.Dispose();
                }
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(60000, false)]
        public void DelayedCursorShowsOnlyAfterTheDelayAndIsPutBackOnDispose(int delayMs, bool shown)
        {
            Cursor.Current = Cursors.Default;
            var cursor = new StCursor(Cursors.Hand, TimeSpan.FromMilliseconds(delayMs), true);
            if (shown)
                WaitFor(() => Cursor.Current == Cursors.Hand);
            cursor.Dispose();
            Assert.Equal(Cursors.Default, Cursor.Current);
        }
    }
}
