/*
 * Checks one column's cell against a CustomValidation.RangeValidator. The cell value's string is
 * copied into the per-row label from getLabelFromRow, which becomes the validator's control. When
 * the value is out of range, that label is moved beside the cell so the error icon appears there.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using Janus.Windows.GridEX;

using CustomValidation;

namespace LawOfficeUserInterface.Common
{
  public class GridExColumnRangeValidation : GridEXColumnValidationBase, IGridEXColumnValidation
  {

    CustomValidation.RangeValidator _RangeValidator;

    [System.ComponentModel.Category("RangeValidator"),
    System.ComponentModel.Description("Sets or returns the value of the control that you are validating, which must be less than or equal to the value of this property. The default value is an empty string (\"\")."),
    System.ComponentModel.DefaultValue("")
    ]
    public CustomValidation.RangeValidator RangeValidator
    {
      get { return _RangeValidator; }
      set { _RangeValidator = value; }
    }

    #region Construtors
    public GridExColumnRangeValidation(Control ctrlToValidate)
      : base(ctrlToValidate)
    {
      _RangeValidator = new CustomValidation.RangeValidator();
      _RangeValidator.ControlToValidate = ctrlToValidate;
    }
    #endregion

    #region Métodos dos ValidationColumns
    public override  bool isValid()
    {
      // With no current row there is nothing to check, so the column counts as valid.
      if (base.GridEX.Row < 0)
        return true;
      else
        return isValid(base.GridEX.Row);
    }

    public override bool ValidFrom(GridEXRow row)
    {      
      return isValid(row.Position);
    }

    public  bool isValid(int row)
    {      
      // ControlToValidate is reassigned on every call, so one validator serves all rows, each
      // through its own label.
      _RangeValidator.ControlToValidate = getLabelFromRow(row, base.GridEX);
      String texto = base.GridEX.GetRow(row).Cells[this.Index].Text;
      String valor = (base.GridEX.GetRow(row).Cells[this.Index].Value != null ? base.GridEX.GetRow(row).Cells[this.Index].Value.ToString() : String.Empty);

      _RangeValidator.ControlToValidate.Text = valor;

      _RangeValidator.Validate();
      if (!_RangeValidator.IsValid)
      {
        Rectangle rect = base.GridEX.GetCellBounds(row, this);
        int posX = rect.Location.X;
        // In left-to-right layout the icon goes past the cell's right edge unless it would
        // overflow the grid. For example, cell X 300, width 100 and client width 410 give 400 + 16
        // > 410, so X stays 300.
        if (this.RightToLeft == NullableBool.False)
        {
          posX = rect.Location.X + rect.Size.Width;
          if (posX + 16 > base.GridEX.ClientSize.Width)
            posX = rect.Location.X;
        }
        // Centres the icon vertically within the cell.
        int posY = rect.Size.Height / 2 - _RangeValidator.Icon.Height / 2;
        _RangeValidator.ControlToValidate.Location = new System.Drawing.Point(posX, rect.Location.Y + posY);
      }
      return _RangeValidator.IsValid;
    }

    public override void HideError()
    {
      _RangeValidator.Clear();
    }

    #endregion


  }
}
