/*
 * Builds WinForms controls for a process's complementary data fields and reads their values back
 * as strings for storage. Each cria method takes the stored MProcessoValorDadoComplementar values
 * and converts the first one through getValorDadosComplementar, which falls back to a per-type
 * default. It then returns an editable control or, when read-only, a label that shows "[Sem
 * valor]" in red for empty text. Graphics and Font are used only to measure text so that widths
 * fit the font. RetornaValorCtrlDadoComplementar is the reverse path: it dispatches on the
 * control's runtime type name and writes dates as tick strings and decimals in en-US format, which
 * is what the read side parses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TORMETO.LawOffice.Messages;
using TORMETO.Framework.Windows.Forms.Helper;
using TORMETO.Framework.Windows.Forms;
using Janus.Windows.CalendarCombo;
using TORMETO.Framework;
using System.Globalization;

namespace LawOfficeUICommon.Controls
{
    class DadosComplementarHelper
    {
        private Control _parent;

        public DadosComplementarHelper(Control parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// A width of 0 means the label is sized to the placeholder text plus 10 pixels of padding;
        /// any other width is used as given. Height is fixed at 16 pixels. Null or empty text shows
        /// the placeholder in red, so an empty read-only field stays visible.
        /// </summary>
        public TORMETOLabel criaLabel(Graphics g, Font f, string name, string text, int width)
        {
            if (width == 0)
            {
                width = (int)g.MeasureString("[Sem valor]", f).Width + 10;
            }
            TORMETOLabel label = new TORMETOLabel();
            label.Name = name;
            label.Font = f;
            label.Size = new Size(width, 16);
            if (text == null || text == String.Empty)
            {
                label.Text = "[Sem valor]";
                label.ForeColor = Color.Red;
            }
            else
            {
                label.Text = text;
            }
            return label;
        }

        /// <summary>
        /// Uses the same sizing and placeholder rules as criaLabel but returns a WrapLabel, which
        /// criaTextBox uses for read-only multiline text that fits its area.
        /// </summary>
        public WrapLabel criaWrapLabel(Graphics g, Font f, string name, string text, int width)
        {
            if (width == 0)
            {
                width = (int)g.MeasureString("[Sem valor]", f).Width + 10;
            }
            WrapLabel label = new WrapLabel();
            label.Name = name;
            label.Font = f;
            label.Size = new Size(width, 16);
            if (text == null || text == String.Empty)
            {
                label.Text = "[Sem valor]";
                label.ForeColor = Color.Red;
            }
            else
            {
                label.Text = text;
            }
            return label;
        }

        public Control criaCheckedListBox(Graphics g, Font f, string name, MItemDadoComplementar[] items, MProcessoValorDadoComplementar[] valores, bool readOnly, bool required)
        {
            // cria controle
            MItemDadoComplementar2[] items2 = MessageHelper.BaseToChild(items, typeof(MItemDadoComplementar2)) as MItemDadoComplementar2[];
            // The items are first converted to MItemDadoComplementar2 so that each entry can carry
            // the cdProcessoValorDadoComplementar of a stored value.
            LawOfficeUserInterface.Common.ExCheckedListBox clb = new LawOfficeUserInterface.Common.ExCheckedListBox();
            clb.Font = f;
            clb.Name = name;
            clb.Items.AddRange(items2);
            // Required is set only when the list is editable.
            clb.Required = !readOnly && required;
            clb.ReadOnly = readOnly;
            // The height is 18 pixels per item, capped at 96. For example, 3 items give 54 pixels,
            // while 8 items would give 144 and are capped at 96, so longer lists scroll.
            clb.Height = clb.Items.Count * 18 > 96 ? 96 : clb.Items.Count * 18;
            clb.IsAccessible = false;
            for (int i = 0; i < clb.Items.Count; i++)
            {
                // Every stored value is compared with every item by dsValor. A match checks the
                // item and copies the stored code into it. If two stored values share a dsValor,
                // the later one's code is kept.
                foreach (MProcessoValorDadoComplementar cmpValor in valores)
                {
                    if (((MItemDadoComplementar2)clb.Items[i]).dsValor == cmpValor.dsValor)
                    {
                        ((MItemDadoComplementar2)clb.Items[i]).cdProcessoValorDadoComplementar = cmpValor.cdProcessoValorDadoComplementar;
                        clb.SetItemChecked(i, true);
                    }
                }
                // busca maior texto
                if ((int)(g.MeasureString(clb.Items[i].ToString(), f).Width + 40) > clb.Width)
                {
                    // The width grows to the longest item text plus 40 pixels and never drops
                    // below the control's starting width.
                    clb.Width = (int)g.MeasureString(clb.Items[i].ToString(), f).Width + 40;
                }
            }
            clb.IsAccessible = true;
            clb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            return clb;
        }

        /// <summary>
        /// Cria controle para MProcessoValorDadoComplementar com múltiplos campos
        /// </summary>
        public Control criaTextBox(Graphics g, Font f, string name, MProcessoValorDadoComplementar[] values, int size, bool readOnly, bool multiline, bool required, SizeF maxSizeControl)
        {
            // Only the first stored value is used; with no values the text becomes "". This
            // overload always anchors to the right.
            string text = (string)getValorDadosComplementar(values, typeof(string));

            return criaTextBox(g, f, name, text, size, readOnly, multiline, required, true, maxSizeControl);
        }

        public Control criaTextBox(Graphics g, Font f, string name, string text, int size, bool readOnly, bool multiline, bool required, bool rightAnchor, SizeF maxSizeControl)
        {
            TORMETOTextBox textBox = new TORMETOTextBox();
            textBox.Font = f;
            textBox.Name = name;
            // A size of int.MinValue caps input at 250 characters. Otherwise size is both the
            // character limit and, on the next line, the width counted in widths of "W".
            textBox.MaxLength = size == int.MinValue ? 250 : size;
            // configura o controle
            textBox.Size = new Size((int)(g.MeasureString("W", f).Width * size), 16);
            textBox.ReadOnly = readOnly;
            textBox.Required = !readOnly && required;
            if (multiline)
            {
                textBox.Multiline = true;
                textBox.WordWrap = true;
                // A multiline box is four times the 16-pixel height, so 64 pixels, and its text
                // goes through FormataMascara with DESCRITIVO.
                textBox.Height = textBox.Height * 4;
                textBox.ScrollBars = ScrollBars.Vertical;
                textBox.Text = FormaterHelper.FormataMascara(text, ValidationTypeEnum.DESCRITIVO, 0);
            }
            else
            {
                // A read-only single-line box has no border.
                textBox.BorderStyle = textBox.ReadOnly ? BorderStyle.None : BorderStyle.FixedSingle;
                textBox.Text = text;
            }
            if (rightAnchor)
            {
                textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }
            else
            {
                textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            // A read-only single-line field is returned as a label with the text box's width and
            // text, and the text box itself is dropped.
            if (textBox.ReadOnly && !textBox.Multiline)
            {
                // controle invertido
                return criaLabel(g, f, name, textBox.Text, textBox.Width);
            }
            else if (textBox.ReadOnly && textBox.Multiline)
            {
                // The preferred height is measured at the maximum width. If it plus 5 pixels
                // exceeds the available height, the read-only text box is kept so its vertical
                // scrollbar works. Otherwise a wrapping label with the same 3D border and anchor
                // replaces it.
                if (textBox.GetPreferredSize(new Size((int)Math.Ceiling(maxSizeControl.Width), 0)).Height + 5 > maxSizeControl.Height)
                {
                    textBox.BorderStyle = BorderStyle.Fixed3D;
                    return textBox;
                }
                else
                {
                    WrapLabel label = criaWrapLabel(g, f, name, textBox.Text, textBox.Width);
                    label.BorderStyle = BorderStyle.Fixed3D;
                    label.Anchor = textBox.Anchor;
                    return label;
                }
            }
            else
            {
                return textBox;
            }
        }

        public Control criaComboBox(Graphics g, Font f, string name, MParamValorDadoComplementar param, bool readOnly, bool required)
        {
            // The stored value is an item key (dsValor), and the loop swaps it for that item's
            // display text (dsTexto). If no item matches, text keeps the raw stored value and item
            // stays null.
            string text = (string)getValorDadosComplementar(param.Valores, typeof(string));
            MItemDadoComplementar item = null;
            foreach (MItemDadoComplementar item2 in param.Items)
            {
                if (item2.dsValor != null && item2.dsValor.Equals(text))
                {
                    text = item2.dsTexto;
                    item = item2;
                    break;
                }
            }
            if (readOnly)
            {
                // The read-only width is the width of "W" times the number of characters.
                return criaLabel(g, f, name, text, (int)g.MeasureString("W", f).Width * text.Length);
            }
            else
            {
                TORMETOComboBox cb = new TORMETOComboBox();
                cb.Name = name;
                cb.Font = f;
                cb.DisplayMember = "Text";
                cb.ValueMember = "Value";
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Tag = param;
                cb.Required = !readOnly && required;
                // A matched item becomes the DefaultValue, so the combo opens on the stored value.
                // Without a match, "<selecione>" is set as the default item.
                if (item != null)
                {
                    cb.DefaultValue = item.dsValor;
                    cb.ShowDefaultItemOrDefaultValueIfNoSelected = true;
                }
                else
                {
                    cb.DefaulItem = "<selecione>";
                }
                // The data source is assigned after the default settings are in place.
                cb.DataSource = CarregaDataSourceComboBox(param);
                cb.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                return cb;
            }
        }

        public BindListObject[] CarregaDataSourceComboBox(MParamValorDadoComplementar param)
        {
            // Items are bound with dsValor as the value and dsTexto as the display text, with
            // "<Selecione>" passed as the placeholder text.
            return BindCastHelper.FormatDataSource(param.Items, "dsValor", "dsTexto", "<Selecione>", MessageType.MENSAGEM_DEFAULT, ValidationTypeEnum.DESCRITIVO, 0);
        }

        public Control criaDataHora(Graphics g, Font f, string name, MProcessoValorDadoComplementar[] values, bool readOnly, bool required)
        {
            // The stored value is a DateTime tick count. A value of 0 or a missing value means no
            // date, because the default for long is 0.
            long num = (long)getValorDadosComplementar(values, typeof(long));
            if (readOnly)
            {
                string str;
                if (num > 0) { str = new DateTime(num).ToString("dd/MM/yyyy"); }
                else { str = string.Empty; }
                // The label width is measured on "WW/WW/WWWW" so that any dd/MM/yyyy date fits.
                return criaLabel(g, f, name, str, (int)g.MeasureString("WW/WW/WWWW", f).Width);
            }
            CalendarCombo data = new CalendarCombo();

            data.Font = f;
            data.Name = name;

            // Only optional dates can be cleared, using the null button labelled "Limpar".
            data.Nullable = !required;
            data.ShowNullButton = !required;
            data.NullButtonText = "Limpar";

            // A required date with nothing stored starts at the current date and time, so a
            // required field never opens empty.
            if (num > 0)
            {
                data.Value = new DateTime(num);
            }
            else if (required)
            {
                data.Value = DateTime.Now;
            }
            else
            {
                data.IsNullDate = true;
            }

            // readOnly is false at this point, because the read-only case returned above.
            data.ReadOnly = readOnly;
            data.Size = new Size(110, 16);
            data.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            return data;
        }

        public Control criaTextBoxNumerica(Graphics g, Font f, string name, MProcessoValorDadoComplementar[] values,
            bool readOnly, int decimalSize, bool required)
        {
            TORMETOTextBox num = new TORMETOTextBox();
            num.Font = f;
            num.Name = name;
            num.ReadOnly = readOnly;
            num.ValidationType = ValidationTypeEnum.NUMERO;
            num.DecimalSize = decimalSize;
            num.Required = !readOnly && required;
            num.BorderStyle = num.ReadOnly ? BorderStyle.None : BorderStyle.FixedSingle;
            // For integers, MaxLength is the 10 digits of int.MaxValue. With decimals, it is the
            // length of int.MaxValue formatted with group separators and decimalSize zeros. For
            // example, decimalSize 2 gives "2,147,483,647.00", which is 16 characters when the
            // separators are one character each.
            num.MaxLength = decimalSize <= 0 ? int.MaxValue.ToString().Length : String.Format("{0:###,##0." + new string('0', decimalSize <= 0 ? 2 : decimalSize) + "}", int.MaxValue).Length;
            // Editable numeric boxes use right-to-left so that digits line up on the right.
            num.RightToLeft = num.ReadOnly ? RightToLeft.No : RightToLeft.Yes;
            if (decimalSize > 0)
            {
                num.Size = new Size((int)g.MeasureString("999.999.999.999,99", f).Width, 16);
                // The stored text is parsed as en-US and shown with the current culture's
                // separators and always two decimal places.
                num.Text = ((decimal)getValorDadosComplementar(values, typeof(decimal))).ToString("###,##0.00", Application.CurrentCulture.NumberFormat);
                num.RangeMinValue = long.MinValue.ToString();
                num.RangeMaxValue = long.MaxValue.ToString();
            }
            else
            {
                num.Size = new Size((int)g.MeasureString(int.MaxValue.ToString(), f).Width, 16);
                // Without decimals, the stored value is read as an int and limited to the int
                // range.
                num.Text = ((int)getValorDadosComplementar(values, typeof(int))).ToString();
                num.RangeMinValue = int.MinValue.ToString();
                num.RangeMaxValue = int.MaxValue.ToString();
            }
            num.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            if (num.ReadOnly)
            {
                // A read-only number is returned as a label that shows the formatted text.
                return criaLabel(g, f, name, num.Text, num.Width);
            }
            else
            {
                return num;
            }
        }

        /// <summary>
        /// Converts the first stored dsValor to tipoRetorno. decimal is parsed with en-US rules, so
        /// "1234.5" gives 1234.5 in any UI culture, while other types go through CastToMessage. A
        /// parse exception or a null result falls back to a default, so callers can unbox the
        /// result directly.
        /// </summary>
        private static object getValorDadosComplementar(MProcessoValorDadoComplementar[] values, Type tipoRetorno)
        {
            bool falha = false;
            object value = null;
            if (values != null && values.Length > 0)
            {
                if (tipoRetorno == typeof(decimal))
                {
                    // o casting para decimal não é suportado
                    try
                    {
                        value = decimal.Parse(values[0].dsValor, new CultureInfo("en-US"));
                    }
                    catch (Exception) { falha = true; }
                }
                else
                {
                    // casting para os outros tipos
                    try
                    {
                        value = BindCastHelper.CastToMessage(values[0].dsValor, tipoRetorno);
                    }
                    catch (Exception) { falha = true; }
                }
            }
            if (value == null || falha)
            {
                // Defaults are chosen by the upper-cased Type.Name: String gives "", Int32 gives
                // 0, Int64 gives 0L, Decimal gives 0m and DateTime gives the current time. Types
                // not listed stay null.
                switch (tipoRetorno.Name.ToUpper())
                {
                    case "STRING": value = ""; break;
                    case "BOOL": value = false; break;
                    case "INT32": value = 0; break;
                    case "INT64": value = (long)0; break;
                    case "FLOAT": value = (float)0; break;
                    case "DECIMAL": value = 0.0m; break;
                    case "DATETIME": value = DateTime.Now; break;
                }
            }
            return value;
        }

        private void c_HandleCreated(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(TORMETOComboBox))
            {
                TORMETOComboBox c = (TORMETOComboBox)sender;
            }
        }

        /// <summary>
        /// Matches on the control's runtime type name, so only these exact class names are
        /// recognised and any other control returns null. The result is a string or null for text
        /// boxes, dates and combos, and a string array for checked lists.
        /// </summary>
        public object RetornaValorCtrlDadoComplementar(Control c, int cdParamDadoComplementar)
        {
            if (c.GetType().Name == typeof(TORMETOTextBox).Name)
            {
                string dsValor_no_banco = null;
                TORMETOTextBox p = (TORMETOTextBox)c;
                // Blank or whitespace-only text is stored as null rather than as an empty string.
                if (p.Text.Trim() != string.Empty) // testa se veio preenchido
                {
                    if (p.ValidationType == ValidationTypeEnum.NUMERO)
                    {
                        // Integers are stored as typed. Decimals are converted and rewritten in
                        // en-US format, the same format getValorDadosComplementar parses when
                        // reading.
                        if (p.DecimalSize == 0) // se não houver decimais, não converte pra decimal
                        {
                            dsValor_no_banco = p.Text.Trim();
                        }
                        else
                        {
                            dsValor_no_banco = ((decimal)BindCastHelper.CastToMessage(p.Text.Trim(), typeof(decimal))).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        }
                    }
                    else
                    {
                        dsValor_no_banco = p.Text.Trim();
                    }
                }
                return dsValor_no_banco;
            }
            else if (c.GetType().Name == typeof(CheckedListBox).Name || c.GetType().Name == typeof(LawOfficeUserInterface.Common.ExCheckedListBox).Name)
            {
                CheckedListBox cb = (CheckedListBox)c;
                System.Collections.ArrayList values = new System.Collections.ArrayList();
                // Only checked items contribute their dsValor; with nothing checked the result is
                // an empty array.
                for (int i = 0; i < cb.CheckedItems.Count; i++)
                {
                    MItemDadoComplementar2 value = (MItemDadoComplementar2)cb.CheckedItems[i];
                    values.Add(value.dsValor);
                }
                return values.ToArray(typeof(string)) as string[];
            }
            else if (c.GetType().Name == typeof(CalendarCombo).Name)
            {
                CalendarCombo data = (CalendarCombo)c;
                // A null date or DateTime.MinValue gives null. Otherwise the time part is dropped
                // and the ticks of midnight are returned as text, which matches the tick count
                // criaDataHora reads.
                if (!data.IsNullDate && data.Value != DateTime.MinValue)
                {
                    return data.Value.Date.Ticks.ToString();
                }
                else
                {
                    return null;
                }
            }
            else if (c.GetType().Name == typeof(TORMETOComboBox).Name)
            {
                TORMETOComboBox cb = (TORMETOComboBox)c;
                // SelectedValue is the item's dsValor, because ValueMember was bound to "Value"
                // from dsValor.
                if (cb.SelectedValue != null)
                {
                    return cb.SelectedValue.ToString();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
