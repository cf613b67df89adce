/*
 * Checks Util's parsing, date, attachment-size, assembly-lookup, control-tree and list helpers,
 * and PropertyComparer. Util chooses its money patterns in its static initializer, so
 * EscolhePadroes reruns that initializer while Sob has swapped in a given culture. The constructor
 * and Dispose both choose pt-BR patterns around every test. A test that needs other patterns calls
 * EscolhePadroes with its culture and then runs its assertions inside Sob with that same culture.
 * Parsing and patterns then agree, and Dispose puts pt-BR back for the next test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LawOfficeUICommon.Common;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    /// <summary>
    /// xUnit builds a new instance per test and calls Dispose after it, so the pattern reset
    /// brackets every test while Util's static state carries across them.
    /// </summary>
    public class UtilTests : IDisposable
    {
        // Util picks its money patterns once, from the culture of its first user; the client starts
        // under Brazilian settings, so each test here makes that choice again under them.
        public UtilTests()
        {
            EscolhePadroes("pt-BR");
        }

        public void Dispose()
        {
            // Undoes a test that chose other patterns, such as the en-US one, so the next test
            // does not inherit them through Util's static fields.
            EscolhePadroes("pt-BR");
        }

        private static void EscolhePadroes(string cultura)
        {
            // TypeInitializer is the static constructor; invoking it on the existing type assigns
            // Util's static fields again, this time under the culture Sob has set.
            Sob(cultura, () => typeof(Util).TypeInitializer.Invoke(null, null));
        }

        // Mono's Application.CurrentCulture, read by Util, is the thread's UI culture.
        private static void Sob(string cultura, Action acao)
        {
            var thread = System.Threading.Thread.CurrentThread;
            // Both cultures are saved before either is overwritten, so the finally block restores
            // the exact earlier pair even when acao throws.
            var atual = new[] { thread.CurrentCulture, thread.CurrentUICulture };
            // The chained assignment gives both the formatting culture and the UI culture the same
            // new CultureInfo.
            thread.CurrentCulture = thread.CurrentUICulture = new System.Globalization.CultureInfo(cultura);
            try { acao(); }
            finally { thread.CurrentCulture = atual[0]; thread.CurrentUICulture = atual[1]; }
        }

        [Fact]
        public void ConversionsAndDatesUnderBrazilianSettings()
        {
            // All parsing below runs inside the BrazilianCulture scope, which ends with the block.
            using (new BrazilianCulture())
            {
                decimal valor;
                // Dot is the thousands group and comma the decimal mark, so "1.234,56" reads as
                // 1234.56.
                Assert.True(Util.ConvertStringToDecimalZero("1.234,56", out valor));
                Assert.Equal(1234.56m, valor);
                DateTime data;
                Assert.True(Util.ConvertStringToDateTime("31/12/2023", "dd/MM/yyyy", out data));
                Assert.Equal(new DateTime(2023, 12, 31), data);
                // May 17 falls in the second quarter, so the pair runs from April 1 to June 30.
                Assert.Equal(new[] { new DateTime(2023, 4, 1), new DateTime(2023, 6, 30) }, Util.DatesOfQuarter(new DateTime(2023, 5, 17)));
                long numeros;
                // Only the digits are kept, in order, and read as one long; the parentheses, space
                // and hyphen are dropped, giving 1134567890.
                Assert.True(Util.ExtractNumbersFromString("(11) 3456-7890", out numeros));
                Assert.Equal(1134567890L, numeros);
            }
        }

        /// <summary>
        /// ConvertStringToDecimalZero takes unsigned amounts: "12,50" passes, while "12,5", "-3",
        /// the dot-decimal "1,234.56" and null fail. ConvertStringToDecimalZero2 also takes a
        /// leading or trailing minus ("12,50-" gives -12.50), one decimal digit and a bare "7", but
        /// not "--7". Each refused input leaves 0 in the out value.
        /// </summary>
        [Theory]
        [InlineData(false, "1.234,56", true, "1234.56")]
        [InlineData(false, "12,50", true, "12.50")]
        [InlineData(false, "12,5", false, "0")]
        [InlineData(false, "-3", false, "0")]
        [InlineData(false, "1,234.56", false, "0")]
        [InlineData(false, null, false, "0")]
        [InlineData(true, "-1.234,5", true, "-1234.5")]
        [InlineData(true, "12,50-", true, "-12.50")]
        [InlineData(true, "7", true, "7")]
        [InlineData(true, "--7", false, "0")]
        public void DecimalFollowsTheBrazilianMoneyPattern(bool comSinal, string texto, bool aceito, string esperado)
        {
            using (new BrazilianCulture())
            {
                decimal valor;
                Assert.Equal(aceito, comSinal ? Util.ConvertStringToDecimalZero2(texto, out valor) : Util.ConvertStringToDecimalZero(texto, out valor));
                // Attribute arguments cannot be decimal literals, so the expected value travels as
                // a string and is parsed with the invariant culture.
                Assert.Equal(decimal.Parse(esperado, System.Globalization.CultureInfo.InvariantCulture), valor);
            }
        }

        [Fact]
        public void DotDecimalSettingsChooseTheDotPattern()
        {
            // Reruns the initializer under en-US, so Util now expects comma groups and dot
            // decimals until Dispose restores pt-BR.
            EscolhePadroes("en-US");
            // The assertions run under en-US too, the same culture the patterns were chosen with.
            Sob("en-US", () =>
            {
                decimal valor;
                Assert.True(Util.ConvertStringToDecimalZero("1,234.56", out valor));
                Assert.Equal(1234.56m, valor);
                // Once the dot pattern is chosen, the Brazilian form is refused.
                Assert.False(Util.ConvertStringToDecimalZero("1.234,56", out valor));
            });
        }

        /// <summary>
        /// The int converters accept only plain digits that fit an int, and every failure sets
        /// int.MinValue. "9999999999" is above int.MaxValue (2147483647), so it fails as an int but
        /// fits a long.
        /// </summary>
        [Theory]
        [InlineData("123", true, 123)]
        [InlineData("-5", false, int.MinValue)]
        [InlineData("12a", false, int.MinValue)]
        [InlineData("9999999999", false, int.MinValue)]
        [InlineData(null, false, int.MinValue)]
        public void IntegersAreUnsignedDigits(string texto, bool aceito, int esperado)
        {
            int valor;
            Assert.Equal(aceito, Util.ConvertStringToInt(texto, out valor));
            Assert.Equal(esperado, valor);
            Assert.Equal(aceito, Util.ConvertObjectToInt(texto, out valor));
            Assert.Equal(esperado, valor);
            long longo;
            // This is why the long check ORs in the "9999999999" row: only ConvertStringToLong
            // accepts it.
            Assert.Equal(aceito || texto == "9999999999", Util.ConvertStringToLong(texto, out longo));
        }

        /// <summary>
        /// 2024 is a leap year and 2023 is not, so only the first date fits "dd/MM/yyyy". Rejected
        /// input, null included, leaves DateTime.MinValue.
        /// </summary>
        [Theory]
        [InlineData("29/02/2024", true)]
        [InlineData("29/02/2023", false)]
        [InlineData(null, false)]
        public void DateMustFitTheFormat(string texto, bool aceito)
        {
            DateTime data;
            Assert.Equal(aceito, Util.ConvertStringToDateTime(texto, "dd/MM/yyyy", out data));
            Assert.Equal(aceito ? new DateTime(2024, 2, 29) : DateTime.MinValue, data);
        }

        /// <summary>
        /// "007" gives 7 because leading zeros vanish. Text with no digits fails, and 20 digits
        /// exceed long.MaxValue (19 digits), so that case fails too; both failures leave 0.
        /// </summary>
        [Theory]
        [InlineData("007", true, 7L)]
        [InlineData("sem números", false, 0L)]
        [InlineData("12345678901234567890", false, 0L)]
        public void DigitsAreExtracted(string texto, bool aceito, long esperado)
        {
            long valor;
            Assert.Equal(aceito, Util.ExtractNumbersFromString(texto, out valor));
            Assert.Equal(esperado, valor);
        }

        /// <summary>
        /// Each row puts a mid-month date in its quarter; month 9, for example, lies in
        /// July–September, which ends on the 30th.
        /// </summary>
        [Theory]
        [InlineData(1, 1, 3, 31)]
        [InlineData(4, 4, 6, 30)]
        [InlineData(9, 7, 9, 30)]
        [InlineData(12, 10, 12, 31)]
        public void QuarterRunsFromItsFirstToItsLastDay(int mes, int primeiro, int ultimo, int dia)
        {
            // The date carries 10:30, yet the expected bounds are at midnight, so DatesOfQuarter
            // drops the time of day.
            var trimestre = Util.DatesOfQuarter(new DateTime(2024, mes, 15, 10, 30, 0));
            Assert.Equal(new[] { new DateTime(2024, primeiro, 1), new DateTime(2024, ultimo, dia) }, trimestre);
        }

        [Theory]
        [InlineData(2024, 2, 15, 29)]
        [InlineData(2023, 2, 28, 28)]
        [InlineData(2023, 1, 31, 31)]
        [InlineData(2023, 12, 1, 31)]
        public void MonthBounds(int ano, int mes, int dia, int ultimo)
        {
            // The DateTime overloads keep the 9:00 time and move only the day; for 2024-02-15 the
            // last day is the 29th.
            var data = new DateTime(ano, mes, dia, 9, 0, 0);
            Assert.Equal(new DateTime(ano, mes, 1, 9, 0, 0), Util.GetFirstDayOfMonth(data));
            Assert.Equal(new DateTime(ano, mes, ultimo, 9, 0, 0), Util.GetLastDayOfMonth(data));
            // The month-number overloads use the current year at midnight, so the expected values
            // are built from DateTime.Now.Year.
            var esteAno = DateTime.Now.Year;
            Assert.Equal(new DateTime(esteAno, mes, 1), Util.GetFirstDayOfMonth(mes));
            Assert.Equal(new DateTime(esteAno, mes, DateTime.DaysInMonth(esteAno, mes)), Util.GetLastDayOfMonth(mes));
        }

        /// <summary>
        /// 53477376 bytes is accepted silently; one byte more is refused and shows exactly one
        /// message naming the file.
        /// </summary>
        [Theory]
        [InlineData(53477376, false)]
        [InlineData(53477377, true)]
        public void AttachmentOverTheLimitIsRefusedWithAMessage(long bytes, bool recusado)
        {
            using (var caixas = new ModalCloser())
            {
                Assert.Equal(recusado, Util.verificaTamanhoMaximoAnexos(bytes, "peticao.pdf"));
                // An accepted file expects an empty list of message texts.
                Assert.Equal(recusado ? new[] { "Não foi possível incluir o arquivo peticao.pdf, pois seu tamanho ultrapassou o limite de 50 MB." } : new string[0], caixas.Texts);
            }
        }

        /// <summary>
        /// The application's own assembly is found by name, and a name that does not exist returns
        /// false.
        /// </summary>
        [Theory]
        [InlineData("LawOfficeUserInterface.dll", true)]
        [InlineData("NaoExiste.dll", false)]
        public void AppAssemblyIsLookedUpInTheAppFolder(string nome, bool existe)
        {
            Assert.Equal(existe, Util.ExistsAppAssemblies(nome));
        }

        /// <summary>
        /// A minimal ISite whose DesignMode is always true; assigning it to a control's Site makes
        /// that control report design mode.
        /// </summary>
        private class SiteDeDesenho : ISite
        {
            public IComponent Component { get; set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void ParentsAreFoundByTypeAndCheckedForDesignMode()
        {
            using (var form = new Form())
            {
                var painel = new Panel();
                var usuario = new UserControl();
                var botao = new Button();
                form.Controls.Add(painel);
                painel.Controls.Add(usuario);
                usuario.Controls.Add(botao);

                // The walk starts at the button's parent and returns the first ancestor of the
                // given type or a derived one. UserControl derives from ScrollableControl, so it
                // is found before the Panel above it.
                Assert.Same(usuario, Util.FindNextParentControl(botao, typeof(ScrollableControl)));
                Assert.Same(painel, Util.FindNextParentControl(botao, typeof(Panel)));
                Assert.Same(form, Util.FindNextParentControl(botao, typeof(Form)));
                // The starting control itself is never matched, so searching a Button's ancestors
                // for Button gives null.
                Assert.Null(Util.FindNextParentControl(botao, typeof(Button)));

                Assert.False(Util.CheckIfParentInDesignMode(botao));
                Assert.False(Util.CheckInDesignModeByProcess());
                painel.Site = new SiteDeDesenho { Component = painel };
                // With the panel's site set, the button has an ancestor in design mode.
                Assert.True(Util.CheckIfParentInDesignMode(botao));
                // The panel's own design mode does not count, because only its ancestors are
                // checked.
                Assert.False(Util.CheckIfParentInDesignMode(painel));
            }
        }

        /// <summary>
        /// Base type for the list conversions and for the comparer; ProcessoJudicial derives from
        /// it.
        /// </summary>
        public class Processo { public string Numero { get; set; } public int Id { get; set; } }

        public class ProcessoJudicial : Processo { }

        [Fact]
        public void ListsAreConvertedToTheBaseType()
        {
            var origem = new List<ProcessoJudicial> { new ProcessoJudicial { Id = 1 }, new ProcessoJudicial { Id = 2 } };
            IList<Processo> convertida = origem.ToListOfType<ProcessoJudicial, Processo>();
            // Removing from the converted list leaves origem at two items, so the result is a new
            // list that still holds the same element references.
            convertida.RemoveAt(0);
            Assert.Equal(2, origem.Count);
            Assert.Same(origem[1], convertida[0]);
            Assert.Equal(origem.Cast<Processo>(), origem.ToListOfTypeCast<ProcessoJudicial, Processo>());
            // ToListOfType also works on a lazy sequence from Where, not only on a List.
            Assert.Equal(origem.Cast<Processo>(), origem.Where(p => true).ToListOfType<ProcessoJudicial, Processo>());
        }

        [Fact]
        public void PropertyComparerComparesByTheNamedProperty()
        {
            var comparador = new PropertyComparer<Processo>("Numero");
            var lista = new[]
            {
                new Processo { Id = 1, Numero = "001" }, new Processo { Id = 2, Numero = "001" },
                new Processo { Id = 3 }, new Processo { Id = 4 }, new Processo { Id = 5, Numero = "002" },
            };
            // Distinct keeps the first item for each Numero: Ids 1 and 2 share "001", so 1 stays.
            // Ids 3 and 4 both have null, so 3 stays. Id 5 has "002".
            Assert.Equal(new[] { 1, 3, 5 }, lista.Distinct(comparador).Select(p => p.Id));
            Assert.False(comparador.Equals(lista[0], lista[2]));
            // A null property value hashes to 0.
            Assert.Equal(0, comparador.GetHashCode(lista[2]));
            // A property name the type lacks fails in the constructor with ArgumentException.
            Assert.Throws<ArgumentException>(() => new PropertyComparer<Processo>("Vara"));
        }
    }
}
