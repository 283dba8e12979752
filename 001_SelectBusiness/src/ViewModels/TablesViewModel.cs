/*
 * Collects the tables of a result, with flags for which special tables are present. For output
 * comparison it also holds the names of the compared models.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class TablesViewModel : ViewModelBase
    {
        public bool IsMidPoint { get; set; } //this could change later to a dictionary of three external temps
        public bool HasTranscriticalTable { get; set; }
        public bool HasEngineeringPoints { get; set; }
        public bool HasSystemChargeTable { get; set; }
        public bool IsForOutputComparison { get; set; }
        public List<string> ComparedModels { get; set; }
        public List<TableViewModel> Tables { get; set; }

        /// <summary>
        /// Both lists start empty so tables and names can be added directly. Every flag starts
        /// false.
        /// </summary>
        public TablesViewModel()
        {
            Tables = new List<TableViewModel>();
            ComparedModels = new List<string>();
        }
    }
}
