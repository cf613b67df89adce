/*
 * A user control that lets the user pick a date range, either from a fixed list of day offsets
 * around the server's current time or through a popup with explicit start and end dates, and
 * reports that range to listeners. CarregaPeriodosDeterminados must run first to fill the combo.
 * Choosing an entry, calling SelecionePeriodoDeterminado or clicking the link label each recompute
 * the shared _inicio and _fim and rewrite the summary label. The Filtrar button then raises
 * OnIntervaloSelecionado with those stored dates, so a relative range stays anchored to the moment
 * it was chosen, not the moment of the click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Linq;

using TORMETO.Framework.Windows.Forms;
using TORMETO.Framework;

namespace LawOfficeUserInterface.Common
{
    /// <summary>
    /// Summary description for FiltroPeriodoDeterminado.
    /// </summary>
    public class FiltroPeriodoDeterminado : System.Windows.Forms.UserControl
    {
        private TORMETO.Framework.Windows.Forms.TORMETOLabel tormetoLabel1;
        private ComboJanusAdvanced cboPeriodo;
        private Janus.Windows.EditControls.UIButton btnFiltrar;
        private System.ComponentModel.IContainer components;
        private LinkLabel lblPeriodoEspecifico;
        private ToolTip toolTip1;
        /// <summary>
        /// Entry for the explicit-date option, set by CarregaPeriodosDeterminados and used by the
        /// link handler to show that option in the combo.
        /// </summary>
        private IntervalosFiltroPeriodoDeterminado _intervaloEspecifico;

        /// <summary>
        /// Raised only from the Filtrar button, with the dates last computed by a selection.
        /// </summary>
        public event IntervaloSelecionadoHandle OnIntervaloSelecionado;
        public delegate void IntervaloSelecionadoHandle(DateTime inicio, DateTime fim);

        public DateTime DataInicioSelecionada { get { return _inicio; } }

        public DateTime DataFinalSelecionada { get { return _fim; } }

        /// <summary>
        /// DateTime.MinValue means no range has been chosen yet; each selection path overwrites
        /// both dates together.
        /// </summary>
        private DateTime _inicio = DateTime.MinValue;
        private DateTime _fim = DateTime.MinValue;

        /// <summary>
        /// A named range given as day offsets from the server's current time, shown and matched in
        /// the combo by Nome. Both offsets equal to Int32.MinValue mark the entry that asks the
        /// user for explicit dates instead.
        /// </summary>
        [Serializable]
        public class IntervalosFiltroPeriodoDeterminado : IMessage
        {
            private string _nome = null;
            private int _diasInicio = Int32.MinValue;
            private int _diasFim = Int32.MinValue;

            public IntervalosFiltroPeriodoDeterminado() { }


            public IntervalosFiltroPeriodoDeterminado(string Nome, int DiasInicio, int DiasFim)
            {
                _diasInicio = DiasInicio;
                _diasFim = DiasFim;
                _nome = Nome;
            }

            public int DiasInicio
            {
                get { return _diasInicio; }
                set { _diasInicio = value; }
            }

            public int DiasFim
            {
                get { return _diasFim; }
                set { _diasFim = value; }
            }

            public string Nome
            {
                get { return _nome; }
                set { _nome = value; }
            }
        }

        /// <summary>
        /// Adds absolute start and end dates to the offset range; both are DateTime.MinValue until
        /// set.
        /// </summary>
        [Serializable]
        public class IntervalosFiltroPeriodoDeterminadoComDatas : IntervalosFiltroPeriodoDeterminado
        {
            private DateTime _dataInicio = DateTime.MinValue;
            private DateTime _dataFim = DateTime.MinValue;

            public DateTime DataInicio
            {
                get { return _dataInicio; }
                set { _dataInicio = value; }
            }

            public DateTime DataFim
            {
                get { return _dataFim; }
                set { _dataFim = value; }
            }

            public IntervalosFiltroPeriodoDeterminadoComDatas() { }
        }

        /// <summary>
        /// Transparent back color support is enabled before the designer code builds the child
        /// controls.
        /// </summary>
        public FiltroPeriodoDeterminado()
		{
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

        /// <summary>
        /// The combo's DisplayMember and ValueMember are both Nome, so assigning a name string to
        /// its Value selects the entry with that name.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout cboPeriodo_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiltroPeriodoDeterminado));
            this.tormetoLabel1 = new TORMETO.Framework.Windows.Forms.TORMETOLabel();
            this.cboPeriodo = new LawOfficeUserInterface.Common.ComboJanusAdvanced();
            this.btnFiltrar = new Janus.Windows.EditControls.UIButton();
            this.lblPeriodoEspecifico = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriodo)).BeginInit();
            this.SuspendLayout();
            // 
            // tormetoLabel1
            // 
            this.tormetoLabel1.AutoSize = true;
            this.tormetoLabel1.CompactTextAndShowLabel = TORMETO.Framework.Windows.Forms.TORMETOLabelTristate.MustSet;
            this.tormetoLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tormetoLabel1.Location = new System.Drawing.Point(4, 8);
            this.tormetoLabel1.Name = "tormetoLabel1";
            this.tormetoLabel1.Size = new System.Drawing.Size(48, 13);
            this.tormetoLabel1.TabIndex = 7;
            this.tormetoLabel1.Text = "Período:";
            this.tormetoLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboPeriodo
            // 
            this.cboPeriodo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboPeriodo.ComboStyle = Janus.Windows.GridEX.ComboStyle.DropDownList;
            cboPeriodo_DesignTimeLayout.LayoutString = resources.GetString("cboPeriodo_DesignTimeLayout.LayoutString");
            this.cboPeriodo.DesignTimeLayout = cboPeriodo_DesignTimeLayout;
            this.cboPeriodo.DisplayMember = "Nome";
            this.cboPeriodo.Location = new System.Drawing.Point(56, 6);
            this.cboPeriodo.Name = "cboPeriodo";
            this.cboPeriodo.SelectedIndex = -1;
            this.cboPeriodo.SelectedItem = null;
            this.cboPeriodo.SelectInDataSource = true;
            this.cboPeriodo.Size = new System.Drawing.Size(240, 20);
            this.cboPeriodo.TabIndex = 8;
            this.cboPeriodo.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
            this.toolTip1.SetToolTip(this.cboPeriodo, "Selecione um período para o filtro");
            this.cboPeriodo.UseCompatibleTextRendering = false;
            this.cboPeriodo.ValueMember = "Nome";
            this.cboPeriodo.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.cboPeriodo.ValueChanged += new System.EventHandler(this.cboPeriodo_ValueChanged);
            // 
            // btnFiltrar
            // 
            this.btnFiltrar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFiltrar.Image = ((System.Drawing.Image)(resources.GetObject("btnFiltrar.Image")));
            this.btnFiltrar.Location = new System.Drawing.Point(304, 6);
            this.btnFiltrar.Name = "btnFiltrar";
            this.btnFiltrar.Size = new System.Drawing.Size(68, 20);
            this.btnFiltrar.TabIndex = 9;
            this.btnFiltrar.Text = "Filtrar";
            this.btnFiltrar.ToolTipText = "Clique para filtrar os lançamentos";
            this.btnFiltrar.Click += new System.EventHandler(this.btnFiltrar_Click);
            // 
            // lblPeriodoEspecifico
            // 
            this.lblPeriodoEspecifico.Location = new System.Drawing.Point(4, 32);
            this.lblPeriodoEspecifico.Name = "lblPeriodoEspecifico";
            this.lblPeriodoEspecifico.Size = new System.Drawing.Size(372, 16);
            this.lblPeriodoEspecifico.TabIndex = 10;
            this.lblPeriodoEspecifico.TabStop = true;
            this.lblPeriodoEspecifico.Text = "1/1/1900 a 1/1/19800";
            this.toolTip1.SetToolTip(this.lblPeriodoEspecifico, "Clique aqui para selecionar um intervalo específico");
            this.lblPeriodoEspecifico.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblPeriodoEspecifico_LinkClicked);
            // 
            // FiltroPeriodoDeterminado
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblPeriodoEspecifico);
            this.Controls.Add(this.tormetoLabel1);
            this.Controls.Add(this.cboPeriodo);
            this.Controls.Add(this.btnFiltrar);
            this.Name = "FiltroPeriodoDeterminado";
            this.Size = new System.Drawing.Size(376, 48);
            ((System.ComponentModel.ISupportInitialize)(this.cboPeriodo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// Builds the fixed choices and binds them to the combo, and must run before
		/// SelecionePeriodoDeterminado or any selection can work. The explicit-date entry stays
		/// last because it is read back by index Count - 1.
		/// </summary>
		public void CarregaPeriodosDeterminados()
		{
            System.Collections.ArrayList intervalos = new System.Collections.ArrayList();
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("-15 dias e +30 dias",-15,30));
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("-30 dias e +30 dias",-30,30));
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("-45 dias e +45 dias",-45,45));
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("+30 dias",0,30));
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("+60 dias",0,60));
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("+90 dias",0,90));
            intervalos.Add(new IntervalosFiltroPeriodoDeterminado("Período específico",Int32.MinValue, Int32.MinValue));

            _intervaloEspecifico = (IntervalosFiltroPeriodoDeterminado)intervalos[intervalos.Count - 1];

            // Bound as a typed array because SelecionePeriodoDeterminado casts DataSource back to
            // IntervalosFiltroPeriodoDeterminado[].
            cboPeriodo.DataSource = (IntervalosFiltroPeriodoDeterminado[])intervalos.ToArray(typeof(IntervalosFiltroPeriodoDeterminado));
		}

        /// <summary>
        /// Selects an entry by exact Nome match from code and recomputes the range itself; a name
        /// not in the list leaves the dates and the label unchanged.
        /// </summary>
        public void SelecionePeriodoDeterminado(string nome)
        {
            // The handler is detached while Value is set, so cboPeriodo_ValueChanged does not also
            // run, which would compute the range twice or open the popup twice for the explicit
            // entry.
            cboPeriodo.ValueChanged -= cboPeriodo_ValueChanged;
            cboPeriodo.Value = nome;
            cboPeriodo.ValueChanged += cboPeriodo_ValueChanged;
            var intervalo = (cboPeriodo.DataSource as IntervalosFiltroPeriodoDeterminado[]).Where(p => p.Nome.Equals(nome)).FirstOrDefault();
            if (intervalo != null)
            {
                int dias1;
                int dias2 = 0;
                // For the explicit entry, the offsets are first taken from the current range, so
                // that if the popup closes without OK the label redisplays the range already held.
                if (intervalo.DiasInicio == Int32.MinValue && intervalo.DiasFim == Int32.MinValue)
                {
                    dias1 = _inicio.Date.Subtract(LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;
                    dias2 = _fim.Date.Subtract(LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;

                    var filtro = new FiltroPeriodoEspecifico();
                    filtro.PeriodoInicial(_inicio, _fim);
                    Templates.PopUp.ShowPopUp(filtro, "Período específico", true, true);

                    // The popup leaves both dates at DateTime.MinValue unless OK was accepted, so
                    // this test tells accept from cancel.
                    if (filtro.Inicio != DateTime.MinValue && filtro.Fim != DateTime.MinValue)
                    {
                        dias1 = (filtro.Inicio.Date - LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;
                        dias2 = (filtro.Fim.Date - LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;
                        _inicio = filtro.Inicio;
                        _fim = filtro.Fim;
                    }
                }
                else
                {
                    // Example: with offsets -15 and 30, _inicio is server now minus 15 days and
                    // _fim is now plus 30 days, with the time of day kept; the label then reads
                    // "de <start> até <end>".
                    _inicio = LawOfficeUICommon.Helpers.ServerTime.Now.AddDays(intervalo.DiasInicio);
                    _fim = LawOfficeUICommon.Helpers.ServerTime.Now.AddDays(intervalo.DiasFim);
                    dias1 = intervalo.DiasInicio;
                    dias2 = intervalo.DiasFim;

                }

                // Both offsets at zero shows "hoje". "de" and the start appear only for a nonzero
                // start offset, and the end only for a nonzero end offset. A null DateTime?
                // formats as empty, so "+30 dias" reads "Período selecionado:  até" followed by
                // the end date alone.
                if (dias1 == 0 && dias2 == 0)
                    lblPeriodoEspecifico.Text = String.Format("Período selecionado: hoje {0:dd/MM/yyyy}", _inicio.Date);
                else
                    lblPeriodoEspecifico.Text = String.Format("Período selecionado: {0}{1:dd/MM/yyyy}{2}{3:dd/MM/yyyy}",
                        dias1 != 0 ? "de " : "", dias1 != 0 ? _inicio : (DateTime?)null,
                                    " até ",
                                      dias2 != 0 ? _fim : (DateTime?)null);
            }
        }

        /// <summary>
        /// Refuses to raise the event when there is no valid selection; otherwise it forwards the
        /// stored range without recomputing it from the server clock.
        /// </summary>
        private void btnFiltrar_Click(object sender, System.EventArgs e)
        {
            if (cboPeriodo.SelectedItem == null || !(cboPeriodo.SelectedItem is IntervalosFiltroPeriodoDeterminado))
            {
                System.Windows.Forms.MessageBox.Show("Favor selecione um período na lista",
                    "LawOffice", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (OnIntervaloSelecionado != null)
                {
                    OnIntervaloSelecionado(_inicio, _fim);
                }
            }
        }

        /// <summary>
        /// Runs when the user picks an entry and follows the same steps as
        /// SelecionePeriodoDeterminado: the explicit entry opens the popup, and any other entry
        /// applies its offsets to server now.
        /// </summary>
        private void cboPeriodo_ValueChanged(object sender, EventArgs e)
        {
            if (cboPeriodo.SelectedItem is IntervalosFiltroPeriodoDeterminado)
            {
                var intervalo = cboPeriodo.SelectedItem as IntervalosFiltroPeriodoDeterminado;
                int dias1;
                int dias2 = 0;
                if (intervalo.DiasInicio == Int32.MinValue && intervalo.DiasFim == Int32.MinValue)
                {
                    dias1 = _inicio.Date.Subtract(LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;
                    dias2 = _fim.Date.Subtract(LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;

                    var filtro = new FiltroPeriodoEspecifico();
                    filtro.PeriodoInicial(_inicio, _fim);

                    Templates.PopUp.ShowPopUp(filtro, "Período específico", true, true);
                    if (filtro.Inicio != DateTime.MinValue && filtro.Fim != DateTime.MinValue)
                    {
                        dias1 = (filtro.Inicio.Date - LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;
                        dias2 = (filtro.Fim.Date - LawOfficeUICommon.Helpers.ServerTime.Now.Date).Days;
                        _inicio = filtro.Inicio;
                        _fim = filtro.Fim;
                    }
                }
                else
                {
                    _inicio = LawOfficeUICommon.Helpers.ServerTime.Now.AddDays(intervalo.DiasInicio);
                    _fim = LawOfficeUICommon.Helpers.ServerTime.Now.AddDays(intervalo.DiasFim);
                    dias1 = intervalo.DiasInicio;
                    dias2 = intervalo.DiasFim;
                }

                if (dias1 == 0 && dias2 == 0)
                    lblPeriodoEspecifico.Text = String.Format("Período selecionado: hoje {0:dd/MM/yyyy}", _inicio.Date);
                else
                    lblPeriodoEspecifico.Text = String.Format("Período selecionado: {0}{1:dd/MM/yyyy}{2}{3:dd/MM/yyyy}",
                        dias1 != 0 ? "de " : "", dias1 != 0 ? _inicio : (DateTime?)null,
                                    " até ",
                                      dias2 != 0 ? _fim : (DateTime?)null);
            }
        }

        /// <summary>
        /// Opens the popup directly, seeded with the current range, and stores the dates only when
        /// OK was accepted.
        /// </summary>
        private void lblPeriodoEspecifico_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var filtro = new FiltroPeriodoEspecifico();
            filtro.PeriodoInicial(_inicio, _fim);
            Templates.PopUp.ShowPopUp(filtro, "Período específico", true, true);
            if (filtro.Inicio != DateTime.MinValue && filtro.Fim != DateTime.MinValue)
            {
                _inicio = filtro.Inicio;
                _fim = filtro.Fim;

                // The label is decided by comparing dates with today's server date rather than by
                // offsets: if both are today it shows "hoje", and "de" with the start appears only
                // when the start is not today.
                if (_inicio != DateTime.MinValue && _inicio.Date == LawOfficeUICommon.Helpers.ServerTime.Now.Date
                    && _fim != DateTime.MinValue && _fim.Date == LawOfficeUICommon.Helpers.ServerTime.Now.Date)
                    lblPeriodoEspecifico.Text = String.Format("Período selecionado: hoje {0:dd/MM/yyyy}", _inicio.Date);
                else
                    lblPeriodoEspecifico.Text = String.Format("Período selecionado: {0}{1:dd/MM/yyyy}{2}{3:dd/MM/yyyy}",
                        _inicio != DateTime.MinValue && _inicio.Date != LawOfficeUICommon.Helpers.ServerTime.Now.Date ? "de " : "", _inicio != DateTime.MinValue ? _inicio : (DateTime?)null,
                                    " até ",
                                      _fim != DateTime.MinValue ? _fim : (DateTime?)null);

                // Points the combo at the explicit entry without running its handler, which would
                // open the popup again. _intervaloEspecifico is null until
                // CarregaPeriodosDeterminados has run.
                cboPeriodo.ValueChanged -= cboPeriodo_ValueChanged;
                cboPeriodo.Value = _intervaloEspecifico.Nome;
                cboPeriodo.ValueChanged += cboPeriodo_ValueChanged;
            }
        }

        /// <summary>
        /// With the button hidden the event is never raised, so callers read DataInicioSelecionada
        /// and DataFinalSelecionada instead.
        /// </summary>
        public void EsconderBotaoFiltrar()
        {
            btnFiltrar.Visible = false;
        }

        /// <summary>
        /// Message 0x0115 is dropped here and never reaches the base handler; all other messages
        /// pass through.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0115)
                return;
            base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Adds bit 0x20 to the extended window style on top of the base parameters, paired with
        /// the transparent back color style set in the constructor.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

	}
}
