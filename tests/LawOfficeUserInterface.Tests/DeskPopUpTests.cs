/*
 * Checks DeskPopUp.Show, which opens a desktop pop-up and returns a DeskPopUpHandler. The handler
 * relays clicks and closing, together with the data object passed to Show. The tests read the
 * handler's inner DesktopPopup through reflection, and find the shown text as a label on a visible
 * open form. Application.DoEvents lets the pop-up appear or close before the checks run.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevelopedComponents.DesktopPopup;
using Xunit;
using static LawOfficeUserInterface.DeskPopUp;

namespace LawOfficeUserInterface.Tests
{
    public class DeskPopUpTests
    {
        /// <summary>
        /// Reads the private _desktopPopUp field by name, so renaming that field breaks these
        /// tests.
        /// </summary>
        private static DesktopPopup PopupOf(DeskPopUpHandler handler) =>
            (DesktopPopup)typeof(DeskPopUpHandler).GetField("_desktopPopUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(handler);

        /// <summary>
        /// Returns null when no visible form has a label with that text, and throws when more than
        /// one does.
        /// </summary>
        private static Label Shown(string text) =>
            Application.OpenForms.Cast<Form>().Where(f => f.Visible)
                .SelectMany(f => f.Controls.OfType<Label>()).SingleOrDefault(l => l.Text == text);

        [Fact]
        public void ALinkShowsAtLeastThreeSecondsRelaysClickAndCloseWithTheDataAndCloses()
        {
            var data = new object();
            object clicked = null, closed = null;
            DeskPopUpHandler handler = DeskPopUp.Show("Novo andamento", 1, true, DeskPopUpStyle.Normal, data);
            handler.Click += (s, e) => clicked = e.ObjectData;
            handler.Close += (s, e) => closed = e.ObjectData;
            Application.DoEvents();

            // A link requested for 1 second is held for 3, and its text is underlined. Clicking it
            // hands back the data object but does not raise Close.
            Assert.Equal(3, PopupOf(handler).Delay);
            Label text = Shown("Novo andamento");
            Assert.True(text.Font.Underline);
            Mouse.Click(text, 5, 5);
            Assert.Same(data, clicked);
            Assert.Null(closed);

            // Close is raised by ClosePopUp, with the same data object.
            handler.ClosePopUp();
            Application.DoEvents();
            Assert.Null(Shown("Novo andamento"));
            Assert.Same(data, closed);
        }

        [Theory]
        [InlineData(DeskPopUpStyle.Normal, ColorScheme.Default, false)]
        [InlineData(DeskPopUpStyle.Atention, ColorScheme.CoolBlue, true)]
        public void AtentionUsesCoolBlueAndRedText(DeskPopUpStyle style, ColorScheme scheme, bool red)
        {
            // A request for 5 seconds keeps that delay. The Atention style switches the colour
            // scheme to CoolBlue and the text to red.
            DeskPopUpHandler handler = DeskPopUp.Show("Prazo vencendo", 5, false, style, null, new Bitmap(16, 16));
            try
            {
                DesktopPopup popup = PopupOf(handler);
                Assert.Equal(5, popup.Delay);
                Assert.Equal(scheme, popup.ColorScheme);
                Assert.Equal(red, Shown("Prazo vencendo").ForeColor == Color.Red);
            }
            finally
            {
                // The pop-up is closed in finally, so a failed assertion leaves no pop-up open for
                // later tests.
                handler.ClosePopUp();
            }
        }
    }
}
