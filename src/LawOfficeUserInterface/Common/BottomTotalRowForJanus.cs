using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using LawOfficeUICommon.Common;

namespace LawOfficeUserInterface.Common
{
    /*
     * Descrição: Esta classe será responsável pela linha total do rodapé de grid para os relatórios que utilizam um element host como fundo para o relatório.
     * No caso, esta classe poderá colar uma linha total na grid, e poderá manipular a mesma, definindo propriedades para calcular os totais. Atualmente
     * somente propriedades do tipo Sum, Count e Avg são trabalhadas. Se mais propriedades forem necessárias basta ir em ApplyRule e na classe TotalRule
     * implementar como foi implementado Sum, Count e Avg, TotalType.
     */
    public class BottomTotalRowForJanus : UserControl
    {
        private System.ComponentModel.Container components = null;
        protected GridEX grdTotal;
        protected GridEX _grdDados;
        int _GridTotalHeight = 0;
        
        public event EventHandler TotalGridResize;

        /// <summary>
        /// The rules are serialized as content, so rules added in the designer are written through
        /// the collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public TotalRuleCollection TotalRules
        {
            get { return _TotalRules; }
            set { _TotalRules = value; }
        }

        public Janus.Windows.GridEX.GridEX GridTotalRow
        {
            get { return grdTotal; }
        }

        /// <summary>
        /// Setting the grid copies its columns into the total grid, then docks and sizes this
        /// control and hooks the grid's events. Handlers are added on every assignment and are not
        /// removed here, so setting the same grid twice runs each one twice.
        /// </summary>
        public Janus.Windows.GridEX.GridEX grdDados //propriedade que definirá a grid no qual a grid Total pegará informações.
        {
            get
            {
                return _grdDados;
            }
            set
            {
                _grdDados = value; //setou a grid original.
                if (_grdDados != null)
                {
                    grdTotal.BorderStyle = _grdDados.BorderStyle; //ajusta o borderstyle da grid total para ficar igual o da grid original.
                    
                    grdTotal.ScrollBars = Janus.Windows.GridEX.ScrollBars.None; //remove as barras de rolagem da grid total. Não faz sentido ela parecer ter duas rolagens.
                    // Existing columns are cleared first so that only the data grid's columns
                    // remain.
                    if(grdTotal.RootTable.Columns != null)
                        grdTotal.RootTable.Columns.Clear(); //garante que as colunas padrões serão removidas e as colunas que definiram a grid original serão espelhadas na nova grid.
                    
                    
                    if(_grdDados.RootTable.Columns != null)
                    {
                        foreach (GridEXColumn colTemp in _grdDados.RootTable.Columns)
                        {
                            GridEXColumn colUpdate = new GridEXColumn(); 
                            grdTotal.RootTable.Columns.Add(colUpdate); //passa espelhando as colunas das grid.

                            colUpdate.BoundMode = colTemp.BoundMode;
                            colUpdate.DataMember = colTemp.DataMember;
                            
                            colUpdate.Width = colTemp.Width;
                            
                            colUpdate.Position = colTemp.Position;
                            colUpdate.Selectable = false; //não deverá ser selecionável pois será rótulo de totais.
                            colUpdate.EditType = EditType.NoEdit; //não deverá ser editável, também pois será rótulo de totais.
                            colUpdate.EditTarget = EditTarget.None;
                            colUpdate.ColumnType = ColumnType.Text;
                            // The key is copied because width sync and rule lookups find the
                            // matching data column by key.
                            colUpdate.Key = colTemp.Key;
                            colUpdate.MaxLines = 1;
                            colUpdate.WordWrap = true;
                            colUpdate.AllowSize = colTemp.AllowSize;
                            colUpdate.TextAlignment = colTemp.TextAlignment;
                            colUpdate.RightToLeft = colTemp.RightToLeft;
                            
                            // Copies of columns edited with anything other than NoEdit, TextBox or
                            // Checkbox are hidden in the total row.
                            if(colTemp.EditType != EditType.NoEdit && colTemp.EditType != EditType.TextBox && colTemp.EditType != EditType.Checkbox)
                                colUpdate.Visible = false;
                            else
                                colUpdate.Visible = colTemp.Visible;
                        }
                    }

                    AtualizaDockLocalizacaoTamanho();//ajusta a localização, tamanho e a docação padrão da grid total.


                    _grdDados.DockChanged +=new EventHandler(_grdDados_DockChanged);
                    _grdDados.LocationChanged +=new EventHandler(_grdDados_LocationChanged);
                    _grdDados.SizeChanged +=new EventHandler(_grdDados_SizeChanged);
                    _grdDados.Layout +=new LayoutEventHandler(_grdDados_Layout);
                    _grdDados.Paint +=new PaintEventHandler(_grdDados_Paint);
                    _grdDados.RowCountChanged +=new EventHandler(_grdDados_RowCountChanged);
                }
            }
        }

