/*
 * Drives the picker for a user's custom tables, filtered by measurement units and by whether the
 * condensing-unit view is active. The list always starts with a standard entry whose ID is
 * Guid.Empty, followed by the user's tables from IViewModelFactory. The entry matching the user's
 * stored default is marked selected and named in DefaultTableName. Changing SelectedUnits or
 * IsCondensingUnitView reloads the list for the constructor's user, and each reload builds new
 * option objects, so SelectedTable is re-pointed by ID or cleared. Creates, deletes and updates go
 * through ICustomDataManager, and the default table is stored through IUserManager.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelectDesktop.ViewModels
{
    public class CustomTableSelectionViewModel : BindableBase
    {
        private Guid _userId;
        private string _standardTableName;
        private bool _isTranscriticalModel;
        private string _defaultTableName;
        private double _customTablesWidth;
        private bool _isCondensingUnitView;
        private CustomTableOptionViewModel _selectedTable;
        private string _columnHeaderText;
        private MeasurementUnitViewModel _selectedUnits;

        protected ILanguageProvider LanguageTranslator { get; set; }
        protected IViewModelFactory ViewModelFactory { get; private set; }
        protected ICustomDataManager CustomDataManager { get; private set; }
        protected IUserManager UserManager { get; private set; }

        // Properties
        public string DefaultTableName 
        {
            get
            {
                return _defaultTableName;
            }

            set
            {
                SetProperty(ref _defaultTableName, value, nameof(DefaultTableName));
            }
        }
        
        public double CustomTablesWidth
        {
            get
            {
                return _customTablesWidth;
            }

            set
            {
                SetProperty(ref _customTablesWidth, value, nameof(CustomTablesWidth));
            }
        }

        public bool IsCondensingUnitView
        {
            get
            {
                return _isCondensingUnitView;
            }

            // Reloads the list for the constructor's user and refreshes the header text.
            // TableTypeIndex is notified because it is derived from this flag.
            set
            {
                SetProperty(ref _isCondensingUnitView, value, nameof(IsCondensingUnitView));
                RaisePropertyChanged(nameof(TableTypeIndex));
                PopulateCustomTables(_userId);
                
                ColumnHeaderText = getLocalizedColumnHeaderText();
            }
        }

        public int TableTypeIndex
        {
            get
            {
                return IsCondensingUnitView ? 1 : 0;
            }

            // 1 selects the condensing-unit view; 0 or any other value selects the other view. For
            // example, 2 reads back as 0.
            set
            {
                IsCondensingUnitView = value == 1;
            }
        }

        public CustomTableOptionViewModel SelectedTable
        {
            get
            {
                return _selectedTable;
            }

            // SelectedTableUpdated is raised on every assignment, including null. Its sender is
            // the selected option, not this view model.
            set
            {
                SetProperty(ref _selectedTable, value, nameof(SelectedTable));
                SelectedTableUpdated?.Invoke(SelectedTable, EventArgs.Empty);
                RaisePropertyChanged(nameof(ShowSelectedTable));
            }
        }

        public bool ShowSelectedTable
        {
            get
            {
                return SelectedTable != null;
            }
        }

        public string ColumnHeaderText
        {
            get
            {
                return _columnHeaderText;
            }

            set
            {
                SetProperty(ref _columnHeaderText, value, nameof(ColumnHeaderText));
            }
        }

        /// <summary>
        /// Picks the translation key: Amb in the condensing-unit view, otherwise CondTgc when the
        /// project has a transcritical table and Cond when it does not. It reads fields only, so
        /// the constructor can call it before any setter runs.
        /// </summary>
        private string getLocalizedColumnHeaderText()
        {
            if (_isCondensingUnitView)
            {
                return LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Amb"); 
            }
            else
            {
                return LanguageTranslator.GetTranslatedWord(Settings.Default.Language, _isTranscriticalModel ? "CondTgc" : "Cond");
            }
        }

        public ObservableCollection<MeasurementUnitViewModel> AvailableUnits { get; set; }

        public ObservableCollection<CustomTableOptionViewModel> CustomTables { get; set; }

        public MeasurementUnitViewModel SelectedUnits 
        { 
            get
            {
                return _selectedUnits;
            }

            // Every assignment reloads the tables, and PopulateCustomTables reads
            // SelectedUnits.Units, so assigning null would throw there.
            set
            {
                SetProperty(ref _selectedUnits, value, nameof(SelectedUnits));
                PopulateCustomTables(_userId);
            }
        }
        
        /// <summary>
        /// Counts the standard entry too: with 19 custom tables the list holds 20, and adding is
        /// refused.
        /// </summary>
        public bool AllowAddTable
        {
            get
            {
                return CustomTables.Count < 20;
            }
        }

        public event EventHandler SelectedTableUpdated;

        /// <summary>
        /// Order matters here. _userId and the collaborators are set before PopulateUnits, because
        /// picking the first unit calls the SelectedUnits setter, which loads tables. The view flag
        /// and header are written to fields rather than through setters, since the
        /// IsCondensingUnitView setter would load tables while SelectedUnits is still null.
        /// </summary>
        public CustomTableSelectionViewModel(IViewModelFactory viewModelFactory, ICustomDataManager customDataManager, IUserManager userManager, bool isCondensingUnitView, Guid userId, MeasurementUnits defaultUnits, string standardTableName)
        {
            _userId = userId;
            _standardTableName = standardTableName;
            CustomTables = new ObservableCollection<CustomTableOptionViewModel>();
            AvailableUnits = new ObservableCollection<MeasurementUnitViewModel>();
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            ViewModelFactory = viewModelFactory;
            CustomDataManager = customDataManager;
            UserManager = userManager;

            var tablesForProject = ViewModelFactory.GetTablesForCurrentProject(userId);
            _isTranscriticalModel = tablesForProject.HasTranscriticalTable;
            _isCondensingUnitView = isCondensingUnitView;
            _columnHeaderText = getLocalizedColumnHeaderText();
            // Setup units
            PopulateUnits();

            // Setup the currently selected units
            foreach(var units in AvailableUnits)
            {
                // Switches to the units matching defaultUnits, which reloads the tables again. If
                // none match, the first unit picked by PopulateUnits stays; if several match, the
                // last one wins.
                if(units.Units == defaultUnits)
                {
                    SelectedUnits = units;
                }
            }
        }

        /// <summary>
        /// SelectedUnits must be set. The factory returns the user's tables for these units and
        /// this view, together with the stored default ID.
        /// </summary>
        public void PopulateCustomTables(Guid userId)
        {
            var customTables = ViewModelFactory.GetCustomTablesForUser(userId, SelectedUnits.Units, IsCondensingUnitView);
            PopulateCustomTables(customTables);
        }

        private void PopulateCustomTables(CustomTablesViewModel customTables)
        {
            // Captured before Clear so the selection can be found again among the rebuilt options.
            Guid selectedItem = SelectedTable != null ? SelectedTable.ID : Guid.Empty;
            CustomTables.Clear();

            // Reset to the standard name first; a custom table marked as the stored default
            // overwrites it below.
            DefaultTableName = _standardTableName;
            var defaultRegistrationOption = new CustomTableOptionViewModel()
            {
                ID = Guid.Empty,
                Name = _standardTableName,
                IsSelected = customTables.SelectedTableID == Guid.Empty,
                IsCustom = false,
                CustomTable = null
            };
            CustomTables.Add(defaultRegistrationOption);

            foreach (CustomTableViewModel customTable in customTables.CustomTables)
            {
                var customTableOption = new CustomTableOptionViewModel()
                {
                    ID = customTable.ID,
                    Name = customTable.Name,
                    IsSelected = customTable.ID == customTables.SelectedTableID,
                    IsCustom = true,
                    CustomTable = customTable
                };
                if (customTableOption.IsSelected)
                {
                    DefaultTableName = customTableOption.Name;
                }
                CustomTables.Add(customTableOption);

                // Only custom tables are matched here, so a previously selected standard entry is
                // not restored.
                if (customTable.ID == selectedItem)
                {
                    SelectedTable = customTableOption;
                }
            }

            // Any selection not re-pointed above is an old object missing from the rebuilt list,
            // so it is cleared. Examples are the standard entry and a deleted table.
            if (SelectedTable != null && !CustomTables.Contains(SelectedTable))
            {
                SelectedTable = null;
            }

            RaisePropertyChanged(nameof(AllowAddTable));
        }

        private void PopulateUnits()
        {
            var units = ViewModelFactory.GetAvailableUnits();
            AvailableUnits.Clear();
            foreach (var unit in units)
            {
                AvailableUnits.Add(unit);
            }

            // Defaults to the first unit only when none is selected. This assignment triggers the
            // first table load.
            if (SelectedUnits == null && AvailableUnits.Count > 0)
            {
                SelectedUnits = AvailableUnits[0];
            }
        }

        public bool CustomTableNameExists(string name)
        {
            // Case-insensitive, trimmed comparison that also checks the standard entry's name.
            // name must not be null.
            return CustomTables.Any(customTable => customTable.Name.ToLower().Trim().Equals(name.ToLower().Trim()));
        }

        /// <summary>
        /// Creates the table for the current units and view, reloads, then selects the new option
        /// by its generated ID.
        /// </summary>
        public void AddNewCustomTable(Guid userId, string name)
        {
            var id = Guid.NewGuid();
            var customTable = new CustomTableViewModel(userId, SelectedUnits.Units, IsCondensingUnitView, name);
            customTable.ID = id;
            CustomDataManager.CreateCustomTableForUser(userId, customTable);

            PopulateCustomTables(ViewModelFactory.GetCustomTablesForUser(userId, SelectedUnits.Units, IsCondensingUnitView));
            foreach (CustomTableOptionViewModel table in CustomTables)
            {
                if (table.ID == id)
                {
                    SelectedTable = table;
                }
            }
        }

        /// <summary>
        /// Stores the selected option's ID as the default for the current units and view, with
        /// Guid.Empty meaning the standard table. It then reloads, so IsSelected and
        /// DefaultTableName reflect the new default.
        /// </summary>
        public void SetCurrentSelectedTableAsDefault()
        {
            var userDetails = UserManager.GetUserDetails(_userId);
            if(SelectedTable != null)
            {
                userDetails.SetSelectedTableId(SelectedUnits.Units, IsCondensingUnitView, SelectedTable.ID);
            }
            else
            {
                userDetails.SetSelectedTableId(SelectedUnits.Units, IsCondensingUnitView, Guid.Empty);
            }
            UserManager.SaveUserDetails(userDetails, _userId);
            var selectedItem = SelectedTable != null ? SelectedTable.ID : Guid.Empty;
            // Now re-populate tables
            PopulateCustomTables(_userId);

            // Re-selects after the reload, because a standard-entry selection is cleared by
            // PopulateCustomTables. The first option with the saved ID is chosen, including
            // Guid.Empty for the standard entry.
            foreach (var table in CustomTables.Where(table => table.ID == selectedItem))
            {
                SelectedTable = table;
                return;
            }
        }

        public void UpdateSelectedTable()
        {
            // Only custom options carry a CustomTable, so the standard entry is never sent. This
            // only updates the data manager; persisting is left to SaveCustomTables.
            if (SelectedTable != null && SelectedTable.CustomTable != null)
            {
                CustomDataManager.UpdateCustomTable(SelectedTable.CustomTable);
            }
        }

        public void SaveCustomTables()
        {
            CustomDataManager.SaveCustomTableData();
        }

        public void DeleteCustomTable(Guid userId, CustomTableViewModel customTable)
        {
            // The reload clears SelectedTable when it was the deleted table, through the
            // membership check at the end of PopulateCustomTables.
            CustomDataManager.DeleteCustomTable(userId, customTable.ID);
            PopulateCustomTables(userId);
        }
    }
}
