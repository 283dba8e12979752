/*
 * Lists the user's custom condensing units and coordinates creating, editing and deleting them
 * through the custom data manager. Selecting a unit builds a new CustomCUEditModel and subscribes
 * to its StatusUpdated event. Every edit is saved at once, the list is reloaded from the view
 * model factory, and the unit is reselected by Id. Reselecting replaces the editor with one built
 * from the reloaded data. Creating and deleting also reload the list, and EditorAvailable follows
 * whether an editor exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.ViewModels.Families;

namespace SelectDesktop.ViewModels
{
    public class CustomCUsViewModel : BindableBase
    {
        protected IViewModelFactory ViewModelFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }
        /// <summary>
        /// Owner of every unit loaded, created and updated here.
        /// </summary>
        private Guid _userId;
        /// <summary>
        /// Family choices handed to each new editor.
        /// </summary>
        private IEnumerable<FamilyOptionViewModel> _unitFamilies;

        public ObservableCollection<SelectionListRowViewModel> Compressors { get; set; }

        public ObservableCollection<CustomCondensingUnitViewModel> ExistingUnits { get; set; }

        private CustomCondensingUnitViewModel _selectedUnit;
        /// <summary>
        /// Each assignment of a non-null unit creates a fresh editor, even if the same unit is
        /// assigned again. EditorAvailable is computed, so its change is raised here by hand.
        /// </summary>
        public CustomCondensingUnitViewModel SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                SetProperty(ref _selectedUnit, value);
                if (value != null)
                {
                    this.EditorViewModel = new CustomCUEditModel(_unitFamilies, value);
                    this.EditorViewModel.StatusUpdated += EditorViewModel_StatusUpdated;
                }
                else
                {
                    this.EditorViewModel = null;
                }
                RaisePropertyChanged("EditorAvailable");
            }
        }

        /// <summary>
        /// Saves the edited unit immediately. The Id is read before the reload because reselecting
        /// replaces EditorViewModel. If the unit is not found after the reload, SelectedUnit
        /// becomes null and the editor closes.
        /// </summary>
        private void EditorViewModel_StatusUpdated(object sender, EventArgs e)
        {
            var id = EditorViewModel.Id;
            var model = EditorViewModel.ToModel(_userId);
            this.CustomDataManager.UpdateCustomCondensingUnit(model);
            this.PopulateCustomCondensingUnits();
            this.SelectedUnit = this.ExistingUnits.FirstOrDefault(u => u.Id == id);
        }

        private SelectionListRowViewModel _selectedCompressor;
        public SelectionListRowViewModel SelectedCompressor
        {
            get { return _selectedCompressor; }
            set { SetProperty(ref _selectedCompressor, value); }
        }
        
        public CustomCUEditModel EditorViewModel
        {
            get { return _editorViewModel; }
            set { SetProperty(ref _editorViewModel, value); }
        }

        public bool CreationAvailable { get; set; }

        /// <summary>
        /// True when an editor exists; its change is raised in the SelectedUnit setter.
        /// </summary>
        public bool EditorAvailable {
            get {
                return this.EditorViewModel != null;
            }
        }

        public CustomCUsViewModel(IViewModelFactory viewModelFactory, ICustomDataManager customDataManager, IEnumerable<FamilyOptionViewModel> unitFamilies, Guid userId)
        {
            _userId = userId;
            this.ExistingUnits = new ObservableCollection<CustomCondensingUnitViewModel>();
            this.Compressors = new ObservableCollection<SelectionListRowViewModel>();
            this.ViewModelFactory = viewModelFactory;
            this.CustomDataManager = customDataManager;
            _unitFamilies = unitFamilies;
        }

        /// <summary>
        /// Reloads the user's units and replaces the list contents. Existing item objects are
        /// discarded, so anything holding an old item must look it up again by Id.
        /// </summary>
        public void PopulateCustomCondensingUnits()
        {
            var customUnits = ViewModelFactory.GetCustomCondensingUnitsForUser(_userId);
            PopulateCustomCondensingUnits(customUnits);
        }

        private void PopulateCustomCondensingUnits(List<CustomCondensingUnitViewModel> units)
        {
            this.ExistingUnits.Clear();
            units.ForEach(unit => this.ExistingUnits.Add(unit));
        }

        private CustomCUEditModel _editorViewModel;

        /// <summary>
        /// Replaces the compressor list and selects its first entry, or null when the list is
        /// empty.
        /// </summary>
        public void PopulateAvailableCompressors(IEnumerable<SelectionListRowViewModel> compressors)
        {
            this.Compressors.Clear();
            compressors.ForEach(comp => this.Compressors.Add(comp));
            this.SelectedCompressor = this.Compressors.FirstOrDefault();
        }

        /// <summary>
        /// The selection is cleared only when the deleted unit was the one selected. The list is
        /// reloaded before that check.
        /// </summary>
        public void DeleteCustomCondensingUnit(Guid userId, CustomCondensingUnitViewModel customCondensingUnit)
        {
            this.CustomDataManager.DeleteCustomCondensingUnit(userId, customCondensingUnit.Id);
            this.PopulateCustomCondensingUnits();
            if (this.SelectedUnit != null && this.SelectedUnit.Id == customCondensingUnit.Id)
            {
                this.SelectedUnit = null;
            }
        }

        /// <summary>
        /// Saves the new unit under this view model's user id. After the reload it selects the unit
        /// by the id the data manager returned, which opens it in the editor.
        /// </summary>
        public void CreateCustomCondensingUnit(CustomCUCreationModel creationViewModel)
        {
            var newItem = creationViewModel.ToModel(_userId);
            int newId = this.CustomDataManager.CreateCustomCondensingUnit(newItem);
            this.PopulateCustomCondensingUnits();
            this.SelectedUnit = this.ExistingUnits.FirstOrDefault(u => u.Id == newId);
        }

        /// <summary>
        /// Compares names ignoring case and surrounding spaces, so " Unit A" and "unit a" count as
        /// the same name.
        /// </summary>
        public bool CustomCondensingUnitExistsWithName(string name)
        {
            return this.ExistingUnits.Any(u => u.Name.ToLower().Trim() == name.ToLower().Trim());
        }
    }
}
