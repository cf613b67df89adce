/*
 * Shows report data in an Infragistics grid under a Janus toolbar, letting the user filter, group,
 * choose columns, preview printing, export to xlsx and save the grid layout. Callers supply data
 * through LoadXml or LoadXmlFile, which read the XML into a DataSet, bind it to the grid and
 * optionally apply a saved layout. The two save commands serialize the current layout into an
 * XmlDocument and pass it out through SalvarVisaoComoHandler or SalvarVisaoHandler; that is the
 * same form LoadXml takes as its schema argument. Both filter commands change the shared
 * DisplayLayout.Override settings and then clear every band's filters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using LawOfficeUICommon.Helpers;
using TORMETO.Framework;

namespace LawOfficeUICommon.Controls
{
    public class InfragisticsExportGrid : UserControl
    {
        /// <summary>
        /// Set from the exporter's EndExport event to the row index the exporter had reached when
        /// it finished.
        /// </summary>
        private int totalRowNum;
        /// <summary>
        /// Created on first use by ShowCustomColumnChooserDialog and reused until it is disposed.
        /// </summary>
        private CustomColumnChooser customColumnChooserDialog;

        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter ultraGridExcelExporter1;
        /// <summary>
        /// Internal rather than private, so other code in this assembly can reach the grid
        /// directly.
        /// </summary>
        internal Infragistics.Win.UltraWinGrid.UltraGrid UltraGrid1;
        private Janus.Windows.UI.CommandBars.UICommandManager uiCommandManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        private Janus.Windows.UI.CommandBars.UICommandBar MainToolBar;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UICommand cmdExportar1;
        private Janus.Windows.UI.CommandBars.UICommand cmdExportar;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private Janus.Windows.UI.CommandBars.UICommand cmdSalvarLayout1;
        private Janus.Windows.UI.CommandBars.UICommand cmdImprimir1;
        private Janus.Windows.UI.CommandBars.UICommand cmdImprimir;
        private Janus.Windows.UI.CommandBars.UICommand cmdSalvarLayout;
        private Janus.Windows.UI.CommandBars.UICommand cmdAlternarTipoFiltro1;
        private Janus.Windows.UI.CommandBars.UICommand cmdAlternarTipoFiltro;
        private Janus.Windows.UI.CommandBars.UICommand cmdTipoFiltroColuna1;
        private Janus.Windows.UI.CommandBars.UICommand cmdTipoFiltroFixoLinha1;
        private Janus.Windows.UI.CommandBars.UICommand cmdTipoFiltroFixoLinha;
        private Janus.Windows.UI.CommandBars.UICommand cmdTipoFiltroColuna;
        private Infragistics.Win.UltraWinGrid.UltraGridPrintDocument ultraGridPrintDocument1;
        private Infragistics.Win.Printing.UltraPrintPreviewDialog ultraPrintPreviewDialog1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand cmdAgrupar1;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand cmdAgrupar;
        private Janus.Windows.UI.CommandBars.UICommand cmdEscolherColunas1;
        private Janus.Windows.UI.CommandBars.UICommand cmdEscolherColunas;
        private Janus.Windows.UI.CommandBars.UICommand cmdSalvar;
        private Janus.Windows.UI.CommandBars.UICommand cmdSalvar1;

        public InfragisticsExportGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Requires doc to have a root element, because its attributes are cleared before anything
        /// is bound. This changes the caller's document, not a copy. DataSet.ReadXml infers tables
        /// from the element structure. A layout error is reported and not rethrown, so the grid
        /// keeps the data and the filter settings set here.
        /// </summary>
        public void LoadXml(XmlDocument doc, XmlDocument schema)
        {
            var ds = new DataSet("SiteSet");

            // Save into stream because it clears all attributes and then reload it.
            using (var stream = new MemoryStream())
            {
                // Attributes on the root element are removed so that ReadXml sees only the data
                // elements. The document is then saved and reread, so the reader gets the edited
                // tree.
                doc.DocumentElement.Attributes.RemoveAll();
                doc.Save(stream);
                // Rewind after saving, otherwise the reader would start at the end of the stream
                // and find nothing.
                stream.Position = 0;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream))
                {
                    ds.ReadXml(reader);
                }
            }

            UltraGrid1.SetDataBinding(ds, null);

            UltraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            // Filters on the first band apply to each collection of sibling rows, not across the
            // whole band.
            UltraGrid1.DisplayLayout.Bands[0].Override.RowFilterMode = RowFilterMode.SiblingRowsOnly;
            UltraGrid1.DisplayLayout.Override.RowFilterAction = RowFilterAction.Default;

            RefreshGrid();

            // A null schema, or one without a root, leaves the grid with the default layout plus
            // the filter settings above.
            if (schema != null && schema.DocumentElement != null)
            {
                try
                {
                    using (var stream = new MemoryStream())
                    {
                        schema.Save(stream);
                        stream.Flush();
                        stream.Position = 0;
                        // The layout is applied only after binding, so it is loaded over the bands
                        // the data set produced.
                        UltraGrid1.DisplayLayout.LoadFromXml(stream);
                    }
                }
                catch (Exception ex)
                {
                    DialogsHelper.ShowCritical("Erro ao carregar layout do relatório: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Marks the grid's UI elements dirty so they are rebuilt and redrawn with the new binding
        /// and settings.
        /// </summary>
        private void RefreshGrid()
        {
            UltraGrid1.DisplayLayout.UIElement.DirtyChildElements();
        }

        /// <summary>
        /// Errors from XmlDocument.Load propagate to the caller. No saved layout is applied.
        /// </summary>
        public void LoadXmlFile(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            LoadXml(doc, null);
        }

        /// <summary>
        /// salvarComo controls the "Salvar cópia" command (cmdSalvarLayout), and salvar controls
        /// the "Salvar" command.
        /// </summary>
        public void ShowHideCommands(bool salvarComo, bool salvar)
        {
            cmdSalvar.IsVisible = salvar;
            cmdSalvarLayout.IsVisible = salvarComo;
        }

        /// <summary>
        /// Exports in Excel 2007 (xlsx) format, then opens the file with the program the shell
        /// associates with it. Any exception from exporting or opening is shown in a message box
        /// with the caption "Invalid File Name" and is not rethrown.
        /// </summary>
        public void ExportxlsxFile(string outputFile)
        {
            DateTime startTime = DateTime.Now;
            try
            {
                Infragistics.Documents.Excel.WorkbookFormat exportFormat = Infragistics.Documents.Excel.WorkbookFormat.Excel2007;
                #region Export grid to Excel
                ultraGridExcelExporter1.Export(this.UltraGrid1, outputFile, exportFormat);
                TimeSpan duration = DateTime.Now - startTime;
                Process.Start(outputFile);
                #endregion Export grid to Excel
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Invalid File Name");
            }
        }

        /// <summary>
        /// Binds the generated data set through LoadSampleData, replacing whatever the grid had
        /// bound.
        /// </summary>
        private void InitializeForm()
        {
            LoadSampleData();
        }

        private void LoadSampleData()
        {
            // Create a new dataset.
            DataSet dataSet = CreateDataSet();

            // Set the dataset as the data binding source.
            UltraGrid1.SetDataBinding(dataSet, null);
        }

        /// <summary>
        /// Runs whenever the grid builds its layout for a new binding. It indexes the first column
        /// of the first band, so that band needs at least one column.
        /// </summary>
        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Set view style as single band
            UltraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;

            // Set header click action
            UltraGrid1.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;

            // Set visible position of the first column
            UltraGrid1.DisplayLayout.Bands[0].Columns[0].Header.VisiblePosition = 0;
        }

        /// <summary>
        /// CurrentRowIndex comes from the exporter's event arguments when the export ends.
        /// </summary>
        private void ultraGridExcelExporter1_EndExport(object sender, Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventArgs e)
        {
            totalRowNum = e.CurrentRowIndex;
        }

        /// <summary>
        /// A column with the key "Departure_Date" is written with an en-US (409) Excel format that
        /// shows the full month name, the day and the four-digit year. Every other column keeps the
        /// exporter's default format.
        /// </summary>
        private void ultraGridExcelExporter1_InitializeColumn(object sender,
                    Infragistics.Win.UltraWinGrid.ExcelExport.InitializeColumnEventArgs e)
        {
            if (e.Column.Key == "Departure_Date")
            {
                e.ExcelFormatStr = "[$-409]mmmm d, yyyy;@";
            }
        }

        /// <summary>
        /// Builds a nested data set. The parent table has IDs 1 to 3, and the child table gets 3 ×
        /// 10,000 = 30,000 rows. Child IDs run 1 to 10,000 once per parent, so they repeat, while
        /// ParentID tells the parents apart.
        /// </summary>
        private DataSet CreateDataSet()
        {
            DataSet ds = new DataSet();

            // Create the parent table and columns.
            DataTable parentTable = new DataTable("GridEXTest");
            parentTable.Columns.Add("ID", typeof(int));
            parentTable.Columns.Add("Text", typeof(string));
            parentTable.Columns.Add("Date", typeof(DateTime));

            // Populate the parent table with a dummy parent record.
            parentTable.Rows.Add(new object[] { 1, "Text 1", DateTime.Today });
            parentTable.Rows.Add(new object[] { 2, "Text 2", DateTime.Today });
            parentTable.Rows.Add(new object[] { 3, "Text 3", DateTime.Today });

            // Create the child table and columns.
            DataTable childTable = new DataTable("Children");
            childTable.Columns.Add("ID", typeof(int));
            childTable.Columns.Add("Text", typeof(string));
            childTable.Columns.Add("Date", typeof(DateTime));
            childTable.Columns.Add("ParentID", typeof(int));

            for (int i = 1; i < 4; i++)
                for (int j = 1; j <= 10000; j++)
                {
                    // Populate some child data for the parentRow.
                    childTable.Rows.Add(new object[] { j, "Text " + j.ToString(), DateTime.Today, i });
                }

            // Create a relation between the two columns.
            ds.Tables.Add(parentTable);
            ds.Tables.Add(childTable);

            // Both tables must already be in ds, because the relation reaches its columns through
            // ds.Tables[0] and ds.Tables[1]. Adding the relation also adds a foreign-key
            // constraint, so every ParentID (1 to 3) has to match a parent ID.
            DataRelation relation = new DataRelation("Tab1Tab2", ds.Tables[0].Columns["ID"],
                        ds.Tables[1].Columns["ParentID"]);
            // Nested makes the child rows sit inside their parent element when the set is written
            // as XML.
            relation.Nested = true;

            ds.Relations.Add(relation);

            return ds;

        }

        /// <summary>
        /// Exporta conteúdo da Grid para Excel (xlsx). 
        /// </summary>
        private void cmdExportar_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            // Each export gets a file of its own in the user's temporary folder, which is
            // writable wherever the application is installed.
            ExportxlsxFile(Path.Combine(Path.GetTempPath(), "Relatorio_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
        }

        /// <summary>
        /// The preview is modal and owned by this control. It renders ultraGridPrintDocument1,
        /// whose Grid is UltraGrid1, so it shows the grid's current filtering, grouping and
        /// columns.
        /// </summary>
        private void cmdImprimir_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            ultraPrintPreviewDialog1.ShowDialog(this);
        }

        /// <summary>
        /// Runs as the preview opens. Zoom is given as a fraction, so 100 × 0.01 = 1.0, which is
        /// 100%. Any exception while setting these values is swallowed and the preview still opens.
        /// </summary>
        private void ultraPrintPreviewDialog1_Load(object sender, EventArgs e)
        {
            try
            {
                int zoom = 100;
                ultraPrintPreviewDialog1.PreviewSettings.Zoom = zoom * .01;
                
                string title = "Preview - Relatório personalizado";
                ultraPrintPreviewDialog1.Document.DocumentName = title;
                ultraPrintPreviewDialog1.Text = title;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Switches to a filter row above the data. Each cell change re-evaluates the filter, each
        /// cell shows its operator next to the operand with StartsWith as the default, and clear
        /// buttons appear on the row and on each cell.
        /// </summary>
        private void cmdTipoFiltroFixoLinha_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            UltraGrid1.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            UltraGrid1.DisplayLayout.Override.FilterEvaluationTrigger = FilterEvaluationTrigger.OnCellValueChange;
            UltraGrid1.DisplayLayout.Override.FilterOperatorLocation = FilterOperatorLocation.WithOperand;
            UltraGrid1.DisplayLayout.Override.FilterOperatorDefaultValue = FilterOperatorDefaultValue.StartsWith;
            UltraGrid1.DisplayLayout.Override.FilterClearButtonLocation = FilterClearButtonLocation.RowAndCell;
            UltraGrid1.DisplayLayout.Override.FilterRowAppearance.BackColor = Color.LightYellow;
            UltraGrid1.DisplayLayout.Override.FilterRowPrompt = "Click here to filter data...";
            UltraGrid1.DisplayLayout.Override.FilterRowPromptAppearance.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            UltraGrid1.DisplayLayout.Override.SpecialRowSeparator = SpecialRowSeparator.FilterRow;
            UltraGrid1.DisplayLayout.Override.SpecialRowSeparatorAppearance.BackColor = Color.FromArgb(0xe9, 0xf2, 0xc7);

            // Filters set under the previous filter mode are cleared, so after the switch the rows
            // are unfiltered.
            ClearAllFilters();
        }

        /// <summary>
        /// Goes back to the default filter UI in the column headers, with filtering on and the
        /// first band filtered per sibling collection, as LoadXml sets it.
        /// </summary>
        private void cmdTipoFiltroColuna_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            UltraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            UltraGrid1.DisplayLayout.Bands[0].Override.RowFilterMode = RowFilterMode.SiblingRowsOnly;
            UltraGrid1.DisplayLayout.Override.FilterUIType = FilterUIType.Default;

            ClearAllFilters();
        }

        /// <summary>
        /// Visits every band, child bands included, because each band keeps its own column filters.
        /// </summary>
        private void ClearAllFilters()
        {
            foreach (UltraGridBand band in UltraGrid1.DisplayLayout.Bands)
            {
                band.ColumnFilters.ClearAllFilters();
            }
        }

        /// <summary>
        /// Reads the toggle's checked state. When checked, the grid shows a compact group-by box
        /// with a drag-and-drop prompt. When unchecked, it goes back to the plain vertical band
        /// view.
        /// </summary>
        private void cmdAgrupar_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            if (cmdAgrupar.IsChecked)
            {
                UltraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
                UltraGrid1.DisplayLayout.GroupByBox.Style = GroupByBoxStyle.Compact;
                UltraGrid1.DisplayLayout.GroupByBox.Prompt = "Arraste e solte uma ou mais colunas para agrupar as informações";
            }
            else
            {
                UltraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
            }
        }

        /// <summary>
        /// Shapes the grid's own column chooser dialog. It opens at the mouse position, measures
        /// 160 by 250, uses its own yellow background instead of copying the grid's look, lists
        /// only hidden columns and lets the user pick a band.
        /// </summary>
        private void UltraGrid1_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            ColumnChooserDialog ccDialog = e.Dialog;

            // set the dialog location to where the mouse was pointing
            ccDialog.DesktopLocation = Control.MousePosition;

            // change size
            ccDialog.Size = new Size(160, 250);

            // suppress custom dialog from syncing the grid's appearance properties
            UltraGridColumnChooser customUltraGridColumnChooser = ccDialog.ColumnChooserControl;
            customUltraGridColumnChooser.SyncLookWithSourceGrid = false;
            customUltraGridColumnChooser.DisplayLayout.Appearance.BackColor = System.Drawing.Color.LightYellow;
            customUltraGridColumnChooser.Style = ColumnChooserStyle.HiddenColumnsOnly;
            customUltraGridColumnChooser.MultipleBandSupport = MultipleBandSupport.ShowBandSelectionUI;
        }

        /// <summary>
        /// Escolher as colunas para utilizar na visão do relatório atual.
        /// </summary>
        private void cmdEscolherColunas_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            ShowCustomColumnChooserDialog();
        }

        /// <summary>
        /// Modeless. A form opened with Show is disposed when closed, so the IsDisposed check
        /// recreates the dialog after it has been closed. The owner is the form hosting this
        /// control, and the dialog works directly on UltraGrid1.
        /// </summary>
        private void ShowCustomColumnChooserDialog()
        {
            if (customColumnChooserDialog == null || customColumnChooserDialog.IsDisposed)
            {
                customColumnChooserDialog = new CustomColumnChooser();
                customColumnChooserDialog.Owner = this.FindForm();
                customColumnChooserDialog.Grid = this.UltraGrid1;
            }

            customColumnChooserDialog.Show();
        }

        /// <summary>
        /// Serializes every layout property category to XML, then loads the result into an
        /// XmlDocument for the "save as copy" event. If no one subscribes, the XML is discarded.
        /// </summary>
        private void cmdSalvarLayout_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            XmlDocument layoutSchema = null;
            using (MemoryStream stream = new MemoryStream())
            {
                UltraGrid1.DisplayLayout.SaveAsXml(stream, PropertyCategories.All);
                stream.Flush();
                // Rewind so XmlDocument.Load reads the layout just written, not from the end of
                // the stream.
                stream.Position = 0;
                layoutSchema = new XmlDocument();
                layoutSchema.Load(stream);
            }

            OnSalvarVisaoComoLayout(new RelSalvarLayoutEventArgs()
            {
                GridSchema = layoutSchema
            });
        }

        /// <summary>
        /// Builds the same layout XML as cmdSalvarLayout_Click, but raises SalvarVisaoHandler, the
        /// plain save event.
        /// </summary>
        private void cmdSalvar_Click(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
        {
            XmlDocument layoutSchema = null;
            using (MemoryStream stream = new MemoryStream())
            {
                UltraGrid1.DisplayLayout.SaveAsXml(stream, PropertyCategories.All);
                stream.Flush();
                stream.Position = 0;
                layoutSchema = new XmlDocument();
                layoutSchema.Load(stream);
            }

            OnSalvarVisaoLayout(new RelSalvarLayoutEventArgs()
            {
                GridSchema = layoutSchema
            });
        }

        public event SalvarComoEventHandler SalvarVisaoComoHandler;

        public event SalvarComoEventHandler SalvarVisaoHandler;

        public IMessage MessageTag { get; set; }

        public delegate void SalvarComoEventHandler(object sender, RelSalvarLayoutEventArgs e);

        /// <summary>
        /// Raises the event only when someone has subscribed. Subclasses can override this to
        /// handle the layout before or instead of the subscribers.
        /// </summary>
        protected virtual void OnSalvarVisaoComoLayout(RelSalvarLayoutEventArgs e)
        {
            if (SalvarVisaoComoHandler != null)
            {
                SalvarVisaoComoHandler(this, e);
            }
        }

        /// <summary>
        /// Same pattern as OnSalvarVisaoComoLayout, for the plain save event.
        /// </summary>
        protected virtual void OnSalvarVisaoLayout(RelSalvarLayoutEventArgs e)
        {
            if (SalvarVisaoHandler != null)
            {
                SalvarVisaoHandler(this, e);
            }
        }

        /// <summary>
        /// Disposes the components container, which holds the exporter, command manager, print
        /// document and preview dialog created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Toolbar entries whose names end in "1" reuse the Key of a command in the manager's
        /// Commands list. Click handlers are attached only to those manager commands. The filter
        /// command is a dropdown holding the two filter-mode commands. Controls are added with the
        /// grid first, so the top rebar and status strip dock to their edges first and the grid
        /// fills the space that remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfragisticsExportGrid));
            this.UltraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraGridExcelExporter1 = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.uiCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.MainToolBar = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.cmdSalvarLayout1 = new Janus.Windows.UI.CommandBars.UICommand("cmdSalvarLayout");
            this.cmdAlternarTipoFiltro1 = new Janus.Windows.UI.CommandBars.UICommand("cmdAlternarTipoFiltro");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdAgrupar1 = new Janus.Windows.UI.CommandBars.UICommand("cmdAgrupar");
            this.cmdEscolherColunas1 = new Janus.Windows.UI.CommandBars.UICommand("cmdEscolherColunas");
            this.cmdImprimir1 = new Janus.Windows.UI.CommandBars.UICommand("cmdImprimir");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.cmdExportar1 = new Janus.Windows.UI.CommandBars.UICommand("cmdExportar");
            this.cmdExportar = new Janus.Windows.UI.CommandBars.UICommand("cmdExportar");
            this.cmdImprimir = new Janus.Windows.UI.CommandBars.UICommand("cmdImprimir");
            this.cmdSalvarLayout = new Janus.Windows.UI.CommandBars.UICommand("cmdSalvarLayout");
            this.cmdAlternarTipoFiltro = new Janus.Windows.UI.CommandBars.UICommand("cmdAlternarTipoFiltro");
            this.cmdTipoFiltroColuna1 = new Janus.Windows.UI.CommandBars.UICommand("cmdTipoFiltroColuna");
            this.cmdTipoFiltroFixoLinha1 = new Janus.Windows.UI.CommandBars.UICommand("cmdTipoFiltroFixoLinha");
            this.cmdTipoFiltroFixoLinha = new Janus.Windows.UI.CommandBars.UICommand("cmdTipoFiltroFixoLinha");
            this.cmdTipoFiltroColuna = new Janus.Windows.UI.CommandBars.UICommand("cmdTipoFiltroColuna");
            this.cmdAgrupar = new Janus.Windows.UI.CommandBars.UICommand("cmdAgrupar");
            this.cmdEscolherColunas = new Janus.Windows.UI.CommandBars.UICommand("cmdEscolherColunas");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ultraGridPrintDocument1 = new Infragistics.Win.UltraWinGrid.UltraGridPrintDocument(this.components);
            this.ultraPrintPreviewDialog1 = new Infragistics.Win.Printing.UltraPrintPreviewDialog(this.components);
            this.cmdSalvar = new Janus.Windows.UI.CommandBars.UICommand("cmdSalvar");
            this.cmdSalvar1 = new Janus.Windows.UI.CommandBars.UICommand("cmdSalvar");
            ((System.ComponentModel.ISupportInitialize)(this.UltraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainToolBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // UltraGrid1
            // 
            this.UltraGrid1.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            this.UltraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.UltraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.UltraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UltraGrid1.Location = new System.Drawing.Point(0, 28);
            this.UltraGrid1.Name = "UltraGrid1";
            this.UltraGrid1.Size = new System.Drawing.Size(800, 550);
            this.UltraGrid1.TabIndex = 1;
            this.UltraGrid1.Text = "Resultado";
            this.UltraGrid1.BeforeColumnChooserDisplayed += new Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventHandler(this.UltraGrid1_BeforeColumnChooserDisplayed);
            this.UltraGrid1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            this.ultraGridExcelExporter1.InitializeColumn += new Infragistics.Win.UltraWinGrid.ExcelExport.InitializeColumnEventHandler(this.ultraGridExcelExporter1_InitializeColumn);
            this.ultraGridExcelExporter1.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.ultraGridExcelExporter1_EndExport);
            // 
            // uiCommandManager
            // 
            this.uiCommandManager.BottomRebar = this.BottomRebar1;
            this.uiCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.MainToolBar});
            this.uiCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdExportar,
            this.cmdImprimir,
            this.cmdSalvarLayout,
            this.cmdAlternarTipoFiltro,
            this.cmdTipoFiltroFixoLinha,
            this.cmdTipoFiltroColuna,
            this.cmdAgrupar,
            this.cmdEscolherColunas,
            this.cmdSalvar});
            this.uiCommandManager.ContainerControl = this;
            this.uiCommandManager.EditContextMenu.Key = "";
            this.uiCommandManager.Id = new System.Guid("e86e1e67-9fc5-4672-8f8c-a829f5d4d90e");
            this.uiCommandManager.LeftRebar = this.LeftRebar1;
            this.uiCommandManager.LockCommandBars = true;
            this.uiCommandManager.RightRebar = this.RightRebar1;
            this.uiCommandManager.TopRebar = this.TopRebar1;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.uiCommandManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // MainToolBar
            // 
            this.MainToolBar.CommandManager = this.uiCommandManager;
            this.MainToolBar.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdSalvar1,
            this.cmdSalvarLayout1,
            this.cmdAlternarTipoFiltro1,
            this.Separator1,
            this.cmdAgrupar1,
            this.cmdEscolherColunas1,
            this.cmdImprimir1,
            this.Separator2,
            this.cmdExportar1});
            this.MainToolBar.Key = "MainToolBar";
            this.MainToolBar.Location = new System.Drawing.Point(0, 0);
            this.MainToolBar.Name = "MainToolBar";
            this.MainToolBar.RowIndex = 0;
            this.MainToolBar.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.MainToolBar.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.MainToolBar.ShowToolTips = Janus.Windows.UI.InheritableBoolean.False;
            this.MainToolBar.Size = new System.Drawing.Size(374, 28);
            this.MainToolBar.Text = "CommandBar1";
            // 
            // cmdSalvarLayout1
            // 
            this.cmdSalvarLayout1.Key = "cmdSalvarLayout";
            this.cmdSalvarLayout1.Name = "cmdSalvarLayout1";
            // 
            // cmdAlternarTipoFiltro1
            // 
            this.cmdAlternarTipoFiltro1.Key = "cmdAlternarTipoFiltro";
            this.cmdAlternarTipoFiltro1.Name = "cmdAlternarTipoFiltro1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // cmdAgrupar1
            // 
            this.cmdAgrupar1.Key = "cmdAgrupar";
            this.cmdAgrupar1.Name = "cmdAgrupar1";
            // 
            // cmdEscolherColunas1
            // 
            this.cmdEscolherColunas1.Key = "cmdEscolherColunas";
            this.cmdEscolherColunas1.Name = "cmdEscolherColunas1";
            // 
            // cmdImprimir1
            // 
            this.cmdImprimir1.Key = "cmdImprimir";
            this.cmdImprimir1.Name = "cmdImprimir1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // cmdExportar1
            // 
            this.cmdExportar1.Key = "cmdExportar";
            this.cmdExportar1.Name = "cmdExportar1";
            // 
            // cmdExportar
            // 
            this.cmdExportar.Image = ((System.Drawing.Image)(resources.GetObject("cmdExportar.Image")));
            this.cmdExportar.Key = "cmdExportar";
            this.cmdExportar.Name = "cmdExportar";
            this.cmdExportar.Text = "Exportar";
            this.cmdExportar.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdExportar_Click);
            // 
            // cmdImprimir
            // 
            this.cmdImprimir.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.cmdImprimir.Image = ((System.Drawing.Image)(resources.GetObject("cmdImprimir.Image")));
            this.cmdImprimir.Key = "cmdImprimir";
            this.cmdImprimir.Name = "cmdImprimir";
            this.cmdImprimir.Text = "Imprimir";
            this.cmdImprimir.TextImageRelation = Janus.Windows.UI.CommandBars.TextImageRelation.ImageAboveText;
            this.cmdImprimir.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdImprimir_Click);
            // 
            // cmdSalvarLayout
            // 
            this.cmdSalvarLayout.Image = ((System.Drawing.Image)(resources.GetObject("cmdSalvarLayout.Image")));
            this.cmdSalvarLayout.Key = "cmdSalvarLayout";
            this.cmdSalvarLayout.Name = "cmdSalvarLayout";
            this.cmdSalvarLayout.Text = "Salvar cópia";
            this.cmdSalvarLayout.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdSalvarLayout_Click);
            // 
            // cmdAlternarTipoFiltro
            // 
            this.cmdAlternarTipoFiltro.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.cmdTipoFiltroColuna1,
            this.cmdTipoFiltroFixoLinha1});
            this.cmdAlternarTipoFiltro.Image = ((System.Drawing.Image)(resources.GetObject("cmdAlternarTipoFiltro.Image")));
            this.cmdAlternarTipoFiltro.Key = "cmdAlternarTipoFiltro";
            this.cmdAlternarTipoFiltro.Name = "cmdAlternarTipoFiltro";
            this.cmdAlternarTipoFiltro.Text = "Filtros";
            // 
            // cmdTipoFiltroColuna1
            // 
            this.cmdTipoFiltroColuna1.Key = "cmdTipoFiltroColuna";
            this.cmdTipoFiltroColuna1.Name = "cmdTipoFiltroColuna1";
            // 
            // cmdTipoFiltroFixoLinha1
            // 
            this.cmdTipoFiltroFixoLinha1.Key = "cmdTipoFiltroFixoLinha";
            this.cmdTipoFiltroFixoLinha1.Name = "cmdTipoFiltroFixoLinha1";
            // 
            // cmdTipoFiltroFixoLinha
            // 
            this.cmdTipoFiltroFixoLinha.Image = ((System.Drawing.Image)(resources.GetObject("cmdTipoFiltroFixoLinha.Image")));
            this.cmdTipoFiltroFixoLinha.Key = "cmdTipoFiltroFixoLinha";
            this.cmdTipoFiltroFixoLinha.Name = "cmdTipoFiltroFixoLinha";
            this.cmdTipoFiltroFixoLinha.Text = "Ativar filtros avançados";
            this.cmdTipoFiltroFixoLinha.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdTipoFiltroFixoLinha_Click);
            // 
            // cmdTipoFiltroColuna
            // 
            this.cmdTipoFiltroColuna.Image = ((System.Drawing.Image)(resources.GetObject("cmdTipoFiltroColuna.Image")));
            this.cmdTipoFiltroColuna.Key = "cmdTipoFiltroColuna";
            this.cmdTipoFiltroColuna.Name = "cmdTipoFiltroColuna";
            this.cmdTipoFiltroColuna.Text = "Ativar por colunas";
            this.cmdTipoFiltroColuna.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdTipoFiltroColuna_Click);
            // 
            // cmdAgrupar
            // 
            this.cmdAgrupar.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.cmdAgrupar.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.cmdAgrupar.Image = ((System.Drawing.Image)(resources.GetObject("cmdAgrupar.Image")));
            this.cmdAgrupar.Key = "cmdAgrupar";
            this.cmdAgrupar.Name = "cmdAgrupar";
            this.cmdAgrupar.Text = "Agrupar colunas";
            this.cmdAgrupar.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdAgrupar_Click);
            // 
            // cmdEscolherColunas
            // 
            this.cmdEscolherColunas.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.cmdEscolherColunas.Image = ((System.Drawing.Image)(resources.GetObject("cmdEscolherColunas.Image")));
            this.cmdEscolherColunas.Key = "cmdEscolherColunas";
            this.cmdEscolherColunas.Name = "cmdEscolherColunas";
            this.cmdEscolherColunas.Text = "Escolher colunas";
            this.cmdEscolherColunas.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdEscolherColunas_Click);
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.uiCommandManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.uiCommandManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(0, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 0);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.MainToolBar});
            this.TopRebar1.CommandManager = this.uiCommandManager;
            this.TopRebar1.Controls.Add(this.MainToolBar);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(800, 28);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 578);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(785, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "...";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripStatusLabel1.ToolTipText = "Teste de geração de relatório";
            // 
            // ultraGridPrintDocument1
            // 
            this.ultraGridPrintDocument1.DocumentName = "Relatórios Personalizados";
            this.ultraGridPrintDocument1.Grid = this.UltraGrid1;
            // 
            // ultraPrintPreviewDialog1
            // 
            this.ultraPrintPreviewDialog1.Document = this.ultraGridPrintDocument1;
            this.ultraPrintPreviewDialog1.Name = "ultraPrintPreviewDialog1";
            this.ultraPrintPreviewDialog1.Load += new System.EventHandler(this.ultraPrintPreviewDialog1_Load);
            // 
            // cmdSalvar
            // 
            this.cmdSalvar.Image = ((System.Drawing.Image)(resources.GetObject("cmdSalvar.Image")));
            this.cmdSalvar.Key = "cmdSalvar";
            this.cmdSalvar.Name = "cmdSalvar";
            this.cmdSalvar.Text = "Salvar";
            this.cmdSalvar.Click += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.cmdSalvar_Click);
            // 
            // cmdSalvar1
            // 
            this.cmdSalvar1.Key = "cmdSalvar";
            this.cmdSalvar1.Name = "cmdSalvar1";
            // 
            // InfragisticsExportGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.UltraGrid1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.TopRebar1);
            this.Name = "InfragisticsExportGrid";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.UltraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainToolBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
