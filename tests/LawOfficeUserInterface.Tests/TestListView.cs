using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using LawOfficeUserInterface.Common;
using LawOfficeUserInterface.Helpers;
using LawOfficeUserInterface.Templates;
using TORMETO.Framework.Windows.Forms;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>A record of the test views' lists.</summary>
    public class Registro
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    /// <summary>
    /// Stands in for a host screen (a list, a preview, a registered control): a list view over a
    /// GridJanusAdvanced of Registro items that records the characters it is asked to find and the
    /// refreshes it gets.
    /// </summary>
    public class TestListView : UserControlBase, IListView, ICharFinder
    {
        public readonly GridJanusAdvanced Grid = new GridJanusAdvanced { Dock = DockStyle.Fill };
        public readonly UICommandManager Manager = new UICommandManager { TopRebar = new UIRebar() };
        public readonly List<string> Finds = new List<string>();
        public readonly List<string> Refreshes = new List<string>();

        public TestListView(params int[] ids)
        {
            var items = new List<Registro>();
            foreach (int id in ids)
                items.Add(new Registro { Id = id, Nome = "Registro " + id });
            Grid.DataSource = items;
            Controls.Add(Grid);
            Controls.Add(Manager.TopRebar);
        }

        public GridEX GridControl => Grid;

        public UICommandManager GetCommandManager() => Manager;

        public void FindChars(char[] chars) => Finds.Add(new string(chars));

        public void RefreshView<T>(T itemType, CascadeItemAction action, CascadeItemRelation relation, int itemId)
        {
            Refreshes.Add(string.Join(" ", itemType, action, relation, itemId, InvokeRequired ? "other thread" : "own thread"));
        }
    }
}
