/*
 * Static helpers that show, hide and reorder pages of a Janus UITab and find or add child controls
 * on a page by type. SetVisible, HideAllTabs, HideTabs and ShowTabs pair TabVisible with Show or
 * Hide, while SetVisible35 and the reordering methods change only TabVisible or the page order.
 * GetChildControl and AddChildControl rely on searchTypeInBaseTypes to match a control against a
 * type through its base class chain.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.UI.Tab;
using System.Windows.Forms;
using System.Linq;
using static LawOfficeUICommon.Interfaces.Principal;

namespace LawOfficeUserInterface.Helpers
{
    public class TabHelper
    {
        public static void SetVisible(UITab tabControl, bool visibleStatus, UITabPage exceptionTab)
        {
            for (int cont = 0; cont < tabControl.TabPages.Count; cont++)
			{
                // The exception tab, matched by Name, gets the opposite state: with visibleStatus
                // false it is the only page shown, with true it is the only page hidden.
                if (exceptionTab != null && tabControl.TabPages[cont].Name == exceptionTab.Name)
                {
                    if(!visibleStatus)
                    {
                        tabControl.TabPages[cont].TabVisible = true;
                        tabControl.TabPages[cont].Show();
                    }
                    else
                    {
                        tabControl.TabPages[cont].TabVisible = false;
                        tabControl.TabPages[cont].Hide();
                    }
                }
                else if (visibleStatus)
                {
                    tabControl.TabPages[cont].TabVisible = true;

                    tabControl.TabPages[cont].Show();
                }
                else
                {
                    tabControl.TabPages[cont].TabVisible = false;

                    tabControl.TabPages[cont].Hide();
                }
			}

            // The exception tab is selected only when every other page was hidden.
            if (exceptionTab != null && !visibleStatus)
            {
                tabControl.SelectedTab = exceptionTab;
            }
        }

        public static void HideAllTabs(UITab tabControl)
        {
            for (int cont = 0; cont < tabControl.TabPages.Count; cont++)
            {
                if (tabControl.TabPages[cont].TabVisible == true)
                {
                    tabControl.TabPages[cont].TabVisible = false;

                    tabControl.TabPages[cont].Hide();
                }
            }
        }

        public static void HideTabs(UITab tabControl, List<string> exceptionTab)
        {
            for (int cont = 0; cont < tabControl.TabPages.Count; cont++)
            {
                // Pages whose Name is in the list are kept; a null list hides nothing.
                if (exceptionTab != null && exceptionTab.IndexOf(tabControl.TabPages[cont].Name) == -1)
                {
                    tabControl.TabPages[cont].TabVisible = false;

                    tabControl.TabPages[cont].Hide();
                }
            }
        }

        public static void ShowTabs(UITab tabControl, params UITabPage[] onlyThisTabs)
        {
            for (int cont = 0; cont < tabControl.TabPages.Count; cont++)
            {
                // Listed pages are shown and all others hidden, touching only pages whose
                // TabVisible changes; a null array hides every page.
                if (onlyThisTabs != null && onlyThisTabs.Contains(tabControl.TabPages[cont]))
                {
                    if (tabControl.TabPages[cont].TabVisible == false)
                    {
                        tabControl.TabPages[cont].TabVisible = true;

                        tabControl.TabPages[cont].Show();
                    }
                }
                else
                {
                    if (tabControl.TabPages[cont].TabVisible == true)
                    {
                        tabControl.TabPages[cont].TabVisible = false;

                        tabControl.TabPages[cont].Hide();
                    }
                }
            }
        }

        public static Control GetChildControl(UITabPage tabPage, Type type)
        {
            if (tabPage.Controls.Count > 0)
            {
                for (int cont = 0; cont < tabPage.Controls.Count; cont++)
                {
                    if (searchTypeInBaseTypes(tabPage.Controls[cont].GetType(), type))
                    {
                        return tabPage.Controls[cont];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adding is skipped when the page already holds a control whose type equals or derives
        /// from ctrl's type.
        /// </summary>
        public static void AddChildControl(UITabPage tabPage, Control ctrl)
        {
            if (tabPage.Controls.Count > 0)
            {
                for (int cont = 0; cont < tabPage.Controls.Count; cont++)
                {
                    if (searchTypeInBaseTypes(tabPage.Controls[cont].GetType(), ctrl.GetType()))
                    {
                        return;
                    }
                }
            }

            tabPage.Controls.Add(ctrl);
        }

        public static bool searchTypeInBaseTypes(Type obj, Type typeToSearch)
        {
            // Walks up the BaseType chain only, so interfaces never match. For a Button searched
            // against Control, the first step compares ButtonBase, and the recursion then finds
            // Control as ButtonBase's base and returns true.
            if ((obj == typeToSearch) || (obj.BaseType == typeToSearch))
            {
                return true;
            }
            else if (obj != typeof(System.Object))
            {
                return searchTypeInBaseTypes(obj.BaseType, typeToSearch);
            }
            else
            {
                return false;
            }
        }

        public static void SetVisible35(UITab tabControl, params UITabPage[] visibleTabs)
        {
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                // A page is visible only if it is the same object as an entry in visibleTabs; null
                // entries are ignored.
                if (visibleTabs != null && visibleTabs.SingleOrDefault(tab => tab != null && tab == tabControl.TabPages[i]) != null)
                    tabControl.TabPages[i].TabVisible = true;
                else
                    tabControl.TabPages[i].TabVisible = false;
            }
        }

        public static void TrocaTabInvisivelPorVisivel(ref UITab tabControl, UITabPage lastTab)
        {
            // Moves a visible page to the end of the collection: for pages A, B (visible) and C
            // (hidden) with lastTab A, A is moved to the end giving B, C, A; with lastTab B, B is
            // already the last visible page, so the second step moves it past C giving A, C, B.
            var ultimaTab = tabControl.TabPages.OfType<UITabPage>().LastOrDefault(f => f.TabVisible);
            if (lastTab.TabVisible && lastTab != ultimaTab)
            {
                tabControl.TabPages.Remove(lastTab);
                tabControl.TabPages.Add(lastTab);
                return;
            }


            if (!tabControl.TabPages[tabControl.TabPages.Count -1].TabVisible && ultimaTab != null)
            {
                tabControl.TabPages.Remove(ultimaTab);
                tabControl.TabPages.Add(ultimaTab);
            }
        }


        public static UITabPage GetLastVisibleTab(ref UITab tabControl)
        {
            // Returns null for an empty tab control or when no page is visible.
            if (tabControl.TabPages.Count == 0) return null;
            return tabControl.TabPages.OfType<UITabPage>().Where(w=>w.TabVisible == true).LastOrDefault();
        }
    }
}