        /// <summary>
        /// A positive value set here overrides the grid's measured height. Zero or less falls back
        /// to grdTotal.Height.
        /// </summary>
        public int GridTotalHeight
        {
            get 
            {
                if (_GridTotalHeight > 0)
                    return _GridTotalHeight;
                return grdTotal.Height;
            }
            set
            {
                _GridTotalHeight = value;
            }
        }

        protected TotalRuleCollection _TotalRules = new TotalRuleCollection();

        public BottomTotalRowForJanus()
        {
            InitializeComponent();
            
            // Rules placed through TotalRules.Add, Insert or the indexer get this control as their
            // totalGrid.
            TotalRules.RuleAdded += new TotalRuleCollectionEvent(TotalRules_RuleAdded);
        }

        #region [UX]
        //métodos responsáveis por atualizar a parte da localização, tamanho e docking da total grid. esse métodos casam com qualquer evento
        //para manter a total com a mesma localização, tamanho e docking da grid. Através deles e através do evento de Paint da grid, ele atualiza as colunas
        //da total para a coluna da grid, podendo ela receber colunas com checkboxes.

        protected void AtualizaDockLocalizacaoTamanho()
        {
            // A data grid that fills its parent makes this control dock to the bottom. Otherwise
            // it is undocked and only its width follows the grid; its location is not changed.
            if (_grdDados.Dock == DockStyle.Fill)
            {
                if (this.Dock != DockStyle.Bottom)
                    this.Dock = DockStyle.Bottom;
            }
            else
            {
                this.Dock = DockStyle.None;
                AtualizaTamanho();
            }
        }

        private void AtualizaLocalizacao()
        {
        }

        private void AtualizaTamanho()
        {
            this.Width = _grdDados.Width;
        }
        #endregion
        private void UpdateTotalRow()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout grdTotal_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.grdTotal = new Janus.Windows.GridEX.GridEX();

            ((System.ComponentModel.ISupportInitialize)(this.grdTotal)).BeginInit();
            this.SuspendLayout();
            // 
            // grdTotal
            // 
            this.grdTotal.ColumnAutoResize = true;
            this.grdTotal.ColumnHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
            grdTotal_DesignTimeLayout.LayoutString = "<GridEXLayoutData><RootTable><GridLines>None</GridLines><GroupCondition /></RootTab" +
                "le></GridEXLayoutData>";
            this.grdTotal.DesignTimeLayout = grdTotal_DesignTimeLayout;
            this.grdTotal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTotal.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Standard;
            this.grdTotal.Font = new System.Drawing.Font("Verdana", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdTotal.GridLines = Janus.Windows.GridEX.GridLines.Vertical;
            this.grdTotal.GroupByBoxVisible = false;
            this.grdTotal.Location = new System.Drawing.Point(0, 0);
            this.grdTotal.Name = "grdTotal";
            this.grdTotal.Size = new System.Drawing.Size(520, 184);

            this.grdTotal.TabIndex = 0;
            this.grdTotal.UpdateOnLeave = false;
            this.grdTotal.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.Controls.Add(this.grdTotal);
            this.Name = "BottomTotalRowForJanus";
            this.Size = new System.Drawing.Size(520, 184);

            ((System.ComponentModel.ISupportInitialize)(this.grdTotal)).EndInit();
            this.ResumeLayout(false);
        }

