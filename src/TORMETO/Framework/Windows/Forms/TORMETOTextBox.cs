using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// TextBox do framework: campo obrigatório ou não, de texto livre ou numérico (com casas
    /// decimais e faixa de valores), validado ao perder o foco.
    /// </summary>
    public class TORMETOTextBox : TextBox
    {
        private readonly ErrorProvider erro = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        /// <summary>Indica se o controle deve obrigatoriamente ser preenchido.</summary>
        public bool Required { get; set; }

        /// <summary>Tipo de conteúdo aceito.</summary>
        public ValidationTypeEnum ValidationType { get; set; }

        /// <summary>Casas decimais de um campo numérico (0: número inteiro).</summary>
        public int DecimalSize { get; set; }

        /// <summary>Menor valor aceito num campo numérico (texto sem máscara, ex.: "-2147483648").</summary>
        public string RangeMinValue { get; set; }

        /// <summary>Maior valor aceito num campo numérico (texto sem máscara).</summary>
        public string RangeMaxValue { get; set; }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            string texto = Text.Trim();
            string mensagem = "";
            decimal valor;
            if (texto.Length == 0)
            {
                if (Required)
                    mensagem = "Preenchimento Obrigatório!";
            }
            else if (ValidationType == ValidationTypeEnum.NUMERO
                && (!decimal.TryParse(texto, NumberStyles.Number, CultureInfo.CurrentCulture, out valor)
                    || (RangeMinValue != null && valor < decimal.Parse(RangeMinValue, CultureInfo.InvariantCulture))
                    || (RangeMaxValue != null && valor > decimal.Parse(RangeMaxValue, CultureInfo.InvariantCulture))))
            {
                mensagem = "Valor inválido!";
            }
            erro.SetError(this, mensagem);
        }
    }
}
