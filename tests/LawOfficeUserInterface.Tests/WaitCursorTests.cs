/*
 * Covers three cursor helpers. StCurrentCursorMonitor sets a cursor on a control, or through the
 * UIPrincipal interface of the host's main window. StCursorControlMonitor holds a control's own
 * Cursor property. StCursor is a cursor whose start is delayed. The monitors do their work on a
 * thread of their own that invokes onto the test thread, so WaitFor keeps messages pumping while
 * it polls. Each monitor test runs Start, waits for the cursor, calls Finish, then Dispose, and
 * checks that the private thread has ended. CursorHelper.CountWait is shared state, so it is
 * compared with its value on entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CalteNix.WaitCursor;
using Janus.Windows.UI.CommandBars;
using LawOfficeUICommon.Interfaces;
using LawOfficeUserInterface.Helpers;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class WaitCursorTests
    {
        // The host's main window: it keeps its cursor itself, apart from its Cursor property.
        class MainWindow : Form, UIPrincipal
        {
            /// <summary>
            /// The test thread polls this field while ChangeCursor writes it; that is why it is
            /// volatile.
            /// </summary>
            public volatile Cursor Current = Cursors.Default;
            public UICommandBar MainToolBar => null;
            public void ForceUpdateMenus() { }
            public void AplicaRegraPermissao2(UICommandManager commandManager) { }
            public void AddUnownedForm(Form form) { }
            public void ChangeCursor(Cursor cursor) { Current = cursor; }
            public Cursor GetCurrentCursor() { return Current; }
        }

        class CountingCursor : StCursor
        {
            public int Starts;
            public CountingCursor(int delayMs) : base(Cursors.Hand, TimeSpan.FromMilliseconds(delayMs), true) { }
            /// <summary>
            /// Counts calls to Start, so a test can tell whether the delay ran out before Dispose.
            /// </summary>
            public override void Start() { Starts++; base.Start(); }
        }

        // Pumps messages (the monitor threads Invoke onto this one) until the condition holds,
        // then a little longer for the monitor's follow-up pass.
        static void WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // Gives up after five seconds; the assertion below then fails if the condition still
            // does not hold.
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.True(condition());
            for (watch.Restart(); watch.ElapsedMilliseconds < 300; )
                Application.DoEvents();
        }

        // The monitor's own thread ends once the monitor is disposed.
        static void AssertThreadEnds(object monitor)
        {
            // Reads the private _monitorThread field by reflection, so the lookup depends on that
            // field name.
            var thread = (Thread)monitor.GetType().GetField("_monitorThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
            // Join returns false if the thread is still alive after two seconds.
            Assert.True(thread.Join(2000));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void KeepsTheCursorWhileEnabledCountsTheWaitAndRestoresTheOldOne(bool onMainWindow)
        {
            // A known starting cursor, so the restore after Finish can be checked.
            Cursor.Current = Cursors.Default;
            int waits = CursorHelper.CountWait;
            using (var window = new MainWindow())
            {
                var panel = new Panel();
                window.Controls.Add(panel);
                window.Show();
                // On the main window, the monitor goes through ChangeCursor, so the shown cursor
                // is window.Current; on the panel it is the panel's Cursor property.
                Control monitored = onMainWindow ? (Control)window : panel;
                Func<Cursor> shown = () => onMainWindow ? window.Current : panel.Cursor;
                var refreshes = new List<object[]>();
                var monitor = new StCurrentCursorMonitor<Control>(Cursors.Hand, TimeSpan.FromMilliseconds(20), monitored);
                monitor.RefreshCursor += (s, o, n) => { lock (refreshes) refreshes.Add(new object[] { s, n }); };

                monitor.Start();
                WaitFor(() => shown() == Cursors.Hand);
                // While enabled, the monitor counts one wait, and Finish takes it back.
                Assert.Equal(waits + 1, CursorHelper.CountWait);
                // The first refresh has the monitored control as sender and Hand as the new
                // cursor.
                lock (refreshes) Assert.Equal(new object[] { monitored, Cursors.Hand }, refreshes[0]);
                // Even on the main window, the form's own Cursor property stays Default.
                Assert.Equal(Cursors.Default, window.Cursor);

                monitor.Finish();
                Assert.Equal(Cursors.Default, shown());
                Assert.Equal(waits, CursorHelper.CountWait);
                // The last refresh, sent by Finish, has the monitor itself as sender and restores
                // Default.
                lock (refreshes) Assert.Equal(new object[] { monitor, Cursors.Default }, refreshes[refreshes.Count - 1]);
                Thread.Sleep(100); // the loop is parked on its event
                monitor.Dispose();
                AssertThreadEnds(monitor);
            }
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

                    // A change made while the monitor is on is put back to the wait cursor.
                    panel.Cursor = Cursors.Hand;
                    WaitFor(() => panel.Cursor == Cursors.WaitCursor);

                    // Turned off first, so Finish has no redraw message to send either.
                    Application.UseWaitCursor = false;
                    monitor.Finish();
                    // Finish restores IBeam, the cursor the panel had before Start, not the Hand
                    // set in between.
                    Assert.Equal(Cursors.IBeam, panel.Cursor);
                    monitor.Dispose();
                    AssertThreadEnds(monitor);
                }
            }
            finally
            {
                // The setting is global to the application, so it is reset even when an assertion
                // fails.
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// With a 0 ms delay the Hand cursor appears and Start runs once. A 60000 ms delay does not
        /// run out before Dispose, so Start never runs. Either way, Cursor.Current is Default
        /// afterwards.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(60000, false)]
        public void DelayedCursorShowsOnlyAfterTheDelayAndIsPutBackOnDispose(int delayMs, bool shown)
        {
            Cursor.Current = Cursors.Default;
            var cursor = new CountingCursor(delayMs);
            if (shown)
                WaitFor(() => Cursor.Current == Cursors.Hand);
            cursor.Dispose();
            Assert.Equal(shown ? 1 : 0, cursor.Starts);
            Assert.Equal(Cursors.Default, Cursor.Current);
        }
    }
}
