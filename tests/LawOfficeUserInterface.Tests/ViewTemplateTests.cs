/*
 * Puts a ViewTemplate in a shown 472×424 form and sets its View to a TestListView, which the
 * template docks in a named list container. The tests then check how Preview and PreviewVisible
 * manage a second pane beside the list, and how PreviewOrientation moves that pane. They also
 * cover the char filter buttons, a WorkAreaBase subclass that forwards settings to the template,
 * and GridRowSelect on the list's grid. xUnit builds a fresh template and list for each test, and
 * Dispose tears down the form and the host window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using LawOfficeUserInterface.Helpers;
using LawOfficeUserInterface.Templates;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class ViewTemplateTests : IDisposable
    {
        /// <summary>
        /// An empty subclass, here only to get a WorkAreaBase instance to attach to the template.
        /// </summary>
        private sealed class WorkArea : WorkAreaBase
        {
        }

        private readonly HostWindow host = new HostWindow();
        private readonly ViewTemplate template = new ViewTemplate();
        private readonly TestListView list = new TestListView(1, 2, 3);

        public ViewTemplateTests()
        {
            var form = new Form { ClientSize = new Size(472, 424) };
            form.Controls.Add(template);
            // The form is shown so that layout runs; a control's Visible reads false while its
            // parent form is hidden.
            form.Show();
            template.View = list;
        }

        public void Dispose()
        {
            // The form holds the template, so disposing the form also disposes the template and
            // whatever view and preview it still contains.
            template.FindForm().Dispose();
            host.Dispose();
        }

        /// <summary>The panel that shows a docked control (its container's panel).</summary>
        private static Control Pane(Control docked) => docked.Parent.Parent;

        [Fact]
        public void ViewDocksTheListHidingItsRebarsAndDisposesThePreviousOne()
        {
            Assert.Equal("uiPanListContainer", list.Parent.Name);
            Assert.Equal(DockStyle.Fill, list.Dock);
            // A hosted list has its own top rebar hidden.
            Assert.False(list.Manager.TopRebar.Visible);

            var other = new TestListView(4);
            template.View = other;

            // Replacing the View disposes the list it held before.
            Assert.True(list.IsDisposed);
            Assert.Equal("uiPanListContainer", other.Parent.Name);
        }

        [Fact]
        public void PreviewIsShownReplacedAndClearedWithItsPane()
        {
            template.PreviewVisible = true;
            var first = new TestListView(7);
            template.Preview = first;
            Control container = first.Parent;
            Assert.Equal("uiPanPreviewContainer", container.Name);
            Assert.True(first.Visible);
            // With the preview shown, the list's pane gets at most about half the template's
            // height, plus one pixel for rounding.
            Assert.True(Pane(list).Height < template.Height / 2 + 1);

            var second = new TestListView(8);
            template.Preview = second;
            Assert.True(first.IsDisposed);
            // The preview container then holds only the new preview, and the old one has been
            // disposed.
            Assert.Equal(new Control[] { second }, container.Controls.Cast<Control>());
            Assert.True(second.Visible);

            template.PreviewVisible = false;
            // Hiding the preview clears the Preview property and disposes the control it held.
            Assert.Null(template.Preview);
            Assert.True(second.IsDisposed);
            Assert.Equal(template.Height, Pane(list).Parent.Height); // the list takes the room
        }

        [Fact]
        public void OrientationPutsThePreviewBesideOrUnderTheList()
        {
            template.PreviewVisible = true;
            var preview = new TestListView(7);
            template.Preview = preview;

            template.PreviewOrientation = PreviewOrientation.Vertical;
            Assert.Equal(PreviewOrientation.Vertical, template.PreviewOrientation);
            // Vertical puts the preview pane to the right of the list pane at the top; Horizontal
            // puts it below the list pane at the left edge.
            Assert.True(Pane(preview).Left > Pane(list).Right && Pane(preview).Top == 0);

            template.PreviewOrientation = PreviewOrientation.Horizontal;
            Assert.True(Pane(preview).Top > Pane(list).Bottom && Pane(preview).Left == 0);
        }

        [Fact]
        public void CharFilterButtonsFitThePanelAndFindTheirCharacters()
        {
            template.PreviewVisible = true;
            template.CharFinderEnabled = true;
            // A real change of height, so that going back to 424 lays the buttons out again.
            template.Height = 300;
            template.Height = 424; // the char filter panel is 209 pixels high: 10 buttons

            UIButton[] buttons = template.Controls.Find("uiPanCharFilterContainer", true)[0].Controls.OfType<UIButton>().ToArray();
            Assert.Equal(new[] { "123", "a-c", "d-f", "g-i", "j-l", "m-o", "p-r", "s-u", "v-x", "yz" }, buttons.Select(b => b.Text));
            // The second button sits at x 4, y 24 and is 32×16.
            Assert.Equal(new Rectangle(4, 24, 32, 16), buttons[1].Bounds);

            Mouse.Click(buttons[0], 5, 5);
            Mouse.Click(buttons[9], 5, 5);
            // The digit button asks the list to find "0123456789" and the last button asks for
            // "yz"; Finds records the requests in order.
            Assert.Equal(new[] { "0123456789", "yz" }, list.Finds);
        }

        [Fact]
        public void WorkAreaSettingsGoThroughItsTemplate()
        {
            var area = new WorkArea { Template = template };
            var changes = new List<bool>();
            // The event passes the new PreviewVisible value, so the list records each change as it
            // happens.
            area.onPreviewVisibleChanged += changes.Add;
            var preview = new TestListView(7);

            area.PreviewVisible = true;
            template.Preview = preview;
            area.PreviewOrientation = PreviewOrientation.Vertical;
            area.GridGroupVisible = false;
            Assert.True(template.PreviewVisible);
            Assert.Equal(PreviewOrientation.Vertical, template.PreviewOrientation);
            // Setting GridGroupVisible to false hides the grid's group-by box, and the property
            // reads back false.
            Assert.False(list.Grid.GroupByBoxVisible || area.GridGroupVisible);
            // While the preview is shown, the child command manager is the preview's; once the
            // preview is disabled it reverts to the list's.
            Assert.Same(preview.Manager, area.GetChildCommandManager());

            area.PreviewEnabled = false;
            Assert.False(template.PreviewVisible);
            Assert.Same(list.Manager, area.GetChildCommandManager());
            Assert.Same(list.Manager, area.GetViewCommandManager());
            // Two changes were recorded: shown when PreviewVisible was set, hidden when
            // PreviewEnabled was turned off.
            Assert.Equal(new[] { true, false }, changes);
        }

        /// <summary>
        /// Reads the Id cell of the grid's current row.
        /// </summary>
        private int CurrentId => (int)list.Grid.GetRow().Cells["Id"].Value;

        /// <summary>
        /// Each reload binds new Registro objects, so reselection has to find rows by their Id
        /// value, not by object reference.
        /// </summary>
        private void Reload(params int[] ids) => list.Grid.DataSource = ids.Select(id => new Registro { Id = id }).ToList();

        [Fact]
        public void GridRowSelectFindsTheRowAgainOrANeighbourOrClearsTheSelectionAndPreview()
        {
            Reload(1, 2, 3, 4, 5, 6);
            // The static Select makes the row with Id 3 current before the GridRowSelect instance
            // is built on that grid.
            GridRowSelect.Select(list.Grid, "Id", 3);
            var select = new GridRowSelect(list.Grid, "Id", list, true);
            template.PreviewVisible = true;
            template.Preview = new TestListView(3);

            Reload(5, 3, 1);
            // Id 3 still exists in the order 5, 3, 1, so ReSelect finds it again.
            select.ReSelect();
            Assert.Equal(3, CurrentId);

            Reload(1, 2, 4, 5);
            // Id 3 is gone, so ReSelect2 moves to 4, the row that followed 3 in the earlier load,
            // and returns true.
            Assert.True(select.ReSelect2());
            Assert.Equal(4, CurrentId); // the row that followed it

            Reload(9);
            // Neither the remembered row nor a neighbour exists, so ReSelect2 returns false and
            // leaves nothing selected.
            Assert.False(select.ReSelect2());
            Assert.Empty(list.Grid.SelectedItems);

            Reload(8);
            select.ReSelect();
            Assert.Empty(list.Grid.SelectedItems);
            // When ReSelect finds no match, it clears the selection and the template's Preview as
            // well.
            Assert.Null(template.Preview);
        }

        [Fact]
        public void GridRowSelectMakesEditableColumnsUnselectableAndBackExceptTheGivenKeys()
        {
            var columns = list.Grid.RootTable.Columns;
            columns["Id"].EditType = Janus.Windows.GridEX.EditType.NoEdit;

            // Id, marked NoEdit, stays selectable, while the editable Nome column becomes
            // unselectable.
            GridRowSelect.DisableColumnEdits(list.Grid.RootTable);
            Assert.Equal(new[] { true, false }, new[] { columns["Id"].Selectable, columns["Nome"].Selectable });

            columns["Id"].Selectable = false;
            GridRowSelect.EnableColumnsToEdit(list.Grid.RootTable);
            // EnableColumnsToEdit makes editable columns selectable again but leaves the NoEdit Id
            // column as it was.
            Assert.Equal(new[] { false, true }, new[] { columns["Id"].Selectable, columns["Nome"].Selectable });

            columns["Nome"].Selectable = false;
            // Columns named as keys are skipped, so Nome stays unselectable.
            GridRowSelect.EnableColumnsToEdit(list.Grid.RootTable, "Nome");
            Assert.False(columns["Nome"].Selectable);
        }
    }
}
