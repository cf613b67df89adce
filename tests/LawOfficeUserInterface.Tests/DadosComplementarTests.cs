/*
 * Checks DadosComplementarHelper. It builds an input control for a complementary data field from
 * that field's stored values, and reads the control back into stored form. Stored numbers use a
 * dot as the decimal mark whatever the culture, while the control shows them in Brazilian format.
 * Dates are stored as tick counts. With the read-only flag set, the same builders return labels or
 * read-only controls. Every builder is measured with a Graphics drawn from a 1 by 1 bitmap and a
 * generic sans-serif font.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.CalendarCombo;
using LawOfficeUICommon.Controls;
using LawOfficeUserInterface.Common;
using TORMETO.Framework.Windows.Forms;
using TORMETO.LawOffice.Messages;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class DadosComplementarTests
    {
        private readonly DadosComplementarHelper helper = new DadosComplementarHelper(null);
        private readonly Graphics g = Graphics.FromImage(new Bitmap(1, 1));
        private readonly Font f = new Font(FontFamily.GenericSansSerif, 9);

        private static MProcessoValorDadoComplementar[] Valores(params string[] valores)
        {
            // Stored values get ids 10, 11 and so on, in order. The checked-list test reads these
            // ids back from the list items.
            return valores.Select((v, i) => new MProcessoValorDadoComplementar { dsValor = v, cdProcessoValorDadoComplementar = 10 + i }).ToArray();
        }

        private static MItemDadoComplementar[] Itens()
        {
            // Each item is a value and text pair: a with Alfa, b with Beta, c with Gama.
            return new[] { "a:Alfa", "b:Beta", "c:Gama" }.Select(s => new MItemDadoComplementar { dsValor = s.Split(':')[0], dsTexto = s.Split(':')[1] }).ToArray();
        }

        private static MParamValorDadoComplementar Param(params string[] valores)
        {
            return new MParamValorDadoComplementar { Items = Itens(), Valores = Valores(valores) };
        }

        // The combo fills its list once it has a binding context, as on a form.
        private static T OnAForm<T>(T c) where T : Control
        {
            new Form().Controls.Add(c);
            Assert.NotNull(c.BindingContext);
            return c;
        }

        [Fact]
        public void AComplementaryDataFormIsBuiltFromTheStoredValuesAndReadBackInStoredForm()
        {
            using (new BrazilianCulture())
            {
                // With two decimals, the stored 1234.5 shows as 1.234,50 under pt-BR. MaxLength is
                // 16, against 10 with no decimals. The typed 2.345,6 is read back as 2345.6.
                var numero = (TORMETOTextBox)helper.criaTextBoxNumerica(g, f, "n", Valores("1234.5"), false, 2, true);
                Assert.Equal("1.234,50", numero.Text);
                Assert.Equal(16, numero.MaxLength);
                numero.Text = "2.345,6";
                Assert.Equal("2345.6", helper.RetornaValorCtrlDadoComplementar(numero, 1));

                // The combo shows the text for the stored value b, but reading it back returns the
                // value b, not the text.
                var combo = OnAForm((TORMETOComboBox)helper.criaComboBox(g, f, "c", Param("b"), false, true));
                Assert.Equal("Beta", combo.Text);
                Assert.Equal("b", helper.RetornaValorCtrlDadoComplementar(combo, 2));

                // The date is stored as ticks and the control shows the full date and time.
                // Reading it back gives the ticks of midnight, so the 14:30 is dropped.
                var ticks = new DateTime(2024, 3, 5, 14, 30, 0).Ticks.ToString();
                var data = (CalendarCombo)helper.criaDataHora(g, f, "d", Valores(ticks), false, false);
                Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), data.Value);
                Assert.Equal(new DateTime(2024, 3, 5).Ticks.ToString(), helper.RetornaValorCtrlDadoComplementar(data, 3));

                // With b and c checked, those items carry ids 10 and 11 from the stored values,
                // and the unchecked a carries 0. The required flag is passed on to the list.
                var lista = (ExCheckedListBox)helper.criaCheckedListBox(g, f, "l", Itens(), Valores("b", "c"), false, true);
                Assert.Equal(new[] { "b", "c" }, (string[])helper.RetornaValorCtrlDadoComplementar(lista, 4));
                Assert.Equal(new[] { 0, 10, 11 }, lista.Items.Cast<MItemDadoComplementar2>().Select(i => i.cdProcessoValorDadoComplementar));
                Assert.True(lista.Required);

                // Spaces around the text are trimmed when it is read back.
                var texto = (TORMETOTextBox)helper.criaTextBox(g, f, "t", Valores("  nome "), 20, false, false, true, new SizeF(200, 100));
                Assert.Equal("nome", helper.RetornaValorCtrlDadoComplementar(texto, 5));
            }
        }

        [Fact]
        public void BlankOrUnchosenValuesAreReadBackAsNull()
        {
            using (new BrazilianCulture())
            {
                // With nothing stored, the combo shows its placeholder and reads back as null.
                var combo = OnAForm((TORMETOComboBox)helper.criaComboBox(g, f, "c", Param(), false, false));
                Assert.Equal("<selecione>", combo.Text);
                Assert.Null(helper.RetornaValorCtrlDadoComplementar(combo, 1));

                var data = (CalendarCombo)helper.criaDataHora(g, f, "d", Valores(), false, false);
                Assert.True(data.IsNullDate);
                Assert.Null(helper.RetornaValorCtrlDadoComplementar(data, 2));
                // An empty date is null, unless the field is required, in which case it starts at
                // today.
                var obrigatoria = (CalendarCombo)helper.criaDataHora(g, f, "d", Valores(), false, true);
                Assert.Equal(DateTime.Today, obrigatoria.Value.Date);

                // A numeric field built from null values and left as whitespace reads back as
                // null.
                var numero = (TORMETOTextBox)helper.criaTextBoxNumerica(g, f, "n", null, false, 2, false);
                numero.Text = "  ";
                Assert.Null(helper.RetornaValorCtrlDadoComplementar(numero, 3));

                // An empty checked list reads back as an empty array, not null.
                var lista = helper.criaCheckedListBox(g, f, "l", Itens(), Valores(), false, false);
                Assert.Empty((string[])helper.RetornaValorCtrlDadoComplementar(lista, 4));
            }
        }

        [Fact]
        public void WholeNumbersKeepTheirLengthAndAreStoredAsTyped()
        {
            // This runs without BrazilianCulture. With no decimals, the stored 42 is shown and
            // read back unchanged, and MaxLength is 10.
            var numero = (TORMETOTextBox)helper.criaTextBoxNumerica(g, f, "n", Valores("42"), false, 0, true);
            Assert.Equal("42", numero.Text);
            Assert.Equal(10, numero.MaxLength);
            numero.Text = "1234";
            Assert.Equal("1234", helper.RetornaValorCtrlDadoComplementar(numero, 1));
        }

        [Fact]
        public void ReadOnlyValuesAreShownAsLabelsWithARedMarkWhenEmpty()
        {
            using (new BrazilianCulture())
            {
                // The read-only builders still show formatted values: the number and the date in
                // Brazilian format, and the combo's text.
                Assert.Equal("1.234,50", helper.criaTextBoxNumerica(g, f, "n", Valores("1234.5"), true, 2, true).Text);
                Assert.Equal("Beta", helper.criaComboBox(g, f, "c", Param("b"), true, true).Text);
                Assert.Equal("05/03/2024", helper.criaDataHora(g, f, "d", Valores(new DateTime(2024, 3, 5).Ticks.ToString()), true, true).Text);

                // A read-only text field with no value becomes a red label reading [Sem valor].
                Control vazio = helper.criaTextBox(g, f, "t", Valores(), 20, true, false, true, new SizeF(200, 100));
                Assert.IsType<TORMETOLabel>(vazio);
                Assert.Equal("[Sem valor]", vazio.Text);
                Assert.Equal(Color.Red, vazio.ForeColor);

                // This overload takes the text directly, and both calls pass the same size. Two
                // lines give a WrapLabel; twenty lines give a TORMETOTextBox with a Fixed3D
                // border.
                Control curto = helper.criaTextBox(g, f, "t", "linha 1\nlinha 2", 20, true, true, false, false, new SizeF(200, 100));
                Assert.IsType<WrapLabel>(curto);
                Control longo = helper.criaTextBox(g, f, "t", string.Join("\n", Enumerable.Repeat("linha", 20)), 20, true, true, false, false, new SizeF(200, 100));
                Assert.Equal(BorderStyle.Fixed3D, ((TORMETOTextBox)longo).BorderStyle);
            }
        }

        [Fact]
        public void AReadOnlyCheckedListShowsTheStoredValuesButRefusesChanges()
        {
            // Read-only overrides the required flag. The stored a stays the only checked item,
            // because checking b and unchecking a are both ignored.
            var lista = (ExCheckedListBox)helper.criaCheckedListBox(g, f, "l", Itens(), Valores("a"), true, true);
            Assert.False(lista.Required);
            Assert.Equal(new[] { 0 }, lista.CheckedIndices.Cast<int>());
            lista.SetItemChecked(1, true);
            lista.SetItemChecked(0, false);
            Assert.Equal(new[] { "a" }, (string[])helper.RetornaValorCtrlDadoComplementar(lista, 1));
        }
    }
}
