using System;
using System.Windows.Forms;

namespace CalteNix.WaitCursor
{
	/// <summary>
	/// Shows Cursor as the current cursor once the delay has passed, until Dispose puts the
	/// previous one back.
	/// </summary>
	public class StCursor : StDelayedCallback, IDelayedCallbackHandler
	{
		/// <summary>
		/// 500 ms before the cursor is shown.
		/// </summary>
		public static readonly TimeSpan DEFAULT_DELAY = new TimeSpan(0, 0, 0, 0, 500);

		private Cursor _previousCursor;

		public Cursor Cursor { get; private set; }

		public StCursor(Cursor cursor, TimeSpan delay, bool enabled)
		{
			Cursor = cursor;
			Init(this, delay, enabled);
		}

		public virtual void Start()
		{
			_previousCursor = Cursor.Current;
			Cursor.Current = Cursor;
		}

		public virtual void Finish()
		{
			Cursor.Current = _previousCursor;
		}
	}
}
