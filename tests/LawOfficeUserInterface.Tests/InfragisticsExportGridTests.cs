/*
 * Drives the report grid through its own tool bar as a user would, and checks what it shows, saves
 * and exports. Each test calls Show, which puts a fresh grid on a shown form and loads the report,
 * and then clicks commands by key through Click. The rows and headers are read back from the
 * DataGridView found inside UltraGrid1, with columns in their on-screen order. Every form Show
 * creates is kept in one list and disposed when the test ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ClosedXML.Excel;
using Infragistics.Win.UltraWinGrid;
using Janus.Windows.UI.CommandBars;
using LawOfficeUICommon.Controls;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>The report grid, driven through its commands as the user clicks them.</summary>
    public class InfragisticsExportGridTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so this list only
        /// ever holds that test's forms.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();

        /// <summary>
        /// Three rows under a root that carries two attributes; the first test checks that loading
        /// strips those attributes from the caller's document.
        /// </summary>
        private const string Report =
            "<Relatorio Titulo='Clientes' Emissao='2024-05-02'>" +
            "<Linha><Nome>Ana</Nome><Cidade>Recife</Cidade><Valor>10</Valor></Linha>" +
            "<Linha><Nome>Bia</Nome><Cidade>Natal</Cidade><Valor>20</Valor></Linha>" +
            "<Linha><Nome>Caio</Nome><Cidade>Recife</Cidade><Valor>30</Valor></Linha>" +
            "</Relatorio>";

        private static XmlDocument ReportXml()
        {
            var doc = new XmlDocument();
            doc.LoadXml(Report);
            return doc;
        }

        /// <summary>A grid on a shown form, with the report loaded (and a saved layout, if any).</summary>
        private InfragisticsExportGrid Show(XmlDocument doc, XmlDocument layout = null)
        {
            var form = new Form();
            forms.Add(form);
            var grid = new InfragisticsExportGrid();
            form.Controls.Add(grid);
            form.Show();
            grid.LoadXml(doc, layout);
            // Lets pending layout and paint messages run, so the grid's inner view is filled
            // before a test reads it.
            Application.DoEvents();
            return grid;
        }

        /// <summary>
        /// Depth-first, each control comes before its children, so controls nested at any depth
        /// inside the grid are reached.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>
        /// Single throws unless the grid holds exactly one command bar.
        /// </summary>
        private static UICommandBar Bar(InfragisticsExportGrid grid) => Descendants(grid).OfType<UICommandBar>().Single();

        public void Dispose() => forms.ForEach(f => f.Dispose());

        /// <summary>Clicks the key's button on the tool bar; a sub-command is picked from its parent's pop-up.</summary>
        private static void Click(InfragisticsExportGrid grid, string key, string parent = null)
        {
            UICommandBar bar = Bar(grid);
            // Scans every x along the bar's middle line and keeps those under the wanted button;
            // for a button 40 px wide starting at x 100, xs runs from 100 to 139.
            int[] xs = Enumerable.Range(0, bar.Width).Where(x => bar.GetCommandAt(x, bar.Height / 2)?.Key == (parent ?? key)).ToArray();
            // A plain command is clicked 2 px inside its left edge, and a parent 2 px inside its
            // right edge (102 or 137 in the example above).
            Mouse.Click(bar, parent == null ? xs[0] + 2 : xs.Last() - 2, bar.Height / 2);
            if (parent != null)
            {
                // The pop-up is the bar's private field named popup, so it is read through
                // reflection.
                var popup = (ContextMenuStrip)typeof(UICommandBar).GetField("popup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
                // Menu items carry the command's Text rather than its key, so the item is matched
                // on the Text the command manager holds for that key.
                popup.Items.Cast<ToolStripItem>().Single(i => i.Text == bar.CommandManager.Commands[key].Text).PerformClick();
            }
            // Lets the command's handlers and the repaint finish before the caller checks the
            // grid.
            Application.DoEvents();
        }

        /// <summary>Types a value into the filter row's cell of the column.</summary>
        private static void TypeFilter(InfragisticsExportGrid grid, string column, string text)
        {
            DataGridView view = Descendants(grid.UltraGrid1).OfType<DataGridView>().Single();
            // Row 0 is the filter row once the fixed-row filter is on, so typing there sets the
            // column's filter.
            view.CurrentCell = view.Rows[0].Cells[column];
            view.BeginEdit(false);
            view.EditingControl.Text = text;
            // EndEdit commits the typed text, which is what makes the grid apply the filter.
            view.EndEdit();
        }

        /// <summary>The rows as the user sees them: the visible columns' texts in their order.</summary>
        private static List<string> Rows(InfragisticsExportGrid grid)
        {
            DataGridView view = Descendants(grid.UltraGrid1).OfType<DataGridView>().Single();
            // Hidden columns are dropped and the rest are sorted by DisplayIndex, so each row
            // reads as the user sees it; a null cell joins as empty text, as in "Davi||".
            var columns = view.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            return view.Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", columns.Select(c => r.Cells[c.Index].Value))).ToList();
        }

        /// <summary>
        /// Same order rule as Rows, applied to the header texts.
        /// </summary>
        private static string Header(InfragisticsExportGrid grid) =>
            string.Join("|", Descendants(grid.UltraGrid1).OfType<DataGridView>().Single().Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText));

        [Fact]
        public void LoadXmlShowsTheRowsAndASavedLayoutKeepsHiddenColumnsHidden()
        {
            XmlDocument doc = ReportXml();
            InfragisticsExportGrid grid = Show(doc);
            // The root's attributes are dropped from the caller's document so that the rows, not
            // the report's header, become the grid's table.
            Assert.Equal(0, doc.DocumentElement.Attributes.Count);
            Assert.Equal(new[] { "Ana|Recife|10", "Bia|Natal|20", "Caio|Recife|30" }, Rows(grid));

            // The user hides Cidade in the column chooser, groups, and saves the view.
            Click(grid, "cmdEscolherColunas");
            // The chooser opens as a separate form, so it is found among the application's open
            // forms.
            CustomColumnChooser chooser = Application.OpenForms.OfType<CustomColumnChooser>().Single();
            CheckedListBox columns = Descendants(chooser).OfType<CheckedListBox>().Single();
            columns.SetItemChecked(columns.Items.IndexOf("Cidade"), false);
            chooser.Close();
            Click(grid, "cmdAgrupar");
            XmlDocument layout = null;
            // Subscribed before the save click so the layout document the event carries can be
            // passed to the second grid.
            grid.SalvarVisaoHandler += (s, e) => layout = e.GridSchema;
            Click(grid, "cmdSalvar");
            Assert.Equal("Nome|Valor", Header(grid));

            // A second grid loaded with the saved layout must come up with Cidade hidden and still
            // grouped.
            InfragisticsExportGrid reopened = Show(ReportXml(), layout);
            Assert.Equal("Nome|Valor", Header(reopened));
            Assert.Equal(new[] { "Ana|10", "Bia|20", "Caio|30" }, Rows(reopened));
            // The saved view replaces the one InitializeLayout sets on binding.
            Assert.Equal(ViewStyleBand.OutlookGroupBy, reopened.UltraGrid1.DisplayLayout.ViewStyleBand);
        }

        [Fact]
        public void LoadXmlFileShowsTheReportInTheFile()
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            string file = Path.GetTempFileName();
            // Two extra rows that have only Nome; their missing cells show as empty, giving
            // "Davi||" and "Eva||".
            File.WriteAllText(file, Report.Replace("</Relatorio>", "<Linha><Nome>Davi</Nome></Linha><Linha><Nome>Eva</Nome></Linha></Relatorio>"));
            grid.LoadXmlFile(file);
            // The file is removed before the rows are read, so the rows must already be in the
            // grid once LoadXmlFile returns.
            File.Delete(file);
            Assert.Equal(new[] { "Ana|Recife|10", "Bia|Natal|20", "Caio|Recife|30", "Davi||", "Eva||" }, Rows(grid));
        }

        [Fact]
        public void ALayoutThatCannotBeReadIsReportedAndTheRowsStayShown()
        {
            var layout = new XmlDocument();
            // A well-formed document whose root is not a grid layout.
            layout.LoadXml("<Outro/>");
            using (var closer = new ModalCloser())
            {
                InfragisticsExportGrid grid = Show(ReportXml(), layout);
                Assert.Equal(3, Rows(grid).Count);
                // The load error must be the only text the closer recorded, while the three rows
                // are still shown.
                Assert.StartsWith("Erro ao carregar layout do relatório: ", Assert.Single(closer.Texts));
            }
        }

        [Theory]
        [InlineData("cmdSalvar", false)]
        [InlineData("cmdSalvarLayout", true)]
        public void SaveCommandsRaiseTheirEventWithTheLayout(string key, bool copy)
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            var saved = new List<string>();
            grid.SalvarVisaoHandler += (s, e) => saved.Add("Salvar " + e.GridSchema.DocumentElement.Name);
            grid.SalvarVisaoComoHandler += (s, e) => saved.Add("Salvar cópia " + e.GridSchema.DocumentElement.Name);
            Click(grid, key);
            // Each command raises only its own event, and the layout it carries has
            // UltraGridLayout as its root element.
            Assert.Equal(new[] { (copy ? "Salvar cópia " : "Salvar ") + "UltraGridLayout" }, saved);
        }

        [Theory]
        [InlineData(true, false, "cmdSalvarLayout", "cmdSalvar")]
        [InlineData(false, true, "cmdSalvar", "cmdSalvarLayout")]
        public void ShowHideCommandsShowsOnlyTheChosenSaveCommand(bool salvarComo, bool salvar, string shown, string hidden)
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            grid.ShowHideCommands(salvarComo, salvar);
            UICommandBar bar = Bar(grid);
            // Lays the bar out again so hidden buttons are gone before it is scanned.
            bar.PerformLayout();
            // One key per x, null over gaps, so Contains and DoesNotContain test which buttons
            // take up space on the bar.
            var buttons = Enumerable.Range(0, bar.Width).Select(x => bar.GetCommandAt(x, bar.Height / 2)?.Key).ToList();
            Assert.Contains(shown, buttons);
            Assert.DoesNotContain(hidden, buttons);
        }

        [Fact]
        public void FilterCommandsSwitchTheFilterUIAndClearTheFilters()
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            Click(grid, "cmdTipoFiltroFixoLinha", "cmdAlternarTipoFiltro");
            Assert.Equal(FilterUIType.FilterRow, grid.UltraGrid1.DisplayLayout.Override.FilterUIType);
            TypeFilter(grid, "Nome", "B");
            // The filter row comes first, showing the typed "B" and two empty cells, and only
            // Bia's row is left under it.
            Assert.Equal(new[] { "B||", "Bia|Natal|20" }, Rows(grid));

            // Picking the same filter type again clears the filter but keeps the filter row, now
            // empty ("||"), above all three rows.
            Click(grid, "cmdTipoFiltroFixoLinha", "cmdAlternarTipoFiltro");
            Assert.Equal(new[] { "||", "Ana|Recife|10", "Bia|Natal|20", "Caio|Recife|30" }, Rows(grid));

            TypeFilter(grid, "Cidade", "N");
            // Switching to the column filter both clears the Cidade filter and removes the filter
            // row, so exactly the three data rows remain.
            Click(grid, "cmdTipoFiltroColuna", "cmdAlternarTipoFiltro");
            Assert.Equal(FilterUIType.Default, grid.UltraGrid1.DisplayLayout.Override.FilterUIType);
            Assert.Equal(new[] { "Ana|Recife|10", "Bia|Natal|20", "Caio|Recife|30" }, Rows(grid));
        }

        [Fact]
        public void GroupingTogglesTheViewStyle()
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            Click(grid, "cmdAgrupar");
            Assert.Equal(ViewStyleBand.OutlookGroupBy, grid.UltraGrid1.DisplayLayout.ViewStyleBand);
            Click(grid, "cmdAgrupar");
            Assert.Equal(ViewStyleBand.Vertical, grid.UltraGrid1.DisplayLayout.ViewStyleBand);
        }

        [Fact]
        public void PrintPreviewShowsTheReportTitle()
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            string title = null;
            // The closer's callback records the modal preview's title and closes it, which lets
            // Click return.
            using (new ModalCloser(form => { title = form.Text; form.Close(); }))
                Click(grid, "cmdImprimir");
            Assert.Equal("Preview - Relatório personalizado", title);
        }

        [Fact]
        public void ExportWritesTheGridToXlsxAndReportsThatTheFileCannotBeOpened()
        {
            var doc = new XmlDocument();
            // A column named Departure_Date is used here because the export test expects that
            // column to get a date format.
            doc.LoadXml("<Relatorio><Voo><Numero>101</Numero><Departure_Date>2024-05-02</Departure_Date></Voo></Relatorio>");
            InfragisticsExportGrid grid = Show(doc);
            // A fresh GUID in the name keeps this file apart from any other workbook in the temp
            // folder.
            string file = Path.Combine(Path.GetTempPath(), "relatorio-" + System.Guid.NewGuid() + ".xlsx");
            try
            {
                using (var closer = new ModalCloser())
                {
                    grid.ExportxlsxFile(file);
                    // Mono cannot open a document with Process.Start: the code's box tells why.
                    var erro = Assert.Throws<System.ComponentModel.Win32Exception>(() => System.Diagnostics.Process.Start(file));
                    // The box the grid shows must carry the very message Process.Start fails with.
                    Assert.Equal(new[] { erro.Message }, closer.Texts);
                }
                using (var workbook = new XLWorkbook(file))
                {
                    IXLWorksheet sheet = workbook.Worksheet(1);
                    // Row 1 holds the headers and row 2 the single flight, each read back as text.
                    Assert.Equal(new[] { "Numero", "Departure_Date", "101", "2024-05-02" },
                        new[] { sheet.Cell(1, 1), sheet.Cell(1, 2), sheet.Cell(2, 1), sheet.Cell(2, 2) }.Select(c => c.GetString()));
                    // InitializeColumn gives the departure date column its Excel date format.
                    Assert.Equal("[$-409]mmmm d, yyyy;@", sheet.Cell(2, 2).Style.NumberFormat.Format);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the workbook never stays in the temp
                // folder.
                File.Delete(file);
            }
        }

        [Fact]
        public void EachExportCommandWritesAFileOfItsOwnInTheTempFolder()
        {
            InfragisticsExportGrid grid = Show(ReportXml());
            // Workbooks already in the temp folder are noted so that only files created by the two
            // clicks are counted.
            string[] antes = Directory.GetFiles(Path.GetTempPath(), "*.xlsx");
            using (new ModalCloser())
            {
                Click(grid, "cmdExportar");
                Click(grid, "cmdExportar");
            }
            List<string> novos = Directory.GetFiles(Path.GetTempPath(), "*.xlsx").Except(antes).ToList();
            // The new files are deleted before the count is asserted, so a failing count still
            // leaves no files behind.
            novos.ForEach(File.Delete);
            Assert.Equal(2, novos.Count);
        }
    }
}
