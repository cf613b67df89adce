/*
 * Numeric grid column built on the range-validating column. It also reformats the grid's edit box
 * as the user types and keeps the caret in place. When PermiteMinValue is set, decimal.MinValue
 * marks an empty cell. Before editing, AjustaValorEdicaoMinValue clears MinValue or zero from the
 * editor. After editing, AjustaValorEdicaoMinValueUpdate writes MinValue back for empty text or a
 * non-decimal value. FormattingRow displays such cells as zero, and isValid accepts them without a
 * range check.
 */
using System;
using System.Windows.Forms;

using TORMETO.Framework.Windows.Forms;

using Janus.Windows.GridEX;
using TORMETO.Framework.Windows.Forms.Helper;
using CustomValidation;

namespace LawOfficeUserInterface.Common
{
  public class GridExColumnFormatNumber : GridExColumnRangeValidation, IGridEXColumnFormat
  {
    string _formatParse = "{0:n}";

    /// <summary>
    /// Decimal places used by FormatTextBoxNumber; it is 0 until DecimalSize sets it.
    /// </summary>
    private int _decimalSize;

    [System.ComponentModel.Category("Custom Behavior"),
    System.ComponentModel.Description("Sets or returns the value of the control that you are validating, which must be less than or equal to the value of this property. The default value is an empty string (\"\")."),
    System.ComponentModel.DefaultValue(0)
    ]
    public int DecimalSize
    {
      get { return _decimalSize; }
      set { _decimalSize = value; }
    }

    [System.ComponentModel.Category("Custom Behavior"),
    System.ComponentModel.Description("Sets or returns the value of the control that you are validating, which must be less than or equal to the value of this property. The default value is an empty string (\"\")."),
    System.ComponentModel.DefaultValue(0)
    ]
    public string FormatParse
    {
      get { return _formatParse; }
      set { _formatParse = value; }
    }

    #region Construtores
    internal GridExColumnFormatNumber()
      : this(null)
    {
    }
    
    internal GridExColumnFormatNumber(bool permiteMinValue)
      : this(null)
    {
      this._permiteMinValue = permiteMinValue;
    }

    /// <summary>
    /// The range spans every decimal, from decimal.MinValue to decimal.MaxValue, read as Double.
    /// </summary>
    internal GridExColumnFormatNumber(Control ctrlToValidate)
      : base(ctrlToValidate)
    {
      RangeValidator.Type = CustomValidation.ValidationDataType.Double;
      RangeValidator.MinimumValue = decimal.MinValue.ToString();
      RangeValidator.MaximumValue = decimal.MaxValue.ToString();
      RangeValidator.ErrorMessage = String.Format("O valor deve estar entre {0} e {1}", RangeValidator.MinimumValue, RangeValidator.MaximumValue);
    }
    #endregion

    #region Metodos Internos
    
    internal void FormatTextBoxNumber()
    {
      try
      {
        // Returns without changes when no cell is being edited.
        if (GridEX.EditTextBox == null)
          return;

        // Keeps the caret position and whether it sat at the end, so the caret can be put back
        // after the text is replaced.
        int selStart = GridEX.EditTextBox.SelectionStart;
        bool SelEnd = GridEX.EditTextBox.Text.Length == selStart;
        string formatted =  GridEX.EditTextBox.Text;
        // The "OnEditModeChanged" tag marks the first pass on entering edit mode: the value is
        // reformatted and later fully selected.
        if ("OnEditModeChanged".Equals(GridEX.EditTextBox.Tag))
        {
          try
          {
            formatted = String.Format("{0:" + FormatParse + "}", decimal.Parse(GridEX.EditTextBox.Text));
          }
          catch
          {
          }
        }

        // The leading minus is recorded before the helpers process the text, and is put back in
        // front of the formatted digits.
        bool isNegative = (formatted.Length > 0 && '-' == formatted[0]);
        formatted = FormaterHelper.RetiraLetras(FormaterHelper.RetiraMascara(formatted), true);
        // Empty or all-zero digits skip formatting and go to the else branch.
        if ((formatted != "") && (long.Parse(formatted) != 0))
        {
          formatted = (isNegative ? "-" : "") + FormaterHelper.FormataNumero(formatted, _decimalSize);
          int difLength = formatted.Length - this.GridEX.EditTextBox.Text.Length;
          
          if (!formatted.Equals(this.GridEX.EditTextBox.Text))
          {
            this.GridEX.EditTextBox.Text = formatted;
            if ("OnEditModeChanged".Equals(GridEX.EditTextBox.Tag))
            {
              GridEX.EditTextBox.SelectionStart = 0;
              GridEX.EditTextBox.SelectionLength = GridEX.EditTextBox.Text.Length;
            }
            else if (SelEnd)
            {
              GridEX.EditTextBox.SelectionStart = formatted.Length;
            }
            else
            {
              // The caret moves by the change in length: if formatting adds one character, a caret
              // at 2 moves to 3; if the text gets shorter, the caret stays at 2.
              GridEX.EditTextBox.SelectionStart = selStart + (difLength < 0 ? 0 : difLength);
            }
          }
        }
        else if (!"-".Equals(GridEX.EditTextBox.Text))
        {
          GridEX.EditTextBox.Text = formatted;
        }
      }
      catch (Exception)
      {
        // Any failure only breaks into an attached debugger; otherwise the edit text stays as it
        // was when the exception occurred.
        if (System.Diagnostics.Debugger.IsAttached)
          System.Diagnostics.Debugger.Break();
      }
      
    }

