/*
 * Keeps the chosen Cursor on a Windows Forms control while enabled, and restores the cursor
 * recorded by Start when Finish runs. Start sets Enabled, signals the shared ManualResetEvent and
 * starts the background thread on first use. The thread then polls every Delay and reapplies the
 * cursor when Cursor.Current or the control's cursor differs. The control's CursorChanged event
 * reapplies it at once. Control cursor writes go through UIPrincipal when the control is one,
 * otherwise through Invoke when the control belongs to another thread.
 */
using CalteNix.WaitCursor;
using LawOfficeUICommon.Common.PInvoke;
using LawOfficeUICommon.Interfaces;
using LawOfficeUserInterface.Helpers;
using System;
using System.Threading;
using System.Windows.Forms;

namespace CalteNix.WaitCursor
{
    /// <summary>
    /// StCurrentCursorMonitor monitors the current cursor and the cursor of a Control.
    /// </summary>
    public class StCurrentCursorMonitor<T> : IDelayedCallbackHandler, IDisposable
        where T : Control
    {
        private Thread _monitorThread;

        /// <summary>
        /// Parks the thread while disabled; Start, Finish and Dispose set it, and the thread resets
        /// it after each wait.
        /// </summary>
        protected ManualResetEvent _resetEvent = new ManualResetEvent(false);

        public static readonly TimeSpan DEFAULT_DELAY = new TimeSpan(0, 0, 0, 0, 500);

        protected Cursor OldCursor { get; set; }
        protected Cursor NewCursor { get; set; }

        private bool _disposed;

        public delegate void RefreshCursorDelegate(object sender, Cursor oldCursor, Cursor newCursor);
        public event RefreshCursorDelegate RefreshCursor;

        public T ControlToMonitor { get; set; }
        public Cursor Cursor { get; set; }
        public TimeSpan Delay { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// The enabled argument only decides whether Start runs now; Enabled stays false until
        /// Start sets it.
        /// </summary>
        public StCurrentCursorMonitor(Cursor newCursor, TimeSpan delay, bool enabled, T ctrl)
        {
            Cursor = newCursor;
            Delay = delay;
            ControlToMonitor = ctrl;
            ControlToMonitor.CursorChanged += new EventHandler(ControlToMonitor_CursorChanged);
            _monitorThread = new Thread(CallbackThread);
            _monitorThread.Name = GetType().Name + " DelayedCallback Thread";
            _monitorThread.IsBackground = true;
            if (enabled)
                Start();
        }

        public StCurrentCursorMonitor(Cursor newCursor, TimeSpan delay, T ctrl)
            : this(newCursor, delay, false, ctrl)
		{
		}

		public StCurrentCursorMonitor(Cursor newCursor, T ctrl)
			: this(newCursor, DEFAULT_DELAY, ctrl)
		{
		}

		~StCurrentCursorMonitor()
		{
			Dispose(false);
		}

        /// <summary>
        /// Enables the callback monitor.
        /// </summary>
        public void Start() => Start(Cursor.Current);
 
        public void Start(Cursor curDefault)
        {
            if (Enabled)
                return;

            OldCursor = curDefault;

            // Set before signalling, so the woken thread takes the enabled branch.
            Enabled = true;

            _resetEvent.Set();

            // A Thread starts only once, so later calls resume the loop through the event alone.
            if ((_monitorThread.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
                _monitorThread.Start();

            CursorHelper.AddCursorWait();
        }

        /// <summary>
        /// Disables the callback monitor and the callback thread and
        /// resets the cursor to the default cursor.
        /// </summary>
        public void Finish()
        {
            if (!Enabled)
                return;

            // Cleared before restoring, so the CursorChanged raised by the restore is ignored; the
            // two-argument overload has no Enabled check, so the restore still runs.
            Enabled = false;
            ChangeCursor(this, OldCursor);

            CursorHelper.RemoveCursorWait();

            _resetEvent.Set();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool bDisposing)
        {
            if (!_disposed)
            {
                if (bDisposing)
                {
                    // A new delegate for the same instance and method equals the subscribed one,
                    // so this removes it.
                    ControlToMonitor.CursorChanged -= new EventHandler(ControlToMonitor_CursorChanged);
                }
            }
            _disposed = true;
            // Wakes a loop parked on the event, so it sees the flag and ends.
            if (bDisposing)
                _resetEvent.Set();
        }

        /// <summary>
        /// With the default 500 ms Delay, a differing cursor on a visible control is found and
        /// reapplied within about half a second while enabled; the disposed flag is read after each
        /// pass.
        /// </summary>
        private void CallbackThread()
        {
            do
            {
                if (Enabled)
                {
                    if (hasDiffCursor())
                        ChangeCursor();

                    Thread.Sleep(Delay);
                }
                else
                {
                    _resetEvent.WaitOne();

                    _resetEvent.Reset();
                }
            }
            while (!_disposed);
        }

        private void ControlToMonitor_CursorChanged(object sender, EventArgs e)
        {
            ChangeCursor(sender);
        }

        private void ChangeCursor()
        {
            ChangeCursor(ControlToMonitor);
        }

        private void ChangeCursor(object sender)
        {
            // Ignores events while disabled or while the control is hidden.
            if (Enabled && ControlToMonitor.Visible)
                ChangeCursor(sender, Cursor);
        }

        private void ChangeCursor(object sender, Cursor cursor)
        {
            Cursor lastCursor = null;

            // lastCursor stays null when Cursor.Current already differs, so RefreshCursor then
            // receives null as the old cursor.
            if (hasDiffCursor(cursor, out lastCursor))
            {
                UIPrincipal uiPrincipal = null;

                if ((uiPrincipal = ControlToMonitor as UIPrincipal) != null)
                    uiPrincipal.ChangeCursor(cursor);
                else if (ControlToMonitor.InvokeRequired)
                    ControlToMonitor.Invoke((MethodInvoker)(() => {
                        ControlToMonitor.Cursor = cursor;
                    }));
                else
                    ControlToMonitor.Cursor = cursor;

                Cursor.Current = cursor;
                
                // Raised on whichever thread made the change, which may be the monitor thread.
                if (RefreshCursor != null)
					RefreshCursor(sender, lastCursor, cursor); 
            }
        }

        private bool hasDiffCursor()
        {
            Cursor controlCursor = null;
            return hasDiffCursor(Cursor, out controlCursor);
        }

        private bool hasDiffCursor(Cursor cursor, out Cursor ctrlCursor)
        {
            ctrlCursor = null;

            // The control is read only when Cursor.Current already matches; for example, when
            // Current differs from the target, true returns at once with ctrlCursor null.
            if (Cursor.Current == cursor)
                return (ctrlCursor = GetControlCursor()) != cursor;

            return true;
        }

        private Cursor GetControlCursor()
        {
            Cursor retorno = Cursor.Current;

            if (ControlToMonitor is UIPrincipal uiPrincipal)
                return uiPrincipal.GetCurrentCursor();
            else if (ControlToMonitor.InvokeRequired)
                ControlToMonitor.Invoke((MethodInvoker)(() =>
                {
                    retorno = ControlToMonitor.Cursor;
                }));
            else
            {
                retorno = ControlToMonitor.Cursor;
            }            

            return retorno;
        }


    }
}
