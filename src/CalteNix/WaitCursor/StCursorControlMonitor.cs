/*
 * Applies the Cursor inherited from StCursor to a Windows Forms control while enabled, also
 * turning on Application.UseWaitCursor, and restores the control's earlier cursor on Finish. Start
 * records that cursor, sets Enabled, and either starts the background thread or signals the shared
 * event. The thread applies the cursor, then blocks until signalled. Every cursor change made here
 * signals the event, and CursorChanged reapplies the cursor after outside changes, so the thread
 * rechecks only after changes rather than polling. Control reads and writes use Invoke when the
 * control belongs to another thread.
 */
using System;
using LawOfficeUserInterface;
using System.Windows.Forms;
using System.Threading;
using LawOfficeUICommon.Common.PInvoke;

namespace CalteNix.WaitCursor
{
    /// <summary>
    /// StCursorControlMonitor monitors the cursor of a Control.
    /// </summary>
    public class StCursorControlMonitor<T> : StCursor, IDisposable
        where T : Control
    {
        private Thread _monitorThread;

        protected ManualResetEvent _resetEvent = new ManualResetEvent(false);

        protected Cursor _oldCursor;
        protected Cursor _newCursor;

        private bool _disposed;
        public delegate void RefreshCursorDelegate(object sender, Cursor oldCursor, Cursor newCursor);
        public event RefreshCursorDelegate RefreshCursor;

        public T ControlToMonitor { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// The setter skips an unchanged value, so the message below is sent only on a real change.
        /// </summary>
        private bool EnabledInAllForms
        {
            get { return Application.UseWaitCursor; }
            set
            {
                if (value == Application.UseWaitCursor)
                    return;
                Application.UseWaitCursor = value;
                // Sending WM_SETCURSOR to the foreground window makes it update its cursor now
                // rather than on the next mouse move.
                IntPtr lWndFocus = User32.GetForegroundWindow();
                // WM_SETCURSOR, HTCLIENT
                User32.SendMessage(lWndFocus, 0x20, lWndFocus, (IntPtr)1);
            }
        }

        /// <summary>
        /// The thread is only created here; Start is what launches it.
        /// </summary>
        public StCursorControlMonitor(Cursor newCursor, TimeSpan delay, bool enabled, T ctrl)
            : base(newCursor, delay, false)
        {
            ControlToMonitor = ctrl;
            ControlToMonitor.CursorChanged += new EventHandler(ControlToMonitor_CursorChanged);
            _monitorThread = new Thread(CallbackThread);
            _monitorThread.Name = GetType().Name + " DelayedCallback Thread";
            _monitorThread.IsBackground = true;
        }

        public StCursorControlMonitor(Cursor newCursor, TimeSpan delay, T ctrl)
			: this(newCursor, delay, false, ctrl)
		{
		}

		public StCursorControlMonitor(Cursor newCursor, T ctrl)
			: this(newCursor, DEFAULT_DELAY, ctrl)
		{
		}

		~StCursorControlMonitor()
		{
			Dispose(false);
		}

        /// <summary>
        /// Enables the callback monitor.
        /// </summary>
        public override void Start()
        {
            if (Enabled)
                return;

            _oldCursor = this.ControlToMonitor.Cursor;

            Enabled = true;

            // The first call starts the thread, whose first pass applies the cursor; a Thread
            // cannot be restarted, so later calls wake it through the event.
            if ((_monitorThread.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
            {
                _monitorThread.Start();
            }
            else
                _resetEvent.Set();

            return;
        }

        /// <summary>
        /// Disables the callback monitor and the callback thread and
        /// resets the cursor to the default cursor.
        /// </summary>
        public override void Finish()
        {
            if (!Enabled)
                return;

            // Enabled becomes false first and EnabledInAllForms takes that value, turning off
            // Application.UseWaitCursor; with Enabled false, the CursorChanged raised by restoring
            // _oldCursor is ignored.
            EnabledInAllForms = Enabled = false;

            _resetEvent.Set();
            // The two-argument overload has no Enabled check, so the restore runs and raises
            // RefreshCursor if the cursor changes.
            ChangeCursor(this, _oldCursor);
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
                    // An equal delegate for the same instance and method removes the subscription;
                    // base.Dispose runs only on explicit disposal.
                    ControlToMonitor.CursorChanged -= new EventHandler(ControlToMonitor_CursorChanged);

                    base.Dispose();
                }
            }
            _disposed = true;
            // Wakes a waiting loop, so it sees the flag and ends.
            if (bDisposing)
                _resetEvent.Set();
        }

        /// <summary>
        /// Example with a visible control whose cursor differs: after Start the pass changes the
        /// cursor, which sets the event, so WaitOne returns at once; the next pass finds the cursor
        /// applied and blocks.
        /// </summary>
        private void CallbackThread()
        {
            // Each wake applies the cursor at most once. The disposed flag is checked after each
            // wake; Dispose wakes the loop too.
            do
            {
                if (Enabled)
                {
                    ChangeCursor();
                }

                _resetEvent.WaitOne();

                _resetEvent.Reset();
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
            if (Enabled && ControlToMonitor.Visible)
            {
                // UseWaitCursor is turned on only when the control's cursor differed from Cursor.
                if (GetControlCursor() != this.Cursor)
                {
                    ChangeCursor(sender, Cursor);
                    // Application.UseWaitCursor touches every open form, so it is set on the UI
                    // thread.
                    if (ControlToMonitor.InvokeRequired)
                        ControlToMonitor.Invoke((MethodInvoker)(() => EnabledInAllForms = true));
                    else
                        EnabledInAllForms = true;
                }
            }
        }

        private void ChangeCursor(object sender, Cursor cursor)
        {
            Cursor lastCursor = null;

            // The cursor read before the write becomes the old cursor passed to RefreshCursor,
            // which runs on the calling thread.
            if ((lastCursor = GetControlCursor()) != cursor)
            {
                if (ControlToMonitor.InvokeRequired)
                    ControlToMonitor.Invoke((MethodInvoker)(() => {
                        ControlToMonitor.Cursor = cursor;
                    }));
                else
                    ControlToMonitor.Cursor = cursor;

                if (RefreshCursor != null)
					RefreshCursor(sender, lastCursor, cursor); 

                _resetEvent.Set();
            }
        }

        private Cursor GetControlCursor()
        {
            Cursor retorno = Cursor.Current;

            if (ControlToMonitor.InvokeRequired)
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
