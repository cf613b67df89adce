/*
 * Checks the period filters. FiltroPeriodoDeterminado picks either a preset range counted from the
 * ServerTime day, or a specific range confirmed in a modal FiltroPeriodoEspecifico pop-up. Its
 * Filtrar button raises OnIntervaloSelecionado. The tests reach inner controls by name, and
 * ModalCloser answers modal windows, either gathering message texts or running a given callback on
 * a pop-up form. Expected texts use Brazilian date format, so every test runs under
 * BrazilianCulture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LawOfficeUICommon.Helpers;
using LawOfficeUserInterface.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class FiltroPeriodoTests
    {
        private static Control Find(Control parent, string name)
        {
            // Searches all descendants. Single throws unless exactly one control has that name.
            return parent.Controls.Find(name, true).Single();
        }

        private static string Label(FiltroPeriodoDeterminado filtro)
        {
            return Find(filtro, "lblPeriodoEspecifico").Text;
        }

        /// <summary>Hosts the filter in a shown form, so its buttons take mouse clicks.</summary>
        private static FiltroPeriodoDeterminado Hosted(Form form)
        {
            // The presets are loaded once the filter is on a shown form, and selections by name
            // come after that.
            var filtro = new FiltroPeriodoDeterminado();
            form.Controls.Add(filtro);
            form.Show();
            filtro.CarregaPeriodosDeterminados();
            return filtro;
        }

        [Theory]
        [InlineData("-15 dias e +30 dias", -15, 30, "Período selecionado: de {0:dd/MM/yyyy} até {1:dd/MM/yyyy}")]
        [InlineData("+30 dias", 0, 30, "Período selecionado:  até {1:dd/MM/yyyy}")]
        public void APresetRangeIsCountedFromTheServerDayAndDescribed(string nome, int inicio, int fim, string label)
        {
            using (new BrazilianCulture())
            using (var form = new Form())
            {
                var filtro = Hosted(form);
                // Offsets are days from the date of ServerTime.Now. -15 to +30 puts both ends in
                // the label. +30 starts at today, and the label leaves the start empty, which is
                // why its text has a double space.
                filtro.SelecionePeriodoDeterminado(nome);

                DateTime hoje = ServerTime.Now.Date;
                Assert.Equal(hoje.AddDays(inicio), filtro.DataInicioSelecionada.Date);
                Assert.Equal(hoje.AddDays(fim), filtro.DataFinalSelecionada.Date);
                Assert.Equal(string.Format(label, hoje.AddDays(inicio), hoje.AddDays(fim)), Label(filtro));
            }
        }

        [Fact]
        public void FiltrarRaisesTheChosenRangeAndWarnsWhileNoneIsChosen()
        {
            using (new BrazilianCulture())
            using (var form = new Form())
            {
                var filtro = Hosted(form);
                var raised = new List<Tuple<DateTime, DateTime>>();
                filtro.OnIntervaloSelecionado += (inicio, fim) => raised.Add(Tuple.Create(inicio, fim));
                Control filtrar = Find(filtro, "btnFiltrar");

                // Gathers the texts of message boxes opened inside this block.
                using (var closer = new ModalCloser())
                {
                    // With no period chosen, the first click raises nothing. Its warning is the
                    // only text gathered in this block.
                    Mouse.Click(filtrar, 5, 5);
                    Assert.Empty(raised);

                    ((ComboJanusAdvanced)Find(filtro, "cboPeriodo")).Value = "-45 dias e +45 dias";
                    Mouse.Click(filtrar, 5, 5);
                    Assert.Equal(new[] { "Favor selecione um período na lista" }, closer.Texts);
                }
                var range = Assert.Single(raised);
                Assert.Equal(ServerTime.Now.Date.AddDays(-45), range.Item1.Date);
                Assert.Equal(ServerTime.Now.Date.AddDays(45), range.Item2.Date);
            }
        }

        [Fact]
        public void TheSpecificRangeIsTakenOnlyWhenTheStartIsNotAfterTheEnd()
        {
            using (new BrazilianCulture())
            using (var form = new Form())
            {
                var filtro = new FiltroPeriodoEspecifico();
                form.Controls.Add(filtro);
                form.Show();
                Control ok = Find(filtro, "btnOK");

                using (var closer = new ModalCloser())
                {
                    // With the start after the end, OK leaves Inicio and Fim at MinValue, keeps
                    // the form open and shows the warning. Equal dates are accepted, and OK then
                    // hides the host form.
                    filtro.PeriodoInicial(new DateTime(2024, 3, 10), new DateTime(2024, 3, 9));
                    Mouse.Click(ok, 5, 5);
                    Assert.Equal(DateTime.MinValue, filtro.Inicio);
                    Assert.Equal(DateTime.MinValue, filtro.Fim);
                    Assert.True(form.Visible);

                    filtro.PeriodoInicial(new DateTime(2024, 3, 10), new DateTime(2024, 3, 10));
                    Mouse.Click(ok, 5, 5);
                    Assert.Equal(new[] { "Período inválido. A data inicial do período deve ser menor ou igual que a data final." }, closer.Texts);
                }
                Assert.Equal(new DateTime(2024, 3, 10), filtro.Inicio);
                Assert.Equal(new DateTime(2024, 3, 10), filtro.Fim);
                Assert.False(form.Visible);
            }
        }

        /// <summary>Answers the specific-range pop-up: counts it, then confirms the given range.</summary>
        private static Action<Form> Confirm(DateTime inicio, DateTime fim, List<string> popUps)
        {
            return form =>
            {
                // Single throws unless the pop-up holds exactly one specific filter. The form
                // title is recorded so the pop-ups can be counted.
                var especifico = form.Controls.OfType<FiltroPeriodoEspecifico>().Single();
                popUps.Add(form.Text);
                especifico.PeriodoInicial(inicio, fim);
                Mouse.Click(Find(especifico, "btnOK"), 5, 5);
            };
        }

        [Fact]
        public void ThePeriodoEspecificoEntryTakesTheRangeConfirmedInItsModalPopUp()
        {
            using (new BrazilianCulture())
            using (var form = new Form())
            {
                var filtro = Hosted(form);
                DateTime hoje = ServerTime.Now.Date;
                var popUps = new List<string>();

                // Selecting the "Período específico" entry opens one pop-up. The range confirmed
                // there becomes both dates and the label text.
                using (new ModalCloser(Confirm(hoje.AddDays(-10), hoje.AddDays(-3), popUps)))
                    filtro.SelecionePeriodoDeterminado("Período específico");

                Assert.Equal(new[] { "Período específico" }, popUps);
                Assert.Equal(hoje.AddDays(-10), filtro.DataInicioSelecionada);
                Assert.Equal(hoje.AddDays(-3), filtro.DataFinalSelecionada);
                Assert.Equal(string.Format("Período selecionado: de {0:dd/MM/yyyy} até {1:dd/MM/yyyy}", hoje.AddDays(-10), hoje.AddDays(-3)), Label(filtro));
            }
        }

        [Fact]
        public void TheLinkTakesAConfirmedRangeAndSelectsTheSpecificEntryWithoutAnotherPopUp()
        {
            using (new BrazilianCulture())
            using (var form = new Form())
            {
                var filtro = Hosted(form);
                DateTime hoje = ServerTime.Now.Date;
                var popUps = new List<string>();
                var raised = new List<Tuple<DateTime, DateTime>>();
                filtro.OnIntervaloSelecionado += (inicio, fim) => raised.Add(Tuple.Create(inicio, fim));
                var link = (LinkLabel)Find(filtro, "lblPeriodoEspecifico");

                using (new ModalCloser(Confirm(hoje, hoje.AddDays(7), popUps)))
                {
                    // Clicking the link opens the pop-up itself. The link text then lacks the word
                    // "de" that follows a preset selection. Filtrar then raises the confirmed
                    // range without opening another pop-up.
                    Mouse.Click(link, 5, 5);
                    Assert.Equal(string.Format("Período selecionado: {0:dd/MM/yyyy} até {1:dd/MM/yyyy}", hoje, hoje.AddDays(7)), link.Text);
                    Mouse.Click(Find(filtro, "btnFiltrar"), 5, 5);
                }
                Assert.Equal(new[] { "Período específico" }, popUps);
                Assert.Equal(Tuple.Create(hoje, hoje.AddDays(7)), Assert.Single(raised));
            }
        }
    }
}
