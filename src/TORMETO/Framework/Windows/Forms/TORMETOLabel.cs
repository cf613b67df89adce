/*
 * Extends Label so that, with MustSet, text too wide for the label is cut with an ellipsis and the
 * full text appears as a tooltip. Whether the text fits is checked again whenever the mode, text
 * or size changes.
 */
using System;
using System.Windows.Forms;

namespace TORMETO.Framework.Windows.Forms
{
    /// <summary>
    /// Label do framework.
    /// </summary>
    public class TORMETOLabel : Label
    {
        private TORMETOLabelTristate compactTextAndShowLabel;
        private ToolTip toolTip;

        /// <summary>
        /// Com MustSet, um texto que não cabe no label é encurtado com reticências e o texto
        /// inteiro aparece no tooltip do label.
        /// </summary>
        public TORMETOLabelTristate CompactTextAndShowLabel
        {
            get { return compactTextAndShowLabel; }
            set
            {
                compactTextAndShowLabel = value;
                AutoEllipsis = value == TORMETOLabelTristate.MustSet;
                AtualizaToolTip();
            }
        }

        private void AtualizaToolTip()
        {
            // Measures the text in the label's font against the client width, e.g. 150 px of text
            // in a 120 px label counts as shortened.
            bool encurtado = compactTextAndShowLabel == TORMETOLabelTristate.MustSet
                && TextRenderer.MeasureText(Text, Font).Width > ClientSize.Width;
            // The ToolTip is created only the first time text is shortened; later, null clears it.
            if (toolTip == null && !encurtado)
                return;
            if (toolTip == null)
                toolTip = new ToolTip();
            toolTip.SetToolTip(this, encurtado ? Text : null);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            AtualizaToolTip();
        }

        /// <summary>
        /// A resize can make the text fit or overflow, so the tooltip is rechecked.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            AtualizaToolTip();
        }

        protected override void Dispose(bool disposing)
        {
            // Only a ToolTip that was created needs disposing.
            if (disposing && toolTip != null)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
