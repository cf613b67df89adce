/*
 * Abstract base for grid columns that validate one row at a time: subclasses supply isValid,
 * ValidFrom and HideError. getLabelFromRow gives each row index one label, which it creates on
 * first request, adds to the given parent and caches in hashOfControls, so later calls for that
 * row reuse it.
 */
using Janus.Windows.GridEX;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace LawOfficeUserInterface.Common
{
  public abstract class GridEXColumnValidationBase : GridEXColumn, IGridEXColumnValidation
  {

    #region Construtors
    public GridEXColumnValidationBase(Control ctrlToValidate)
    {
      this._ctrlToValidate = ctrlToValidate;
    }
    #endregion

    #region Métodos dos ValidationColumns
    public abstract bool isValid();
    public abstract bool ValidFrom(GridEXRow row);
    public abstract void HideError();
    protected Control _ctrlToValidate = null;
    protected Hashtable hashOfControls = new Hashtable();
    public virtual Control getLabelFromRow(int row, Control parent)
    {
      if (!hashOfControls.ContainsKey(row))
      {
        Label newLabel = new Label();
        newLabel.Location = new System.Drawing.Point(269, 35);
        newLabel.Name = "lbl" + row.ToString();
        // Zero width hides the label; subclasses point their validators at it and move it next to
        // an invalid cell.
        newLabel.Size = new System.Drawing.Size(0, 19);
        newLabel.Text = "";
        parent.Controls.Add(newLabel);
        hashOfControls.Add(row, newLabel);
      }

      return (Control)hashOfControls[row];
    }
    #endregion

  }
}
