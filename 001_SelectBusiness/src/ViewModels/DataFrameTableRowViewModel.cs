/*
 * Holds one named table of performance data. The outer row model carries per-table settings such
 * as speed, load, midpoint use and SEPR values. Its InnerTable list holds DataFrameTableRow
 * entries, and each entry has an operating point and a list of nullable performance values.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
  public class DataFrameTableRowViewModel {
    public List<DataFrameTableRow> InnerTable { get; set; }
    public int Index { get; set; }
    public string Name { get; set; }
    public string RefName { get; set; }
    public string PowerSupply { get; set; }
    public double? SubCooling { get; set; }
    public double? SpeedHz { get; set; }
    public double Load { get; set; }
    public bool UseMidPoint { get; set; }
    public double? SEPR_COP_LT { get; set; }
    public double? SEPR_COP_MT { get; set; }
    public string SEPR_COP_TempRef { get; set; }
    public DataFrameTableRowViewModel() {
      this.InnerTable = new List<DataFrameTableRow>();
    }
    /// <summary>
    /// Clear sets InnerTable to null rather than emptying it, so any code that reads InnerTable
    /// after a Clear must check for null before adding to it.
    /// </summary>
    public void Clear() {
      this.InnerTable = null;
    }
  }

  public class DataFrameTableRow {
    public double? EvapTemp { get; set; }
    public double? CondTemp { get; set; }
    public double? Ambient { get; set; }
    public double? SubCooling { get; set; }
    public double? SuctionGasReturn { get; set; }
    public double? DischPress { get; set; }
    public double? CoolGasTemp { get; set; }
    public List<double?> PerformanceData { get; set; }
    public DataFrameTableRow() {
      // PerformanceData starts as an empty list, so values can be appended without a null check.
      this.PerformanceData = new List<double?>();
    }
  }

}
