namespace LawOfficeUICommon.Common
{
    #region Using

    using System;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// UserControl para exibir o progresso de uma determinada ação.
    /// </summary>
    public partial class UIProgress : global::TORMETO.Framework.Windows.Forms.UserControlBase
    {
        #region Constructors

        /// <summary>
        /// Contrutor da classe.
        /// </summary>
        public UIProgress()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Label usada para exibir textos.
        /// </summary>
        public Label TextHeader
        {
            get { return this.lblTextHeader; }
            set { this.lblTextHeader = value; }
        }

        /// <summary>
        /// Progress Bar.
        /// </summary>
        public ProgressBar ProgressBarStatus
        {
            get { return this.progressBarStatus; }
            set { this.progressBarStatus = value; }
        }

        /// <summary>
        /// Botão cancelar.
        /// </summary>
        public Button BtnCancelar
        {
            get { return this.btnCancelar; }
            set { this.btnCancelar = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Metodo para exibir a tela.
        /// </summary>
        /// <param name="job">Job.</param>
        /// <param name="closeDialog">Bool para indicar se o Form deve ser fechado ao fim do processo.</param>
        public void ExecuteTask(Action<UIProgress> job, bool closeDialog)
        {
            // The handler is attached before the pop-up is shown so the first Load is not missed.
            // The job then runs synchronously on the UI thread inside Load, once: the handler
            // detaches itself, as Mono raises Load again after the pop-up closes.
            EventHandler load = null;
            this.Load += load = (s, e) =>
            {
                this.Load -= load;
                job.Invoke(this);
                // With closeDialog false the pop-up stays open after the job and the user has to
                // close it.
                if (closeDialog && this.ParentForm != null) this.ParentForm.Close();
            };
            LawOfficeUserInterface.Templates.PopUp.ShowPopUp(this, Application.ProductName, true, false);
        }

        /// <summary>
        /// Simula um progresso.
        /// </summary>
        /// <param name="velocidade">Velocidade do progresso.</param>
        public void FakeProgress(int velocidade)
        {
            // velocidade is the tick interval in milliseconds and must be at least 1, or the Timer
            // rejects it.
            Timer t = new Timer();
            t.Interval = velocidade;
            this.progressBarStatus.Style = ProgressBarStyle.Continuous;
            // The bar climbs by 1 per tick from 1 to 100. At velocidade 100 it fills after 99
            // ticks, about 9.9 seconds.
            this.progressBarStatus.Value = 1;
            t.Tick += (s, e) =>
            {
                // Advancing stops once the bar is switched to Marquee, reaches 100, or the control
                // is disposed.
                if (this.progressBarStatus.Style != ProgressBarStyle.Marquee && this.progressBarStatus.Value < 100 && !this.IsDisposed) this.progressBarStatus.Value++;
            };
            t.Start();
            // The stop is hooked only if a parent form exists when this is called.
            if (this.ParentForm != null) this.ParentForm.Closing += (s, e) => t.Stop();
        }

        #endregion
       
    }

}
