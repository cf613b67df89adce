using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// ComboBox do framework. Ligada a uma lista cujo primeiro item não tem valor ("nenhum"),
    /// mostra nesse item o DefaulItem e, ao ser ligada sem valor escolhido, pode escolher o
    /// DefaultValue.
    /// </summary>
    public class TORMETOComboBox : ComboBox
    {
        private readonly ErrorProvider erro = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public TORMETOComboBox()
        {
            // o texto do item sem valor passa por OnFormat
            FormattingEnabled = true;
        }

        /// <summary>Indica se um valor deve obrigatoriamente ser escolhido.</summary>
        public bool Required { get; set; }

        /// <summary>Valor (do ValueMember) escolhido quando a lista é ligada sem valor escolhido.</summary>
        public object DefaultValue { get; set; }

        /// <summary>Quando a lista é ligada sem valor escolhido, mostra o DefaultValue (sem ele, o item padrão).</summary>
        public bool ShowDefaultItemOrDefaultValueIfNoSelected { get; set; }

        /// <summary>Texto mostrado no item sem valor (ex.: "&lt;selecione&gt;").</summary>
        public string DefaulItem { get; set; }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            EscolheDefaultValue();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            EscolheDefaultValue();
        }

        private void EscolheDefaultValue()
        {
            if (ShowDefaultItemOrDefaultValueIfNoSelected && DefaultValue != null && DataManager != null && SelectedValue == null)
                SelectedValue = DefaultValue;
        }

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            base.OnFormat(e);
            if (DefaulItem != null && FilterItemOnProperty(e.ListItem, ValueMember) == null)
                e.Value = DefaulItem;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            erro.SetError(this, Required && SelectedValue == null ? "Preenchimento Obrigatório!" : "");
        }
    }
}
