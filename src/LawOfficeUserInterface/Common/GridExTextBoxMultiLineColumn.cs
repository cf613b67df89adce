/*
 * Grid column whose text is edited in a pop-up multiline box, and which checks required values
 * with a RequiredFieldValidator. The validator is pointed at the same kind of per-row label as the
 * range column and placed beside the cell the same way. ShowEditor raises OnShow and builds a
 * GridJanusTextBoxMultiline for the current cell with a chosen maximum length. It then opens that
 * box in a pop-up titled with the column caption. Text sets the cell's tooltip to its value
 * wrapped to the grid's width.
 */
using System;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.EditControls;

using CustomValidation;


namespace LawOfficeUserInterface.Common
{
  /// <summary>
  /// Celula com uma caixa de texto sem tern que ficar on edit 
  /// 
  /// Mostrando um botão ao lado, e chamado um textBoxMultiline para ser editado
  /// </summary>	
  public class GridExTextBoxMultiLineColumn : GridEXColumnValidationBase, IGridEXColumnValidation, IGridEXColumnToolTip
  {
    #region Propriedades

    bool isEditable = true;
    public bool IsEditable { get { return isEditable; } }

    CustomValidation.RequiredFieldValidator reqField = new CustomValidation.RequiredFieldValidator();
    /// <summary>
    /// Returned o reqField da coluna
    /// </summary>
    public CustomValidation.RequiredFieldValidator ReqField
    {
      get { return reqField; }
      set { reqField = value; }
    }

    /// <summary>
    /// Int32.MinValue means no default length is set, and Altera is then called without a length.
    /// </summary>
    int _MaxLength = Int32.MinValue;
    public int DefaultMaxLength
    {
      get { return _MaxLength; }
      set { _MaxLength = value; }
    }

    int _Height = Int32.MinValue;
    public int Height
    {
      get { return _Height; }
      set { _Height = value; }
    }

    bool _Required = true;
    /// <summary>
    /// Informa se esta celula e obrigatori ou nao
    /// </summary>
    public bool Required
    {
      get { return _Required; }
      set { _Required = value; }
    }

    #endregion

    #region Construtores

    public GridExTextBoxMultiLineColumn()
      : base(null)
    {
      reqField.ErrorMessage = "O preenchimento do campo é obrigatório";
    }

    /// <summary>
    /// Passing false makes ShowEditor return at once.
    /// </summary>
    internal GridExTextBoxMultiLineColumn(bool editable)
      : this()
    {
      this.isEditable = editable;
      
    }

    /// <summary>
    /// This constructor skips this(), so reqField keeps no error message and isEditable stays true.
    /// </summary>
    internal GridExTextBoxMultiLineColumn(Control ctrlToValidate)
      : base(ctrlToValidate)
    {

    }
    #endregion

    #region Metodos Publicos

    public void ShowEditor()
    {
      ShowEditor(Int32.MinValue);
    }

    /// <summary>
    /// The length is chosen in this order: the argument, then DefaultMaxLength, then none. Only the
    /// first two pass Required to Altera.
    /// </summary>
    public void ShowEditor(int maxLength)
    {
      if (!this.isEditable) return;

      // Handlers run before the cell is read, with the grid as sender.
      if (this.OnShow != null)
        this.OnShow(base.GridEX, this);


      Janus.Windows.GridEX.GridEXCell cel = base.GridEX.GetRow().Cells[this];

      GridJanusTextBoxMultiline ctrlMultiLine = new GridJanusTextBoxMultiline();

      if (maxLength != Int32.MinValue)
        ctrlMultiLine.Altera(cel, maxLength, Required);
      else if (DefaultMaxLength != Int32.MinValue)
        ctrlMultiLine.Altera(cel, DefaultMaxLength, Required);
      else
        ctrlMultiLine.Altera(cel);

      // The Int32.MinValue default and any non-positive Height leave the control's own height.
      if (Height > 0)
        ctrlMultiLine.Height = Height;


      Templates.PopUp.ShowPopUp(ctrlMultiLine, "Edição de Texto - " + cel.Column.Caption, true, true);
    }

    #endregion

    #region Métodos dos ValidationColumns
    public override bool isValid()
    {
      if (base.GridEX.Row < 0)
        return true;
      else
        return isValid(base.GridEX.Row);
    }

    public override bool ValidFrom(GridEXRow row)
    {      
      return isValid(row.Position);
    }
    
    public override void HideError()
    {
      reqField.Clear();
    }

    /// <summary>
    /// The cell value, not its displayed text, is checked; a null value counts as empty. A column
    /// that is not Required is always valid.
    /// </summary>
    private bool isValid(int row)
    {
      if (reqField == null || !Required)  
        return true;

      reqField.ControlToValidate = getLabelFromRow(row, base.GridEX);
      String texto = base.GridEX.GetRow(row).Cells[this.Index].Text;
      String valor = (base.GridEX.GetRow(row).Cells[this.Index].Value != null ? base.GridEX.GetRow(row).Cells[this.Index].Value.ToString() : String.Empty);

      reqField.ControlToValidate.Text = valor;

      reqField.Validate();
      if (!reqField.IsValid)
      {
        Rectangle rect = base.GridEX.GetCellBounds(row, this);
        int posX = rect.Location.X;
        // Places the icon the same way as the range column: to the right of the cell, or at its
        // left edge when that would pass the client width by 16 pixels.
        if (this.RightToLeft == NullableBool.False)
        {
          posX = rect.Location.X + rect.Size.Width;
          if (posX + 16 > base.GridEX.ClientSize.Width)
            posX = rect.Location.X;
        }
        int posY = rect.Size.Height / 2 - reqField.Icon.Height / 2;
        reqField.ControlToValidate.Location = new System.Drawing.Point(posX, rect.Location.Y + posY);
      }

      return reqField.IsValid;
    }
    #endregion


    #region IGridEXColumnToolTip Members

    public void Text(GridEXRow row, GridEXColumn col)
    {
      if(row != null && col != null)
          row.Cells[col].ToolTipText = WrapperText.GetText((String)row.Cells[col].Value, row.GridEX.Font, row.GridEX.Width);
    }

    #endregion

    #region Eventos da Celula

    public delegate void GridExTextBoxMultiLineColumnHandler(Object sender, GridExTextBoxMultiLineColumn cellMultiline);
    public event GridExTextBoxMultiLineColumnHandler OnShow;

    #endregion
  }
}
