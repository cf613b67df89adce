/*
 * Fills a cell from two other cells of the current row. FormatText looks up the cells named by
 * ColumnLeftKey and ColumnRightKey, turns their values into numbers with getNumberFromValue and
 * applies Operator. It rounds decimal results to _decimalSize places, writes the result into this
 * column's cell and reports it through the grid's OnGridJanusUpdateCalculateCell.
 * getNumberFromValue tries the value's runtime type first, then casts and time parsing in a fixed
 * order. Dates and times become minutes, so time cells can be added or subtracted.
 */
using System;
using Janus.Windows.GridEX;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TORMETO.Framework.Windows.Forms.Helper;
using TORMETO.Framework.Windows.Forms;


namespace LawOfficeUserInterface.Common
{
  public class GridExCalculationColumn : GridExColumnFormatNumber, IGridEXColumnFormat
  {
    string _columnLeftKey;
    /// <summary>
    /// Coluna Primaria de ralno com a coluna calcular
    /// </summary>
    public string ColumnLeftKey { get { return _columnLeftKey; } set { _columnLeftKey = value; } }

    string _columnRightKey;
    /// <summary>
    /// Coluna Secundaria de ralno com a coluna calcular
    /// </summary>
    public string ColumnRightKey { get { return _columnRightKey; } set { _columnRightKey = value; } }

    ELogicOperators _operator;
    /// <summary>
    /// Operador logico que a coluna Calculada vai usar
    /// </summary>
    public ELogicOperators Operator { get { return _operator; } set { _operator = value; } }

    GridEXCell leftCell;
    GridEXCell rightCell;

    /// <summary>
    /// Rounding in FormatText uses this field, not the base class's DecimalSize property; it stays
    /// 2 unless the int constructor sets it.
    /// </summary>
    private int _decimalSize = 2;
    
    #region Construtores
    internal GridExCalculationColumn() : this(null) { }

    /// <summary>
    /// Chains to this(null) first, so the range setup runs before the decimal size is stored.
    /// </summary>
    internal GridExCalculationColumn(int decimalSize) :this(null){
      this._decimalSize = decimalSize;
    }

    /// <summary>
    /// Sets the same Double range as the base constructor, from decimal.MinValue to
    /// decimal.MaxValue, with the message quoting both bounds.
    /// </summary>
    internal GridExCalculationColumn(Control ctrlToValidate) : base(ctrlToValidate) {
      RangeValidator.Type = CustomValidation.ValidationDataType.Double;
      RangeValidator.MinimumValue = decimal.MinValue.ToString();
      RangeValidator.MaximumValue = decimal.MaxValue.ToString();
      RangeValidator.ErrorMessage = String.Format("O valor deve estar entre {0} e {1}", RangeValidator.MinimumValue, RangeValidator.MaximumValue);
    }

    internal GridExCalculationColumn(String columnLeft, String columnRight) :this(null){
      _columnLeftKey = columnLeft;
      _columnRightKey = columnRight;
    }
    #endregion

    #region Metodos Privados
    #region IGridEXColumnFormat Members
    public void FormatText()
    {
      leftCell = base.GridEX.GetRow().Cells[_columnLeftKey];
      rightCell = base.GridEX.GetRow().Cells[_columnRightKey];

      // Either cell being null leaves the row unchanged.
      if (leftCell == null || rightCell == null)
        return;

      // Recalculates only while the grid's current column is the left operand, the right operand
      // or this column; editing any other column leaves the value alone.
      if (base.GridEX.Col == leftCell.Column.Index || base.GridEX.Col == rightCell.Column.Index || base.GridEX.Col == this.Index)
      {
        object left = getNumberFromValue(leftCell.Value);
        object right = getNumberFromValue(rightCell.Value);

        // Stays a double 0.0 if Operator matches no case or a Division or Modulus has a zero right
        // value, so no rounding is done.
        object result = 0.0;
        switch (_operator)
        {
          case ELogicOperators.Addition:
            // Both operands are converted to decimal, whether getNumberFromValue gave an int,
            // a double or a decimal; a null operand counts as zero.
            result = Convert.ToDecimal(left) + Convert.ToDecimal(right);
            break;
          case ELogicOperators.Division:
            if (Convert.ToDecimal(right) != 0)
              result = Convert.ToDecimal(left) / Convert.ToDecimal(right);
            break;
          case ELogicOperators.Logical_AND:
            // The bitwise operators convert both operands to int, whatever number they came as.
            result = Convert.ToInt32(left) & Convert.ToInt32(right);
            break;
          case ELogicOperators.Logical_OR:
            result = Convert.ToInt32(left) | Convert.ToInt32(right);
            break;
          case ELogicOperators.Logical_XOR:
            result = Convert.ToInt32(left) ^ Convert.ToInt32(right);
            break;
          case ELogicOperators.Modulus:
            if (Convert.ToDecimal(right) != 0)
              result = Convert.ToDecimal(left) % Convert.ToDecimal(right);
            break;
          case ELogicOperators.Multiplication:
            result = Convert.ToDecimal(left) * Convert.ToDecimal(right);
            break;
          case ELogicOperators.Subtraction:
            result = Convert.ToDecimal(left) - Convert.ToDecimal(right);
            break;
          case ELogicOperators.Percent:
            // Right is a percentage of left: left 200 and right 15 give 200 * 0.15 = 30.
            result = Convert.ToDecimal(left) * (Convert.ToDecimal(right) / 100.0m);
            break;
        }
        // Integer results from the bitwise cases are stored unrounded. Decimal results are
        // rounded: Division of 10 by 3 with _decimalSize 2 stores 3.33.
        if (result is decimal)
          result = Math.Round((decimal)result, _decimalSize);

        base.GridEX.GetRow().Cells[this.Index].Value = result;
        ((GridJanusAdvanced)this.GridEX).OnGridJanusUpdateCalculateCell(base.GridEX.GetRow().Cells[this.Index], result);
      }
    }
    #endregion

