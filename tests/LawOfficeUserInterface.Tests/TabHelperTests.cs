/*
 * Tests TabHelper on a UITab whose pages are named p0, p1 and so on. Visible joins the names of
 * the visible pages with commas in collection order, so each assert reads the whole visibility
 * state as one string. The tests cover setting visibility around an exception page, hiding and
 * showing by name or by page, moving a page to the end, and adding child controls once per type.
 */
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;
using LawOfficeUserInterface.Helpers;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class TabHelperTests
    {
        private static UITab Tab(int pages)
        {
            var tab = new UITab();
            tab.TabPages.AddRange(Enumerable.Range(0, pages).Select(i => new UITabPage { Name = "p" + i, Text = "Página " + i }).ToArray());
            return tab;
        }

        private static string Visible(UITab tab)
        {
            return string.Join(",", tab.TabPages.Where(p => p.TabVisible).Select(p => p.Name));
        }

        [Fact]
        public void SetVisibleGivesTheExceptionTabTheOppositeStateAndSelectsItWhenHiding()
        {
            UITab tab = Tab(4);
            // Hiding everything except p2 leaves only p2 visible and selects it; showing
            // everything except p2 then hides p2 alone.
            TabHelper.SetVisible(tab, false, tab.TabPages[2]);
            Assert.Equal("p2", Visible(tab));
            Assert.Same(tab.TabPages[2], tab.SelectedTab);

            TabHelper.SetVisible(tab, true, tab.TabPages[2]);
            Assert.Equal("p0,p1,p3", Visible(tab));
        }

        [Fact]
        public void HideTabsKeepsTheNamedTabsAndShowTabsShowsOnlyTheGivenOnes()
        {
            UITab tab = Tab(4);
            // A null name list is expected to leave all pages visible.
            TabHelper.HideTabs(tab, null);
            Assert.Equal("p0,p1,p2,p3", Visible(tab));
            TabHelper.HideTabs(tab, new System.Collections.Generic.List<string> { "p1", "p3" });
            Assert.Equal("p1,p3", Visible(tab));

            TabHelper.ShowTabs(tab, tab.TabPages[0], tab.TabPages[3]);
            Assert.Equal("p0,p3", Visible(tab));
            TabHelper.HideAllTabs(tab);
            Assert.Equal("", Visible(tab));
            // With no visible page, GetLastVisibleTab returns null.
            Assert.Null(TabHelper.GetLastVisibleTab(ref tab));
        }

        [Fact]
        public void TrocaTabInvisivelPorVisivelMovesAVisiblePageToTheEnd()
        {
            UITab tab = Tab(4);
            TabHelper.SetVisible35(tab, tab.TabPages[0], tab.TabPages[1]);
            Assert.Equal("p0,p1", Visible(tab));

            // p0 is visible but not the last visible page: it goes to the end.
            UITabPage p0 = tab.TabPages[0];
            TabHelper.TrocaTabInvisivelPorVisivel(ref tab, p0);
            Assert.Equal("p1,p2,p3,p0", string.Join(",", tab.TabPages.Select(p => p.Name)));
            Assert.Same(p0, TabHelper.GetLastVisibleTab(ref tab));

            // A hidden page is asked for while the final page is hidden: the last visible page goes to the end.
            tab.TabPages[3].TabVisible = false;
            // Order is now p1,p2,p3,p0, so TabPages[3] is p0 and hiding it leaves p1 as the only
            // visible page. Asking for p2 (hidden) then moves p1 to the end: p2,p3,p0,p1.
            TabHelper.TrocaTabInvisivelPorVisivel(ref tab, tab.TabPages[1]);
            Assert.Equal("p2,p3,p0,p1", string.Join(",", tab.TabPages.Select(p => p.Name)));
        }

        [Fact]
        public void AChildControlIsAddedOncePerTypeAndFoundByItsBaseType()
        {
            var page = new UITabPage();
            var text = new TextBox();
            TabHelper.AddChildControl(page, new Label());
            TabHelper.AddChildControl(page, text);
            TabHelper.AddChildControl(page, new TextBox());
            TabHelper.AddChildControl(page, new MaskedTextBox());
            // The second TextBox is refused because that type is already present, while
            // MaskedTextBox counts as a different type, giving three controls.
            Assert.Equal(3, page.Controls.Count);

            // Both the TextBox and the MaskedTextBox derive from TextBoxBase; the first one added
            // is returned.
            Assert.Same(text, TabHelper.GetChildControl(page, typeof(TextBoxBase)));
            Assert.Null(TabHelper.GetChildControl(page, typeof(Button)));
        }
    }
}
