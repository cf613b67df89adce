using System;
using System.Runtime.InteropServices;

namespace CalteNix.WaitCursor
{
	/// <summary>
	/// StThreadAttachedDelayedCallback attaches the thread of the callback to the
	/// thread that created the callback.
	/// </summary>
	public class StThreadAttachedDelayedCallback : StDelayedCallback, IDelayedCallbackHandler 
	{
		/// <summary>
		/// Set once in the constructor, so the thread that creates the callback is the one the
		/// callback thread later attaches to.
		/// </summary>
		private uint _mainThreadId;
		private uint _callbackThreadId;

		[DllImport("USER32.DLL") ]
		private static extern uint AttachThreadInput(uint attachTo, 
			uint attachFrom, bool attach);

		[DllImport("KERNEL32.DLL")]
		private static extern uint GetCurrentThreadId();

		/// <summary>
		/// Attaches to the main thread and begins a countdown on call-back
		/// creation.  Optionally enables the call-back.
		/// </summary>
		/// <param name="delay">The amount of time that should pass before the
		/// call-back should be called after the initial request is made.</param>
		/// <param name="enabled">Whether or not the call-back is enabled upon
		/// creation.</param>
		public StThreadAttachedDelayedCallback(TimeSpan delay, bool enabled) 
		{
			// Read here rather than in Start, because Start runs on the callback thread.
			_mainThreadId = GetCurrentThreadId();
			Init(this, delay, enabled);
		}

		/// <summary>
		/// Attaches to the main thread and begins a countdown on call-back
		/// creation.
		/// </summary>
		/// <param name="delay">The amount of time that should pass before the
		/// call-back should be called after the initial request is made.</param>
		public StThreadAttachedDelayedCallback(TimeSpan delay) : this(delay, true) 
		{
		}

		/// <summary>
		/// Starts the callback with the thread attached to the thread which
		/// created the callback.
		/// </summary>
		public virtual void Start() 
		{
			_callbackThreadId = GetCurrentThreadId();
			// Joins the input state of the two threads, so focus, active window and cursor are
			// shared while the work runs.
			AttachThreadInput(_callbackThreadId, _mainThreadId, true);
		}

		/// <summary>
		/// Finishes the call-back and detaches the thread from the thread which
		/// created the call-back.
		/// </summary>
		public virtual void Finish() 
		{
			// Uses the ids saved by Start, so the same pair is detached whichever thread calls
			// Finish.
			AttachThreadInput(_callbackThreadId, _mainThreadId, false);
		}
	}
}
