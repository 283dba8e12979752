/*
 * Holds one row of a results table: a header and per-cell lists for values, error texts,
 * selectability, whether content can be shown, and calculated optimum pressure.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class TableRowViewModel : ViewModelBase
    {
        public string Header { get; set; }
        public bool IsTranscritHeader { get; set; } //not used. CellContentCanBeShown lets us know whether it should be blue or not
        public List<string> RowValues { get; set; }
        public List<string> ErrorValues { get; set; }
        public List<bool> Selectable { get; set; }
        public List<bool> CellContentCanBeShown { get; set; }
        public List<double> CalculatedOptimumPressure { get; set; }

        /// <summary>
        /// All lists start empty and nothing aligns their lengths, so code that reads them cell by
        /// cell must fill each list to the same count.
        /// </summary>
        public TableRowViewModel()
        {
            Header = string.Empty;
            RowValues = new List<string>();
            ErrorValues = new List<string>();
            Selectable = new List<bool>();
            CellContentCanBeShown = new List<bool>();
            CalculatedOptimumPressure = new List<double>();
        }
    }
}
