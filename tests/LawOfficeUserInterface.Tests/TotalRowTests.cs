/*
 * Tests the total rows placed under a GridEX. BottomTotalRowForJanus and BottomTotalRowForJanus2
 * copy the data grid's columns into a one-row grid of their own and fill its cells from TotalRule
 * entries. Each test builds a grid over three Lancamento records in a form that is disposed after
 * the test. It then attaches a total row, adds rules, links grdDados, shows the form, sets the
 * data source last, and reads the total row's first row. BrazilianCulture makes 14.75 read
 * "14,75".
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using LawOfficeUserInterface.Common;
using TORMETO.Framework;
using TORMETO.LawOffice.Messages;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class TotalRowTests : IDisposable
    {
        public class Lancamento : IMessage
        {
            public string Descricao { get; set; }
            public decimal Valor { get; set; }
            public string Tipo { get; set; }
            public Parcela[] Parcelas { get; set; }
        }

        public class Parcela
        {
            public Moeda Moeda { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own form, which
        /// Dispose releases.
        /// </summary>
        private readonly Form form = new Form { Size = new Size(600, 300) };

        public void Dispose() { form.Dispose(); }

        private GridEX DataGrid()
        {
            var grid = new GridEX { Dock = DockStyle.Fill };
            // Widths are 80 plus the key's length (Descricao 89, Valor 85, Tipo 84, Parcelas 88),
            // so the copied widths can be checked column by column.
            foreach (var key in new[] { "Descricao", "Valor", "Tipo", "Parcelas" })
                grid.RootTable.Columns.Add(new GridEXColumn { Key = key, DataMember = key, Width = 80 + key.Length });
            grid.RootTable.Columns["Descricao"].EditType = EditType.NoEdit;
            grid.RootTable.Columns["Tipo"].EditType = EditType.ComboBox;
            // Parcelas stays hidden; only the row-data rule reads it.
            grid.RootTable.Columns["Parcelas"].Visible = false;
            form.Controls.Add(grid);
            return grid;
        }

        private static Lancamento[] Lancamentos()
        {
            // The expected Valor total of 14,75 is 10.50 + 4.25, so b's decimal.MinValue is
            // expected to be left out. The parcels by currency are Real 10 + 2.5 = 12.5, Dolar 5
            // and Euro 3.
            return new[]
            {
                new Lancamento { Descricao = "a", Valor = 10.50m, Parcelas = new[] { new Parcela { Moeda = Moeda.Real, Valor = 10 }, new Parcela { Moeda = Moeda.Dolar, Valor = 5 } } },
                new Lancamento { Descricao = "b", Valor = decimal.MinValue, Parcelas = new[] { new Parcela { Moeda = Moeda.Real, Valor = 2.5m } } },
                new Lancamento { Descricao = "c", Valor = 4.25m, Parcelas = new[] { new Parcela { Moeda = Moeda.Euro, Valor = 3 } } },
            };
        }

        private static TotalRule Soma(string parametro)
        {
            // Sums Valor into the Valor cell as N2, with red as the condition color and the given
            // parameter as the condition.
            return new TotalRule { TargetColumnKey = "Valor", ParentGridSourceColumn1 = "Valor", FormatString = "{0:N2}", ConditionParameter = parametro, ConditionColor = Color.Red };
        }

        private static object Total(BottomTotalRowForJanus total, string key)
        {
            // The total row has a single row; this reads one of its cells.
            return total.GridTotalRow.GetRows()[0].Cells[key].Value;
        }

        /// <summary>
        /// With a total of 14.75, the cell is expected red for the parameter 20 and not red for 10.
        /// </summary>
        [Theory]
        [InlineData("20", true)]
        [InlineData("10", false)]
        public void TotalRowMirrorsTheGridAndSumsAColumn(string parametro, bool vermelho)
        {
            using (new BrazilianCulture())
            {
                var grid = DataGrid();
                var total = new BottomTotalRowForJanus();
                form.Controls.Add(total);
                total.TotalRules.Add(Soma(parametro));
                total.grdDados = grid;
                form.Show();

                grid.DataSource = Lancamentos();

                var columns = total.GridTotalRow.RootTable.Columns.Cast<GridEXColumn>().ToArray();
                Assert.Equal(new[] { "Descricao", "Valor", "Tipo", "Parcelas" }, columns.Select(c => c.Key));
                Assert.Equal(new[] { 89, 85, 84, 88 }, columns.Select(c => c.Width));
                // Tipo, the only ComboBox column, is expected hidden in the total row, and
                // Parcelas keeps its hidden state.
                Assert.Equal(new[] { true, true, false, false }, columns.Select(c => c.Visible));
                Assert.Equal(DockStyle.Bottom, total.Dock);
                Assert.Equal("14,75", Total(total, "Valor"));
                var style = total.GridTotalRow.GetRows()[0].Cells["Valor"].FormatStyle;
                Assert.Equal(vermelho, style != null && style.ForeColor == Color.Red);

                // A width change in the data grid reaches the total row after a refresh.
                grid.RootTable.Columns["Valor"].Width = 150;
                grid.Refresh();
                Assert.Equal(150, total.GridTotalRow.RootTable.Columns["Valor"].Width);
            }
        }

        [Fact]
        public void ABlankFirstColumnWithoutAFormatGivesABlankTotal()
        {
            var grid = DataGrid();
            var total = new BottomTotalRowForJanus();
            form.Controls.Add(total);
            // The rule names only a second source column and no format, and the expected total is
            // an empty string.
            total.TotalRules.Add(new TotalRule { TargetColumnKey = "Valor", ParentGridSourceColumn2 = "Valor" });
            total.grdDados = grid;
            form.Show();

            grid.DataSource = Lancamentos();

            Assert.Equal("", Total(total, "Valor"));
        }

        [Fact]
        public void RowDataSumsOneLinePerKeyAndGrowTheRow()
        {
            using (new BrazilianCulture())
            {
                var grid = DataGrid();
                var total = new BottomTotalRowForJanus { Height = 22 };
                form.Controls.Add(total);
                int resized = 0;
                total.TotalGridResize += (s, e) => resized++;
                // Sums each record's Parcelas by Moeda, one line per currency, formatted as
                // currency and N2 value. The lines are joined with NewLine, and since their order
                // is not fixed the test sorts them ordinally.
                total.TotalRules.Add(new TotalRule
                {
                    TargetColumnKey = "Descricao", MethodToGetValues = TypeGetValues.ByRowData, FormatString = "{0} {1:N2}",
                    PropertyValuesSumRowData = "Parcelas", PropertyGroupBySumRowData = "Moeda", PropertyValueBySumRowData = "Valor"
                });
                total.grdDados = grid;
                form.Show();

                grid.DataSource = Lancamentos();

                var linhas = ((string)Total(total, "Descricao")).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                Assert.Equal(new[] { "R$ 12,50", "US$ 5,00", "€ 3,00" }, linhas.OrderBy(l => l, StringComparer.Ordinal));
                // Three lines mean MaxLines 3, a cell three font heights tall, one
                // TotalGridResize, and a height above the initial 22.
                Assert.Equal(3, total.GridTotalRow.RootTable.Columns["Descricao"].MaxLines);
                var celula = total.GridTotalRow.GetCellBounds(0, total.GridTotalRow.RootTable.Columns["Descricao"]);
                Assert.Equal(3, celula.Height / total.GridTotalRow.Font.Height);
                Assert.Equal(1, resized);
                Assert.True(total.GridTotalHeight > 22);
            }
        }

        [Fact]
        public void SecondTotalRowHidesOtherEditableColumnsAndRaisesItsOwnResize()
        {
            using (new BrazilianCulture())
            {
                var grid = DataGrid();
                var total = new BottomTotalRowForJanus2 { Height = 10 };
                form.Controls.Add(total);
                int resized = 0;
                total.TotalGridResize += (s, e) => resized++;
                total.TotalRules.Add(Soma("0"));
                total.grdDados = grid;
                form.Show();

                grid.DataSource = Lancamentos();

                var columns = total.GridTotalRow.RootTable.Columns.Cast<GridEXColumn>().ToArray();
                // Unlike the first total row, this one is expected to hide Valor and show Tipo,
                // yet it still computes Valor's total.
                Assert.Equal(new[] { true, false, true, false }, columns.Select(c => c.Visible));
                Assert.Equal("14,75", Total(total, "Valor"));
                Assert.Equal(1, resized);
            }
        }
    }
}
