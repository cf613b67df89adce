/*
 * Tests that CascadeUpdater sends record changes and deletions to registered controls. IHave
 * registers a control for every record of a type. IAm registers a control for one record id.
 * IChanged and IDeleted then refresh, close or clear what was registered. Each test puts
 * TestListView-derived screens on shown forms, registers them and raises the event. It then runs
 * MessageLoop.Run before it reads each screen's Refreshes list.
 */
using System.Drawing;
using System.Windows.Forms;
using LawOfficeUserInterface.Helpers;
using LawOfficeUserInterface.Templates;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class CascadeUpdaterTests
    {
        public enum Registros { Processo, Cliente }

        public enum Apagados { Processo }

        /// <summary>
        /// Makes the protected RecreateHandle public, so a test can destroy and rebuild a screen's
        /// window handle after the screen was registered.
        /// </summary>
        private sealed class Screen : TestListView
        {
            public void Recreate() => RecreateHandle();
        }

        /// <summary>Screens on a shown form of the test's thread.</summary>
        private static Screen[] Screens(Form form, int count)
        {
            // The form is shown only after every screen is added, so all screens have window
            // handles before a test registers them. Each screen sits 10 pixels right of the one
            // before it.
            var screens = new Screen[count];
            for (int i = 0; i < count; i++)
                form.Controls.Add(screens[i] = new Screen { Location = new Point(i * 10, 0) });
            form.Show();
            return screens;
        }

        [Fact]
        public void ChangesRefreshTheControlsRegisteredForTheirTypeAndId()
        {
            using (var form = new Form())
            {
                Screen[] s = Screens(form, 6);
                // s[0] and s[4] are registered the same way, for every Processo. s[1] and s[2] are
                // registered for the single records 7 and 8, and s[3] for Cliente. Each later
                // assertion therefore checks one rule.
                CascadeUpdater<Registros>.IHave(s[0], Registros.Processo);
                CascadeUpdater<Registros>.IAm(s[1], Registros.Processo, 7);
                CascadeUpdater<Registros>.IAm(s[2], Registros.Processo, 8);
                CascadeUpdater<Registros>.IHave(s[3], Registros.Cliente);
                CascadeUpdater<Registros>.IHave(s[4], Registros.Processo);
                s[4].Recreate(); // its handle was destroyed: its registrations went
                CascadeUpdater<int>.IHave(s[5], 1);

                // A change to Processo 7 should reach both the IHave screen for Processo and the
                // IAm screen for id 7. CascadeUpdater<int> is also given a type and id, but its
                // type argument is not an enum.
                CascadeUpdater<Registros>.IChanged(Registros.Processo, 7);
                CascadeUpdater<int>.IChanged(1, 7);
                // The assertions come after MessageLoop.Run, so refreshes that arrive through the
                // message queue are counted.
                MessageLoop.Run(900);

                // The expected text carries the type, the action, the kind of registration and the
                // id.
                Assert.Equal(new[] { "Processo Change IHave 7 own thread" }, s[0].Refreshes);
                Assert.Equal(new[] { "Processo Change IAm 7 own thread" }, s[1].Refreshes);
                // s[2] is registered for record 8, so a change to record 7 leaves it alone.
                Assert.Empty(s[2].Refreshes);
                Assert.Empty(s[3].Refreshes);
                Assert.Empty(s[4].Refreshes);
                Assert.Empty(s[5].Refreshes); // not an enum
            }
        }

        [Fact]
        public void DeletingARecordClosesTheFormShowingItAndRefreshesTheInterested()
        {
            // The list and the record screen are on separate forms, so closing the record's form
            // cannot dispose the list.
            using (var other = new Form())
            using (var form = new Form())
            {
                Screen list = Screens(other, 1)[0];
                Screen record = Screens(form, 1)[0];
                CascadeUpdater<Apagados>.IHave(list, Apagados.Processo);
                CascadeUpdater<Apagados>.IAm(record, Apagados.Processo, 5);

                // Deleting Processo 5 should close the form that holds the IAm screen for 5. It
                // should also send a Delete refresh to the IHave list, while the closed record
                // screen gets no refresh.
                CascadeUpdater<Apagados>.IDeleted(Apagados.Processo, 5);
                MessageLoop.Run(900);

                Assert.True(form.IsDisposed);
                Assert.Equal(new[] { "Processo Delete IHave 5 own thread" }, list.Refreshes);
                Assert.Empty(record.Refreshes);
            }
        }

        [Fact]
        public void DeletingARecordShownInAPreviewClearsThePreviewOnItsThread()
        {
            using (new HostWindow())
            using (var form = new Form())
            {
                var template = new ViewTemplate();
                form.Controls.Add(template);
                form.Show();
                // The preview is made visible before it is assigned. The record screen sits inside
                // the preview control, not directly on the form.
                template.PreviewVisible = true;
                var preview = new TestListView();
                var record = new Screen();
                preview.Controls.Add(record);
                template.Preview = preview;
                var thread = System.Threading.Thread.CurrentThread;
                bool ownThread = false;
                // The Disposed handler records whether the preview was disposed on the test's own
                // thread.
                preview.Disposed += (s, e) => ownThread = System.Threading.Thread.CurrentThread == thread;
                CascadeUpdater<Apagados>.IAm(record, Apagados.Processo, 6);

                CascadeUpdater<Apagados>.IDeleted(Apagados.Processo, 6);
                MessageLoop.Run(900);

                Assert.Null(template.Preview);
                Assert.True(ownThread);
            }
        }
    }
}
