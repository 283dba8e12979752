using SelectBusiness.SelectObjects;

namespace SelectDesktop.ViewModels
{
    /// <summary>
    /// Column codes the column pickers write: a column's code is its Params value as text.
    /// ModelName is the list's first column, written for a picker left without a choice;
    /// Refrigerant is no column code of these lists (they hold Params and TECH columns).
    /// </summary>
    public enum ColumnValues
    {
        Refrigerant = -1,
        ModelName = 0,
        CoolingCapacity = (int)Params.Capacity,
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