        private void _grdDados_DockChanged(object sender, EventArgs e)
        {
        }

        private void _grdDados_LocationChanged(object sender, EventArgs e)
        {
        }

        private void _grdDados_SizeChanged(object sender, EventArgs e)
        {
            AtualizaTamanho();
        }

        private void _grdDados_Layout(object sender, LayoutEventArgs e)
        {
            // Binds the total grid once to a single blank object of the first data row's type. The
            // type needs a public parameterless constructor. Later rows of another type do not
            // rebind it.
            if (_grdDados.GetRows().Length > 0)
            {
                if (grdTotal.DataSource == null)
                {
                    Type type = _grdDados.GetRows()[0].DataRow.GetType();
                    object obj = type.Assembly.CreateInstance(type.FullName);
                    grdTotal.DataSource = new object[] { obj };
                }
                ApplyRules();
            }
        }

        private void _grdDados_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Total columns follow the data grid's column widths on every repaint, matched by
                // key. A key missing from the data grid is skipped.
                foreach (Janus.Windows.GridEX.GridEXColumn colTemp in grdTotal.RootTable.Columns)
                {
                    if (grdDados.RootTable.Columns.Contains(colTemp.Key))
                    {
                        colTemp.Width = grdDados.RootTable.Columns[colTemp.Key].Width;
                    }
                }
            }
            catch (Exception ex)
            {
                // At runtime the exception is rethrown. In the designer process it is swallowed so
                // the form still opens.
                if (!Util.CheckInDesignModeByProcess())
                    throw ex;
            }
        }

        /// <summary>
        /// Realiza os devidos ajustes quando o total de registros da grid é alterado, para evitar margens negativas.
        /// </summary>
        private void _grdDados_RowCountChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (Janus.Windows.GridEX.GridEXColumn colTemp in grdTotal.RootTable.Columns)
                {
                    if (grdDados.RootTable.Columns.Contains(colTemp.Key))
                    {
                        colTemp.Width = grdDados.RootTable.Columns[colTemp.Key].Width;
                    }
                }
                // The width sync and binding run here too, so totals follow added or removed rows
                // even without a layout pass.
                if (_grdDados.GetRows().Length > 0 && grdTotal.DataSource == null)
                {
                    Type type = _grdDados.GetRows()[0].DataRow.GetType();
                    object obj = type.Assembly.CreateInstance(type.FullName);
                    grdTotal.DataSource = new object[] { obj };
                }
                ApplyRules();
            }
            catch (Exception ex)
            {
                if (!Util.CheckInDesignModeByProcess())
                    throw ex;
            }
        }

        /// <summary>
        /// The first rule for the key wins. Returns null when no rule targets the column.
        /// </summary>
        private string SearchTotalText(string ColumnKey)
        {
            foreach (TotalRule rule in _TotalRules)
            {
                if (rule.TargetColumnKey == ColumnKey)
                {
                    return rule.GetTotalText();
                }
            }
            return null;
        }

        #region [Create/Apply Rules]
        //Métodos responsáveis por efetuar as regras da grid total. Caso seja qualquer coisa diferente de sum, count e avg, vale ir na classe: TotalRule. e implementar como está agora,
        //pois, o método apply rules, chama os totalizadores para fazer as contas.

        private void ApplyRules()
        {
            // The height is read before the rules run, so TotalGridResize fires only when applying
            // the rules changed GridTotalHeight.
            int previousHeight = GridTotalHeight;
            foreach (TotalRule rule in _TotalRules)
            {
                rule.ApplyRule();
            }
            if (previousHeight != GridTotalHeight && TotalGridResize != null)
                TotalGridResize(this, EventArgs.Empty);
        }

        void TotalRules_RuleAdded(TotalRule rule)
        {
            // Gives the rule a back-reference to this control so it can read the data grid and
            // write its total.
            rule.totalGrid = this;
        }
        #endregion
    }
}
