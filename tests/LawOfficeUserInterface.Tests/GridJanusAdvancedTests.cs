/*
 * Tests GridJanusAdvanced on a form inside the test process. They cover number, percent,
 * calculation, range-validation and multi-line column conversions, their formats and totals, and
 * recalculation of computed cells with the events it raises. They also cover validation icons, the
 * pop-up text editor, copying format conditions and event descriptions. Each test instance owns
 * one Form; NewGrid docks grids on it and Dispose disposes it. LancamentosGrid converts columns,
 * then calls Load, binds the rows and shows the form, in that order. Culture-sensitive tests run
 * inside a BrazilianCulture scope, where expected texts use a comma for decimals and a dot for
 * thousands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using LawOfficeUserInterface.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class GridJanusAdvancedTests : IDisposable
    {
        /// <summary>
        /// Fixture whose properties match the columns built by LancamentosGrid.
        /// </summary>
        public class Lancamento
        {
            public string Descricao { get; set; }
            public decimal Credito { get; set; }
            public decimal Debito { get; set; }
            public decimal Saldo { get; set; }
            public decimal Taxa { get; set; }
            public string Obs { get; set; }
        }

        /// <summary>
        /// Operands are typed object so one theory can bind ints, decimals or strings to A, B and
        /// R.
        /// </summary>
        public class Operandos
        {
            public object A { get; set; }
            public object B { get; set; }
            public object R { get; set; }
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets a fresh form,
        /// disposed in Dispose.
        /// </summary>
        private readonly Form form = new Form { Size = new System.Drawing.Size(900, 300) };

        public void Dispose() { form.Dispose(); }

        /// <summary>A grid on a shown form, with the columns the conversions start from.</summary>
        private GridJanusAdvanced NewGrid(params string[] keys)
        {
            // The grid fills the form, and every key becomes a TextBox column, passing the key as
            // the first three arguments.
            var grid = new GridJanusAdvanced { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            foreach (var key in keys)
                grid.AddColumn(key, key, key, null, EditType.TextBox);
            return grid;
        }

        private GridJanusAdvanced LancamentosGrid(params Lancamento[] rows)
        {
            var grid = NewGrid("Descricao", "Credito", "Debito", "Saldo", "Taxa", "Obs");
            // Sums are set before the conversions so the converted columns can show totals.
            grid.RootTable.Columns["Credito"].AggregateFunction = AggregateFunction.Sum;
            grid.RootTable.Columns["Saldo"].AggregateFunction = AggregateFunction.Sum;
            grid.ConvertColumnToNumberColumn("Credito", EditType.TextBox, 2, true);
            grid.ConvertColumnToPercentColumn("Taxa", EditType.TextBox, 2, true, false);
            grid.ConvertColumnToCalculationColumn("Saldo", "Credito", "Debito", ELogicOperators.Subtraction, EditType.NoEdit, 2, false);
            grid.ConvertColumnToTextBoxMultiColumn("Obs", true, true, int.MinValue, true);
            grid.Load();
            grid.DataSource = rows;
            form.Show();
            return grid;
        }

        /// <summary>
        /// Selects the cell, opens the editor, sets the text and turns editing off. Turning editing
        /// off commits the text and raises the update events the tests observe.
        /// </summary>
        private static void Edit(GridEX grid, int row, string key, string text)
        {
            grid.Row = row;
            grid.CurrentColumn = grid.RootTable.Columns[key];
            grid.EditMode = EditMode.EditOn;
            grid.EditTextBox.Text = text;
            grid.EditMode = EditMode.EditOff;
        }

        [Fact]
        public void ConvertedColumnsShowTheirFormatsAndTotals()
        {
            using (new BrazilianCulture())
            {
                var infos = new List<string>();
                var grid = NewGrid("Descricao", "Credito", "Debito", "Taxa", "Saldo");
                grid.GridJanusInformation += (s, m, v) => infos.Add(m);
                foreach (var key in new[] { "Credito", "Taxa", "Saldo" })
                    grid.RootTable.Columns[key].AggregateFunction = AggregateFunction.Sum;
                grid.ConvertColumnToNumberColumn("Credito", EditType.TextBox, 2, true);
                grid.ConvertColumnToPercentColumn("Taxa", EditType.TextBox, 2, true, false);
                grid.ConvertColumnToCalculationColumn("Saldo", "Credito", "Debito", ELogicOperators.Subtraction, EditType.NoEdit, 2, false);
                // Debito is replaced by Debito2 at position 2, and Far shows Debito again with an
                // "R" symbol. The assertions at 415–420 expect Debito2 in third place and the -5
                // shown as "(R5,00)" in Far.
                grid.InsertColumnNumberColumn(2, "Debito2", "Debito", "Debito", null, 2, false, false, true);
                grid.RemoveColumnByKey("Debito");
                grid.AddNumberColumnFar("Far", "Debito", "Far", EditType.NoEdit, 2, "R");
                grid.DataSource = new[]
                {
                    new Lancamento { Credito = 1234.5m, Debito = -5m, Taxa = 12.5m, Saldo = 1239.5m },
                    new Lancamento { Credito = 100m, Debito = 2m, Taxa = -3m, Saldo = 98m }
                };

                var first = grid.GetRow(0).Cells;
                Assert.Equal(new[] { "Descricao", "Credito", "Debito2", "Taxa", "Saldo", "Far" },
                             first.Select(c => c.Column.Key).ToArray());
                // Credito carries the currency symbol. Taxa shows a percent sign and puts the
                // negative -3 in parentheses.
                Assert.Equal("R$1.234,50", first["Credito"].Text);
                Assert.Equal("12,50%", first["Taxa"].Text);
                Assert.Equal("(3,00%)", grid.GetRow(1).Cells["Taxa"].Text);
                Assert.Equal("(R5,00)", first["Far"].Text);
                Assert.Equal("1.239,50", first["Saldo"].Text);
                // The totals add both rows: 1234,5+100 = 1.334,50, -5+2 = -3,00, 12,5-3 = 9,50%
                // and 1239,5+98 = 1.337,50.
                Assert.Contains(infos, i => i.Contains("text: Total: R$1.334,50") && i.Contains("text: Total: -3,00")
                                            && i.Contains("text: Total: 9,50%") && i.Contains("text: Total: 1.337,50"));
                // Inserting an existing key returns the column already present instead of adding a
                // second one.
                Assert.Same(grid.RootTable.Columns["Credito"], grid.InsertColumn(0, "Credito", "x", "x", null, EditType.NoEdit));
            }
        }

        [Theory]
        [InlineData(ELogicOperators.Addition, 5.5, 3.0, "8.5")]
        [InlineData(ELogicOperators.Subtraction, 5.0, 3.0, "2")]
        [InlineData(ELogicOperators.Multiplication, 5.0, 3.0, "15")]
        [InlineData(ELogicOperators.Division, 10.0, 3.0, "3.33")]
        [InlineData(ELogicOperators.Modulus, 10.0, 4.0, "2")]
        [InlineData(ELogicOperators.Percent, 200.0, 15.0, "30")]
        [InlineData(ELogicOperators.Logical_AND, 6, 3, "2")]
        [InlineData(ELogicOperators.Logical_OR, 6, 3, "7")]
        [InlineData(ELogicOperators.Logical_XOR, 6, 3, "5")]
        [InlineData(ELogicOperators.Addition, "01:30", "00:45", "135")]
        [InlineData(ELogicOperators.Addition, 5, 3, "8")]
        [InlineData(ELogicOperators.Addition, "-5", "3", "-2")]
        [InlineData(ELogicOperators.Addition, "1:30", "00:45", "135")]
        [InlineData(ELogicOperators.Division, "10", "0", "0")]
        [InlineData(ELogicOperators.Logical_AND, "01:30", 7, "2")]
        public void CalculationColumnRecomputesWhenAnOperandIsUpdated(ELogicOperators op, object a, object b, string expected)
        {
            using (new BrazilianCulture())
            {
                // Attribute arguments cannot be decimal, so double data is turned into decimal.
                // Ints and strings pass through unchanged.
                object Value(object v) => v is double ? (object)Convert.ToDecimal(v) : v;
                var grid = NewGrid("A", "B", "R");
                grid.ConvertColumnToCalculationColumn("R", "A", "B", op, EditType.NoEdit, 2, false);
                grid.Load();
                var raised = new List<object>();
                grid.GridJanusUpdateCalculateCell += (s, cell, value) => raised.Add(cell.Column.Key + "=" + value);
                GridEXRow updated = null;
                grid.GridJanusUpdateRecord += (s, row, values) => updated = row;
                // B starts at an empty value of the same type as b, so that typing b is what
                // triggers the recalculation.
                var item = new Operandos { A = Value(a), B = b is string ? "" : b is int ? (object)0 : 0m };
                grid.DataSource = new[] { item };

                // For example, 10/3 gives 3.33 with two decimals and division by 0 gives 0.
                // Percent takes 15% of 200, which is 30. Time texts count as minutes: 01:30 +
                // 00:45 = 90 + 45 = 135, and 90 AND 7 = 2.
                Edit(grid, 0, "B", Convert.ToString(Value(b), CultureInfo.CurrentCulture));

                Assert.Equal(decimal.Parse(expected, CultureInfo.InvariantCulture), Convert.ToDecimal(item.R));
                // Exactly one calculated-cell event is raised, for R with its new value. The
                // record event reports row 0.
                Assert.Equal(new object[] { "R=" + item.R }, raised);
                Assert.Same(grid.GetRow(0), updated);
            }
        }

        [Theory]
        [InlineData("1.234,507", "12.345,07")]
        [InlineData("-1234", "-12,34")]
        [InlineData("1.2a34", "12,34")]
        [InlineData("0", "0")]
        [InlineData("-", "-")]
        public void NumericEditTextIsReformattedAsTyped(string typed, string shown)
        {
            using (new BrazilianCulture())
            {
                var grid = LancamentosGrid(new Lancamento { Credito = 1234.5m });
                grid.Row = 0;
                grid.CurrentColumn = grid.RootTable.Columns["Credito"];
                grid.EditMode = EditMode.EditOn;
                // The editor opens on the bare number 1.234,50, without the currency symbol.
                Assert.Equal("1.234,50", grid.EditTextBox.Text);

                grid.EditTextBox.Text = typed;

                // Digits are read as cents with two decimals. 1234507 becomes 12.345,07 and -1234
                // becomes -12,34. The letter in 1.2a34 is dropped, while "0" and a lone "-" stay
                // as typed.
                Assert.Equal(shown, grid.EditTextBox.Text);
            }
        }

        [Fact]
        public void MinValueShowsAsZeroAndAnEmptyEditKeepsNoValue()
        {
            using (new BrazilianCulture())
            {
                var grid = NewGrid("Credito");
                // With this conversion, decimal.MinValue is shown as 0,00 and still passes
                // validation.
                var credito = grid.ConvertColumnToNumberColumn("Credito", EditType.TextBox, 2, false, true);
                grid.Load();
                var rows = new[] { new Lancamento { Credito = decimal.MinValue }, new Lancamento { Credito = 5m } };
                grid.DataSource = rows;

                Assert.Equal("0,00", grid.GetRow(0).Cells["Credito"].Text);
                Assert.True(grid.IsValidate());
                // Clearing the editor stores decimal.MinValue rather than 0, and the cell still
                // shows 0,00.
                Edit(grid, 1, "Credito", "");

                Assert.Equal(decimal.MinValue, rows[1].Credito);
                Assert.Equal("0,00", grid.GetRow(1).Cells["Credito"].Text);
            }
        }

        [Theory]
        [InlineData(-5, "x", false)]
        [InlineData(5, " ", false)]
        [InlineData(5, "x", true)]
        public void RangeAndRequiredColumnsValidateEveryRow(int credito, string obs, bool valid)
        {
            using (new BrazilianCulture())
            {
                // The first row always passes, and the other two carry the values under test, so
                // error icons are checked row by row.
                var grid = LancamentosGrid(new Lancamento { Credito = 1, Obs = "ok" }, new Lancamento { Credito = credito, Obs = obs }, new Lancamento { Credito = credito, Obs = obs });
                var range = (GridExColumnRangeValidation)grid.RootTable.Columns["Credito"];
                var required = (GridExTextBoxMultiLineColumn)grid.RootTable.Columns["Obs"];
                // The minimum is set after loading, so a negative Credito becomes invalid.
                range.RangeValidator.MinimumValue = "0";

                Assert.Equal(valid, grid.IsValidate());

                Assert.Equal(credito >= 0, range.RangeValidator.IsValid);
                Assert.Equal(obs.Trim() != "", required.ReqField.IsValid);
                // The validator's private errorProvider field is read by reflection. Icons
                // reports, for each of the three rows, whether the label placed for that row
                // carries error text.
                var errors = typeof(CustomValidation.BaseValidator).GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance);
                bool[] Icons(CustomValidation.BaseValidator v, GridEXColumnValidationBase c) => Enumerable.Range(0, 3)
                    .Select(i => ((ErrorProvider)errors.GetValue(v)).GetError(c.getLabelFromRow(i, grid)) != "").ToArray();
                Assert.Equal(new[] { false, credito < 0, credito < 0 }, Icons(range.RangeValidator, range));
                Assert.Equal(new[] { false, obs.Trim() == "", obs.Trim() == "" }, Icons(required.ReqField, required));
                var cell = grid.GetCellBounds(1, required);
                if (!valid && credito >= 0)
                {
                    // When only Obs fails, its label sits at the right edge of the cell. A range
                    // failure places the label at the cell's left edge instead.
                    Assert.Equal(cell.Right, required.getLabelFromRow(1, grid).Left);
                    Assert.Equal("O preenchimento do campo é obrigatório", required.ReqField.ErrorMessage);
                }
                if (!valid && credito < 0)
                    Assert.Equal(grid.GetCellBounds(1, range).Left, range.getLabelFromRow(1, grid).Left);
            }
        }

        [Fact]
        public void AMultiLineColumnNoLongerRequiredAcceptsAnEmptyCell()
        {
            using (new BrazilianCulture())
            {
                var grid = LancamentosGrid(new Lancamento { Credito = 1, Obs = "" });
                ((GridExTextBoxMultiLineColumn)grid.RootTable.Columns["Obs"]).Required = false;
                Assert.True(grid.IsValidate());
            }
        }

        [Fact]
        public void DoubleClickOnAMultiLineCellEditsItInAPopUp()
        {
            using (new BrazilianCulture())
            {
                var rows = new[] { new Lancamento { Obs = "antigo" }, new Lancamento { Obs = "b" } };
                var grid = LancamentosGrid(rows);
                grid.Row = 0;
                grid.CurrentColumn = grid.RootTable.Columns["Obs"];
                string shown = null;
                bool inside = false;
                // The callback checks the pop-up: it records the title and the old text and checks
                // that every button lies inside the form's client area. It then enters two lines
                // and clicks OK.
                using (var closer = new ModalCloser(f =>
                {
                    var box = Find<TextBox>(f).First(t => t.Multiline);
                    shown = f.Text + ":" + box.Text;
                    inside = Find<Button>(f).All(b => f.RectangleToScreen(f.ClientRectangle).Contains(b.RectangleToScreen(b.ClientRectangle)));
                    box.Text = "linha 1\r\nlinha 2";
                    Find<Button>(f).First(b => b.Text == "OK").PerformClick();
                }))
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(grid, new object[] { EventArgs.Empty });

                Assert.Equal("Edição de Texto - Obs:antigo", shown);
                Assert.True(inside);
                Assert.Equal("linha 1\r\nlinha 2", grid.GetRow(0).Cells["Obs"].Value);
                // Moving to another row commits the pop-up text to the bound Lancamento. Before
                // that, only the cell value is checked.
                grid.Row = 1;
                Assert.Equal("linha 1\r\nlinha 2", rows[0].Obs);
            }
        }

        /// <summary>
        /// Walks the control tree depth-first and yields every control of type T, however deeply it
        /// is nested.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) yield return (T)c;
                foreach (var inner in Find<T>(c)) yield return inner;
            }
        }

        [Fact]
        public void FormatConditionsAreCopiedToAnotherColumn()
        {
            var grid = NewGrid("Credito", "Debito", "Saldo");
            var style = new GridEXFormatStyle(grid.RowFormatStyle) { ForeColor = System.Drawing.Color.Red };
            grid.CurrentTable.FormatConditions.Add(new GridEXFormatCondition(grid.RootTable.Columns["Credito"], ConditionOperator.Equal, 0m, null) { FormatStyle = style });
            grid.CurrentTable.FormatConditions.Add(new GridEXFormatCondition(grid.RootTable.Columns["Debito"], ConditionOperator.Equal, 1m, null));

            // Only the condition on Credito is returned. It is then copied onto Debito, with Saldo
            // as the target column.
            var copied = grid.GetFormatConditionsFromColumnKey("Credito");
            grid.AddFormatConditions("Debito", "Saldo", copied);

            Assert.Single(copied);
            var added = grid.CurrentTable.FormatConditions[2];
            // The copy gets key fmt1 and keeps the value 0 and the red style, so the table ends up
            // with three conditions.
            Assert.Equal(new object[] { "fmt1", "Debito", "Saldo", 0m, System.Drawing.Color.Red },
                         new object[] { added.Key, added.Column.Key, added.TargetColumn.Key, added.Value1, added.FormatStyle.ForeColor });
            Assert.Equal(3, grid.CurrentTable.FormatConditions.Count);
        }

        [Fact]
        public void EventsAreDescribedThroughGridJanusInformation()
        {
            using (new BrazilianCulture())
            {
                var grid = LancamentosGrid(new Lancamento { Descricao = "a", Debito = 0m });
                var infos = new List<string>();
                grid.GridJanusInformation += (s, m, v) => infos.Add(m);

                Edit(grid, 0, "Debito", "100");

                // Typing 100 into Debito produces three descriptions. OnCellUpdated names column
                // 2, OnUpdatingCell shows the change from 0 to 100, and OnRecordUpdated also
                // appears.
                Assert.Contains("Event: OnCellUpdated, Col: 2, Row: 0\r\nInfo: [#GridEXColumn# Key: Debito, Position: 2, DataMember: Debito, Type: GridEXColumn" + Environment.NewLine + "];", infos);
                Assert.Contains(infos, i => i.StartsWith("Event: OnUpdatingCell") && i.Contains("#UpdatingCellEventArgs# Initial: 0, Value: 100"));
                Assert.Contains(infos, i => i.StartsWith("Event: OnRecordUpdated, Col: 2, Row: 0"));
            }
        }
    }
}