    /// <summary>
    /// Parse a string from the default format with a número that represents the contents within a column.
    /// </summary>
    /// <param name="value">String in the default format.</param>
    protected string GetFormattedString(string value)
    {
      string formatted = FormaterHelper.RetiraLetras(FormaterHelper.RetiraMascara(value), true);
      if ((formatted != "") && (long.Parse(formatted) != 0))
      {
        // Always formats with 2 decimal places here, whatever _decimalSize holds.
        formatted = FormaterHelper.FormataNumero(formatted, 2);
        return formatted;
      }
      else
        return formatted;

    }

    #endregion

    #region Metodos de Validação

    #region IGridEXColumnFormat Members

    public void FormatText()
    {
      FormatTextBoxNumber();
    }

    public void FormattingRow(Janus.Windows.GridEX.GridEXRow row)
    {
      if (row != null)
        if (row.Cells[this].Value is decimal && (decimal)row.Cells[this].Value == decimal.MinValue)
          row.Cells[this].Text = String.Format(base.FormatString, new decimal(0, 0, 0, false, 1));
    }

    #region Valida NumberColumn para os MinValues

    internal bool PermiteMinValue
    {
      get { return _permiteMinValue; }
    }

    private bool _permiteMinValue=false;

    public override bool isValid()
    {
      int row = base.GridEX.Row >= 0 ? base.GridEX.Row : -1;
      // A current row holding MinValue or zero passes without the range check; every other case
      // goes to the base range validation.
      if (row > -1 && this.PermiteMinValue)
      {
        Object valor = base.GridEX.GetRow(row).Cells[this.Index].Value;
        if (valor is decimal)
          if ((decimal)valor == decimal.MinValue || (decimal)valor == decimal.Zero) return true;
      }

      return base.isValid();
    }

    public void AjustaValorEdicaoMinValue(EditingCellEventArgs e)
    {
      if (!_permiteMinValue) return;

      Object valor = base.GridEX.GetRow().Cells[this.Index].Value;
      if (valor is decimal)
      {
        if ((decimal)valor == decimal.MinValue || (decimal)valor == decimal.Zero)
        {
          // Keeps the old value in the column's Tag and gives the editor an empty value.
          base.Tag = valor;
          e.Value = null;
        }
      }
    }

    public void AjustaValorEdicaoMinValueUpdate()
    {
      if (!_permiteMinValue) return;

      string valor = base.GridEX.GetRow().Cells[this.Index].Text;
      
      // Empty text stores MinValue. A value that is still not a decimal afterwards is also
      // replaced by MinValue.
      if (valor == null || valor == String.Empty)
        base.GridEX.GetRow().Cells[this.Index].Value = decimal.MinValue;
      
      if (!(base.GridEX.GetRow().Cells[this.Index].Value is decimal))
        base.GridEX.GetRow().Cells[this.Index].Value = decimal.MinValue;
      
    }
    #endregion
    #endregion
    #endregion
  }
}
