/*
 * Holds a full selection list for one product group. It records which optional columns to show,
 * header texts, the selected model, and the candidate items kept in all, valid and error lists.
 * ContainsMusselVS and ContainsTandem are recomputed on every read by scanning AllCompressors
 * only. Items placed only in ValidCompressors or ErrorCompressors do not affect them.
 */
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SelectionListViewModel : ViewModelBase
    {
        public ProductGroup View { get; set; }
        public string CompModelType { get; set; }
        public bool HasLoadingColumn { get; set; }
        public bool HasSpeedHzColumn { get; set; }
        public bool HasSpeedRPMColumn { get; set; }
        public bool HasRefrigerantColumn { get; set; }
        public bool HasPowerSupplyColumn { get; set; }
        public bool HasFamilyColumn { get; set; }
        public bool HasFixSpeedColumn { get; set; }
        public bool HasSystemChargeColumn { get; set; }
        public string SpeedUnitHz { get; set; }
        public string SpeedUnitRPM { get; set; }
        public bool ContainsMusselVS
        {
            get
            {
                // An empty list returns false. For example, two items where one is both Mussel and
                // variable speed give a count of 1 and so true. A null AllCompressors throws.
                if (AllCompressors.Count > 0)
                {
                    return AllCompressors.Count(x => x.IsMussel && x.IsVariableSpeed) > 0;

                }
                return false;
            }
        }
        public bool ContainsTandem
        {
            get
            {
                if (AllCompressors.Count > 0)
                {
                    return AllCompressors.Count(x => x.IsTandemCompressor) > 0;
                }
                return false;
            }
        }
        public BaseModelViewModel SelectedModel { get; set; }
        public List<string> DataColumnHeaders { get; set; }
        public List<string> DataColumnSubHeaders { get; set; }

        /// <summary>
        /// The three lists are filled independently, and nothing here makes the valid and error
        /// lists subsets of AllCompressors. An item must be in AllCompressors for the Contains
        /// flags to see it.
        /// </summary>
        public List<SelectionListItemViewModel> AllCompressors { get; set; }
        public List<SelectionListItemViewModel> ValidCompressors { get; set; }
        public List<SelectionListItemViewModel> ErrorCompressors { get; set; }

        public bool IsMidPoint { get; set; } //this could change later to a dictionary of three external temps

        /// <summary>
        /// All five lists start empty, while SelectedModel, CompModelType and the speed unit
        /// strings stay null.
        /// </summary>
        public SelectionListViewModel()
        {
            DataColumnHeaders = new List<string>();
            DataColumnSubHeaders = new List<string>();
            ValidCompressors = new List<SelectionListItemViewModel>();
            ErrorCompressors = new List<SelectionListItemViewModel>();
            AllCompressors = new List<SelectionListItemViewModel>();
        }
    }
}
