/*
 * Checks WrapperText's line breaking. wrapForConsole breaks at a column count, with a prefix for
 * the first line and another for the lines after it. GetText breaks at a pixel width for a font.
 * AjustaToolTipInGrid, and the tooltip columns of GridJanusAdvanced, put the wrapped text into
 * cell tooltips. The grids are built with helpers and row types from GridHelperTests and
 * GridJanusAdvancedTests, and they are 150 pixels wide so the long text has to wrap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using LawOfficeUserInterface.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class WrapperTextTests
    {
        private const string Longo = "uma descrição bem comprida que não cabe numa linha só da dica da célula do grid";

        /// <summary>
        /// At 10 columns "aaaa bbbb" (9 characters) fits, and adding " cc" would not, so "cc" moves
        /// to the next line. With "&gt; " as prefix only "aaaa" fits first, and the next line
        /// starts with "  ". int.MinValue gives one unbroken line. Every result ends with a space.
        /// </summary>
        [Theory]
        [InlineData("aaaa bbbb cc", "", "", 10, "aaaa bbbb|cc ")]
        [InlineData("aaaa bbbb cc", "> ", "  ", 10, "> aaaa|  bbbb cc ")]
        [InlineData("aaaa bbbb cc", "", "", int.MinValue, "aaaa bbbb cc ")]
        public void TextIsWrappedAtAColumnCount(string text, string first, string next, int columns, string expected)
        {
            // A '|' in the expected text marks a line break.
            Assert.Equal(expected.Replace("|", Environment.NewLine), WrapperText.wrapForConsole(text, first, next, columns));
        }

        [Fact]
        public void GetTextWrapsToAPixelWidth()
        {
            var font = Control.DefaultFont;
            // Text that fits the width comes back unchanged, with no trailing space.
            Assert.Equal("curto", WrapperText.GetText("curto", font, 300));

            var lines = WrapperText.GetText(Longo, font, 150).Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.True(lines.Length > 2);
            // Joining the lines with spaces rebuilds the text plus one trailing space, so wrapping
            // only turns spaces between words into line breaks.
            Assert.Equal(Longo + " ", string.Join(" ", lines));
        }

        [Fact]
        public void GridToolTipsAreSetPerRowAndColumnIncludingChildRows()
        {
            var flat = GridHelperTests.PedidosGrid(new GridEX { Width = 150 }, false, new GridHelperTests.Pedido { Nome = Longo }, new GridHelperTests.Pedido { Nome = "b" });
            var nome = flat.RootTable.Columns["Nome"];
            // Only the listed rows and columns get tooltips; the long name gets a wrapped one and
            // the short one stays whole.
            WrapperText.AjustaToolTipInGrid(flat, flat.GetRows(), new[] { nome });
            Assert.Contains(Environment.NewLine, flat.GetRow(0).Cells[nome].ToolTipText);
            Assert.Equal("b", flat.GetRow(1).Cells[nome].ToolTipText);

            var tree = GridHelperTests.PedidosGrid(new GridEX { Width = 150 }, false,
                new GridHelperTests.Pedido { Nome = "pai", Itens = new List<GridHelperTests.Pedido> { new GridHelperTests.Pedido { Nome = Longo }, new GridHelperTests.Pedido { Nome = "c" } } });
            var filho = tree.GetRow(1).Table.Columns["Nome"];
            // The column comes from the child table, so only child rows are touched.
            WrapperText.AjustaToolTipInGrid(tree, tree.GetRows(), new[] { filho });
            // The parent row's Nome cell keeps no tooltip.
            Assert.Null(tree.GetRow(0).Cells["Nome"].ToolTipText);
            Assert.Contains(Environment.NewLine, tree.GetRow(1).Cells[filho].ToolTipText);
            Assert.Equal("c", tree.GetRow(2).Cells[filho].ToolTipText);
        }

        [Fact]
        public void LoadedToolTipColumnsGetWrappedToolTips()
        {
            var grid = new GridJanusAdvanced { Width = 150 };
            grid.AddColumn("Descricao", "Descricao", "Descrição", null, EditType.TextBox);
            grid.AddColumn("Obs", "Obs", "Obs", null, EditType.TextBox);
            // Only Descricao becomes a tooltip column, so Obs gets no tooltip after loading even
            // with long text.
            grid.ConvertColumnToToolTipColumn("Descricao", false, true, 0);
            grid.Load();
            grid.DataSource = new[] { new GridJanusAdvancedTests.Lancamento { Descricao = Longo, Obs = Longo }, new GridJanusAdvancedTests.Lancamento { Descricao = "b" } };

            Assert.Contains(Environment.NewLine, grid.GetRow(0).Cells["Descricao"].ToolTipText);
            Assert.Null(grid.GetRow(0).Cells["Obs"].ToolTipText);
            // The tooltip is cleared by hand; changing the width then sets it again from the cell
            // text.
            grid.GetRow(1).Cells["Descricao"].ToolTipText = null;
            grid.Width = 400;
            Assert.Equal("b", grid.GetRow(1).Cells["Descricao"].ToolTipText);
        }
    }
}
