/*
 * A popup panel where the user enters an explicit start and end date; it is seeded by
 * PeriodoInicial and read back through Inicio and Fim after its parent form closes. OK checks that
 * the start day is not after the end day before storing both values. Cancel closes without
 * storing, so both properties stay DateTime.MinValue, which the caller treats as no choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;

using TORMETO.Framework.Windows.Forms;

namespace LawOfficeUserInterface.Common
{
	/// <summary>
	/// Summary description for FiltroPeriodoEspecifico.
	/// </summary>
	public class FiltroPeriodoEspecifico : System.Windows.Forms.UserControl
	{
        private Janus.Windows.EditControls.UIGroupBox uiGroupBox1;
        private Janus.Windows.UI.Tab.UITab uiTab1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private System.Windows.Forms.Label label1;
        private Label lblInicio;
        private Label lblFim;
        private Janus.Windows.EditControls.UIButton btnCancelar;
        private Janus.Windows.EditControls.UIButton btnOK;
        private Janus.Windows.CalendarCombo.CalendarCombo cboInicio;
        private Janus.Windows.CalendarCombo.CalendarCombo cboFim;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        public DateTime Inicio { get { return _inicio; } }

        public DateTime Fim { get { return _fim; } }

        private DateTime _inicio = DateTime.MinValue;
        private DateTime _fim = DateTime.MinValue;

		public FiltroPeriodoEspecifico()
		{
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

		}

        /// <summary>
        /// Setting cboInicio.Value also fires cboInicio_ValueChanged, which sets the same lower
        /// bound; here the bound is set before the end value is assigned.
        /// </summary>
        public void PeriodoInicial(DateTime inicio, DateTime fim)
        {
            cboFim.MinDate = inicio.Date;
            cboInicio.Value = inicio.Date;
            cboFim.Value = fim.Date;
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FiltroPeriodoEspecifico));
            this.uiGroupBox1 = new Janus.Windows.EditControls.UIGroupBox();
            this.lblFim = new System.Windows.Forms.Label();
            this.lblInicio = new System.Windows.Forms.Label();
            this.cboFim = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.cboInicio = new Janus.Windows.CalendarCombo.CalendarCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.uiTab1 = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.btnCancelar = new Janus.Windows.EditControls.UIButton();
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).BeginInit();
            this.uiGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).BeginInit();
            this.uiTab1.SuspendLayout();
            this.uiTabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiGroupBox1
            // 
            this.uiGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uiGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.uiGroupBox1.Controls.Add(this.lblFim);
            this.uiGroupBox1.Controls.Add(this.lblInicio);
            this.uiGroupBox1.Controls.Add(this.cboFim);
            this.uiGroupBox1.Controls.Add(this.cboInicio);
            this.uiGroupBox1.Controls.Add(this.label1);
            this.uiGroupBox1.Location = new System.Drawing.Point(8, 8);
            this.uiGroupBox1.Name = "uiGroupBox1";
            this.uiGroupBox1.Size = new System.Drawing.Size(314, 136);
            this.uiGroupBox1.TabIndex = 0;
            this.uiGroupBox1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // lblFim
            // 
            this.lblFim.Location = new System.Drawing.Point(40, 88);
            this.lblFim.Name = "lblFim";
            this.lblFim.Size = new System.Drawing.Size(88, 24);
            this.lblFim.TabIndex = 4;
            this.lblFim.Text = "Data final:";
            // 
            // lblInicio
            // 
            this.lblInicio.Location = new System.Drawing.Point(40, 56);
            this.lblInicio.Name = "lblInicio";
            this.lblInicio.Size = new System.Drawing.Size(88, 24);
            this.lblInicio.TabIndex = 3;
            this.lblInicio.Text = "Data inicial:";
            // 
            // cboFim
            // 
            this.cboFim.DropDownCalendar.FirstMonth = new System.DateTime(2006, 11, 1, 0, 0, 0, 0);
            this.cboFim.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            this.cboFim.Location = new System.Drawing.Point(128, 88);
            this.cboFim.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.cboFim.Name = "cboFim";
            this.cboFim.Size = new System.Drawing.Size(96, 20);
            this.cboFim.TabIndex = 2;
            this.cboFim.TodayButtonText = "Hoje";
            this.cboFim.UseCompatibleTextRendering = false;
            // 
            // cboInicio
            // 
            this.cboInicio.DropDownCalendar.FirstMonth = new System.DateTime(2006, 11, 1, 0, 0, 0, 0);
            this.cboInicio.DropDownCalendar.VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Office2007;
            this.cboInicio.Location = new System.Drawing.Point(128, 56);
            this.cboInicio.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.cboInicio.Name = "cboInicio";
            this.cboInicio.Size = new System.Drawing.Size(96, 20);
            this.cboInicio.TabIndex = 1;
            this.cboInicio.TodayButtonText = "Hoje";
            this.cboInicio.UseCompatibleTextRendering = false;
            this.cboInicio.ValueChanged += new System.EventHandler(this.cboInicio_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Informe a data inicial e final para o filtro:";
            // 
            // uiTab1
            // 
            this.uiTab1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.uiTab1.FirstTabOffset = 3;
            this.uiTab1.Location = new System.Drawing.Point(0, 0);
            this.uiTab1.Name = "uiTab1";
            this.uiTab1.Size = new System.Drawing.Size(336, 176);
            this.uiTab1.TabIndex = 1;
            this.uiTab1.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1});
            // 
            // uiTabPage1
            // 
            this.uiTabPage1.Controls.Add(this.uiGroupBox1);
            this.uiTabPage1.Image = ((System.Drawing.Image)(resources.GetObject("uiTabPage1.Image")));
            this.uiTabPage1.Location = new System.Drawing.Point(1, 23);
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.Size = new System.Drawing.Size(334, 152);
            this.uiTabPage1.TabStop = true;
            this.uiTabPage1.Text = "Período Específico";
            // 
            // btnCancelar
            // 
            this.btnCancelar.Location = new System.Drawing.Point(72, 176);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(64, 24);
            this.btnCancelar.TabIndex = 2;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(0, 176);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 24);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FiltroPeriodoEspecifico
            // 
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.uiTab1);
            this.Name = "FiltroPeriodoEspecifico";
            this.Size = new System.Drawing.Size(336, 200);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBox1)).EndInit();
            this.uiGroupBox1.ResumeLayout(false);
            this.uiGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).EndInit();
            this.uiTab1.ResumeLayout(false);
            this.uiTabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region auxiliares

        private void btnCancelar_Click(object sender, System.EventArgs e)
		{
            ParentForm.Close();
		}

        /// <summary>
        /// Only the day parts are compared, so equal days with different times pass; the stored
        /// values are the full combo values.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (cboInicio.Value.Date > cboFim.Value.Date)
            {
                System.Windows.Forms.MessageBox.Show("Período inválido. A data inicial do período deve ser menor ou igual que a data final.",
                    "LawOffice", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                _inicio = cboInicio.Value;
                _fim = cboFim.Value;
                ParentForm.Close();
            }
        }
        #endregion

        /// <summary>
        /// Keeps the end date's lower bound at the chosen start's day.
        /// </summary>
        private void cboInicio_ValueChanged(object sender, EventArgs e)
        {
            cboFim.MinDate = cboInicio.Value.Date;
        }

        /// <summary>
        /// Adds the same extended-style bit as the range filter control on top of the base
        /// parameters.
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
