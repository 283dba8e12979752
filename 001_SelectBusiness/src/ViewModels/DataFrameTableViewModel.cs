/*
 * Pairs the performance column headers with a list of row tables, and keeps a StringBuilder,
 * created empty, for building the table body as CSV text.
 */
using SelectBusiness.Models;
using System.Collections.Generic;
using System.Text;

namespace SelectBusiness.ViewModels {
  public class DataFrameTableViewModel {
    public List<DataFramePerfHeader> PerformanceHeaders { get; set; }
    public List<DataFrameTableRowViewModel> DataFrameTableRow { get; set; }

    public StringBuilder TableBodyCsv { get; set; }

    public DataFrameTableViewModel() : base() {
      this.DataFrameTableRow = new List<DataFrameTableRowViewModel>();
      this.TableBodyCsv = new StringBuilder();
    }


  }
}
