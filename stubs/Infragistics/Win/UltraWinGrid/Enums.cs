// Stand-in for the setting values of the UltraGrid control (Infragistics.Win.UltraWinGrid) that
// the report grid uses. Each enum holds the values its callers set, after its default.
namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Synchronized: the user can resize columns.</summary>
    public enum AllowColSizing { Default, Synchronized }

    /// <summary>SortMulti: a header click sorts by the column; with Ctrl held, by one more column.</summary>
    public enum HeaderClickAction { Default, SortMulti }

    public enum ScrollStyle { Default, Immediate }

    /// <summary>How the user filters rows: Default by a header menu, FilterRow by a row of filter cells.</summary>
    public enum FilterUIType { Default, FilterRow }

    /// <summary>Default filters when a filter cell is left; OnCellValueChange as it is typed.</summary>
    public enum FilterEvaluationTrigger { Default, OnCellValueChange }

    public enum FilterOperatorLocation { Default, WithOperand }

    /// <summary>The operator of a value typed into the filter row: Default is equality.</summary>
    public enum FilterOperatorDefaultValue { Default, StartsWith }

    /// <summary>RowAndCell: the filter row's header clears its filters.</summary>
    public enum FilterClearButtonLocation { Default, RowAndCell }

    /// <summary>FilterRow: a coloured separator is drawn under the filter row.</summary>
    public enum SpecialRowSeparator { Default, FilterRow }

    /// <summary>Default: rows that fail the filters are hidden.</summary>
    public enum RowFilterAction { Default }

    public enum RowFilterMode { Default, SiblingRowsOnly }

    /// <summary>OutlookGroupBy shows the group-by box and groups rows by the columns dropped there.</summary>
    public enum ViewStyleBand { Vertical, OutlookGroupBy }

    public enum GroupByBoxStyle { Default, Compact }

    public enum ColumnChooserStyle { AllColumns, HiddenColumnsOnly }

    /// <summary>ShowBandSelectionUI: the column chooser lets the user pick the band to list.</summary>
    public enum MultipleBandSupport { SingleBandOnly, ShowBandSelectionUI }

    public enum PropertyCategories { All }
}
