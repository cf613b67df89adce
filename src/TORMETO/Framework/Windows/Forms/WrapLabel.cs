using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Label que quebra o texto em linhas na largura que tem (sem a borda), crescendo em altura até
    /// mostrá-lo todo.
    /// </summary>
    public class WrapLabel : Label
    {
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            AjustaAltura();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AjustaAltura();
        }

        public override BorderStyle BorderStyle
        {
            get { return base.BorderStyle; }
            set
            {
                base.BorderStyle = value;
                AjustaAltura();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            AjustaAltura();
        }

        private void AjustaAltura()
        {
            int altura = GetPreferredSize(new Size(ClientSize.Width, 0)).Height + Height - ClientSize.Height;
            if (Height != altura)
                Height = altura;
        }
    }
}
