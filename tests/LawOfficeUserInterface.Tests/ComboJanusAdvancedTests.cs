/*
 * Checks that ComboJanusAdvanced reports mouse events through ComboJanusInformation and raises its
 * cell-change events with itself as the sender. xUnit creates a new instance for each test, so
 * each test gets a fresh form, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using LawOfficeUserInterface.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class ComboJanusAdvancedTests : IDisposable
    {
        public class Periodo
        {
            public string Nome { get; set; }
        }

        private readonly Form form = new Form();

        public void Dispose() { form.Dispose(); }

        [Fact]
        public void ClickAndDropDownCellChangesAreRaised()
        {
            var periodos = new[] { new Periodo { Nome = "Hoje" }, new Periodo { Nome = "Ontem" } };
            var combo = new ComboJanusAdvanced { DataSource = periodos, DisplayMember = "Nome", ValueMember = "Nome" };
            form.Controls.Add(combo);
            form.Show();
            var infos = new List<string>();
            var changes = new List<object>();
            // An information entry is the method name with its arguments joined by commas. The
            // change handlers store null when the sender is not the combo, so a wrong sender fails
            // the comparison.
            combo.ComboJanusInformation += (s, m, v) => infos.Add(m + "(" + string.Join(",", v) + ")");
            combo.ComboJanusCurrentCellChanging += (s, e) => changes.Add(s == combo ? e.Row.DataRow : null);
            combo.ComboJanusCurrentCellChanged += (s, e) => changes.Add(s == combo ? "Changed" : null);

            // The click should add only the three information entries. Setting SelectedIndex to 1
            // should then raise Changing, with the "Ontem" object as the row's DataRow, followed
            // by Changed.
            Mouse.Click(combo, 5, 5);
            combo.SelectedIndex = 1;

            Assert.Equal(new[] { "OnMouseDown(Left)", "OnClick()", "OnMouseUp(Left)" }, infos);
            Assert.Equal(new object[] { periodos[1], "Changed" }, changes);
        }
    }
}
