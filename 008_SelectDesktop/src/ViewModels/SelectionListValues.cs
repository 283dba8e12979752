using SelectBusiness.SelectObjects;

namespace SelectDesktop.ViewModels
{
    /// <summary>
    /// Column codes the column pickers write: a column's code is its Params value as text.
    /// ModelName is the list's first column, written for a picker left without a choice.
    /// </summary>
    public enum ColumnValues
    {
        ModelName = 0,
        HideThisColumn = (int)Params.HideColumn
    }

    /// <summary>
    /// How many of the ten column pickers may hide their column: the selection list always keeps
    /// six columns.
    /// </summary>
    public enum SLColumnsColumnsViewerSelector
    {
        UnassignedColumns = 4,
        UnassignedColumnsCondUnit = 4
    }

    /// <summary>
    /// Sort column handed to the selection list; Undefined sorts by the first column.
    /// </summary>
    public enum CompressorCategory
    {
        Undefined = 0
    }
}
