/*
 * Tests GridPercentAndValue, which splits ValorInteiro across bound records with a percentage
 * column and a value column. Typing in one column fills the other, and Restante tracks what is not
 * yet allocated. ValorCambio scales the total, and PermiteExtravasar lets percentages go past 100.
 * Each test instance has its own form and a fresh three-record BindingList. Grid binds the list,
 * names the columns, counts RestanteChanged and sets ValorInteiro last. Type sends WM_CHAR
 * messages through the editor's WindowTarget, so per-keystroke handling runs as it would for a
 * user.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class GridPercentAndValueTests : IDisposable
    {
        public class Parcela
        {
            public string Nome { get; set; }
            public decimal? Percentual { get; set; }
            public decimal Valor { get; set; }
        }

        private readonly Form form = new Form { Size = new System.Drawing.Size(600, 300) };
        /// <summary>
        /// Three records without percentage or value, which the grid fills when ValorInteiro is
        /// set.
        /// </summary>
        private readonly BindingList<Parcela> parcelas = new BindingList<Parcela>
        {
            new Parcela { Nome = "A" }, new Parcela { Nome = "B" }, new Parcela { Nome = "C" }
        };
        /// <summary>
        /// Counts RestanteChanged raises, so a test can check that the event fired.
        /// </summary>
        private int restanteChanged;

        public void Dispose() { form.Dispose(); }

        /// <summary>The grid bound to three records, its keys set and 1000 split over them.</summary>
        private GridPercentAndValue Grid(bool permiteExtravasar = false)
        {
            var grid = new GridPercentAndValue { Dock = DockStyle.Fill, PermiteExtravasar = permiteExtravasar };
            form.Controls.Add(grid);
            form.Show();
            grid.DataSource = parcelas;
            grid.KeyColunaPercentual = "Percentual";
            grid.KeyColunaValor = "Valor";
            grid.RestanteChanged += g => restanteChanged++;
            // Set after the keys; the tests show the equal split already done at this point.
            grid.ValorInteiro = 1000;
            return grid;
        }

        private static decimal[] Valores(GridEX grid)
        {
            return grid.GetRows().Select(r => (decimal)r.Cells["Valor"].Value).ToArray();
        }

        /// <summary>Sends the characters to the cell editor as typed keys.</summary>
        private static void Type(GridEX grid, string keys)
        {
            foreach (char ch in keys)
            {
                var box = grid.EditTextBox;
                // Each character, backspaces included, goes through the editor's message handling
                // one key at a time.
                var m = Message.Create(box.Handle, 0x102 /* WM_CHAR */, (IntPtr)ch, IntPtr.Zero);
                box.WindowTarget.OnMessage(ref m);
            }
        }

        private static string[] Textos(GridEX grid, string key)
        {
            return grid.GetRows().Select(r => r.Cells[key].Text).ToArray();
        }

        /// <summary>Opens the editor on a cell of the first row and clears it with backspaces.</summary>
        private static void EditaLimpo(GridEX grid, string key)
        {
            grid.Row = 0;
            grid.CurrentColumn = grid.RootTable.Columns[key];
            grid.EditMode = EditMode.EditOn;
            // Six backspaces clear texts of up to six characters, such as 333,34.
            Type(grid, new string('\b', 6));
        }

        [Fact]
        public void TotalIsSplitEquallyWithCentsCorrected()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();

                // 1000/3 rounds to 333,33 for each row, leaving 0,01, which goes to the first row,
                // so Restante is 0.
                Assert.Equal(new[] { 333.34m, 333.33m, 333.33m }, Valores(grid));
                Assert.Equal(new[] { "33,33", "33,33", "33,33" }, Textos(grid, "Percentual"));
                Assert.Equal(0m, grid.Restante);
                Assert.True(restanteChanged > 0);

                grid.ValorCambio = 2;
                grid.RecalculaValorInteiro();
                // The rate 2 makes the total 2000. Each row rounds to 666,67, giving 2000,01, so
                // the first row drops to 666,66.
                Assert.Equal(new[] { 666.66m, 666.67m, 666.67m }, Valores(grid));
            }
        }

        [Fact]
        public void ExchangeRateAppliesToTheRemainderAndTypedCells()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();
                grid.ValorCambio = 2.5m;
                grid.DividirValorIgualmente();
                // The total is 2,5 × 1000 = 2500, and 2500/3 gives 833,33 per row with the extra
                // cent on the first row.
                Assert.Equal(new[] { 833.34m, 833.33m, 833.33m }, Valores(grid));
                Assert.Equal(0m, grid.Restante);

                EditaLimpo(grid, "Percentual");
                // "1000" is read as 10,00%, and 10% of 2500 is 250.
                Type(grid, "1000");

                Assert.Equal(250m, Valores(grid)[0]);

                EditaLimpo(grid, "Valor");
                // "50000" is read as 500,00, and 500 is 20% of 2500.
                Type(grid, "50000");

                Assert.Equal(20m, grid.GetRow(0).Cells["Percentual"].Value);
            }
        }

        [Fact]
        public void PercentagesAboveOneHundredKeepTheirValues()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid(true);
                parcelas[0].Percentual = 25;
                parcelas[1].Percentual = 90;
                parcelas[2].Percentual = 7;

                grid.RecalculaValorInteiro();

                // With overflow allowed, percentages adding up to 122 keep their values: 250, 900
                // and 70 of 1000. The simulation gives the same values.
                Assert.Equal(new[] { 250m, 900m, 70m }, Valores(grid));
                Assert.Equal(new[] { 250m, 900m, 70m }, grid.SimularDivisaoValorIgualmente(1000).Select(s => s.Valor));
            }
        }

        [Fact]
        public void AddedRowSharesTheTotalEqually()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();
                parcelas.Add(new Parcela { Nome = "D" });

                // A fourth record splits 1000 exactly into 250 each.
                grid.DividirValorIgualmente();

                Assert.Equal(new[] { 250m, 250m, 250m, 250m }, Valores(grid));
                Assert.Equal(0m, grid.Restante);
            }
        }

        [Fact]
        public void SimulationSplitsAnotherTotalWithoutChangingTheGrid()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();

                var simulado = grid.SimularDivisaoValorIgualmente(2000);

                Assert.Equal(new[] { 666.66m, 666.67m, 666.67m }, simulado.Select(s => s.Valor));
                Assert.All(simulado, s => Assert.Equal(100m / 3, s.Percentual));
                Assert.Equal(new[] { 333.34m, 333.33m, 333.33m }, Valores(grid));
                Assert.Equal(new[] { 333.34m, 333.33m, 333.33m }, parcelas.Select(p => p.Valor));
            }
        }

        [Fact]
        public void ZeroRowShowsZeroAndFailsValidation()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();
                Assert.True(grid.ValidaValoresEPercentuais());
                parcelas[2].Percentual = 0;

                grid.RecalculaValorInteiro();

                // After recalculation the zero row shows 0,00, and the first row shows 333,33
                // rather than 333,34.
                Assert.Equal(new[] { "333,33", "333,33", "0,00" }, Textos(grid, "Valor"));
                using (var closer = new ModalCloser())
                {
                    // A zero row fails validation, and ModalCloser collects the single message
                    // shown.
                    Assert.False(grid.ValidaValoresEPercentuais());
                    Assert.Equal(new[] { "Não é permitido valores ou percentuais menores ou iguais a zero." }, closer.Texts);
                }
            }
        }

        [Theory]
        [InlineData(false, "5,00", 50, 283.34)]
        [InlineData(true, "50,00", 500, -166.66)]
        public void TypedPercentFillsTheValueCappedUnlessOverflowIsAllowed(bool permiteExtravasar, string percentual, decimal valor, decimal restante)
        {
            using (new BrazilianCulture())
            {
                var grid = Grid(permiteExtravasar);
                EditaLimpo(grid, "Percentual");

                Type(grid, "5000");

                Assert.Equal(percentual, grid.EditTextBox.Text.Trim());
                Assert.Equal(valor, Valores(grid)[0]);
                Assert.Equal(restante, grid.Restante);
            }
        }

        [Fact]
        public void TypedValueFillsThePercent()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();
                EditaLimpo(grid, "Valor");

                // "12500" is read as 125,00, which is 12,5% of 1000. Restante = 1000-125-666,66 =
                // 208,34.
                Type(grid, "12500");

                Assert.Equal(12.5m, grid.GetRow(0).Cells["Percentual"].Value);
                Assert.Equal("12,50", grid.GetRow(0).Cells["Percentual"].Text);
                Assert.Equal(208.34m, grid.Restante);
            }
        }

        [Fact]
        public void TypingBesideAnEmptyPercentOrOverAZeroTotalFillsTheOtherCell()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid(true);
                // With another row's percentage null, 10% still fills a value of 100.
                parcelas[2].Percentual = null;
                EditaLimpo(grid, "Percentual");
                Type(grid, "1000");
                Assert.Equal(100m, Valores(grid)[0]);

                // Over a total of 0, typing a value sets the percentage to 0.
                grid.ValorInteiro = 0;
                EditaLimpo(grid, "Valor");
                Type(grid, "100");
                Assert.Equal(0m, grid.GetRow(0).Cells["Percentual"].Value);
            }
        }

        [Fact]
        public void PercentSignLeavesTheCellTextWhenTheCellBecomesCurrent()
        {
            using (new BrazilianCulture())
            {
                var grid = Grid();
                // With the symbol on, the percentage text ends in %, and the sign is dropped once
                // that cell becomes current.
                grid.ShowSimbolPercent = true;
                grid.DividirValorIgualmente();
                Assert.Equal("33,33%", grid.GetRow(1).Cells["Percentual"].Text);

                grid.Row = 1;
                grid.CurrentColumn = grid.RootTable.Columns["Percentual"];

                Assert.Equal("33,33", grid.GetRow(1).Cells["Percentual"].Text);
            }
        }
    }
}
