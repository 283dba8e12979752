/*
 * Drives a two-sided compressor comparison: the reference side is fixed to the project's selected
 * base model, and the compare side is picked by refrigerant and power supply. The constructor
 * resolves the selected base model's power supply by index and fills SelectionList. Later,
 * PopulateRefrigerantList and PopulatePowerSupplies fill the choice lists and default each
 * selection to its first entry. Each assignment to SelectedRefrigerant or SelectedPowerSupply
 * rebuilds SelectionListToCompare, but only once both are set. GetTableViewModels then asks the
 * factory for comparison tables for the chosen pair.
 */
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using SelectConfiguration;
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class OutputCompareSelectionViewModel : BindableBase
    {
        /// <summary>
        /// User id given to the constructor and passed on every factory query, so all lists are
        /// built for that user.
        /// </summary>
        private Guid _userId;

        private BaseModelViewModel _selectedReferencedModel;
        private BaseModelViewModel _selectedCompareToModel;
        private string _referencedRefrigerant;
        private string _referencedPowerSupply;
        private RefrigerantViewModel _selectedRefrigerant;
        private PowerSupplyViewModel _selectedPowerSupply;

        #region Properties

        protected IViewModelFactory ViewModelFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }
        public ObservableCollection<RefrigerantViewModel> AvailableRefrigerants { get; set; }
        public ObservableCollection<PowerSupplyViewModel> AvailablePowerSupplies { get; set; }
        public ObservableCollection<BaseModelViewModel> SelectionList { get; set; }
        public ObservableCollection<BaseModelViewModel> SelectionListToCompare { get; set; }
        #endregion

        public OutputCompareSelectionViewModel(IViewModelFactory viewModelFactory, ICustomDataManager customDataManager, Guid userId)
        {
            this.AvailableRefrigerants = new ObservableCollection<RefrigerantViewModel>();
            this.AvailablePowerSupplies = new ObservableCollection<PowerSupplyViewModel>();
            this.SelectionList = new ObservableCollection<BaseModelViewModel>();
            this.SelectionListToCompare = new ObservableCollection<BaseModelViewModel>();
            this.ViewModelFactory = viewModelFactory;
            this.CustomDataManager = customDataManager;
            _userId = userId;

            // If there is no selected base model, or its refrigerant or power supply cannot be
            // resolved, the reference labels and SelectionList stay empty and
            // SelectedReferencedModel stays null.
            var selectedBaseModel = ViewModelFactory.GetSelectedBaseModelForCurrentProject(userId);
            
            if (selectedBaseModel != null)
            {
                // The power supply is found by matching its Index to the base model's
                // PowerSupplyIndex; no match leaves it null and skips the reference setup.
                var powerSupply = ViewModelFactory.GetAvailablePowerSupplies().Find(p => p.Index == selectedBaseModel.PowerSupplyIndex);

                if (selectedBaseModel.Refrigerant != null && powerSupply != null)
                {
                    ReferencedRefrigerant = selectedBaseModel.Refrigerant.Name;
                    ReferencedPowerSupply = powerSupply.Name;

                    PopulateReferencedSelectionList(selectedBaseModel);
                }
            }
        }

        public BaseModelViewModel SelectedReferencedModel
        {
            get{ return _selectedReferencedModel; }
            set { SetProperty(ref _selectedReferencedModel, value, () => this.SelectedReferencedModel); }
        }

        public BaseModelViewModel SelectedCompareToModel
        {
            get { return _selectedCompareToModel; }
            set { SetProperty(ref _selectedCompareToModel, value, () => this.SelectedCompareToModel); }
        }

        public string ReferencedRefrigerant
        {
            get { return _referencedRefrigerant; }
            set { SetProperty(ref _referencedRefrigerant, value, () => this.ReferencedRefrigerant); }
        }

        public string ReferencedPowerSupply
        {
            get { return _referencedPowerSupply; }
            set { SetProperty(ref _referencedPowerSupply, value, () => this.ReferencedPowerSupply); }
        }

        /// <summary>
        /// The setter calls PopulateCompareToSelectionList after SetProperty on every assignment,
        /// even when the value is unchanged.
        /// </summary>
        public RefrigerantViewModel SelectedRefrigerant
        {
            get { return _selectedRefrigerant; }
            set {
                SetProperty(ref _selectedRefrigerant, value, () => this.SelectedRefrigerant);

                PopulateCompareToSelectionList();
            }
        }

        public PowerSupplyViewModel SelectedPowerSupply
        {
            get { return _selectedPowerSupply; }
            set
            {
                SetProperty(ref _selectedPowerSupply, value, () => this.SelectedPowerSupply);

                PopulateCompareToSelectionList();
            }
        }

        /// <summary>
        /// Queries the compressors for the base model's refrigerant and power supply, sorts them by
        /// name, and wraps each in a BaseModelViewModel carrying the reference conditions. The
        /// entry whose BaseModelIndex equals the base model's Index becomes
        /// SelectedReferencedModel. If several match, the last one wins; if none match, the
        /// selection is left unchanged.
        /// </summary>
        private void PopulateReferencedSelectionList(BaseModelViewModel baseModel)
        {
            this.SelectionList.Clear();

            var powerSupply = ViewModelFactory.GetAvailablePowerSupplies().Find(p => p.Index == baseModel.PowerSupplyIndex);

            // The cast means the injected factory must be the concrete ViewModelFactory; any other
            // IViewModelFactory implementation throws InvalidCastException here.
            var SelectionListVM = ((ViewModelFactory)ViewModelFactory).GetSelectionListForCustomCondition(_userId, (int)CompressorCategory.Undefined,false, baseModel.Refrigerant, powerSupply);

            // Sorting by BaseModelName gives the list its alphabetical display order, and the
            // match below is made in that order.
            SelectionListVM.AllCompressors = SelectionListVM.AllCompressors.OrderBy(c => c.BaseModelName).ToList();

            foreach (var item in SelectionListVM.AllCompressors) 
            {
                var modelItem = new BaseModelViewModel()
                {
                    Index = item.BaseModelIndex,
                    Name = item.BaseModelName,
                    Refrigerant = baseModel.Refrigerant,
                    PowerSupplyIndex = baseModel.PowerSupplyIndex,
                    PowerSupplyName = baseModel.PowerSupplyName,
                };
                SelectionList.Add(modelItem);

                if (item.BaseModelIndex == baseModel.Index)
                {
                    SelectedReferencedModel = modelItem;
                }
            }
        }

        public void PopulateCompareToSelectionList()
        {
            // Until both a refrigerant and a power supply are chosen, this returns before
            // clearing, so the compare list keeps whatever it held before.
            if (SelectedRefrigerant == null || SelectedPowerSupply == null) { return; }

            this.SelectionListToCompare.Clear();

            var SelectionListVM = ((ViewModelFactory)ViewModelFactory).GetSelectionListForCustomCondition(_userId, (int)CompressorCategory.Undefined, false, SelectedRefrigerant, SelectedPowerSupply);

            SelectionListVM.AllCompressors = SelectionListVM.AllCompressors.OrderBy(c => c.BaseModelName).ToList();

            foreach (var item in SelectionListVM.AllCompressors)
            {
                SelectionListToCompare.Add(new BaseModelViewModel()
                {
                    Index = item.BaseModelIndex,
                    Name = item.BaseModelName,
                    Refrigerant = SelectedRefrigerant,
                    PowerSupplyIndex = SelectedPowerSupply.Index,
                    PowerSupplyName = SelectedPowerSupply.Name
                });
            }

            // A compare model that is already chosen is left in place. Only when none exists does
            // the first, alphabetically lowest entry become the default.
            if (SelectedCompareToModel == null && SelectionListVM.AllCompressors.Count > 0)
            {
                SelectedCompareToModel = SelectionListToCompare[0];
            }
        }

        public void PopulateRefrigerantList()
        {
            var refrigerants = ViewModelFactory.GetAvailableRefrigerants();

            PopulateRefrigerantList(refrigerants);
        }

        /// <summary>
        /// Replaces the contents of AvailableRefrigerants. If nothing is selected yet, it selects
        /// the first entry. Through the setter, that selection triggers a compare-list rebuild. For
        /// example, with [A, B] and no selection, A is selected, and the rebuild returns early if
        /// no power supply is set yet.
        /// </summary>
        public void PopulateRefrigerantList(List<RefrigerantViewModel> refrigerants)
        {
            AvailableRefrigerants.Clear();
            foreach(var item in refrigerants)
            {
                AvailableRefrigerants.Add(item);
            }

            if (SelectedRefrigerant == null && AvailableRefrigerants.Count > 0)
            {
                SelectedRefrigerant = AvailableRefrigerants[0];
            }
        }

        /// <summary>
        /// Restricts the power-supply choices to those the factory returns for the given frequency
        /// before handing them to PopulatePowerSupplies.
        /// </summary>
        public void PopulatePowerSuppliesForFrequency(PowerFrequency selectedPowerFrequency)
        {
            var availablePowerSupplies = ViewModelFactory.GetAvailablePowerSuppliesForFrequency(selectedPowerFrequency);

            PopulatePowerSupplies(availablePowerSupplies);
        }

        /// <summary>
        /// Same pattern as PopulateRefrigerantList: the list is replaced, and a first-entry default
        /// is set only when no power supply is selected, which triggers a rebuild.
        /// </summary>
        public void PopulatePowerSupplies(List<PowerSupplyViewModel> powerSupplies)
        {
            AvailablePowerSupplies.Clear();
            foreach (var item in powerSupplies)
            {
                AvailablePowerSupplies.Add(item);
            }

            if (SelectedPowerSupply == null && AvailablePowerSupplies.Count > 0)
            {
                SelectedPowerSupply = AvailablePowerSupplies[0];
            }
        }

        /// <summary>
        /// Returns null unless both a reference model and a compare model are selected, so callers
        /// must handle a null result.
        /// </summary>
        public List<TablesViewModel> GetTableViewModels(List<Params> parameters)
        {
            if (SelectedReferencedModel != null && SelectedCompareToModel != null)
            {
                return ViewModelFactory.GetTablesViewForOutputComparison(_userId, SelectedReferencedModel, SelectedCompareToModel, parameters);
            }

            return null;
        }
    }
}
