/*
 * Tests the GridEX extension helpers and the static GridHelper methods on in-memory data. They
 * cover row styles for enabled and disabled grids, typed data access, blanking of MinValue cells,
 * depth-first flattening of hierarchical rows, reselecting after a data source change, clearing
 * groups and typed column iteration. PedidosGrid gives several tests one shared layout: a root
 * table, optional grouping by Tipo and an Itens child table. Each test creates its own grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Janus.Windows.GridEX;
using LawOfficeUserInterface.Common;
using LawOfficeUserInterface.Helpers;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class GridHelperTests
    {
        /// <summary>
        /// Fixture row. Itens feeds the child table declared with the key Itens in PedidosGrid.
        /// </summary>
        public class Pedido
        {
            public string Nome { get; set; }
            public string Tipo { get; set; }
            public List<Pedido> Itens { get; set; }
        }

        /// <summary>Root table with Nome and Tipo, grouped by Tipo when asked, and a child table Itens.</summary>
        internal static GridEX PedidosGrid(GridEX grid, bool grouped, params Pedido[] pedidos)
        {
            // The layout declares root columns Nome and Tipo and a child table bound to Itens.
            // Group0 on Tipo is added only when grouped, so GetRows then returns group headers
            // instead of records.
            grid.DesignTimeLayout = new GridEXLayout
            {
                LayoutString = "<GridEXLayoutData><RootTable><Columns>"
                    + "<Column0 ID=\"Nome\"><Caption>Nome</Caption><DataMember>Nome</DataMember></Column0>"
                    + "<Column1 ID=\"Tipo\"><DataMember>Tipo</DataMember></Column1></Columns>"
                    + (grouped ? "<Groups><Group0><ColumnKey>Tipo</ColumnKey></Group0></Groups>" : "")
                    + "<ChildTables><Table0><Key>Itens</Key><DataMember>Itens</DataMember><Columns>"
                    + "<Column0 ID=\"Nome\"><DataMember>Nome</DataMember></Column0></Columns></Table0></ChildTables>"
                    + "</RootTable></GridEXLayoutData>"
            };
            grid.DataSource = pedidos;
            return grid;
        }

        [Fact]
        public void IsEnabledSetsTheRowStyles()
        {
            var grid = new GridEX();

            // Disabling paints normal and alternating rows alike: Control back color with DarkGray
            // text.
            grid.IsEnabled(false);
            Assert.False(grid.Enabled);
            Assert.Equal(new[] { SystemColors.Control, Color.DarkGray, SystemColors.Control, Color.DarkGray },
                new[] { grid.RootTable.RowFormatStyle.BackColor, grid.RootTable.RowFormatStyle.ForeColor,
                        grid.RootTable.AlternatingRowFormatStyle.BackColor, grid.RootTable.AlternatingRowFormatStyle.ForeColor });

            // Enabling restores White/Black rows and LightGray/Black alternating rows.
            grid.IsEnabled(true);
            Assert.True(grid.Enabled);
            Assert.Equal(new[] { Color.White, Color.Black, Color.LightGray, Color.Black },
                new[] { grid.RootTable.RowFormatStyle.BackColor, grid.RootTable.RowFormatStyle.ForeColor,
                        grid.RootTable.AlternatingRowFormatStyle.BackColor, grid.RootTable.AlternatingRowFormatStyle.ForeColor });
        }

        [Fact]
        public void DataSourceAndDataRowsAreTyped()
        {
            var pedidos = new List<Pedido> { new Pedido { Nome = "a" } };
            var grid = new GridEX { DataSource = pedidos };
            // GetDataSource returns the very list that was bound, and DataRow returns the item
            // bound to row 0.
            Assert.Same(pedidos, grid.GetDataSource<Pedido>());
            Assert.Same(pedidos[0], grid.GetRow(0).DataRow<Pedido>());

            var table = new DataTable();
            table.Columns.Add("Nome");
            table.Rows.Add("b");
            grid = new GridEX { DataSource = table };
            // When the bound type does not match, the result is an empty sequence or null rather
            // than an exception. DataRowView still reaches the table row.
            Assert.Empty(grid.GetDataSource<Pedido>());
            Assert.Null(grid.GetRow(0).DataRow<Pedido>());
            Assert.Equal("b", grid.GetRow(0).DataRow<DataRowView>()["Nome"]);
        }

        [Fact]
        public void MinValueCellsAreBlankedInRecordsOnly()
        {
            var table = new DataTable();
            table.Columns.Add("Tipo");
            table.Columns.Add("Inteiro", typeof(int));
            table.Columns.Add("Valor", typeof(decimal));
            table.Columns.Add("Data", typeof(DateTime));
            table.Columns.Add("Real", typeof(double));
            // Row x holds MinValue for int, decimal and DateTime. Row y holds DBNull in Data and
            // double.MinValue in Real.
            table.Rows.Add("x", int.MinValue, decimal.MinValue, DateTime.MinValue, 1.5);
            table.Rows.Add("y", 0, 2m, DBNull.Value, double.MinValue);
            var grid = new GridEX { DataSource = table };

            foreach (var row in grid.GetRows()) row.LimparNulos();
            // A null row must be ignored without throwing.
            GridHelper.LimpaNulosNaGrid(null);

            // Cell texts are read row by row. Each MinValue cell and the DBNull cell show blank,
            // while 0, 2 and 1.5 are kept.
            Assert.Equal(new[] { "x", "", "", "", "1.5", "y", "0", "2", "", "" },
                grid.GetRows().SelectMany(r => r.Cells.Select(c => c.Text)).ToArray());
            // Only the displayed text is blanked; the cell Value is still int.MinValue.
            Assert.Equal(int.MinValue, grid.GetRow(0).Cells["Inteiro"].Value);

            var tipo = new GridEX();
            // The grouped grid's first row is a group header. Its Tipo text equal to int.MinValue
            // survives, because blanking applies to records only.
            PedidosGrid(tipo, true, new Pedido { Nome = "-2147483648", Tipo = "-2147483648" });
            GridHelper.LimpaNulosNaGrid(tipo.GetRows()[0]);
            Assert.Equal("-2147483648", tipo.GetRows()[0].Cells["Tipo"].Text);
        }

        [Fact]
        public void AllRowsAreFlattenedDepthFirst()
        {
            var grid = PedidosGrid(new GridEX(), false,
                new Pedido { Nome = "1", Itens = new List<Pedido> { new Pedido { Nome = "1.1" }, new Pedido { Nome = "1.2" } } },
                new Pedido { Nome = "2" });

            // The order 1, 1.1, 1.2, 2 shows each root row followed by its child rows before the
            // next root row. A null grid gives an empty sequence.
            Assert.Equal(new[] { "1", "1.1", "1.2", "2" }, grid.GetAllRows().Select(r => r.Cells["Nome"].Text).ToArray());
            Assert.Empty(((GridEX)null).GetAllRows());
        }

        [Fact]
        public void RowSelectOnAHierarchicalGridKeepsRootNeighbours()
        {
            var grid = PedidosGrid(new GridEX(), false,
                new Pedido { Nome = "1", Tipo = "A", Itens = new List<Pedido> { new Pedido { Nome = "1.1" } } },
                new Pedido { Nome = "2", Tipo = "B" });
            // The row with Tipo B is selected, and the GridRowSelect built next is tied to the
            // Tipo column.
            GridRowSelect.Select(grid, "Tipo", "B");
            var select = new GridRowSelect(grid, "Tipo", null, true);

            // Replacing the data source removes the row with Tipo B.
            grid.DataSource = new[] { new Pedido { Nome = "1", Tipo = "A" } };

            // ReSelect2 still reports success and lands on the remaining root row A rather than on
            // a child row.
            Assert.True(select.ReSelect2());
            Assert.Equal("A", grid.GetRow().Cells["Tipo"].Value);
        }

        [Fact]
        public void GroupsAreCleared()
        {
            var pedidos = new[] { new Pedido { Nome = "a", Tipo = "A" }, new Pedido { Nome = "b", Tipo = "B" }, new Pedido { Nome = "c", Tipo = "A" } };
            var grid = PedidosGrid(new GridEX(), true, pedidos);
            // Three records grouped by Tipo give two group header rows, A and B. After LimpaGrupo
            // the three records come back as plain rows.
            Assert.Equal(new[] { RowType.GroupHeader, RowType.GroupHeader }, grid.GetRows().Select(r => r.RowType).ToArray());
            GridHelper.LimpaGrupo(ref grid);
            Assert.Equal(3, grid.GetRows().Length);

            // The same clearing on a GridJanusAdvanced leaves no groups, and its first row is a
            // record.
            var advanced = new GridJanusAdvanced();
            PedidosGrid(advanced, true, pedidos);
            GridHelper.LimpaGrupo(ref advanced);
            Assert.Equal(0, advanced.RootTable.Groups.Count);
            Assert.Equal(RowType.Record, advanced.GetRows()[0].RowType);
        }

        [Fact]
        public void ColumnsAreIteratedAndFilteredByType()
        {
            var grid = new GridJanusAdvanced();
            grid.AddColumn("A", "A", "A", null, EditType.TextBox);
            grid.AddColumn("B", "B", "B", null, EditType.TextBox);
            grid.AddColumn("C", "C", "C", null, EditType.TextBox);
            // Column B is converted to a tooltip column, so it becomes the only column
            // implementing IGridEXColumnToolTip.
            grid.ConvertColumnToToolTipColumn("B", false, true, 0);
            var seen = new List<string>();

            // Iterate passes each column with its 0-based position, so seen gets the entries 0A,
            // 1B and 2C.
            grid.RootTable.Columns.Iterate<GridEXColumn>((c, i) => seen.Add(i + c.Key));
            // Setting cancel skips a column. Here every column that is not a tooltip column is
            // skipped, leaving only B.
            var tips = grid.RootTable.Columns.GetOfType<GridEXColumn>((GridEXColumn c, out bool cancel) => cancel = !(c is IGridEXColumnToolTip));

            Assert.Equal(new[] { "0A", "1B", "2C" }, seen);
            Assert.Equal(new[] { "B" }, tips.Select(c => c.Key));
            // Asking for GridExToolTipColumn does not skip the plain columns. Casting A fails, so
            // the call with ToList throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => grid.RootTable.Columns.GetOfType<GridExToolTipColumn>((GridExToolTipColumn c, out bool cancel) => cancel = false).ToList());
        }
    }
}
