/*
 * Extends the Janus GridEX grid with column builders, validation error display, calculated-column
 * refresh, cell tooltips and a diagnostic event stream. The Add and Insert methods build columns
 * with number, currency or percent formatting. The ConvertColumnTo methods replace an existing
 * column in place: each removes the column, copies its binding and layout into a specialised
 * column, and inserts that column at the same index. Load must run after the columns are set up,
 * because it indexes calculation and tooltip columns into the fields that the overridden grid
 * events later read. Most overridden events first report themselves through GridJanusInformation,
 * then add formatting, validation or recalculation around the call to the base handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using Janus.Windows.GridEX;
using System.Diagnostics;
using System.Drawing.Text;
using System.Text.RegularExpressions;
using TORMETO.Framework.Windows.Forms.Helper;

namespace LawOfficeUserInterface.Common
{
	/// <summary>
	/// Summary description for GridEXJanusAdvanced.
	/// </summary>
	public class GridJanusAdvanced : GridEX
	{
		// delegates
		public delegate void GridJanusInformationHandler(object sender, string methodEvent,
														 params object[] values);

		/// <summary>
		/// Raised only through the internal OnGridJanusUpdateCalculateCell, with the cell and value
		/// passed to that method.
		/// </summary>
		public delegate void GridJanusUpdateCalculateCellHandler(object sender, GridEXCell cell, object value);

		// é disparado quando o row for atualizado
		public delegate void GridJanusUpdateRecordHandler(object sender, GridEXRow row, params object[] values);

		private string _errorMessage = "";
		private bool _showSimbolPercent;
		/// <summary>
		/// The error icon is the ErrorProvider's own default icon.
		/// </summary>
		private Icon _icon = new ErrorProvider().Icon;
		/// <summary>
		/// Calculation columns that Load has already indexed. Load checks IndexOf against this
		/// list, so a column is not indexed twice when Load runs again.
		/// </summary>
		private ArrayList _arrayOfCalculationColumns = new ArrayList();
		/// <summary>
		/// Maps "calcKey_operandKey" to operandKey for the left and right operand of each indexed
		/// calculation column. ContainsValue tells whether an edited column feeds any calculation,
		/// and ContainsKey with the composed key picks which calculation columns depend on it.
		/// </summary>
		private Hashtable _hashOfCalculationColumns = new Hashtable();
		/// <summary>
		/// Tooltip columns of the current table. Load fills this list, and ajustaToolTip reads it
		/// for record rows of the root table.
		/// </summary>
		private List<GridEXColumn> _arrayOfToolTipColumns = new List<GridEXColumn>();
		/// <summary>
		/// Tooltip columns of child tables, built lazily by ajustaToolTip, one entry per table. The
		/// key is the table key, with the hierarchy level appended when that level is above zero.
		/// </summary>
		private Dictionary<string, List<GridEXColumn>> _hashOfToolTipSubColumns = new Dictionary<string, List<GridEXColumn>>();
		/// <summary>
		/// Carries a formatted text description of each reported grid event, together with the raw
		/// values. The text is built only while a handler is attached.
		/// </summary>
		public event GridJanusInformationHandler GridJanusInformation;
		public event GridJanusUpdateRecordHandler GridJanusUpdateRecord;
		public event GridJanusUpdateCalculateCellHandler GridJanusUpdateCalculateCell;
		/// <summary>
		/// Static, so every grid instance shares one error provider. Each grid sets its error on
		/// its own Parent control.
		/// </summary>
		private static ErrorProvider _errorProvider = new ErrorProvider();
		private string _simbPerc = "";
		/// <summary>
		/// Transparent image created on first use by CreateImageFake and then reused for every
		/// total and footer cell that has an image.
		/// </summary>
		private Bitmap imgTransparentGroupTotal;

		/// <summary>
		/// The BeginInit and EndInit calls form a pair, and no properties are set between them.
		/// </summary>
		private void InitializeComponent()
		{
			((ISupportInitialize) (this)).BeginInit();
			// 
			// GridJanusAdvanced
			// 
			((ISupportInitialize) (this)).EndInit();
		}

		/// <summary>
		/// A grid built without arguments has AutoEdit turned off.
		/// </summary>
		public GridJanusAdvanced() : this(false)
		{
		}

		public GridJanusAdvanced(bool autoEdit)
		{
			InitializeComponent();
			AutoEdit = autoEdit;
		}

		public bool ShowSimbolPercent
		{
			get
			{
				return _showSimbolPercent;
			}
			// Setting true stores "%" in _simbPerc and setting false stores an empty string. Since
			// _simbPerc starts empty and _showSimbolPercent starts false, the two fields always
			// agree.
			set
			{
				_showSimbolPercent = value;
				if (_showSimbolPercent)
				{
					_simbPerc = "%";
				}
				else
				{
					_simbPerc = "";
				}
			}
		}

		#region Insert/Add/Remove Columns
		/// <summary>
		/// Both typed AddColumn overloads add to RootTable, while the builders below add to
		/// CurrentTable.
		/// </summary>
		public void AddColumn(GridEXColumnValidationBase column)
		{
			RootTable.Columns.Add(column);
		}

		public void AddColumn(GridExColumnFormatNumber column)
		{
			RootTable.Columns.Add(column);
		}

		/// <summary>
		/// Adds the column.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="bindField">The bind field.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="fmt">The FMT.</param>
		/// <param name="editType">Type of the edit.</param>
		/// <returns></returns>
		public GridEXColumn AddColumn(string idKey, string bindField, string caption,
									  string fmt, EditType editType)
		{
			// Delegates with selectable set to true.
			return AddColumn(idKey, bindField, caption, fmt, editType, true);
		}

		/// <summary>
		/// Adds the column.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="bindField">The bind field.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="fmt">The FMT.</param>
		/// <param name="editType">Type of the edit.</param>
		/// <returns></returns>
		public GridEXColumn AddColumn(string idKey, string bindField, string caption,
									  string fmt, EditType editType, bool selectable)
		{
			// The caption is reused as the default group prefix, so grouping by this column shows
			// the same label.
			GridEXColumn newBoundColumn = new GridEXColumn();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = bindField;
			newBoundColumn.Caption = caption;
			newBoundColumn.DefaultGroupPrefix = caption;
			newBoundColumn.EditType = editType;
			newBoundColumn.EditTarget = EditTarget.Field;
			newBoundColumn.FormatString = fmt;
			// With a null fmt, FormatMode stays at the column's default; only an explicit format
			// string switches it to UseIfAvailable.
			if (fmt != null)
			{
				newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			}
			newBoundColumn.Selectable = selectable;
			// Added to CurrentTable, which need not be the root table.
			CurrentTable.Columns.Add(newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Adds the number column.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="bindField">The bind field.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="editType">Type of the edit.</param>
		/// <param name="decimalSize">Size of the decimal.</param>
		/// <param name="showSimbol">if set to <c>true</c> [show simbol].</param>
		/// <returns></returns>
		public GridExColumnFormatNumber AddNumberColumn(string idKey, string bindField,
														string caption, EditType editType, int decimalSize,
														bool showSimbol)
		{
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = bindField;
			newBoundColumn.Caption = caption;
			newBoundColumn.DefaultGroupPrefix = caption;
			newBoundColumn.EditType = editType;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.Field;
			// With decimalSize 2 and showSimbol true, this yields the culture's currency symbol
			// followed by {0:#,##0.00}; with decimalSize 0 it yields {0:#,##0}. A zero or negative
			// decimalSize adds no decimal part, so new string is never called with a negative
			// count.
			newBoundColumn.FormatString = (showSimbol ? CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol : "")
										  + "{0:#,##0"
										  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "")
										  + "}";
			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			// The parse pattern mirrors the display pattern without the symbol or braces, for
			// example #,##0.00 for two decimals.
			newBoundColumn.FormatParse = "#,##0"
										 + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			// Empty input and new rows both read as 0, and NullText shows zero with the same
			// number of decimals, for example 0.00 for two.
			newBoundColumn.EmptyStringValue = 0;
			newBoundColumn.DefaultValue = 0;
			newBoundColumn.NullText = "0"
									  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			CurrentTable.Columns.Add(newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Built the same way as AddNumberColumn, except that nrMoeda supplies the prefix instead
		/// of the culture symbol and the column is never selectable.
		/// </summary>
		public GridExColumnFormatNumber AddNumberColumnMoeda(string idKey, string bindField,
															 string caption, EditType editType, int decimalSize,
															 bool showSimbol, string nrMoeda)
		{
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = bindField;
			newBoundColumn.Caption = caption;
			newBoundColumn.DefaultGroupPrefix = caption;
			newBoundColumn.EditType = editType;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.Field;
			newBoundColumn.FormatString = (showSimbol ? nrMoeda : "")
										  + "{0:#,##0"
										  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "")
										  + "}";
			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			newBoundColumn.FormatParse = "#,##0"
										 + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.EmptyStringValue = 0;
			newBoundColumn.DefaultValue = 0;
			newBoundColumn.NullText = "0"
									  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			newBoundColumn.Selectable = false;
			CurrentTable.Columns.Add(newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Unlike the other number builders, this sets no FormatParse or EditTarget, forces
		/// AlwaysUseSpecified, and right-aligns both header and text.
		/// </summary>
		public GridExColumnFormatNumber AddNumberColumnFar(string idKey, string bindField,
														   string caption, EditType editType, int decimalSize,
														   string sigla)
		{
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = bindField;
			newBoundColumn.Caption = caption;
			newBoundColumn.DefaultGroupPrefix = caption;
			newBoundColumn.EditType = editType;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EmptyStringValue = 0;
			newBoundColumn.DefaultValue = 0;
			newBoundColumn.NullText = "0" + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			// The pattern has a positive section and a negative section and always shows two
			// decimals, whatever decimalSize is. With sigla "X" and comma grouping, -1234.5
			// renders as (X1,234.50). A null sigla gives the same pattern with no prefix.
			newBoundColumn.FormatString = sigla != null
											  ? string.Format("{0}#,##0.00;({0}#,##0.00)", sigla)
											  : "#,##0.00;(#,##0.00)";
			newBoundColumn.FormatMode = FormatMode.AlwaysUseSpecified;
			// NoEdit columns are made unselectable, and columns with any other edit type stay
			// selectable.
			newBoundColumn.Selectable = editType != EditType.NoEdit;
			newBoundColumn.HeaderAlignment = TextAlignment.Far;
			newBoundColumn.TextAlignment = TextAlignment.Far;
			CurrentTable.Columns.Add(newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Builds a percent column with EditTarget None, whereas the other Add builders target
		/// Field.
		/// </summary>
		public GridExColumnFormatNumber AddPercentColumn(string idKey, string bindField,
														 string caption, EditType editType, int decimalSize)
		{
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = bindField;
			newBoundColumn.Caption = caption;
			newBoundColumn.DefaultGroupPrefix = caption;
			newBoundColumn.EditType = editType;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.None;
			// The N specifier uses the culture's default decimal count. So decimalSize shapes
			// FormatParse, NullText and DecimalSize, but not the displayed digits.
			newBoundColumn.FormatString = "{0:N}%";
			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			newBoundColumn.FormatParse = "#,##0"
										 + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.EmptyStringValue = 0;
			newBoundColumn.DefaultValue = 0;
			// NullText joins the decimals with a comma here, giving 0,00 for two decimals, while
			// FormatParse uses a period.
			newBoundColumn.NullText = "0"
									  + (decimalSize > 0 ? "," + new string('0', decimalSize) : "");
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			CurrentTable.Columns.Add(newBoundColumn);
			return newBoundColumn;
		}

		public GridEXColumn InsertColumn(int idx, string idKey, string bindField,
										 string caption, string fmt, EditType editType)
		{
			// Forwards to the static overload, passing this grid.
			return InsertColumn(this, idx, idKey, bindField, caption, fmt, editType);
		}

		/// <summary>
		/// Works on any GridEX, not only on this class.
		/// </summary>
		public static GridEXColumn InsertColumn(GridEX grid, int idx, string idKey, string bindField,
												string caption, string fmt, EditType editType)
		{
			// A column that already has this key is returned as is, and none of the arguments are
			// applied to it.
			if (grid.CurrentTable.Columns.Contains(idKey))
			{
				return grid.CurrentTable.Columns[idKey];
			}
			GridEXColumn newBoundColumn = new GridEXColumn();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = bindField;
			newBoundColumn.Caption = caption;
			newBoundColumn.DefaultGroupPrefix = caption;
			newBoundColumn.EditType = editType;
			newBoundColumn.EditTarget = EditTarget.Field;
			newBoundColumn.FormatString = fmt;
			if (fmt != null)
			{
				newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			}
			// Inserting at idx moves the column at that position, and every later one, one place
			// to the right.
			grid.CurrentTable.Columns.Insert(idx, newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Converts the column to number column.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="editType">Type of the edit.</param>
		/// <param name="decimalSize">Size of the decimal.</param>
		/// <param name="showSimbol">if set to <c>true</c> [show simbol].</param>
		/// <returns></returns>
		public GridExColumnFormatNumber ConvertColumnToNumberColumn(string idKey, EditType editType,
																	int decimalSize, bool showSimbol)
		{
			// Passes permiteMinValue as false, so the converted column gets DefaultValue 0.
			return ConvertColumnToNumberColumn(idKey, editType, decimalSize, showSimbol, false);
		}

		/// <summary>
		/// Converts the column to number column.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="editType">Type of the edit.</param>
		/// <param name="decimalSize">Size of the decimal.</param>
		/// <param name="showSimbol">if set to <c>true</c> [show simbol].</param>
		/// <param name="permiteMinValue">if set to <c>true</c> [permite min value].</param>
		/// <returns></returns>
		public GridExColumnFormatNumber ConvertColumnToNumberColumn(string idKey, EditType editType,
																	int decimalSize, bool showSimbol,
																	bool permiteMinValue)
		{
			// The key must exist. The old index is saved before removal so the replacement lands
			// at the same position and column order is kept. targetColumn is still read after
			// removal to copy its settings.
			GridEXColumn targetColumn = CurrentTable.Columns[idKey];
			int col = targetColumn.Index;
			CurrentTable.Columns.Remove(targetColumn);
			// permiteMinValue goes to the new column's constructor, and below it also decides
			// whether DefaultValue is forced to 0.
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber(permiteMinValue);
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = targetColumn.DataMember;
			newBoundColumn.Caption = targetColumn.Caption;
			newBoundColumn.DefaultGroupPrefix = targetColumn.DefaultGroupPrefix;
			newBoundColumn.EditType = editType;
			newBoundColumn.Selectable = editType != EditType.NoEdit;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.None;
			// Uses the same pattern as AddNumberColumn: with decimalSize 3 this gives
			// {0:#,##0.000}, parse pattern #,##0.000 and NullText 0.000.
			newBoundColumn.FormatString = (showSimbol ? CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol : "")
										  + "{0:#,##0"
										  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "")
										  + "}";
			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			newBoundColumn.FormatParse = "#,##0"
										 + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.EmptyStringValue = 0;
			// When minimum values are allowed, DefaultValue keeps whatever the constructor gave
			// it.
			if (!permiteMinValue)
			{
				newBoundColumn.DefaultValue = 0;
			}

			newBoundColumn.NullText = "0"
									  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			newBoundColumn.HeaderAlignment = targetColumn.HeaderAlignment;

			// Totals are carried over only when the old column had an aggregate. The total row and
			// group rows reuse the column format with a "Total: " or "SubTotal: " prefix, for
			// example Total: {0:#,##0.00}.
			if (targetColumn.AggregateFunction != AggregateFunction.None)
			{
				newBoundColumn.AggregateFunction = targetColumn.AggregateFunction;
				newBoundColumn.TotalFormatMode = newBoundColumn.FormatMode;
				newBoundColumn.TotalFormatString = "Total: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatString = "SubTotal: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatMode = newBoundColumn.FormatMode;
			}

			CurrentTable.Columns.Insert(col, newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Converts the column to number column2.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="editType">Type of the edit.</param>
		/// <param name="decimalSize">Size of the decimal.</param>
		/// <param name="showSimbol">if set to <c>true</c> [show simbol].</param>
		/// <param name="permiteMinValue">if set to <c>true</c> [permite min value].</param>
		/// <returns></returns>
		public GridExColumnFormatNumber ConvertColumnToNumberColumn2(string idKey, EditType editType,
																	 int decimalSize, bool showSimbol,
																	 bool permiteMinValue)
		{
			// Unlike ConvertColumnToNumberColumn, this keeps the old EditTarget and RightToLeft.
			// It assigns no FormatString, FormatParse, EmptyStringValue, DefaultValue or NullText,
			// so those stay as the new column type initialises them.
			GridEXColumn targetColumn = CurrentTable.Columns[idKey];
			int col = targetColumn.Index;
			CurrentTable.Columns.Remove(targetColumn);
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber(permiteMinValue);
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = targetColumn.DataMember;
			newBoundColumn.Caption = targetColumn.Caption;
			newBoundColumn.DefaultGroupPrefix = targetColumn.DefaultGroupPrefix;
			newBoundColumn.EditType = editType;
			newBoundColumn.Selectable = editType != EditType.NoEdit;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = targetColumn.EditTarget;
			newBoundColumn.RightToLeft = targetColumn.RightToLeft;
			newBoundColumn.HeaderAlignment = targetColumn.HeaderAlignment;

			if (targetColumn.AggregateFunction != AggregateFunction.None)
			{
				newBoundColumn.AggregateFunction = targetColumn.AggregateFunction;
				// FormatString is never assigned in this method, so the Total and SubTotal
				// prefixes are joined to whatever FormatString the new column already has.
				newBoundColumn.TotalFormatMode = newBoundColumn.FormatMode;
				newBoundColumn.TotalFormatString = "Total: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatString = "SubTotal: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatMode = newBoundColumn.FormatMode;
			}

			CurrentTable.Columns.Insert(col, newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Returns clones of the current table's conditions whose source column has this key, or an
		/// empty array when none match. These clones can be passed to AddFormatConditions.
		/// </summary>
		public GridEXFormatCondition[] GetFormatConditionsFromColumnKey(string columnKey)
		{
			ArrayList myArray = new ArrayList();
			for (int i = 0; i < CurrentTable.FormatConditions.Count; i++)
			{
				if (CurrentTable.FormatConditions[i].Column.Key == columnKey)
				{
					myArray.Add(CurrentTable.FormatConditions[i].Clone());
				}
			}
			return (GridEXFormatCondition[]) myArray.ToArray(typeof (GridEXFormatCondition));
		}

		public void AddFormatConditions(string columnKey, string targeColumn,
										GridEXFormatCondition[] formatsConditions)
		{
			// Null or empty input does nothing, so the column lookups below are skipped.
			if (formatsConditions == null || (formatsConditions.Length == 0))
			{
				return;
			}
			GridEXColumn column = CurrentTable.Columns[columnKey];
			GridEXColumn columnTarget = CurrentTable.Columns[targeColumn];
			// Keys run fmt1, fmt2 and so on, and the numbering restarts at 1 on every call.
			int ct = 1;
			foreach (GridEXFormatCondition formatCondition in formatsConditions)
			{
				// Each condition is rebuilt on the named column with the original operator and
				// values, then pointed at targeColumn with the original style. The input objects
				// themselves are never added.
				GridEXFormatCondition fc = new GridEXFormatCondition(column,
																	 formatCondition.ConditionOperator,
																	 formatCondition.Value1, formatCondition.Value2);
				fc.TargetColumn = columnTarget;
				fc.Key = "fmt" + ct.ToString();
				fc.FormatStyle = formatCondition.FormatStyle;
				CurrentTable.FormatConditions.Add(fc);
				ct++;
			}
		}

		/// <summary>
		/// Uses the same remove-and-reinsert pattern as ConvertColumnToNumberColumn, but with a
		/// fixed two-decimal percent pattern.
		/// </summary>
		public GridExColumnFormatNumber ConvertColumnToPercentColumn(string idKey, EditType editType,
																	 int decimalSize, bool showSimbol,
																	 bool permiteMinValue)
		{
			GridEXColumn targetColumn = CurrentTable.Columns[idKey];
			int col = targetColumn.Index;
			CurrentTable.Columns.Remove(targetColumn);
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber(permiteMinValue);
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = targetColumn.DataMember;
			newBoundColumn.Caption = targetColumn.Caption;
			newBoundColumn.DefaultGroupPrefix = targetColumn.DefaultGroupPrefix;
			newBoundColumn.EditType = editType;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.None;
			// The pattern has three sections: positive, negative in parentheses, and zero. So 12.5
			// shows as 12.50%, -3 as (3.00%) and 0 as 0.00%. When showSimbol is false, the quoted
			// '%' marks are removed, leaving {0:##0.00;(##0.00);0.00}.
			newBoundColumn.FormatString = "{0:##0.00'%';(##0.00'%');0.00'%'}";
			if (!showSimbol)
			{
				newBoundColumn.FormatString = newBoundColumn.FormatString.Replace("'%'", "");
			}

			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			// Unlike the number columns, this parse pattern has no grouping, for example 0.00 for
			// two decimals.
			newBoundColumn.FormatParse = "0"
										 + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.EmptyStringValue = 0;

			// DefaultValue is forced to 0 here even when permiteMinValue is true.
			newBoundColumn.DefaultValue = 0;
			newBoundColumn.NullText = "0"
									  + (decimalSize > 0 ? "," + new string('0', decimalSize) : "");
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			newBoundColumn.HeaderAlignment = targetColumn.HeaderAlignment;

			// Only the grand total format is set here; the group subtotal format is not copied.
			if (targetColumn.AggregateFunction != AggregateFunction.None)
			{
				newBoundColumn.AggregateFunction = targetColumn.AggregateFunction;
				newBoundColumn.TotalFormatMode = newBoundColumn.FormatMode;
				newBoundColumn.TotalFormatString = "Total: " + newBoundColumn.FormatString;
			}

			CurrentTable.Columns.Insert(col, newBoundColumn);
			return newBoundColumn;
		}

		// Junta duas colunas usando a operação oper(like ADD / SUB)
		public GridExColumnFormatNumber ConvertColumnToCalculationColumn(string idKey,
																		 string columnLeftKey,
																		 string columnRightKey,
																		 ELogicOperators op,
																		 EditType editType, int decimalSize,
																		 bool showSimbol)
		{
			// The replacement is a GridExCalculationColumn built with decimalSize and given both
			// operand keys and the operator. Load must run afterwards so that edits to those
			// operand columns trigger this column's refresh.
			GridEXColumn targetColumn = CurrentTable.Columns[idKey];
			int col = targetColumn.Index;
			CurrentTable.Columns.Remove(targetColumn);
			GridExCalculationColumn newBoundColumn = new GridExCalculationColumn(decimalSize);
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = targetColumn.DataMember;
			newBoundColumn.Caption = targetColumn.Caption;
			newBoundColumn.DefaultGroupPrefix = targetColumn.DefaultGroupPrefix;
			newBoundColumn.EditType = editType;
			newBoundColumn.Selectable = editType != EditType.NoEdit;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.None;
			// Number formatting matches ConvertColumnToNumberColumn, but DefaultValue is always 0
			// here.
			newBoundColumn.FormatString = (showSimbol ? CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol : "")
										  + "{0:#,##0"
										  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "")
										  + "}";
			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			newBoundColumn.FormatParse = "#,##0"
										 + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.EmptyStringValue = 0;
			newBoundColumn.DefaultValue = 0;
			newBoundColumn.NullText = "0"
									  + (decimalSize > 0 ? "." + new string('0', decimalSize) : "");
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			// The operand keys are stored as given, and their columns are not looked up here.
			newBoundColumn.ColumnLeftKey = columnLeftKey;
			newBoundColumn.ColumnRightKey = columnRightKey;
			newBoundColumn.Operator = op;
			newBoundColumn.HeaderAlignment = targetColumn.HeaderAlignment;

			if (targetColumn.AggregateFunction != AggregateFunction.None)
			{
				newBoundColumn.AggregateFunction = targetColumn.AggregateFunction;
				newBoundColumn.TotalFormatMode = newBoundColumn.FormatMode;
				newBoundColumn.TotalFormatString = "Total: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatString = "SubTotal: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatMode = newBoundColumn.FormatMode;
			}

			CurrentTable.Columns.Insert(col, newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Converts the column to text box multi column.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		/// <param name="required">if set to <c>true</c> [required].</param>
		/// <param name="allowSize">if set to <c>true</c> [allow size].</param>
		/// <param name="fixWidth">Width of the fix.</param>
		/// <returns></returns>
		public GridExTextBoxMultiLineColumn ConvertColumnToTextBoxMultiColumn(string idKey, bool required,
																			  bool allowSize, int fixWidth,
																			  bool isEditable)
		{
			// The new column is always NoEdit with EditTarget None, and isEditable goes to its
			// constructor. OnDoubleClick opens its editor through ShowEditor.
			GridEXColumn targetColumn = CurrentTable.Columns[idKey];
			int col = targetColumn.Index;
			CurrentTable.Columns.Remove(targetColumn);
			GridExTextBoxMultiLineColumn newBoundColumn = new GridExTextBoxMultiLineColumn(isEditable);
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = targetColumn.DataMember;
			newBoundColumn.Caption = targetColumn.Caption;
			newBoundColumn.DefaultGroupPrefix = targetColumn.DefaultGroupPrefix;
			newBoundColumn.EditType = EditType.NoEdit;
			newBoundColumn.EditTarget = EditTarget.None;
			newBoundColumn.HeaderAlignment = targetColumn.HeaderAlignment;
			newBoundColumn.TextAlignment = targetColumn.TextAlignment;
			newBoundColumn.Selectable = targetColumn.Selectable;
			newBoundColumn.AllowDrag = targetColumn.AllowDrag;
			newBoundColumn.AllowRemove = targetColumn.AllowRemove;

			newBoundColumn.Required = required;
			newBoundColumn.AllowSize = allowSize;
			// A fixed width applies only when resizing is not allowed. Passing int.MinValue as
			// fixWidth keeps the old column's width.
			if (!allowSize)
			{
				newBoundColumn.Width = fixWidth != int.MinValue ? fixWidth : targetColumn.Width;
			}
			if (!required)
			{
				newBoundColumn.ReqField = null;
			}

			CurrentTable.Columns.Insert(col, newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Works like the multiline conversion, but without Required and without the int.MinValue
		/// fallback, so fixWidth is applied exactly as given when allowSize is false. If the new
		/// column implements IGridEXColumnToolTip, Load must run again after conversion to add it
		/// to the tooltip list.
		/// </summary>
		public GridExToolTipColumn ConvertColumnToToolTipColumn(string idKey, bool required, bool allowSize,
																int fixWidth)
		{
			GridEXColumn targetColumn = CurrentTable.Columns[idKey];
			int col = targetColumn.Index;
			CurrentTable.Columns.Remove(targetColumn);
			GridExToolTipColumn newBoundColumn = new GridExToolTipColumn();
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = targetColumn.DataMember;
			newBoundColumn.Caption = targetColumn.Caption;
			newBoundColumn.DefaultGroupPrefix = targetColumn.DefaultGroupPrefix;
			newBoundColumn.EditType = EditType.NoEdit;
			newBoundColumn.EditTarget = EditTarget.None;
			newBoundColumn.HeaderAlignment = targetColumn.HeaderAlignment;
			newBoundColumn.TextAlignment = targetColumn.TextAlignment;
			newBoundColumn.Selectable = targetColumn.Selectable;
			newBoundColumn.AllowDrag = targetColumn.AllowDrag;
			newBoundColumn.AllowRemove = targetColumn.AllowRemove;

			newBoundColumn.AllowSize = allowSize;
			if (!allowSize)
			{
				newBoundColumn.Width = fixWidth;
			}
			CurrentTable.Columns.Insert(col, newBoundColumn);
			return newBoundColumn;
		}

		/// <summary>
		/// Removes the column by key.
		/// </summary>
		/// <param name="idKey">The id key.</param>
		public void RemoveColumnByKey(string idKey)
		{
			// A missing key is ignored.
			if (!CurrentTable.Columns.Contains(idKey))
			{
				return;
			}
			CurrentTable.Columns.Remove(CurrentTable.Columns[idKey]);
		}

		/// <summary>
		/// Inserts the column number column.
		/// </summary>
		/// <param name="idx">The idx.</param>
		/// <param name="idKey">The id key.</param>
		/// <param name="caption">The caption.</param>
		/// <param name="dataMember">The data member.</param>
		/// <param name="stringFormat">The string format.</param>
		/// <param name="decimalSize">Size of the decimal.</param>
		/// <param name="showSimbol">if set to <c>true</c> [show simbol].</param>
		/// <param name="permiteMinValue">if set to <c>true</c> [permite min value].</param>
		/// <param name="totalizar">if set to <c>true</c> [totalizar].</param>
		/// <returns></returns>
		public GridExColumnFormatNumber InsertColumnNumberColumn(int idx, string idKey, string caption,
																 string dataMember, string stringFormat,
																 int decimalSize, bool showSimbol,
																 bool permiteMinValue, bool totalizar)
		{
			// A column that already has this key is returned after a cast to
			// GridExColumnFormatNumber; the cast throws InvalidCastException if that key belongs
			// to a column of another type.
			if (CurrentTable.Columns.Contains(idKey))
			{
				return (GridExColumnFormatNumber) CurrentTable.Columns[idKey];
			}
			GridExColumnFormatNumber newBoundColumn = new GridExColumnFormatNumber(permiteMinValue);
			newBoundColumn.Key = idKey;
			newBoundColumn.DataMember = dataMember;
			newBoundColumn.Caption = caption;
			newBoundColumn.EditType = EditType.NoEdit;
			// EditType was just set to NoEdit, so this always yields false.
			newBoundColumn.Selectable = newBoundColumn.EditType != EditType.NoEdit;
			newBoundColumn.DecimalSize = decimalSize;
			newBoundColumn.EditTarget = EditTarget.None;
			newBoundColumn.RightToLeft = RightToLeft.Yes;
			newBoundColumn.HeaderAlignment = TextAlignment.Center;
			newBoundColumn.FormatMode = FormatMode.UseIfAvailable;
			// A null stringFormat falls back to {0:N}, the culture's default number format.
			if (stringFormat != null)
			{
				newBoundColumn.FormatString = stringFormat;
			}
			else
			{
				newBoundColumn.FormatString = "{0:N}";
			}
			// With totalizar, the column is summed, and its total and group rows get prefixed
			// labels, for example Total: {0:N}.
			if (totalizar)
			{
				newBoundColumn.AggregateFunction = AggregateFunction.Sum;
				newBoundColumn.TotalFormatMode = newBoundColumn.FormatMode;
				newBoundColumn.TotalFormatString = "Total: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatString = "SubTotal: " + newBoundColumn.FormatString;
				newBoundColumn.DefaultGroupFormatMode = newBoundColumn.FormatMode;
			}
			CurrentTable.Columns.Insert(idx, newBoundColumn);
			return newBoundColumn;
		}

		#endregion

		/// <summary>
		/// Builds the lookup state that OnCellUpdated and the tooltip code read, so call it after
		/// the calculation and tooltip columns are in place. Nothing happens while CurrentTable is
		/// null.
		/// </summary>
		public void Load()
		{
			if (CurrentTable == null)
			{
				return;
			}
			foreach (GridEXColumn col in CurrentTable.Columns)
			{
				if (col is GridExCalculationColumn && _arrayOfCalculationColumns.IndexOf(col) == -1)
				{
					// Each calculation column adds two entries: for key Total with operands A and
					// B, Total_A maps to A and Total_B maps to B. Hashtable.Add throws
					// ArgumentException on a repeated key, for example when both operands share
					// one key.
					_hashOfCalculationColumns.Add(col.Key + "_"
												  + ((GridExCalculationColumn) col).ColumnLeftKey,
												  ((GridExCalculationColumn) col).ColumnLeftKey);
					_hashOfCalculationColumns.Add(col.Key + "_"
												  + ((GridExCalculationColumn) col).ColumnRightKey,
												  ((GridExCalculationColumn) col).ColumnRightKey);
					_arrayOfCalculationColumns.Add(col);
				}
				// Tooltip columns are appended without a duplicate check, so each Load call lists
				// them again.
				if (col is IGridEXColumnToolTip)
				{
					_arrayOfToolTipColumns.Add(col);
				}
			}
		}

		#region Eventos

		/// <summary>
		/// Most overrides below follow the same order: report the event through
		/// OnGridJanusInformation, do any extra work, then call the base handler.
		/// </summary>
		protected override void OnCellEdited(ColumnActionEventArgs e)
		{
			OnGridJanusInformation("OnCellEdited", e.Column);
			base.OnCellEdited(e);
		}

		protected override void OnCurrentCellChanging(CurrentCellChangingEventArgs e)
		{
			OnGridJanusInformation("OnCurrentCellChanging", e.Column, e.Row);
			// CurrentColumn is validated before the base handler runs. Number columns with
			// PermiteMinValue then reformat e.Row.
			SetError(!isValidColumnValue(CurrentColumn));
			if (CurrentColumn != null && CurrentColumn is GridExColumnFormatNumber
				&& ((GridExColumnFormatNumber) CurrentColumn).PermiteMinValue)
			{
				((GridExColumnFormatNumber) CurrentColumn).FormattingRow(e.Row);
			}

			// Tooltip columns recompute their text for the target row and column.
			if (e.Column is IGridEXColumnToolTip)
				((IGridEXColumnToolTip) e.Column).Text(e.Row, e.Column);

			base.OnCurrentCellChanging(e);
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			OnGridJanusInformation("OnCurrentCellChanged", e);
			base.OnCurrentCellChanged(e);
		}

		protected override void OnCellValueChanged(ColumnActionEventArgs e)
		{
			OnGridJanusInformation("OnCellValueChanged", e.Column);
			base.OnCellValueChanged(e);
			// The column reformats its text after the base handler has run.
			if (e.Column is IGridEXColumnFormat)
			{
				((IGridEXColumnFormat) e.Column).FormatText();
			}
		}

		protected override void OnCellUpdated(ColumnActionEventArgs e)
		{
			OnGridJanusInformation("OnCellUpdated", e.Column);
			// Before the base handler, this validates the column, refreshes any calculation
			// columns fed by it (see _hashOfCalculationColumns), and then lets number columns
			// adjust their min-value edit and reformat the current row.
			SetError(!isValidColumnValue(e.Column));
			if (_hashOfCalculationColumns.ContainsValue(e.Column.Key))
			{
				FormatCalculationColumnByCellChange(e.Column);
			}
			if (e.Column is GridExColumnFormatNumber)
			{
				((GridExColumnFormatNumber) e.Column).AjustaValorEdicaoMinValueUpdate();
				((GridExColumnFormatNumber) e.Column).FormattingRow(e.Column.GridEX.GetRow());
			}
			base.OnCellUpdated(e);
		}

		protected override void OnCancelingCellEdit(ColumnActionCancelEventArgs e)
		{
			OnGridJanusInformation("OnCancelingCellEdit", e.Column);
			base.OnCancelingCellEdit(e);
		}

		protected override void OnCausesValidationChanged(EventArgs e)
		{
			OnGridJanusInformation("OnCausesValidationChanged", e);
			base.OnCausesValidationChanged(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			OnGridJanusInformation("OnTextChanged", e);
			base.OnTextChanged(e);
		}

		protected override void OnCellEditCanceled(ColumnActionEventArgs e)
		{
			OnGridJanusInformation("OnCellEditCanceled", e.Column);
			base.OnCellEditCanceled(e);
		}

		protected override void OnEditingCell(EditingCellEventArgs e)
		{
			OnGridJanusInformation("OnEditingCell", e.Column, e);
			// Validation and the min-value adjustment both run before the base handler, and e is
			// passed so the column can read the edit arguments.
			SetError(!isValidColumnValue(e.Column));
			if (e.Column is GridExColumnFormatNumber)
			{
				((GridExColumnFormatNumber) e.Column).AjustaValorEdicaoMinValue(e);
			}
			base.OnEditingCell(e);
		}

		protected override void OnParseEditValue(ParseEditValueEventArgs e)
		{
			base.OnParseEditValue(e);
		}

		protected override void OnRecordUpdated(EventArgs e)
		{
			OnGridJanusInformation("OnRecordUpdated", e);
			// GridJanusUpdateRecord fires before the base handler, carrying the row at the current
			// position and e.
			OnGridJanusUpdateRecord(e);
			base.OnRecordUpdated(e);
		}

		protected override void OnDeletingRecord(RowActionCancelEventArgs e)
		{
			OnGridJanusInformation("OnDeletingRecord", e.Row);
			base.OnDeletingRecord(e);
		}

		protected override void OnDeletingRecords(CancelEventArgs e)
		{
			OnGridJanusInformation("OnDeletingRecords", e);
			base.OnDeletingRecords(e);
		}

		protected override void OnFirstChange(RowActionEventArgs e)
		{
			OnGridJanusInformation("OnFirstChange", e.Row);
			base.OnFirstChange(e);
		}

		protected override void OnRecordAdded(EventArgs e)
		{
			OnGridJanusInformation("OnRecordAdded", e);
			base.OnRecordAdded(e);
		}

		protected override void OnRecordsDeleted(EventArgs e)
		{
			OnGridJanusInformation("OnRecordsDeleted", e);
			base.OnRecordsDeleted(e);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			OnGridJanusInformation("OnSelectionChanged", e);
			base.OnSelectionChanged(e);
		}

		protected override void OnTabIndexChanged(EventArgs e)
		{
			OnGridJanusInformation("OnTabIndexChanged", e);
			base.OnTabIndexChanged(e);
		}

		protected override void OnTabStopChanged(EventArgs e)
		{
			OnGridJanusInformation("OnTabStopChanged", e);
			base.OnTabStopChanged(e);
		}

		protected override void OnUpdatingCell(UpdatingCellEventArgs e)
		{
			OnGridJanusInformation("OnUpdatingCell", e.Column, e);
			base.OnUpdatingCell(e);
		}

		protected override void OnUpdatingRecord(CancelEventArgs e)
		{
			OnGridJanusInformation("OnUpdatingRecord", e);
			base.OnUpdatingRecord(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			// The base handler runs first. After it, a double click in a multiline text column
			// opens that column's editor for the current row's cell.
			base.OnDoubleClick(e);
			if (CurrentColumn == null)
			{
				return;
			}
			GridEXCell cell = GetRow().Cells[CurrentColumn];
			if (cell != null && cell.Column is GridExTextBoxMultiLineColumn)
			{
				((GridExTextBoxMultiLineColumn) cell.Column).ShowEditor();
			}
		}

		protected override void OnDropDown(ColumnActionEventArgs e)
		{
			OnGridJanusInformation("OnDropDown", e.Column);
			base.OnDropDown(e);
		}

		protected override void OnDropDownHide(DropDownHideEventArgs e)
		{
			OnGridJanusInformation("OnDropDownHide", e.Column, e);
			base.OnDropDownHide(e);
		}

		protected override void OnGroupsChanged(GroupsChangedEventArgs e)
		{
			OnGridJanusInformation("OnGroupsChanged", e.Table);
			base.OnGroupsChanged(e);
		}

		protected override void OnGroupByBoxHeaderClick(GroupActionEventArgs e)
		{
			OnGridJanusInformation("OnGroupByBoxHeaderClick", e.Group);
			base.OnGroupByBoxHeaderClick(e);
		}

		protected override void OnGroupsChanging(GroupsChangingEventArgs e)
		{
			OnGridJanusInformation("OnGroupsChanging", e.Group, e);
			base.OnGroupsChanging(e);
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			OnGridJanusInformation("OnLocationChanged", e);
			base.OnLocationChanged(e);
		}

		protected override void OnInitCustomEdit(InitCustomEditEventArgs e)
		{
			OnGridJanusInformation("OnInitCustomEdit", e.Row, e);
			base.OnInitCustomEdit(e);
		}

		protected override void OnEndCustomEdit(EndCustomEditEventArgs e)
		{
			OnGridJanusInformation("OnEndCustomEdit", e.Row, e);
			base.OnEndCustomEdit(e);
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			OnGridJanusInformation("OnValidating", e);
			base.OnValidating(e);
		}

		protected override void OnSortKeysChanged(EventArgs e)
		{
			OnGridJanusInformation("OnSortKeysChanged", e);
			base.OnSortKeysChanged(e);
			// isValid is called here, and its result is discarded.
			if (CurrentColumn is IGridEXColumnValidation)
			{
				((IGridEXColumnValidation) CurrentColumn).isValid();
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		protected override void OnFormattingRow(RowLoadEventArgs e)
		{
			OnGridJanusInformation("OnFormattingRow", e.Row);
			// Per-row work before the base handler: blank the images in total and footer rows,
			// refresh the tooltips, then let the format columns style the row.
			verificaColumnasImagensNoGrupo(e.Row);
			ajustaToolTip(e.Row);
			formataColumasParaLinha(e.Row);

			base.OnFormattingRow(e);
		}

		protected override void OnCursorChanged(EventArgs e)
		{
			OnGridJanusInformation("OnCursorChanged", e);
			base.OnCursorChanged(e);
		}

		protected override void OnEditModeChanged(EventArgs e)
		{
			OnGridJanusInformation("OnEditModeChanged", e);
			// EditTextBox.Tag holds the event name only while FormatText runs and is reset to null
			// afterwards.
			if (CurrentColumn != null && EditTextBox != null
				&& CurrentColumn is IGridEXColumnFormat)
			{
				EditTextBox.Tag = "OnEditModeChanged";
				((IGridEXColumnFormat) CurrentColumn).FormatText();
				EditTextBox.Tag = null;
			}
			base.OnEditModeChanged(e);
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Tooltip text wraps to the grid's width, so all tooltips are recomputed before the
			// resize is passed on.
			ajustaTodosToolTip();
			base.OnSizeChanged(e);
		}

		protected override void OnScroll(EventArgs e)
		{
			OnGridJanusInformation("OnScroll", e);
			base.OnScroll(e);
		}

		protected override void OnScrollBarScroll(int scrollCode)
		{
			OnGridJanusInformation("OnScrollBarScroll", scrollCode);
			base.OnScrollBarScroll(scrollCode);
		}

		protected override void OnScrollBarScrollEvent(ScrollEventArgs e)
		{
			OnGridJanusInformation("OnScrollBarScrollEvent", e);
			base.OnScrollBarScrollEvent(e);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			OnGridJanusInformation("OnScroll", se);
			base.OnScroll(se);
		}

		#endregion

		/// <summary>
		/// Reformats each indexed calculation column that has an entry composed of its own key and
		/// the changed column's key. With Total_A indexed, editing A reformats Total and leaves the
		/// other calculations alone.
		/// </summary>
		private void FormatCalculationColumnByCellChange(GridEXColumn colChanged)
		{
			if (_hashOfCalculationColumns.ContainsValue(colChanged.Key))
			{
				for (int i = 0; i < _arrayOfCalculationColumns.Count; i++)
				{
					GridExCalculationColumn col =
						(GridExCalculationColumn) _arrayOfCalculationColumns[i];
					if (_hashOfCalculationColumns.ContainsKey(col.Key + "_" + colChanged.Key))
					{
						col.FormatText();
					}
				}
			}
		}

		/// <summary>
		/// hasError is true when the value is invalid. The icon is set on
		/// Parent, not the grid, and nothing happens without a parent. An empty string clears the
		/// error.
		/// </summary>
		private void SetError(bool hasError)
		{
			if (Parent == null)
			{
				return;
			}
			string sError = "";
			if (hasError)
			{
				sError = _errorMessage;
				_errorProvider.Icon = _icon;
			}
			_errorProvider.SetError(Parent, sError);
		}

		public bool IsValidate()
		{
			// Every validation column is checked on every row with no early exit, so each
			// ValidFrom call runs. Rows without a cell for the column are skipped. Any failure
			// returns false, and a grid with no rows or no validation columns returns true.
			bool valid = true;
			foreach (GridEXColumn column in RootTable.Columns)
			{
				if (column is IGridEXColumnValidation)
				{
					foreach (GridEXRow row in GetRows())
					{
						if (row.Cells[column] != null && !((IGridEXColumnValidation) column).ValidFrom(row))
						{
							valid = false;
						}
					}
				}
			}
			return valid;
		}

		// TOOLTIP
		private void ajustaTodosToolTip()
		{
			// With no tooltip columns from Load this returns at once, even if child tables have
			// tooltip columns.
			if (_arrayOfToolTipColumns == null || _arrayOfToolTipColumns.Count == 0)
			{
				return;
			}
			// Only top-level records and the direct children of top-level group headers are
			// visited, so records under nested groups are not reached here.
			foreach (GridEXRow row in GetRows())
			{
				if (row.RowType == RowType.GroupHeader)
				{
					foreach (GridEXRow rowGroup in row.GetChildRows())
					{
						ajustaToolTip(rowGroup);
					}
				}
				else if (row.RowType == RowType.Record)
				{
					ajustaToolTip(row);
				}
			}
		}

		private void ajustaToolTip(GridEXRow row)
		{
			if(row == null) return;

			// An empty table key marks the root table, which uses the list built by Load; other
			// tables use the per-table cache below.
			if (row.Table.Key == string.Empty && row.RowType == RowType.Record)
			{
				for (int i = 0; i < _arrayOfToolTipColumns.Count; i++)
				{
					// A Graphics object for the grid's handle is created and disposed for each
					// cell. The value is cast straight to string, so these columns must hold
					// strings or null. The text wraps to the full grid width.
					using (Graphics g = Graphics.FromHwnd(Handle))
						row.Cells[_arrayOfToolTipColumns[i]].ToolTipText
							= WrapperText.GetText(g,
												  (string)row.Cells[_arrayOfToolTipColumns[i]].Value,
												  row.GridEX.Font, row.GridEX.Width);
				}
			}
			else if (row.Table.Key != string.Empty && row.RowType == RowType.Record)
			{
				List<GridEXColumn> subCols;
				// The cache key appends the hierarchy level when it is above zero: table T at
				// level 2 is cached as T2, and at level 0 as T.
				var key = row.Table.Key + (row.Table.HierarchyLevel > 0 ? row.Table.HierarchyLevel.ToString() : "");
				if (!_hashOfToolTipSubColumns.TryGetValue(key, out subCols))
				{
					// The first time a table is seen, its columns are filtered by a callback that
					// sets cancel for any column that is not IGridEXColumnToolTip, and the result
					// is cached. Later rows reuse that list, so columns added to the table
					// afterwards are not picked up.
					_hashOfToolTipSubColumns.Add(key, row.Table.Columns.GetOfType<GridEXColumn>((GridEXColumn col, out bool cancel) =>
							{
								cancel = !(col is IGridEXColumnToolTip);
							}).ToList());
					subCols = _hashOfToolTipSubColumns[key];
				}

				subCols.EmptyIfNull().Iterate(x =>
				{
					// Rows with no cell for the column are skipped. Convert.ToString turns null
					// into an empty string and other values into text.
					if (row.Cells[x] != null)
					{
						using (Graphics g = Graphics.FromHwnd(Handle))
							row.Cells[x].ToolTipText
							= WrapperText.GetText(g,
												  Convert.ToString(row.Cells[x].Value),
												  row.GridEX.Font, row.GridEX.Width);
					}
				});
			}
		}

		/// <summary>
		/// Os Grupos têm uma formatação diferente dos outros grid rows.
		/// Quando o grupo está cotraído a coluna "I" (Screen shot "Excel") fica vazia porque não pode
		/// aparecer. Esta mesma coluna quando o grupo está expandido não há nada nela. Para resolver 
		/// esse problema alguns reformatamentos são necessários
		/// </summary>
		/// <param name="row"></param>
		private void formataColumasParaLinha(GridEXRow row)
		{
			// Only record rows and group header rows are passed to their format columns; total and
			// footer rows are handled by verificaColumnasImagensNoGrupo.
			if (row.RowType == RowType.Record || row.RowType == RowType.GroupHeader)
			{
				foreach (GridEXCell cell in row.Cells)
				{
					if (cell.Column != null && cell.Column is IGridEXColumnFormat)
					{
						((IGridEXColumnFormat) cell.Column).FormattingRow(row);
					}
				}
			}
		}

		//http://www.codeproject.com/cs/guitips/Transparent_GroupTotal.asp
		// Ok, o problema das colunas aqui é que elas estão totalizadas dentro do grupo
		// Isso está gerando problema qdo uma coluna tem uma imagem sendo que esta imagem
		// aparece dentro do grupo
		private void verificaColumnasImagensNoGrupo(GridEXRow row)
		{
			// Any image in a total or group footer cell is replaced by the shared transparent
			// bitmap.
			if (row.RowType == RowType.TotalRow || row.RowType == RowType.GroupFooter)
			{
				foreach (GridEXCell cell in row.Cells)
				{
					if (cell.Image != null)
					{
						cell.Image = CreateImageFake();
					}
				}
			}
			else if (row.RowType == RowType.GroupHeader)
			{
				// A group header row is not changed itself; only its footer children are passed to
				// the branch above.
				foreach (GridEXRow childRow in row.GetChildRows())
				{
					if (childRow.RowType == RowType.GroupFooter)
					{
						verificaColumnasImagensNoGrupo(childRow);
					}
				}
			}
		}

		public Image CreateImageFake()
		{
			// Created once per grid as a 16 by 16 bitmap cleared to transparent, then returned on
			// every call.
			if (imgTransparentGroupTotal == null)
			{
				imgTransparentGroupTotal = new Bitmap(16, 16);
				Graphics.FromImage(imgTransparentGroupTotal).Clear(Color.Transparent);
			}
			return imgTransparentGroupTotal;
		}

		internal string FormatTextBoxNumber(string value)
		{
			try
			{
				// If the stripped text parses to a non-zero long, it is formatted with two
				// decimals. An empty result, or one that parses to zero, is returned as stripped.
				// long.Parse throws on non-digit text or on values outside the long range, and the
				// catch then returns the input unchanged.
				string result = FormaterHelper.RetiraLetras(FormaterHelper.RetiraMascara(value), true);
				if (result != "" && long.Parse(result) != 0)
				{
					result = FormaterHelper.FormataNumero(result, 2);
				}
				return result;
			}
			catch (Exception)
			{
				// On a parse failure, an attached debugger pauses here and the caller gets the
				// value back unformatted.
				if (Debugger.IsAttached)
					Debugger.Break();
				return value;
			}
		}

		public bool isValidColumnValue(GridEXColumn column)
		{
			// A value counts as valid when there is no column, the column has no validation, there
			// is no current row, or the current row is not a record. Only in the remaining case is
			// isValid called.
			return column == null || !(column is IGridEXColumnValidation)
				   || column.GridEX.GetRow() == null
				   || column.GridEX.GetRow().RowType != RowType.Record
				   || ((IGridEXColumnValidation) column).isValid();
		}

		#region OnGridJanusInformation && OnGridJanusUpdateRecord && OnGridJanusUpdateCalculateCellHandler

		protected void OnGridJanusInformation(string methodEvent, params object[] values)
		{
			// With no subscribers, none of the message text is built.
			if (GridJanusInformation != null)
			{
				string infoCols = "[";
				// Each value of a recognised type adds a tagged line; any other value, such as a
				// plain EventArgs, adds only a line break.
				foreach (object col in values)
				{

					if (col is GridEXColumn)
					{
						infoCols += String.Format("#GridEXColumn# Key: {0}, Position: {1}, DataMember: {2}, Type: {3}",
												  ((GridEXColumn) col).Key, ((GridEXColumn) col).Index,
												  ((GridEXColumn) col).DataMember, ((GridEXColumn) col).GetType().Name);
					}
					else if (col is GridEXRow)
					{
						infoCols += String.Format("#GridEXRow# Position: {0}, AbsolutePosition: {1}, Cels: {2}",
												  ((GridEXRow) col).Position, ((GridEXRow) col).AbsolutePosition,
												  getInfoFromCells(((GridEXRow) col).Cells));
					}
					else if (col is EditingCellEventArgs)
					{
						infoCols += String.Format("#EditingCellEventArgs# Value: {0}", ((EditingCellEventArgs) col).Value);
					}
					else if (col is CancelEventArgs)
					{
						infoCols += String.Format("#CancelEventArgs# Cancel: {0}", ((CancelEventArgs) col).Cancel);
					}
					else if (col is UpdatingCellEventArgs)
					{
						infoCols += String.Format("#UpdatingCellEventArgs# Initial: {0}, Value: {1}",
												  ((UpdatingCellEventArgs) col).InitialValue,
												  ((UpdatingCellEventArgs) col).Value);
					}
					else if (col is DropDownHideEventArgs)
					{
						infoCols += String.Format("#DropDownHideEventArgs# Column: {0}, ValueSelected: {1}",
												  ((DropDownHideEventArgs) col).Column.Key,
												  ((DropDownHideEventArgs) col).ValueSelected);
					}
					else if (col is GroupsChangingEventArgs)
					{
						infoCols += String.Format("#GroupsChangingEventArgs# Group.Column: {0}, ProposedPosition: {1}, Action: {2}",
												  ((GroupsChangingEventArgs) col).Group.Column.Key,
												  ((GroupsChangingEventArgs) col).ProposedPosition,
												  ((GroupsChangingEventArgs) col).Action);
					}
					else if (col is InitCustomEditEventArgs)
					{
						infoCols += String.Format("#InitCustomEditEventArgs# Group.Column: {0}, EditChar: {1}, EditControl: {2}, Value: {3}",
												  ((InitCustomEditEventArgs) col).Column.Key,
												  ((InitCustomEditEventArgs) col).EditChar,
												  ((InitCustomEditEventArgs) col).EditControl,
												  ((InitCustomEditEventArgs) col).Value);
					}
					else if (col is EndCustomEditEventArgs)
					{
						infoCols +=
							String.Format("#EndCustomEditEventArgs# Group.Column: {0}, DataChanged: {1}, CancelUpdate: {2}, EditControl: {3}, Value: {4}",
										  ((EndCustomEditEventArgs) col).Column.Key,
										  ((EndCustomEditEventArgs) col).DataChanged,
										  ((EndCustomEditEventArgs) col).CancelUpdate,
										  ((EndCustomEditEventArgs) col).EditControl,
										  ((EndCustomEditEventArgs) col).Value);
					}
					infoCols += System.Environment.NewLine;
				}
				infoCols += "];";
				// The message reads "Event: name, Col: c, Row: r", then a line break, then "Info:
				// [lines];". It uses the grid's current Col and Row, and the raw values are passed
				// along with it.
				GridJanusInformation(this, 	String.Format("Event: {0}, Col: {1}, Row: {2}\r\nInfo: {3}", methodEvent, Col, Row, infoCols),
				                     values);
			}
		}

		protected void OnGridJanusUpdateRecord(params object[] values)
		{
			if (GridJanusUpdateRecord != null)
			{
				// GetRow(Row) looks up the row at the grid's current position when the record
				// update is reported.
				GridJanusUpdateRecord(this, GetRow(Row), values);
			}
		}

		private static string getInfoFromCells(GridEXCellCollection cells)
		{
			string info = "{";
			// An empty collection yields {}; otherwise each cell adds a line with its column key,
			// index, text and value.
			if (cells.Count > 0)
			{
				for (int i = 0; i < cells.Count; i++)
				{
					GridEXCell cell = cells[i];
					info += String.Format("\r\n\tkey:{0}, index: {1}, text: {2}, value: {3}",
										  cell.Column.Key, cell.Column.Index, cell.Text, cell.Value);
				}
			}
			return info + "}";
		}

		/// <summary>
		/// Internal, so only code in this assembly can raise GridJanusUpdateCalculateCell.
		/// </summary>
		internal void OnGridJanusUpdateCalculateCell(GridEXCell cell, object value)
		{
			if (GridJanusUpdateCalculateCell != null)
			{
				GridJanusUpdateCalculateCell(this, cell, value);
			}
		}

		#endregion
	}
}
