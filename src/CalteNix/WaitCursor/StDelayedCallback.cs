using System;
using System.Threading;

namespace CalteNix.WaitCursor
{
	/// <summary>
	/// Calls an IDelayedCallbackHandler on a thread of its own: Start once the delay has passed
	/// since the request (made on creation), and Finish when the work is done (Dispose). Work
	/// done within the delay calls neither.
	/// </summary>
	public class StDelayedCallback : IDisposable
	{
		private IDelayedCallbackHandler _handler;
		private TimeSpan _delay;
		private Thread _callbackThread;
		private readonly ManualResetEvent _done = new ManualResetEvent(false);

		/// <summary>
		/// Makes the request: when enabled, the countdown to the handler's Start begins now.
		/// </summary>
		protected void Init(IDelayedCallbackHandler handler, TimeSpan delay, bool enabled)
		{
			_handler = handler;
			_delay = delay;
			if (!enabled)
				return;
			_callbackThread = new Thread(CallbackThread);
			_callbackThread.Name = GetType().Name + " DelayedCallback Thread";
			_callbackThread.IsBackground = true;
			_callbackThread.Start();
		}

		private void CallbackThread()
		{
			if (_done.WaitOne(_delay))
				return;
			_handler.Start();
			_done.WaitOne();
			_handler.Finish();
		}

		/// <summary>
		/// Ends the work: cancels a countdown still running, or has the handler's Finish run
		/// and waits for it.
		/// </summary>
		public void Dispose()
		{
			_done.Set();
			if (_callbackThread != null)
				_callbackThread.Join();
		}
	}
}
