using System;
using System.Windows.Forms;

namespace LawOfficeUserInterface.Helpers
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Waits for the method to finish when called from another thread.
        /// </summary>
        public static void SafeInvoke(this System.Windows.Forms.Control uiElement, Action method)
        {
            SafeInvoke(uiElement, method, true);
        }

        /// <summary>
        /// Executes the specified method and handles any threading issues.
        /// </summary>
        /// <param name="uiElement">The UI element that needs to be invoked.</param>
        /// <param name="method">The method.</param>
        /// <param name="forceSynchronous">if set to <c>true</c> then force the method to be invoked synchronously.</param>
        /// <exception cref="System.ArgumentNullException">If uiElement or method are null.</exception>
        public static void SafeInvoke(this Control uiElement, Action method, bool forceSynchronous)
        {
            if (uiElement == null)
            {
                throw new ArgumentNullException("uiElement");
            }

            if (uiElement.InvokeRequired)
            {
                if (forceSynchronous)
                {
                    // Re-enters on the control's thread, so the disposed check runs there.
                    uiElement.Invoke((Action)delegate { uiElement.SafeInvoke(method, true); });
                }
                else
                {
                    uiElement.BeginInvoke((Action)delegate { uiElement.SafeInvoke(method, false); });
                }
            }
            else
            {
                if (!uiElement.IsDisposed)
                {
                    method();
                }
                else
                {
                    // Thrown only on the control's thread; with a queued asynchronous call the
                    // exception surfaces on the control's thread, not to the caller.
                    throw new System.ObjectDisposedException("Control is already disposed.");
                }
            }
        }
    }
}
