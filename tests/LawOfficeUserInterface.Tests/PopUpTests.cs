/*
 * Tests the pop-up helpers. ShowPopUp wraps a view in a fixed dialog sized to that view and hands
 * the principal window a separate command manager as its permission rule. CreatePopUp with a
 * parent leaves the principal window untouched. Clicking a command that has sub-commands should
 * move the pointer to the right end of its button. Each test builds a View whose manager holds
 * cmdSalvar, cmdFiltros (with a cmdColuna child) and a separate cmdColuna. The click tests find a
 * button by scanning its bar pixel by pixel and raise OnMouseClick through reflection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using LawOfficeUserInterface.Helpers;
using LawOfficeUserInterface.Templates;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class PopUpTests
    {
        /// <summary>A view with a menu bar and a toolbar; cmdFiltros has a sub-command.</summary>
        private sealed class View : UserControl, IView
        {
            public readonly UICommandManager Manager = new UICommandManager();
            public readonly UICommandBar Menu = new UICommandBar { CommandBarType = CommandBarType.Menu, Dock = DockStyle.Top };
            public readonly UICommandBar ToolBar = new UICommandBar { Dock = DockStyle.Top, Height = 30 };

            public View()
            {
                Size = new Size(320, 180);
                var filtros = new UICommand("cmdFiltros") { Text = "Filtros" };
                filtros.Commands.Add(new UICommand("cmdColuna"));
                // The manager's commands carry the texts. cmdFiltros gets a cmdColuna child here,
                // and a second top-level cmdColuna with its own text is added beside it.
                Manager.Commands.AddRange(new[] { new UICommand("cmdSalvar") { Text = "Salvar" }, filtros, new UICommand("cmdColuna") { Text = "Por coluna" } });
                Manager.ContainerControl = this;
                Menu.CommandManager = ToolBar.CommandManager = Manager;
                // The bars get fresh UICommand objects that carry only keys, one per button, while
                // the manager registers both bars below.
                Menu.Commands.AddRange(new[] { new UICommand("cmdFiltros") });
                ToolBar.Commands.AddRange(new[] { new UICommand("cmdSalvar"), new UICommand("cmdFiltros") });
                Manager.CommandBars.AddRange(new[] { Menu, ToolBar });
                // With both bars docked to the top, the control added last docks first, so the
                // menu ends up above the toolbar.
                Controls.Add(ToolBar);
                Controls.Add(Menu);
            }

            public UICommandManager GetCommandManager() { return Manager; }

            public void RefreshView<T>(T itemType, CascadeItemAction action, CascadeItemRelation relation, int itemId) { }
        }

        [Fact]
        public void ShowPopUpGivesAViewAFormSizedToItWithItsCommandsUnderThePermissionRule()
        {
            using (var host = new HostWindow())
            {
                var view = new View();
                // The returned form is shown at once, so the finally block must close it.
                Form form = PopUp.ShowPopUp(view, "Pesquisa", true, false);
                try
                {
                    Assert.True(form.Visible);
                    // The client size matches the 320×180 the View constructor set, so the form
                    // takes its size from the view.
                    Assert.Equal(new Size(320, 180), form.ClientSize);
                    Assert.Equal("Pesquisa", form.Text);
                    Assert.Equal(FormStartPosition.CenterScreen, form.StartPosition);
                    Assert.Equal(FormBorderStyle.FixedDialog, form.FormBorderStyle);
                    Assert.False(form.MaximizeBox || form.MinimizeBox);
                    Assert.Same(host.Icon, form.Icon);
                    Assert.Equal(new[] { form }, host.UnownedForms);
                    Assert.Equal(DockStyle.Fill, view.Dock);

                    // Exactly one rule is handed over, and it is a different manager from the
                    // view's. That manager is contained by the form, has the same commands, and
                    // has bars of the same types in the same order.
                    UICommandManager rule = Assert.Single(host.PermissionRules);
                    Assert.NotSame(view.Manager, rule);
                    Assert.Same(form, rule.ContainerControl);
                    Assert.Equal(view.Manager.Commands, rule.Commands);
                    Assert.Equal(new[] { CommandBarType.Menu, CommandBarType.ToolBar }, rule.CommandBars.Select(b => b.CommandBarType).ToArray());
                    // Only the menu bar is made wrappable; the toolbar keeps its default.
                    Assert.Equal(InheritableBoolean.True, view.Menu.Wrappable);
                    Assert.Equal(InheritableBoolean.Default, view.ToolBar.Wrappable);
                }
                finally { form.Close(); }
            }
        }

        [Fact]
        public void APopUpWithAParentIsOwnedByItAndNotHandedToThePrincipal()
        {
            using (var host = new HostWindow())
            using (var parent = new Form())
            {
                // A parent is given, so the host should see neither an unowned form nor a
                // permission rule, and the form keeps a sizable border and the given cursor.
                Form form = PopUp.CreatePopUp(parent, new Label(), "Aviso", false, Cursors.WaitCursor);
                Assert.Same(parent, form.Owner);
                Assert.Empty(host.UnownedForms);
                Assert.Empty(host.PermissionRules);
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
                Assert.Same(Cursors.WaitCursor, form.Cursor);
                form.Dispose();
            }
        }

        private static void ClickButton(UICommandBar bar, string key)
        {
            // Takes the first pixel column at y = 10 whose hit test returns the key, plus 2, to
            // land inside the button: a button starting at column 24 gives x = 26. If no column
            // matches, First throws.
            int x = Enumerable.Range(0, bar.Width).First(i => bar.GetCommandAt(i, 10)?.Key == key) + 2;
            // The pointer is placed on the button first, so the asserts can tell afterwards
            // whether the click moved it.
            Cursor.Position = bar.PointToScreen(new Point(x, 10));
            // OnMouseClick is protected, so it is reached by reflection. Any exception it raises
            // comes back wrapped in a TargetInvocationException, which the click tests unwrap.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 10, 0) });
        }

        /// <summary>The pointer is 3 px left of the last pixel of the key's button on the bar.</summary>
        private static void AssertPointerAtRightEnd(UICommandBar bar, string key)
        {
            // If the hit test at x + 3 still finds the key and x + 4 does not, the button's last
            // pixel is x + 3: a button spanning 40..79 needs the pointer at 76.
            Point p = bar.PointToClient(Cursor.Position);
            Assert.Equal(key, bar.GetCommandAt(p.X + 3, p.Y)?.Key);
            Assert.NotEqual(key, bar.GetCommandAt(p.X + 4, p.Y)?.Key);
        }

        [Fact]
        public void ACommandWithSubCommandsSendsTheClickToTheRightEndOfItsButtonOnTheToolBar()
        {
            var view = new View();
            using (Form form = PopUp.ShowPopUp(view, "Pesquisa", false, false))
            {
                // Pending messages run before the bars are hit-tested.
                Application.DoEvents();
                ClickButton(view.ToolBar, "cmdSalvar");
                // cmdSalvar has no sub-commands, so the pointer stays where ClickButton put it.
                Assert.Equal("cmdSalvar", view.ToolBar.GetCommandAt(view.ToolBar.PointToClient(Cursor.Position).X, 10).Key);

                // The cmdFiltros click reaches mouse_event, which only Windows has, so the test
                // expects a TypeLoadException; the pointer has already been moved by then.
                var e = Assert.Throws<TargetInvocationException>(() => ClickButton(view.ToolBar, "cmdFiltros"));
                Assert.IsAssignableFrom<TypeLoadException>(e.InnerException);  // mouse_event: Windows-only
                AssertPointerAtRightEnd(view.ToolBar, "cmdFiltros");
            }
        }

        [Fact]
        public void OnThePrincipalWindowTheClickGoesToItsMainToolBar()
        {
            using (var host = new HostWindow { Size = new Size(500, 400) })
            {
                var hostManager = new UICommandManager();
                hostManager.Commands.Add(new UICommand("cmdSair") { Text = "Sair do sistema" });
                host.MainToolBar = new UICommandBar { CommandManager = hostManager, Dock = DockStyle.Top, Height = 30 };
                host.MainToolBar.Commands.AddRange(new[] { new UICommand("cmdSair"), new UICommand("cmdFiltros") });
                var view = new View { Dock = DockStyle.Fill };
                host.Controls.Add(view);
                host.Controls.Add(host.MainToolBar);
                // The pop handler is attached to the view's manager, which is then merged into the
                // host's manager. The host toolbar's cmdFiltros button therefore stands for the
                // view's command, and clicking it is expected to move the pointer the same way.
                JanusPopUpHelper.AttachMenuPopEvent(view.Manager);
                hostManager.MergeCommandManager(view.Manager);
                host.Show();
                Application.DoEvents();

                var e = Assert.Throws<TargetInvocationException>(() => ClickButton(host.MainToolBar, "cmdFiltros"));
                Assert.IsAssignableFrom<TypeLoadException>(e.InnerException);
                AssertPointerAtRightEnd(host.MainToolBar, "cmdFiltros");
            }
        }
    }
}