    /// <summary>
    /// Returns null for null input and when no branch below returns. Convert.ToDecimal and
    /// Convert.ToInt32 in FormatText turn null into zero.
    /// </summary>
    private object getNumberFromValue(object value) 
    {
      if (value == null)
        return value;
      else 
      {
        if (value.GetType() == typeof(int))
          return (int)value;

        if (value.GetType() == typeof(decimal))
          return (decimal)value;

        if (value.GetType() == typeof(double))
          return (double)value;

        // A DateTime becomes the minutes elapsed since DateTime.MinValue, from its ticks.
        if (value.GetType() == typeof(DateTime))
          return new TimeSpan(((DateTime)value).Ticks).TotalMinutes;

        if (value.GetType() == typeof(TimeSpan))
          return ((TimeSpan)value).TotalMinutes;

        object vlrdecimal;
        object vlrint;
        try
        {
          vlrint = BindCastHelper.CastToMessage(value, typeof(int));
          // Only nonzero results are accepted from each cast; zero falls through to the next
          // conversion.
          if ((int)vlrint != 0)
          {
            return (int)vlrint;
          }
        }
        catch { 
          //nao faz nada
        }

        try
        {
          vlrdecimal = BindCastHelper.CastToMessage(value, typeof(decimal));
          if ((decimal)vlrdecimal != 0)
          {
            return (decimal)vlrdecimal;
          }
        }
        catch { 
          //nao faz nada
        }
        try
        { 
          // "1:30" gives 1*3600 + 30*60 = 5400 seconds, returned as 90 minutes. "1:02:03" gives
          // 3723 seconds, which is 62.05 minutes.
          var timeTemp = ConvStdTimeToSec(value.ToString());
          if (timeTemp > 0)
          {
            return Convert.ToDecimal(timeTemp) / 60;
          }
          else if (TimeSpan.Parse(value.ToString())!=TimeSpan.Zero)
          {
            return Convert.ToDecimal(TimeSpan.Parse(value.ToString()).TotalMinutes);
          }


          var vlrTimeSpan = BindCastHelper.CastToMessage(value, typeof(TimeSpan));
          if (vlrTimeSpan != null)
          {
            return Convert.ToDecimal(TimeSpan.Parse(vlrTimeSpan.ToString()).TotalMinutes);
          }
        }
        catch { 
          //nao faz nada
        }
        try
        { 

          var vlrDateTime = BindCastHelper.CastToMessage(value, typeof(DateTime));
          if (vlrDateTime != null)
          {
            return Convert.ToDecimal((new TimeSpan(DateTime.Parse(vlrDateTime.ToString()).Ticks)).TotalMinutes);
          }
        }
        catch { 
          //Nao faz nada
        }
        // Callers treat this null as zero.
        return null;
      }
    }

    /// <summary>
    /// Fields of one or two digits, split at the colons, so "1:30" reads as "01:30".
    /// </summary>
    private int ConvStdTimeToSec(string time)
    {
      // A two-field string is read as hours and minutes. Text matching neither pattern returns 0,
      // which getNumberFromValue treats as no match.
      Regex regT = new Regex(@"^\d{1,2}\:\d{1,2}\:\d{1,2}$");
      Regex regM = new Regex(@"^\d{1,2}\:\d{1,2}$");
      string[] campos = time.Split(':');
      if (regT.IsMatch(time))
      {
        return int.Parse(campos[0]) * 3600 + int.Parse(campos[1]) * 60 + int.Parse(campos[2]);

      }
      else if (regM.IsMatch(time))
      {
        return int.Parse(campos[0]) * 3600 + int.Parse(campos[1]) * 60 ;
      }
      return 0;
    }

    #endregion

  }
}
