/*
 * Drives a screen for editing a user's custom compressor families. It tracks which families exist,
 * which base models can still be added, and which models a family shows for the chosen refrigerant
 * and power supply. Data comes from IViewModelFactory, and changes go through ICustomDataManager
 * before the lists are reloaded. SelectedFamily, SelectedRefrigerant and SelectedPowerSupply act
 * as shared filters: assigning any of them rebuilds AvailableModels and FamilyModels. Each reload
 * re-points SelectedFamily to the entry with the same ID in the new list.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelectDesktop.ViewModels
{
    public class CustomFamilySelectionViewModel : BindableBase
    {
        private CustomFamilyViewModel _selectedFamily;
        private double _customFamiliesWidth;
        private RefrigerantViewModel _selectedRefrigerant;
        private PowerSupplyViewModel _selectedPowerSupply;

        protected IViewModelFactory ViewModelFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }

        #region Properties

        public ObservableCollection<CustomFamilyViewModel> CustomFamilies { get; set; }
        
        public ObservableCollection<BaseModelViewModel> AvailableModels { get; set; }
        
        public ObservableCollection<RefrigerantViewModel> AvailableRefrigerants { get; set; }
        
        public ObservableCollection<PowerSupplyViewModel> AvailablePowerSupplies { get; set; }

        public ObservableCollection<BaseModelViewModel> FamilyModels { get; set; }

        public CustomFamilyViewModel SelectedFamily
        {
            get
            {
                return _selectedFamily;
            }

            // Rebuilds both model lists on every assignment, even one that leaves the value
            // unchanged. This is why re-pointing to the reloaded copy of the same family also
            // refreshes them.
            set
            {
                SetProperty(ref _selectedFamily, value, nameof(SelectedFamily));
                RaisePropertyChanged(nameof(ShowSelectedFamily));
                PopulateAvailableModels();
                PopulateFamilyModels();
            }
        }

        public double CustomFamiliesWidth
        {
            get
            {
                return _customFamiliesWidth;
            }

            set
            {
                SetProperty(ref _customFamiliesWidth, value, nameof(CustomFamiliesWidth));
            }
        }
        
        public bool ShowSelectedFamily
        {
            get
            {
                return SelectedFamily != null;
            }
        }

        /// <summary>
        /// Caps the list at three families: with 0 to 2 loaded this is true, and with 3 it is
        /// false. Within this class it is re-raised only after PopulateCustomFamilies refills the
        /// list.
        /// </summary>
        public bool AllowAddFamily
        {
            get
            {
                return CustomFamilies.Count < 3;
            }
        }

        public RefrigerantViewModel SelectedRefrigerant
        {
            get
            {
                return _selectedRefrigerant;
            }

            set
            {
                SetProperty(ref _selectedRefrigerant, value, nameof(SelectedRefrigerant));
                PopulateAvailableModels();
                PopulateFamilyModels();
            }
        }

        public PowerSupplyViewModel SelectedPowerSupply
        {
            get
            {
                return _selectedPowerSupply;
            }

            set
            {
                SetProperty(ref _selectedPowerSupply, value, nameof(SelectedPowerSupply));
                PopulateAvailableModels();
                PopulateFamilyModels();
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Only creates empty collections, and nothing is loaded here. The Populate methods fill
        /// them; picking a default refrigerant or power supply then triggers the model loads.
        /// </summary>
        public CustomFamilySelectionViewModel(IViewModelFactory viewModelFactory, ICustomDataManager customDataManager)
        {
            CustomFamilies = new ObservableCollection<CustomFamilyViewModel>();
            AvailableModels = new ObservableCollection<BaseModelViewModel>();
            AvailableRefrigerants = new ObservableCollection<RefrigerantViewModel>();
            AvailablePowerSupplies = new ObservableCollection<PowerSupplyViewModel>();
            FamilyModels = new ObservableCollection<BaseModelViewModel>();
            ViewModelFactory = viewModelFactory;
            CustomDataManager = customDataManager; ;
        }

        #endregion
        #region Methods

        public void PopulateCustomFamilies(Guid userId)
        {
            var customFamilies = ViewModelFactory.GetCustomFamiliesForUser(userId);
            PopulateCustomFamilies(customFamilies);
        }

        /// <summary>
        /// Passes -1 for any filter that is not selected. Each filter assignment calls this again,
        /// so during start-up it runs once per default pick.
        /// </summary>
        public void PopulateAvailableModels()
        {
            var selectedRefrigerantIndex = -1;
            var selectedPowerSupplyIndex = -1;

            if (SelectedRefrigerant != null)
            {
                selectedRefrigerantIndex = SelectedRefrigerant.Index;
            }

            if (SelectedPowerSupply != null)
            {
                selectedPowerSupplyIndex = SelectedPowerSupply.Index;
            }

            var availableModels = ViewModelFactory.GetAvailableBaseModels(selectedRefrigerantIndex, selectedPowerSupplyIndex, ProductGroup.Compressors) ;
            PopulateAvailableModels(availableModels);
        }

        /// <summary>
        /// Remembers the selected ID before clearing, then re-selects the entry with that ID as it
        /// is added. If nothing matches, SelectedFamily keeps the old object even though it is no
        /// longer in the list. With no selection, Guid.Empty is used, which matches only an entry
        /// whose ID is empty.
        /// </summary>
        private void PopulateCustomFamilies(List<CustomFamilyViewModel> customFamilies)
        {
            Guid selectedItem = SelectedFamily != null ? SelectedFamily.ID : Guid.Empty;
            CustomFamilies.Clear();

            foreach (CustomFamilyViewModel customFamily in customFamilies)
            {
                CustomFamilies.Add(customFamily);
                if (customFamily.ID == selectedItem)
                {
                    SelectedFamily = customFamily;
                }
            }

            RaisePropertyChanged(nameof(AllowAddFamily));
        }

        public void PopulateAvailableRefrigerants()
        {
            var availableRefrigerants = ViewModelFactory.GetAvailableRefrigerants();
            PopulateAvailableRefrigerants(availableRefrigerants);
        }

        private void PopulateAvailableRefrigerants(List<RefrigerantViewModel> refrigerants)
        {
            AvailableRefrigerants.Clear();
            foreach (var refrigerant in refrigerants)
            {
                AvailableRefrigerants.Add(refrigerant);
            }

            // Picks the first refrigerant only when none is selected yet, so a reload keeps the
            // user's choice. The assignment also rebuilds both model lists.
            if (SelectedRefrigerant == null && AvailableRefrigerants.Count > 0)
            {
                SelectedRefrigerant = AvailableRefrigerants[0];
            }
        }


        public void PopulateAvailablePowerSupplies()
        {
            var availablePowerSupplies = ViewModelFactory.GetAvailablePowerSupplies();
            PopulateAvailablePowerSupplies(availablePowerSupplies);
        }

        private void PopulateAvailablePowerSupplies(List<PowerSupplyViewModel> powerSupplies)
        {
            AvailablePowerSupplies.Clear();
            foreach (var powerSupply in powerSupplies)
            {
                AvailablePowerSupplies.Add(powerSupply);
            }

            // Same rule as for refrigerants: a default is chosen only when none is selected, and
            // that choice rebuilds the model lists.
            if (SelectedPowerSupply == null && AvailablePowerSupplies.Count > 0)
            {
                SelectedPowerSupply = AvailablePowerSupplies[0];
            }
        }

        /// <summary>
        /// Lists every factory model that the selected family does not already contain. For
        /// example, models 1, 2 and 3, with the family holding 2, give 1 and 3. With no family
        /// selected, all models are listed.
        /// </summary>
        private void PopulateAvailableModels(List<BaseModelViewModel> models)
        {
            AvailableModels.Clear();
            foreach (var model in models)
            {
                bool addToAvailableModels = false;
                if (SelectedFamily != null)
                {
                    addToAvailableModels = SelectedFamily.ContainsModelWithIndex(model.Index);
                }

                if (!addToAvailableModels)
                {
                    AvailableModels.Add(model);
                }
            }
        }

        /// <summary>
        /// Stays empty unless a family, a refrigerant and a power supply are all selected. The
        /// family filters its own models by the two indexes.
        /// </summary>
        public void PopulateFamilyModels()
        {
            FamilyModels.Clear();
            if(SelectedFamily != null && SelectedRefrigerant != null && SelectedPowerSupply != null)
            {
                foreach (var model in SelectedFamily.DisplayModels(SelectedRefrigerant.Index, SelectedPowerSupply.Index))
                {
                    FamilyModels.Add(model);
                }
            }
        }

        /// <summary>
        /// Case-insensitive and ignores surrounding spaces, so " Alpha " matches "alpha". name must
        /// not be null, and a family with a null Name would throw.
        /// </summary>
        public bool CustomFamilyNameExists(string name)
        {
            return CustomFamilies.Any(customFamily => customFamily.Name.ToLower().Trim().Equals(name.ToLower().Trim()));
        }
        
        /// <summary>
        /// Stores the new family and reloads the user's families from the factory. It then selects
        /// the reloaded entry with the newly generated ID, overriding the selection that
        /// PopulateCustomFamilies restored. If the reload lacks that ID, the previous selection
        /// stays.
        /// </summary>
        public void AddNewCustomFamily(Guid userId, string name)
        {
            var id = Guid.NewGuid();
            var customFamily = new CustomFamilyViewModel() { ID = id, Name = name };
            CustomDataManager.CreateCustomFamilyForUser(userId, customFamily);

            PopulateCustomFamilies(ViewModelFactory.GetCustomFamiliesForUser(userId));
            foreach(var family in CustomFamilies)
            {
                if(family.ID == id)
                {
                    SelectedFamily = family;
                }
            }
        }

        /// <summary>
        /// SelectedFamily must be set. Each model is added in memory, the family is pushed to the
        /// data manager and then saved. The reload re-points the selection to the stored copy, and
        /// both model lists are rebuilt from it.
        /// </summary>
        public void AddModelsToCustomFamily(Guid userId, List<BaseModelViewModel> models)
        {
            foreach (var model in models)
            {
                SelectedFamily.AddModel(model);
            }

            CustomDataManager.UpdateCustomFamily(SelectedFamily);
            CustomDataManager.SaveCustomFamilyData();

            PopulateCustomFamilies(userId);
            PopulateAvailableModels();
            PopulateFamilyModels();
        }

        /// <summary>
        /// Mirrors AddModelsToCustomFamily: removes each model from SelectedFamily, updates and
        /// saves, then reloads and rebuilds both model lists.
        /// </summary>
        public void RemoveModelsFromCustomFamily(Guid userId, List<BaseModelViewModel> models)
        {
            foreach (var model in models)
            {
                SelectedFamily.RemoveModel(model);
            }

            CustomDataManager.UpdateCustomFamily(SelectedFamily);
            CustomDataManager.SaveCustomFamilyData();

            PopulateCustomFamilies(userId);
            PopulateAvailableModels();
            PopulateFamilyModels();
        }

        /// <summary>
        /// After a delete, the remembered selection matches nothing, so the selection is cleared
        /// when it was the deleted family.
        /// </summary>
        public void DeleteCustomFamily(Guid userId, CustomFamilyViewModel customFamily)
        {
            CustomDataManager.DeleteCustomFamily(userId, customFamily.ID);
            // Clearing here, through the setter, empties FamilyModels and refills AvailableModels
            // with every model before the reload.
            if (SelectedFamily != null && SelectedFamily.ID == customFamily.ID)
            {
                SelectedFamily = null;
            }

            PopulateCustomFamilies(userId);
            PopulateAvailableModels();
            PopulateFamilyModels();
        }

        #endregion
    }
}
