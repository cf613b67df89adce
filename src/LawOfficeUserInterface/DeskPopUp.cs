/*
 * Shows a desktop notification through the DevelopedComponents DesktopPopup and returns a handler
 * that passes the popup's click and close events back to the caller along with caller-supplied
 * data. The five-argument Show passes a null image to the six-argument one. That overload
 * configures the popup, builds the handler, and only then shows it. Callers subscribe to the
 * handler's Click and Close events, and each event hands back the same ObjectData that was given
 * to Show.
 */
using System;

namespace LawOfficeUserInterface
{
    /// <summary>
    /// Atention sets the CoolBlue color scheme with red text; Normal leaves the component's colors
    /// untouched.
    /// </summary>
    public enum DeskPopUpStyle {Normal, Atention};

	public class DeskPopUp
	{
		
		public DeskPopUp() {}

        /// <summary>
        /// Passing a null image means the popup's Image property is never assigned.
        /// </summary>
        static public DeskPopUpHandler Show(string text, int showTime, bool isLink, DeskPopUpStyle style, object objectData)
        {
            return DeskPopUp.Show(text, showTime, isLink, style, objectData, null);
        }

        static public DeskPopUpHandler Show(string text, int showTime, bool isLink, DeskPopUpStyle style, object objectData, System.Drawing.Image image)
		{
			DevelopedComponents.DesktopPopup.DesktopPopup desktopPopUp = new DevelopedComponents.DesktopPopup.DesktopPopup();
            // The handler is built before Show, so its handlers are already on the popup's Click
            // and Close events when the popup appears.
            DeskPopUpHandler handler = new DeskPopUpHandler(desktopPopUp, objectData);
			// The delay is never below 3: 0 or -5 becomes 3, while 10 stays 10.
			if (showTime < 3)
				showTime = 3;
			desktopPopUp.Delay = showTime;
			if (isLink)
				desktopPopUp.TextBehavior = DevelopedComponents.DesktopPopup.TextBehavior.Hyperlink;
			else
				desktopPopUp.TextBehavior = DevelopedComponents.DesktopPopup.TextBehavior.Normal;
			if (image != null)
				desktopPopUp.Image = image;
			desktopPopUp.Shadow = true;
			if (style == DeskPopUpStyle.Normal)
				desktopPopUp.FadeAnimation = true;
			else
			{
				desktopPopUp.FadeAnimation = true;
				desktopPopUp.ColorScheme = DevelopedComponents.DesktopPopup.ColorScheme.CoolBlue;
				desktopPopUp.ForeColor = System.Drawing.Color.Red;
			}
			desktopPopUp.CloseButtonToolTip = "Fechar o popup";
			desktopPopUp.Text = text;
			desktopPopUp.Show();
            return handler;
		}

        /// <summary>
        /// The sender is the DeskPopUpHandler wrapper, not the underlying DesktopPopup component.
        /// </summary>
        public delegate void DeskPopUpEventHandler(DeskPopUpHandler sender, DeskPopUpEventArgs e);
        public class DeskPopUpEventArgs
        {
            public object ObjectData;
            public DeskPopUpEventArgs(object objectData)
            {
                ObjectData = objectData;
            }
        }
        /// <summary>
        /// Wraps one DesktopPopup and turns its plain EventHandler events into
        /// DeskPopUpEventHandler events, with the wrapper as sender and the stored object data in
        /// the arguments.
        /// </summary>
        public class DeskPopUpHandler
        {
            private DevelopedComponents.DesktopPopup.DesktopPopup _desktopPopUp;
            private object _objectData;
            public event DeskPopUpEventHandler Click;
            public event DeskPopUpEventHandler Close;

            public DeskPopUpHandler(DevelopedComponents.DesktopPopup.DesktopPopup desktopPopUp, object objectData)
            {
                _desktopPopUp = desktopPopUp;
                _objectData = objectData;
                // These subscriptions tie the component's events to this wrapper for the
                // component's lifetime.
                _desktopPopUp.Click += new EventHandler(desktopPopUp_Click);
                _desktopPopUp.Close += new EventHandler(desktopPopUp_Close);
            }
            private void desktopPopUp_Click(object sender, EventArgs e)
            {
                // With no subscribers the click is ignored. Otherwise each firing builds new event
                // args that carry the same _objectData reference.
                if (Click != null)
                    Click(this, new DeskPopUpEventArgs(_objectData));
            }
            private void desktopPopUp_Close(object sender, EventArgs e)
            {
                if (Close != null)
                    Close(this, new DeskPopUpEventArgs(_objectData));
            }
            /// <summary>
            /// Disposes the wrapped component, which removes the popup before its delay runs out.
            /// </summary>
            public void ClosePopUp()
            {
                _desktopPopUp.Dispose();
                _desktopPopUp.Delay = 3;
            }
        }
	}
}
