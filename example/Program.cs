/*
 * Starts a Windows Forms example host in the Brazilian culture and builds one window that
 * implements UIPrincipal and registers itself as Principal.CommonUIPrincipal. The window stacks a
 * period filter at the top, a ledger grid with its total row in the middle and a percentage split
 * grid at the bottom. Both grids are fed from BindingLists of the nested row classes, whose
 * property names are the column keys that the grids and total rules refer to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using LawOfficeUICommon.Interfaces;
using LawOfficeUserInterface;
using LawOfficeUserInterface.Common;

namespace LawOfficeExample
{
    /// <summary>
    /// The host's part, and no more: Brazilian regional settings, a main window registered as the
    /// UIPrincipal, and a window with the library's grids and period filter.
    /// </summary>
    public class MainWindow : Form, UIPrincipal
    {
        /// <summary>
        /// Ledger row; its property names match the column keys Descricao, Credito, Debito and
        /// Saldo.
        /// </summary>
        public class Lancamento
        {
            public string Descricao { get; set; }
            public decimal Credito { get; set; }
            public decimal Debito { get; set; }
            public decimal Saldo { get; set; }
        }

        /// <summary>
        /// Split row; only Nome is set, so Percentual and Valor start at zero.
        /// </summary>
        public class Parcela
        {
            public string Nome { get; set; }
            public decimal Percentual { get; set; }
            public decimal Valor { get; set; }
        }

        public MainWindow()
        {
            // Matches the form name that the UIPrincipal contract gives the host's main window.
            Name = "UIPrincipal";
            Text = "LawOffice – exemplo";
            ClientSize = new Size(760, 560);
            // Registered before the library controls are built, since Principal's methods do
            // nothing while CommonUIPrincipal is null.
            Principal.CommonUIPrincipal = this;

            var filtro = new FiltroPeriodoDeterminado { Dock = DockStyle.Top };
            filtro.OnIntervaloSelecionado += (inicio, fim) =>
                Console.WriteLine("Período: {0:dd/MM/yyyy} até {1:dd/MM/yyyy}", inicio, fim);

            // Lançamentos with a calculated balance and the total row under them.
            var lancamentos = new GridJanusAdvanced { Dock = DockStyle.Fill, ColumnAutoResize = true };
            lancamentos.AddColumn("Descricao", "Descricao", "Descrição", null, EditType.TextBox);
            foreach (var key in new[] { "Credito", "Debito", "Saldo" })
            {
                // Credito and Debito get accented captions; Saldo keeps its key as caption.
                lancamentos.AddColumn(key, key, key == "Credito" ? "Crédito" : key == "Debito" ? "Débito" : key, null, EditType.TextBox);
                lancamentos.ConvertColumnToNumberColumn(key, EditType.TextBox, 2, true);
            }
            // Saldo is declared as Credito minus Debito and not editable; the sample rows already
            // hold matching balances, e.g. 800 − 150 = 650.
            lancamentos.ConvertColumnToCalculationColumn("Saldo", "Credito", "Debito", ELogicOperators.Subtraction, EditType.NoEdit, 2, true);
            lancamentos.Load();

            var total = new BottomTotalRowForJanus { Dock = DockStyle.Bottom, Height = 46 };
            foreach (var key in new[] { "Credito", "Debito", "Saldo" })
                total.TotalRules.Add(new TotalRule { TargetColumnKey = key, ParentGridSourceColumn1 = key, FormatString = "{0:C2}" });

            var painelLancamentos = new Panel { Dock = DockStyle.Fill };
            // The Fill grid is added before the Bottom total row, because WinForms docks the
            // last-added control first and Fill takes what is left.
            painelLancamentos.Controls.Add(lancamentos);
            painelLancamentos.Controls.Add(total);
            total.grdDados = lancamentos;
            lancamentos.DataSource = new BindingList<Lancamento>
            {
                new Lancamento { Descricao = "Honorários", Credito = 1500m, Debito = 0m, Saldo = 1500m },
                new Lancamento { Descricao = "Custas", Credito = 0m, Debito = 320.45m, Saldo = -320.45m },
                new Lancamento { Descricao = "Perícia", Credito = 800m, Debito = 150m, Saldo = 650m },
            };

            // A total split over the rows by percentage.
            var divisao = new GridPercentAndValue { Dock = DockStyle.Bottom, Height = 150 };
            // Same docking order at form level: the Fill panel first, then the Bottom and Top
            // controls that claim their edges.
            Controls.Add(painelLancamentos);
            Controls.Add(divisao);
            Controls.Add(filtro);
            divisao.DataSource = new BindingList<Parcela> { new Parcela { Nome = "Sócio A" }, new Parcela { Nome = "Sócio B" }, new Parcela { Nome = "Sócio C" } };
            divisao.KeyColunaPercentual = "Percentual";
            divisao.KeyColunaValor = "Valor";
            // The amount the split grid divides over the three rows.
            divisao.ValorInteiro = 1000m;

            filtro.CarregaPeriodosDeterminados();
            // The handler is attached above, so a range this selection reports reaches the
            // console.
            filtro.SelecionePeriodoDeterminado("-15 dias e +30 dias");
        }

        /// <summary>
        /// The example has no command bar, menus or permission rules; Icon comes from Form.
        /// </summary>
        public UICommandBar MainToolBar { get { return null; } }
        public void ForceUpdateMenus() { }
        public void AplicaRegraPermissao2(UICommandManager commandManager) { }
        /// <summary>
        /// Forms handed over as unowned become owned by this window.
        /// </summary>
        public void AddUnownedForm(Form form) { form.Owner = this; }
        public void ChangeCursor(Cursor cursor) { Cursor = cursor; }
        public Cursor GetCurrentCursor() { return Cursor; }

        [STAThread]
        public static void Main()
        {
            // Set before the window is built, so every format in it uses Brazilian dates and
            // separators.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
            Application.EnableVisualStyles();
            Application.Run(new MainWindow());
        }
    }
}
