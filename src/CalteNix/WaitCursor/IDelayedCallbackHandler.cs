using System.Windows.Forms;

namespace CalteNix.WaitCursor
{
	/// <summary>
	/// Defines the required functions of any handler of a StDelayedCallback class.
	/// </summary>
	public interface IDelayedCallbackHandler
	{
		/// <summary>
		/// The function that is called at when the call-back process should begin.
		/// </summary>
		void Start();

		/// <summary>
		/// The function that is called at when the call-back process should conclude.
		/// </summary>
		void Finish();
	}
}
