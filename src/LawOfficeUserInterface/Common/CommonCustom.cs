/*
 * Computes footer totals for a Janus GridEX data grid and shows them in a one-row total grid
 * underneath it, and adds two small WinForms control extensions. Each TotalRule either sums
 * decimal cells from up to two data-grid columns, or uses reflection to read an array property on
 * each bound record and sum its items per key. It then formats the result with FormatString,
 * writes it into its target column, and adjusts colour, font size and row height.
 * BottomTotalRowForJanus2 copies the data grid's columns into its total grid and hands itself to
 * every rule added. It re-runs all rules on data-grid layout and row-count changes and raises
 * TotalGridResize when the total height changes. ComboJanusAdvanced forwards mouse, click and
 * drop-down cell-change events, and ExCheckedListBox adds a required-selection check with an error
 * icon and a read-only mode.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

using TORMETO.Framework;
using TORMETO.Framework.Windows.Forms;

using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace LawOfficeUserInterface.Common
{
    #region Classe TotalRule

    /// <summary>
    /// Summary description for TotalRule.
    /// </summary>
    public class TotalRule : System.ComponentModel.IComponent, IDisposable
    {
        /// <summary>
        /// Site assigned by the hosting container through IComponent; the rule itself never reads
        /// it.
        /// </summary>
        private ISite   _site;

        public event System.EventHandler Disposed;

        /// <summary>
        /// Raises Disposed so a container can let go of the component; no other field is touched
        /// here.
        /// </summary>
        public virtual void Dispose() 
        { 
            if (Disposed != null) 
            { 
                Disposed(this, EventArgs.Empty); 
            } 
        }

        /// <summary>
        ///     Armazena a informação de posicionamento.
        /// </summary>
        [Browsable(false)]
        public virtual ISite Site
        {
            set { _site = value;}
            get { return _site;}
        }

        /// <summary>
        /// Owning total-row control, set through the write-only totalGrid property; while it is
        /// null, GetResult returns null and ApplyRule does nothing.
        /// </summary>
        private BottomTotalRowForJanus _totalGrid;
        private string _TargetColumnKey;
        /// <summary>
        /// Only TotalRuleType.Sum produces a value in GetResult and GetSumByRowData; any other type
        /// gives null.
        /// </summary>
        private TotalRuleType _RuleTypeColumn1;
        private TotalRuleType _RuleTypeColumn2;
        private string _ParentGridSourceColumn1;
        private string _ParentGridSourceColumn2;

        /// <summary>
        /// TestCondition acts only on TotalRuleFormatCondition.LessThan; every other value leaves
        /// the cell unstyled.
        /// </summary>
        private TotalRuleFormatCondition _Condition;
        private string _ConditionParameter;

        private Color _ConditionColor = Color.Black;

        /// <summary>
        /// ByColumn sums grid cells; ByRowData switches GetTotalText to per-key sums read by
        /// reflection from the bound records.
        /// </summary>
        private TypeGetValues _typeGetValues = TypeGetValues.ByColumn;

        /// <summary>
        /// Name of the array-valued property read from each record's DataRow in ByRowData mode.
        /// </summary>
        private string _propertyValuesSumRowData;
        /// <summary>
        /// Name of the property on each array item whose value groups the sums (the Hashtable key).
        /// </summary>
        private string _propertyGroupBySumRowData;
        /// <summary>
        /// Name of the property on each array item holding the decimal amount to add.
        /// </summary>
        private string _propertyValueBySumRowData;

        /// <summary>
        /// Result for column 1 from the last ByColumn GetTotalText call; TestCondition compares it,
        /// and the ByRowData path never updates it.
        /// </summary>
        private object _totalValue;
        /// <summary>
        /// Number of text lines the total occupies, starting at 1; ApplyRule multiplies it by the
        /// font height to size the total row.
        /// </summary>
        private int _currentMaxLines = 1;
        /// <summary>
        /// Label that is never placed on a form, used only to measure the rendered width of the
        /// total text through AutoSize.
        /// </summary>
        private Label lbl = new Label();

        /// <summary>
        /// Default means ApplyRule leaves the column's alignment as copied from the data grid.
        /// </summary>
        private Janus.Windows.GridEX.TextAlignment _TextAlignment;

        public TotalRule()
        {
        }

        /// <summary>
        /// Write-only; BottomTotalRowForJanus2 sets it when the rule is added to its TotalRules
        /// collection.
        /// </summary>
        public BottomTotalRowForJanus totalGrid
        {
            set { _totalGrid = value; }
        }

        public string TargetColumnKey
        {
            get { return _TargetColumnKey; }
            set { _TargetColumnKey = value; }
        }

        public TotalRuleType RuleTypeColumn1
        {
            get { return _RuleTypeColumn1; }
            set { _RuleTypeColumn1 = value; }
        }

        public TotalRuleType RuleTypeColumn2
        {
            get { return _RuleTypeColumn2; }
            set { _RuleTypeColumn2 = value; }
        }

        public string ParentGridSourceColumn1
        {
            get { return _ParentGridSourceColumn1; }
            set { _ParentGridSourceColumn1 = value; }
        }

        public string ParentGridSourceColumn2
        {
            get { return _ParentGridSourceColumn2; }
            set { _ParentGridSourceColumn2 = value; }
        }

        public TotalRuleFormatCondition Condition
        {
            get { return _Condition; }
            set { _Condition = value; }
        }

        public Color ConditionColor
        {
            get { return _ConditionColor; }
            set { _ConditionColor = value; }
        }

        public string ConditionParameter
        {
            get { return _ConditionParameter; }
            set { _ConditionParameter = value; }
        }

        public TypeGetValues MethodToGetValues
        {
            get { return _typeGetValues; }
            set { _typeGetValues = value; }
        }

        public string PropertyValuesSumRowData
        {
            get { return _propertyValuesSumRowData; }
            set { _propertyValuesSumRowData = value; }
        }

        public string PropertyGroupBySumRowData
        {
            get { return _propertyGroupBySumRowData; }
            set { _propertyGroupBySumRowData = value; }
        }

        public string PropertyValueBySumRowData
        {
            get { return _propertyValueBySumRowData; }
            set { _propertyValueBySumRowData = value; }
        }

        public int CurrentMaxLines
        {
            get { return _currentMaxLines; }
        }

        public Janus.Windows.GridEX.TextAlignment TextAlignment
        {
            get { return _TextAlignment; }
            set { _TextAlignment = value; }
        }

        /// <summary>
        /// Returns null when the column name is null or blank, the grid is not attached, or the
        /// data grid has no such column. For Sum it walks every row from GetRows and adds each
        /// decimal cell value, skipping nulls and non-decimals. Example: 10.5, null,
        /// decimal.MinValue and 4 give 14.5.
        /// </summary>
        private object GetResult(string PrincipalGridColumn, TotalRuleType type)
        {
            if (PrincipalGridColumn == null || PrincipalGridColumn.Trim() == "" || _totalGrid == null || 
                 !_totalGrid.grdDados.RootTable.Columns.Contains(PrincipalGridColumn))
            {
                return null;
            }

            if (type == TotalRuleType.Sum)
            {
                decimal sum = 0;
                foreach (GridEXRow row in _totalGrid.grdDados.GetRows())
                {
                    if (row.Cells[PrincipalGridColumn].Value != null && row.Cells[PrincipalGridColumn].Value is decimal)
                    {
                        // decimal.MinValue is treated as an empty value and contributes zero.
                        sum+= (decimal)row.Cells[PrincipalGridColumn].Value == decimal.MinValue ? 0 : (decimal)row.Cells[PrincipalGridColumn].Value;
                    }
                }
                return sum;
            }
            return null;
        }

        /// <summary>
        /// Only Record rows whose DataRow implements IMessage are read. The property named by
        /// propertyValues must exist on that record type and hold an array; null, non-array or
        /// empty values are skipped. Each item's key and decimal value are accumulated in a
        /// Hashtable keyed by the key object. Example: items (A,100), (B,20), (A,50) across any
        /// rows give A=150 and B=20.
        /// </summary>
        private MTotalGroupByRowData[] GetSumByRowData(string propertyValues, string propertyKey, string propertyValue, TotalRuleType type)
        {
            if (type == TotalRuleType.Sum)
            {
                Hashtable values = new Hashtable();
                foreach (GridEXRow row in _totalGrid.grdDados.GetRows())
                {
                    if (row.RowType == RowType.Record && row.DataRow != null && row.DataRow is IMessage)
                    {
                        object v = row.DataRow.GetType().GetProperty(propertyValues).GetValue(row.DataRow, null);
                        if (v == null || ! v.GetType().IsArray || ((Array)v).Length <= 0)
                            continue;

                        Array vet = (Array)v;
                        // The item type is taken from the first element, so every element of the
                        // array must expose the same two properties.
                        Type itemType = vet.GetValue(0).GetType();
                        PropertyInfo p1 = itemType.GetProperty(propertyKey); 
                        PropertyInfo p2 = itemType.GetProperty(propertyValue);
                        for (int i = 0; i < vet.Length; i++)
                        {
                            object k = p1.GetValue(vet.GetValue(i), null);
                            object val = p2.GetValue(vet.GetValue(i), null);
                            // Items with a null key, or a value that is null, not decimal or
                            // decimal.MinValue, are left out of the sums.
                            if (k == null || val == null || !(val is decimal) || (decimal)val == decimal.MinValue)                                
                                continue;

                            MTotalGroupByRowData sum = null;
                            if (values.ContainsKey(k))
                                sum = (MTotalGroupByRowData)values[k];
                            else
                                sum = new MTotalGroupByRowData();

                            sum.Value += (decimal)val;
                            sum.Key = k;
                            values[k] = sum;
                        }

                    }
                }
                // The result order follows Hashtable enumeration, not the order in which keys were
                // first seen.
                return (MTotalGroupByRowData[])(new ArrayList(values.Values)).ToArray(typeof(MTotalGroupByRowData));
            }
            return null;
        }

        /// <summary>
        /// Returns true only when the last total is a decimal, ConditionParameter converts to
        /// decimal, Condition is LessThan and the total is below the parameter. For example, a
        /// total of -3 with parameter "0" is true. Conversion failures are swallowed and give
        /// false.
        /// </summary>
        private bool TestCondition()
        {
            if (_ConditionParameter == null || _totalValue == null)
                return false;

            if (_totalValue is decimal)
            {
                try	
                {
                    decimal value = Convert.ToDecimal(_ConditionParameter);
                    if (_Condition == TotalRuleFormatCondition.LessThan)
                    {
                        if ((decimal)_totalValue < value)
                            return true;
                        else
                            return false;                        
                    }
                }
                catch {}
            }

            return false;
        }

        private string _FormatString;

        public string FormatString
        {
            get { return _FormatString; }
            set 
            {
                // Turns each occurrence of two backslashes followed by n into a real line break,
                // so a format entered as plain text can span lines.
                _FormatString = value.Replace(@"\\n", "\n");
            }        
        }

        /// <summary>
        /// Returns early unless a target key, the grid, its total grid and at least one total row
        /// exist. It writes the text into row 0 and applies alignment and line count. It then
        /// colours the cell when the condition holds and shrinks the font when the text is wider
        /// than the column. Finally it grows the total-row height to fit CurrentMaxLines.
        /// </summary>
        public void ApplyRule()
        {
            if (_TargetColumnKey == null)
                return;

            if (_totalGrid == null)
                return;

            if (_totalGrid.GridTotalRow == null)
                return;

            if (_totalGrid.GridTotalRow.GetRows().Length == 0)
                return;

            // GetTotalText must run before TestCondition below, because it refreshes _totalValue
            // and _currentMaxLines.
            _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].Value = GetTotalText();
            if (_TextAlignment != Janus.Windows.GridEX.TextAlignment.Default)
            {
                _totalGrid.GridTotalRow.RootTable.Columns[_TargetColumnKey].TextAlignment = _TextAlignment;
            }
            if (_FormatString != null && _FormatString.IndexOf('\n') >= 0)
            {
                // Runs after GetTotalText, so a format containing a line break forces MaxLines to
                // 2 even if ByRowData mode set a different count.
                _totalGrid.GridTotalRow.RootTable.Columns[_TargetColumnKey].MaxLines = 2;                
            }
            if (TestCondition())
            {
                // A copy of the row style is used so only this cell's fore colour changes.
                _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle = new GridEXFormatStyle(_totalGrid.GridTotalRow.RowFormatStyle);
                _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.ForeColor = _ConditionColor;
            }
            else
            {
                // Clearing the style makes the cell fall back to the row style.
                _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle = null;
            }

            lbl.AutoSize = true;
            lbl.Font = _totalGrid.GridTotalRow.RowFormatStyle.Font;
            // The cell value is the string just produced by GetTotalText, measured with the total
            // row's font.
            lbl.Text = (string)_totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].Value;
            
            int cellMargins = 17;
            // Usable width is the column width minus a fixed 17-pixel margin.
            int width = _totalGrid.GridTotalRow.RootTable.Columns[_TargetColumnKey].Width - cellMargins;

            decimal FontSize = (decimal)8.25; 
            if (lbl.Width >= width)
            {
                // Scales the 8.25 point font by (width + 6) / measured width, clamped below at
                // 6.5. For a 117-pixel column (width 100) and a 110-pixel label: 8.25 × 106 / 110
                // = 7.95; a 140-pixel label would give 6.25, raised to 6.5.
                float value = (float)decimal.Multiply(FontSize, decimal.Divide(width + 6, lbl.Width));
                if (value < 6.5f)
                    value = 6.5f;

                // The shrunk, bold font goes onto the cell's existing style, or onto a fresh copy
                // of the row style when the cell has none.
                if (_totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle != null)
                {
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.FontBold = Janus.Windows.GridEX.TriState.True;
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.FontSize = value;
                }
                else
                {
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle = new GridEXFormatStyle(_totalGrid.GridTotalRow.RowFormatStyle);
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.FontSize = value;
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.FontBold = Janus.Windows.GridEX.TriState.True;
                }
            }
            else
            {
                // When the text fits, an existing style is reset to 8.25 points and not bold; a
                // cell with no style keeps none.
                if (_totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle != null)
                {
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.FontBold = Janus.Windows.GridEX.TriState.False;
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle.FontSize = (float)FontSize;
                }
                else
                {
                    _totalGrid.GridTotalRow.GetRows()[0].Cells[_TargetColumnKey].FormatStyle = null;
                }
            }

            // Height is lines × (font height + 5), truncated; two lines at a 13-pixel font give
            // 36. The height only grows here and is never reduced.
            int newHeight = decimal.ToInt32(this.CurrentMaxLines * (Convert.ToDecimal(_totalGrid.GridTotalRow.Font.GetHeight()) + 5));
            if (_totalGrid.Height < newHeight)
            {
                _totalGrid.GridTotalHeight = newHeight;
            }

        }

        /// <summary>
        /// In ByRowData mode it builds one line per key, formatting FormatString with the key text
        /// as {0} and the sum as {1}, joined by Environment.NewLine. Keys of type Moeda are passed
        /// through BindListObject.Translate with MoedaSigla first. In ByColumn mode it formats the
        /// two column results as {0} and {1}, or converts the first to text when no format is set.
        /// </summary>
        public string GetTotalText()
        {
            string s = "";
            if (this.MethodToGetValues == TypeGetValues.ByRowData)
            {
                //GROUP //VALUE
                string delimiter = "";
                MTotalGroupByRowData[] values = GetSumByRowData(PropertyValuesSumRowData, this.PropertyGroupBySumRowData, this.PropertyValueBySumRowData, _RuleTypeColumn1);
                // Line count is the number of keys, with 1 as the minimum when there are none.
                int max = 1;
                if (values != null && values.Length > 0)
                {
                    foreach (MTotalGroupByRowData value in values)
                    {
                        string keyValue = value.Key.GetType() == typeof(TORMETO.LawOffice.Messages.Moeda) ? 
                            TORMETO.Framework.Windows.Forms.BindListObject.Translate(typeof(TORMETO.LawOffice.Messages.MoedaSigla), value.Key.ToString()) : 
                             value.Key.ToString();

                        s += delimiter + string.Format(FormatString, keyValue, value.Value);
                        delimiter = Environment.NewLine;
                    }
                    if (values.Length > max)
                        max = values.Length;
                }

                // MaxLines is written to the target column only when the count changes; this path
                // uses _totalGrid without a null check, so the rule must already be attached.
                if (_currentMaxLines != max)
                {
                    _currentMaxLines = max;
                    _totalGrid.GridTotalRow.RootTable.Columns[_TargetColumnKey].MaxLines = _currentMaxLines;
                }
            }
            else
            {
                // Column 1's result is stored in _totalValue so TestCondition can compare it
                // afterwards.
                object o = _totalValue = GetResult(_ParentGridSourceColumn1, _RuleTypeColumn1);
                object p = GetResult(_ParentGridSourceColumn2, _RuleTypeColumn2);

                // When neither column has a value, both become empty strings so the format prints
                // only its literal text.
                if (o == null && p == null)
                {
                    o = "";
                    p = "";
                }
                if (FormatString != null && FormatString.Trim() != "")
                {
                    s = string.Format(FormatString, o, p);
                }
                else
                {
                    s = Convert.ToString(o);
                }
                // The count is the number of '\n' pieces; for example, "Total: {0}\n{1}" counts 2
                // lines.
                _currentMaxLines = s.Split('\n').Length;
            }
            return s;
        }
    }

    #endregion

    #region Classe MTotalGroupByRowData

    /// <summary>
    /// Accumulator for one group in GetSumByRowData: the grouping key and its running decimal
    /// total, starting at zero.
    /// </summary>
    class MTotalGroupByRowData
    {
        internal object Key;
        internal decimal Value = 0.0m;
    }

    #endregion

    #region Classe ComboJanusAdvanced

    /// <summary>
    /// Multi-column combo that raises ComboJanusInformation with an event name and arguments before
    /// the base mouse and click handling runs. It also re-raises its drop-down grid's current-cell
    /// events with itself as the sender.
    /// </summary>
    public class ComboJanusAdvanced : MultiColumnCombo
    {
        public delegate void ComboJanusAdvancedInformationHandler(object sender, string methodEvent, object[] values);
        public delegate void ComboJanusAdvancedUpdateRecordHandler(object sender, GridEXRow row, object[] values);

        public event ComboJanusAdvancedInformationHandler ComboJanusInformation;
        public event ComboJanusAdvancedUpdateRecordHandler ComboJanusUpdateRecord;
        public event CurrentCellChangingEventHandler ComboJanusCurrentCellChanging;

        public event System.EventHandler ComboJanusCurrentCellChanged;


        /// <summary>
        /// The drop-down handlers are attached only if DropDownList and its GridEX already exist at
        /// construction; otherwise the two forwarded cell events never fire.
        /// </summary>
        public ComboJanusAdvanced()
        {
            //
            // Habilita a troca dinâmica da linha clicavel.
            //
            if(this.DropDownList != null && this.DropDownList.Columns.GridEX != null)
            {
                this.DropDownList.Columns.GridEX.CurrentCellChanging 
                    += new CurrentCellChangingEventHandler(GridEX_CurrentCellChanging);
                this.DropDownList.Columns.GridEX.CurrentCellChanged
                    += new System.EventHandler(GridEX_CurrentCellChanged);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Disparado ao clicar sobre o objeto. 
            OnComboJanusInformation("OnMouseDown", new object[] {e.Button});
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // As with OnMouseDown, values holds just the pressed mouse button.
            OnComboJanusInformation("OnMouseUp", new object[] {e.Button});
            base.OnMouseUp (e);
        }

        protected override void OnClick(EventArgs e)
        {
            // An empty array rather than null is passed when there are no arguments.
            OnComboJanusInformation("OnClick", new object[] {});
            base.OnClick (e);
        }

        /// <summary>
        /// Repassa o evento ComboJanusCurrentCellChanging caso a coluna 
        /// que está mudando não seja nula.
        /// </summary>
        private void GridEX_CurrentCellChanging(object sender, CurrentCellChangingEventArgs e)
        {
            // Changes with no column are not forwarded.
            if(ComboJanusCurrentCellChanging != null && e.Column != null)
            {
                ComboJanusCurrentCellChanging(this, e);
            }
        }

        private void GridEX_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if(ComboJanusCurrentCellChanged != null)
            {
                ComboJanusCurrentCellChanged(this, e);
            }
        }

        private void GridEX_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {}

        private void GridEX_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {}

        /// <summary>
        /// Protected so subclasses can raise the same information event for their own actions.
        /// </summary>
        protected void OnComboJanusInformation(string methodEvent, object[] values)
        {
            if (this.ComboJanusInformation != null) 
            {
                this.ComboJanusInformation(this, methodEvent, values);
            }
        }
    }

    #endregion

    #region Classe BottomTotalRowForJanus2

    /// <summary>
    /// Summary description for BottomTotalRowForJanus2.
    /// </summary>
    public class BottomTotalRowForJanus2 : BottomTotalRowForJanus
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Raised by ApplyRules when applying the rules changed GridTotalHeight.
        /// </summary>
        public event System.EventHandler TotalGridResize = null;

        /// <summary>
        /// Hides the base property only to add designer content serialization and a collection
        /// editor; get and set pass straight through.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
         Editor(typeof(CollectionEditor), typeof(UITypeEditor))] 
        public new TotalRuleCollection TotalRules
        {
            get { return base.TotalRules; }
            set { base.TotalRules = value; }
        }

        public new Janus.Windows.GridEX.GridEX GridTotalRow
        {
            get {return base.GridTotalRow;}
        }

        /// <summary>
        /// Assigning a data grid rebuilds the total grid's columns from it and subscribes to its
        /// change events, which keep widths and totals in step.
        /// </summary>
        public Janus.Windows.GridEX.GridEX grdDados
        {
            get { return _grdDados; }
            set 
            { 
                _grdDados = value;
                if (_grdDados != null)
                {
                    // The border style is copied from the data grid, and scroll bars are turned
                    // off.
                    grdTotal.BorderStyle = _grdDados.BorderStyle;
                    grdTotal.ScrollBars = Janus.Windows.GridEX.ScrollBars.None;
                    // Existing columns are cleared first so a new data grid does not add columns
                    // on top of old ones.
                    if (grdTotal.RootTable.Columns != null)
                        grdTotal.RootTable.Columns.Clear();

                    if (_grdDados.RootTable.Columns != null)
                    {
                        foreach (Janus.Windows.GridEX.GridEXColumn GridColumn in _grdDados.RootTable.Columns)
                        {
                            Janus.Windows.GridEX.GridEXColumn Column =
                                new Janus.Windows.GridEX.GridEXColumn();

                            // Each copy keeps the source key, binding, width, position and
                            // alignment, but is text-only, unselectable and single-line.
                            grdTotal.RootTable.Columns.Add(Column);
                            Column.BoundMode = GridColumn.BoundMode;
                            Column.DataMember = GridColumn.DataMember;
                            Column.Width = GridColumn.Width;
                            Column.Position = GridColumn.Position;
                            Column.Selectable = false;
                            Column.EditType = Janus.Windows.GridEX.EditType.NoEdit;
                            Column.EditTarget = EditTarget.None;
                            Column.ColumnType = ColumnType.Text;
                            Column.Key = GridColumn.Key;
                            Column.MaxLines = 1;
                            Column.WordWrap = true;
                            Column.AllowSize = GridColumn.AllowSize;
                            Column.TextAlignment = GridColumn.TextAlignment;
                            Column.RightToLeft = GridColumn.RightToLeft;
                            // Source columns edited by any editor other than NoEdit, ComboBox or
                            // CustomEdit are hidden in the total grid; the rest keep the source
                            // visibility.
                            if (GridColumn.EditType != EditType.NoEdit && GridColumn.EditType != EditType.ComboBox && GridColumn.EditType != EditType.CustomEdit)
                            {
                                Column.Visible = false;
                            }
                            else
                            {
                                Column.Visible = GridColumn.Visible;
                            }
                        }
                    }

                    AtualizaDockLocalizacaoTamanho();
                    _grdDados.DockChanged +=new System.EventHandler(_grdDados_DockChanged);
                    _grdDados.LocationChanged +=new System.EventHandler(_grdDados_LocationChanged);
                    _grdDados.SizeChanged +=new System.EventHandler(_grdDados_SizeChanged);
                    _grdDados.Layout +=new System.Windows.Forms.LayoutEventHandler(_grdDados_Layout);
                    _grdDados.Paint +=new System.Windows.Forms.PaintEventHandler(_grdDados_Paint);
                    _grdDados.RowCountChanged +=new EventHandler(_grdDados_RowCountChanged);
                }
            }
        }

        /// <summary>
        /// The RuleAdded hook gives every rule added to TotalRules a reference to this control,
        /// which ApplyRule needs.
        /// </summary>
        public BottomTotalRowForJanus2() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            TotalRules.RuleAdded += new TotalRuleCollectionEvent(TotalRules_RuleAdded);
        }

        private void AtualizaLocalizacao()
        {
        }

        private void AtualizaTamanho()
        {
            // Keeps the total control as wide as the data grid; called on every data-grid size
            // change.
            this.Width = _grdDados.Width;
        }

        private void UpdateTotalRow()
        {
            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Standard designer disposal of the components container, then the base control.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BottomTotalRowForJanus2
            // 
            this.Name = "BottomTotalRowForJanus2";
            this.Size = new System.Drawing.Size(520, 184);
            this.ResumeLayout(false);

        }
        #endregion

        private void _grdDados_DockChanged(object sender, System.EventArgs e)
        {
        }

        private void _grdDados_LocationChanged(object sender, EventArgs e)
        {
        }

        private void _grdDados_SizeChanged(object sender, EventArgs e)
        {
            AtualizaTamanho();
        }

        private void _grdDados_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Once the data grid has rows, the total grid gets a single row by binding it to a
            // one-element array. That element is a new instance of the first record's type, built
            // with its parameterless constructor through Assembly.CreateInstance. The rules are
            // then applied; with no rows nothing happens.
            if (_grdDados.GetRows().Length > 0)
            {
                if (grdTotal.DataSource == null)
                {
                    Type t = _grdDados.GetRows()[0].DataRow.GetType();
                    object o = t.Assembly.CreateInstance(t.FullName);
                    grdTotal.DataSource = new object[] {o};
                }
                ApplyRules();
            }
        }
        /// <summary>
        /// Faz com que as colunas do grid de total se tornem
        /// iguais as do grid de dados.
        /// </summary>
        private void _grdDados_Paint(object sender, PaintEventArgs e)
        {
            // Copies each data-grid column's width to the matching total column on every paint.
            // Errors are rethrown only outside design mode.
            try
            {
                foreach (GridEXColumn column in grdTotal.RootTable.Columns)
                {
                    if (grdDados.RootTable.Columns.Contains(column.Key))
                        column.Width = grdDados.RootTable.Columns[column.Key].Width;
                }
            }
            catch (Exception ex)
            {
                if (!LawOfficeUICommon.Common.Util.CheckInDesignModeByProcess())
                    throw ex;
            }
        }

        /// <summary>
        /// Syncs widths, creates the single total row if needed, then applies all rules. With no
        /// rows, ApplyRule returns early while the total grid is still empty.
        /// </summary>
        private void _grdDados_RowCountChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (GridEXColumn column in grdTotal.RootTable.Columns)
                {
                    if (grdDados.RootTable.Columns.Contains(column.Key))
                        column.Width = grdDados.RootTable.Columns[column.Key].Width;
                }

                if (_grdDados.GetRows().Length > 0)
                {
                    if (grdTotal.DataSource == null)
                    {
                        Type t = _grdDados.GetRows()[0].DataRow.GetType();
                        object o = t.Assembly.CreateInstance(t.FullName);
                        grdTotal.DataSource = new object[] {o};
                    }
                }
                ApplyRules();
            }
            catch (Exception ex)
            {
                if (!LawOfficeUICommon.Common.Util.CheckInDesignModeByProcess())
                    throw ex;
            }
        }

        /// <summary>
        /// Returns the text of the first rule targeting the given column, or null when none does.
        /// </summary>
        private string SearchTotalText(string ColumnKey)
        {
            foreach (TotalRule tr in _TotalRules)
            {
                if (tr.TargetColumnKey == ColumnKey)
                {
                    return tr.GetTotalText();
                }
            }
            return null;
        }

        /// <summary>
        /// Rules run in collection order, so a later rule with the same target column overwrites an
        /// earlier one's text and style.
        /// </summary>
        private void ApplyRules()
        {
            int height = GridTotalHeight;
            foreach (TotalRule tr in _TotalRules)
            {
                tr.ApplyRule();
            }

            if (height != GridTotalHeight)
            {
                if (TotalGridResize != null)
                    TotalGridResize(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Links the new rule to this control so ApplyRule and GetTotalText can reach both grids.
        /// </summary>
        private void TotalRules_RuleAdded(TotalRule rule)
        {
            rule.totalGrid = this;   
        }
    
    }

    #endregion

    #region Classe ExCheckedListBox

    [ToolboxBitmap(typeof(CheckedListBox))]
    public class ExCheckedListBox : CheckedListBox, IPCAControl
    {
        #region private members

        /// <summary>
        /// The error provider never blinks; IsValid uses it to show or clear the required-field
        /// icon.
        /// </summary>
        System.Windows.Forms.ErrorProvider errRequired = new System.Windows.Forms.ErrorProvider();
        private Icon alertIcon;
        private Icon requiredIcon;
        private bool _Required = false;
        private bool _ReadOnly = false;
        private string _RequiredMessage = "Preenchimento Obrigatório!";

        #endregion

        #region constructors

        /// <summary>
        /// CheckOnClick makes a single click toggle an item. The alert icon is loaded from the
        /// executing assembly's resources and used as the required icon.
        /// </summary>
        public ExCheckedListBox()
            : base()
        {
            this.CheckOnClick = true;

            errRequired.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            alertIcon = ResourceHelper.GetResourceIcon(System.Reflection.Assembly.GetExecutingAssembly(), "Error.ico");
            requiredIcon = alertIcon;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Always clears the error first. When Required is set and no item is checked, it shows
        /// RequiredMessage and returns false. When Required is not set, it always returns true.
        /// </summary>
        public bool IsValid()
        {
            bool isValidValue = true;
            errRequired.SetError(this, "");

            if (_Required)
            {
                isValidValue = (this.CheckedItems.Count != 0);

                if (!isValidValue)
                {
                    errRequired.Icon = requiredIcon;
                    errRequired.SetError(this, _RequiredMessage);
                }
            }

            return isValidValue;
        }

        #endregion

        #region properties

        [Category("TORMETO Behavior Generic"),
        Description("Indica se o controle deve obrigatoriamente ser preenchido."),
        DefaultValue(false)]
        public bool Required
        {
            get { return _Required; }
            set { _Required = value; }
        }

        [Category("TORMETO Behavior Generic"),
        Description("Indica se o controle pode ser modificado."),
        DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        private string _displayMember;

        [Category("TORMETO Behavior Generic"),
        Description("Define a mensagem de erro a ser exibida quando o campo é obrigatório."),
        DefaultValue("Preenchimento Obrigatório!")]
        public string RequiredMessage
        {
            get { return _RequiredMessage; }
            set { _RequiredMessage = value; }
        }

        #endregion

        #region base overrides

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            // Only when both IsAccessible and ReadOnly are true, the check change is undone by
            // restoring CurrentValue. Returning before base.OnItemCheck means ItemCheck
            // subscribers are not notified.
            if (this.IsAccessible && _ReadOnly)
            {
                ice.NewValue = ice.CurrentValue;
                return;
            }

            base.OnItemCheck(ice);
        }

        #endregion

        #region IPCAControl Members

        /// <summary>
        /// Usado para remover o ícone de erro.
        /// </summary>
        public void ClearError()
        {
            this.errRequired.SetError(this, "");
        }

        #endregion

        /// <summary>
        /// Validation only shows or clears the error icon; e.Cancel is not set, so focus can still
        /// leave an empty required list.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            IsValid();
            base.OnValidating(e);
        }
        
    }

    #endregion
}
