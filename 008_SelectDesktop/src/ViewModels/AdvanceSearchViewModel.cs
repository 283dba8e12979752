/*
 * Backs an advanced product search form. The constructor copies an existing SearchFilterViewModel
 * into bindable flags and index lists. Initialize must then run to load translations, build the
 * refrigerant and power-supply checkbox lists, each headed by an "All" entry at index 0, and
 * enable the exit button. Setters keep the checkboxes consistent: liquid receiver excludes the
 * application types, and indoor or outdoor stays checked. Most setters call SearchFilterUpdated.
 * StartSearch requires at least one refrigerant and one power supply, builds a fresh filter from
 * the current state, fetches results from the factory and sets the summary text and exit action.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelectDesktop.ViewModels
{
    public class AdvanceSearchViewModel : BindableBase
    {
        private Guid _userId;
        public ILanguageProvider LanguageTranslator { set; get; }
        /// <summary>
        /// Supplies the available refrigerant and power-supply lists read in the constructor, and
        /// the search results returned through SearchModels.
        /// </summary>
        protected IViewModelFactory ViewModelFactory { get; private set; }
        private string _exitButtonText;

        /// <summary>
        /// Product group passed to the factory when searching. IsCompressorView compares it with
        /// ProductGroup.Compressors to pick the result wording in StartSearch.
        /// </summary>
        public ProductGroup View { get; set; }
        /// <summary>
        /// Replaced on each valid StartSearch; an invalid query leaves the previous result in
        /// place. Its Filter is the filter the search ran with.
        /// </summary>
        public SearchResultViewModel ResultView { get; set; }

        /// <summary>
        /// Built by SetupRefrigerantFilter, and null until Initialize runs. The first entry is
        /// always the "All" item with RefrigerantIndex 0, followed by one entry per available
        /// refrigerant. The handlers, ResetFilters and ClearAll reach that item through First(),
        /// and searches skip index 0, so the order must stay. PowerSupplyListSelection uses the
        /// same layout.
        /// </summary>
        public ObservableCollection<RefrigerantListItem> RefrigerantListSelection { get; set; }
        public ObservableCollection<PowerSupplyListItem> PowerSupplyListSelection { get; set; }
        public bool IsCompressorView
        {
            get { return View == ProductGroup.Compressors; }
        }

        /// <summary>
        /// Each assignment goes through its property setter, so setter side effects run here too.
        /// If the filter has IncludeLiquidReceiver set, its setter clears the five application
        /// flags and changes the technology and type flags. The assignments after it then restore
        /// those technology and type flags from the filter. IndoorOutdoorSelectionError cannot have
        /// subscribers yet, so no error is raised during construction.
        /// </summary>
        public AdvanceSearchViewModel(IViewModelFactory viewModelFactory, SearchFilterViewModel currentFilter, Guid userId)
        {
            ViewModelFactory = viewModelFactory;

            _userId = userId;

            // The size of each list fixes how many real entries each checkbox list gets. Its count
            // also decides whether the "All" item starts checked.
            AvailableRefrigerants = ViewModelFactory.GetAvailableRefrigerants();
            AvailablePowerSupplies = ViewModelFactory.GetAvailablePowerSupplies();

            ModelSearchKey = currentFilter.SearchKey;
            // These lists are kept by reference and are read only when the checkbox lists are
            // built. Later selection changes live in the checkbox items, not here.
            SelectedRefigerantIndexes = currentFilter.RefrigerantIndexes;
            SelectedPowerSupplyIndexes = currentFilter.PowerSupplyIndexes;

            IncludeAC = currentFilter.IncludeAC;
            IncludeRefMT = currentFilter.IncludeRefMT;
            IncludeRefLT = currentFilter.IncludeRefLT;
            IncludeRefLTBooster = currentFilter.IncludeRefLTBooster;
            IncludeHeating = currentFilter.IncludeHeating;
            IncludeLiquidReceiver = currentFilter.IncludeLiquidReceiver;

            IncludePistons = currentFilter.IncludePistons;
            IncludeScrolls = currentFilter.IncludeScrolls;

            // The field is set before IncludeIndoor so that the indoor setter sees the filter's
            // outdoor value. With Indoor false and Outdoor true in the filter, a still-false
            // _includeOutdoor would make the setter force indoor back to true.
            _includeOutdoor = currentFilter.IncludeOutdoor;
            IncludeIndoor = currentFilter.IncludeIndoor;
            IncludeOutdoor = currentFilter.IncludeOutdoor;
            IncludeOtherTech = currentFilter.IncludeOtherTech;
            IncludeStandardModel = currentFilter.IncludeStandardModel;
            IncludeDigital = currentFilter.IncludeDigital;
            IncludeVariableSpeed = currentFilter.IncludeVariableSpeed;
            IncludeVapourInjection = currentFilter.IncludeVapourInjection;
        }

        /// <summary>
        /// Must run after construction and before ResetFilters or ClearAll, which need the checkbox
        /// lists built here. The translator is loaded first because every setup step reads
        /// translated words.
        /// </summary>
        public void Initialize()
        {
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);

            // The setup methods attach the current delegate value of these private events to the
            // list items. The handlers must therefore be added before SetupRefrigerantFilter and
            // SetupPowerSupplyFilter run; a handler added afterwards would not reach the items.
            RefrigerantListItemSelectionUpdated += RefrigerantListItem_SelectedChanged;
            AllRefrigerantListItemSelected += AllRefrigerantListItem_SelectedChanged;
            PowerSupplyListItemSelectionUpdated += PowerSupplyListItem_SelectedChanged;
            AllPowerSupplyListItemSelected += AllPowerSupplyListItem_SelectedChanged;

            SetupSearchKeyTextBox();

            SetupRefrigerantFilter();
            SetupPowerSupplyFilter();

            // Starts with ExitAction NotSet, exit enabled and the button labelled "Close".
            SetReturnButtonBehavior(FormExitAction.NotSet);
        }

        #region multi select user input methods

        /// <summary>
        /// These private events serve only as delegate holders. The setup methods attach them to
        /// the "All" item and to the individual items.
        /// </summary>
        private event EventHandler RefrigerantListItemSelectionUpdated;
        private event EventHandler AllRefrigerantListItemSelected;
        private event EventHandler PowerSupplyListItemSelectionUpdated;
        private event EventHandler AllPowerSupplyListItemSelected;
        /// <summary>
        /// Raised with a null sender and null arguments when a change would leave both
        /// IncludeIndoor and IncludeOutdoor unchecked.
        /// </summary>
        public event EventHandler IndoorOutdoorSelectionError;

        /// <summary>
        /// Re-entry guard shared by all four handlers. It is true while a handler itself changes an
        /// item's IsSelected, so any SelectedChanged raised by that change is ignored instead of
        /// cascading between the "All" item and the other items.
        /// </summary>
        private bool manualMultiCheckboxSelectionMode;
        /// <summary>
        /// Runs when one refrigerant item changes. Any change, checking or unchecking, clears the
        /// "All" item, even if every refrigerant is now checked. The text is then rebuilt from the
        /// checked names, and exit is disabled if a result was waiting to be returned.
        /// </summary>
        private void RefrigerantListItem_SelectedChanged(object sender, EventArgs e)
        {
            if (!manualMultiCheckboxSelectionMode)
            {
                manualMultiCheckboxSelectionMode = true;
                RefrigerantListSelection.First().IsSelected = false;
                manualMultiCheckboxSelectionMode = false;
                UpdateRefrigerantText();
                SearchFilterUpdated();
            }
        }
        /// <summary>
        /// Runs for the "All" item; the index check ignores any other sender. The new state is
        /// copied to every item with an index above 0, each under the guard so the per-item handler
        /// does not clear "All" again. The text then becomes the translated "All" or "Empty".
        /// </summary>
        private void AllRefrigerantListItem_SelectedChanged(object sender, EventArgs e)
        {
            var selectedItem = (RefrigerantListItem)sender;
            if (!manualMultiCheckboxSelectionMode && selectedItem.RefrigerantIndex == 0)
            {
                foreach (var item in RefrigerantListSelection)
                {
                    if (item.RefrigerantIndex > 0)
                    {
                        manualMultiCheckboxSelectionMode = true;
                        item.IsSelected = selectedItem.IsSelected;
                        manualMultiCheckboxSelectionMode = false;
                    }
                }
                RefrigerantText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, selectedItem.IsSelected ? "All" : "Empty");
                SearchFilterUpdated();
            }
        }

        /// <summary>
        /// Power-supply counterpart of RefrigerantListItem_SelectedChanged, with the same rule of
        /// clearing the "All" item on any single change.
        /// </summary>
        private void PowerSupplyListItem_SelectedChanged(object sender, EventArgs e)
        {
            if (!manualMultiCheckboxSelectionMode)
            {
                manualMultiCheckboxSelectionMode = true;
                PowerSupplyListSelection.First().IsSelected = false;
                manualMultiCheckboxSelectionMode = false;
                UpdatePowerSupplyText();
                SearchFilterUpdated();
            }
        }
        /// <summary>
        /// Power-supply counterpart of AllRefrigerantListItem_SelectedChanged: copies the "All"
        /// state to every item with an index above 0.
        /// </summary>
        private void AllPowerSupplyListItem_SelectedChanged(object sender, EventArgs e)
        {
            var selectedItem = (PowerSupplyListItem)sender;
            if (!manualMultiCheckboxSelectionMode && selectedItem.PowerSupplyIndex == 0)
            {
                foreach (var item in PowerSupplyListSelection)
                {
                    if (item.PowerSupplyIndex > 0)
                    {
                        manualMultiCheckboxSelectionMode = true;
                        item.IsSelected = selectedItem.IsSelected;
                        manualMultiCheckboxSelectionMode = false;
                    }
                }
                PowerSupplyText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, selectedItem.IsSelected ? "All" : "Empty");
                SearchFilterUpdated();
            }
        }

        #endregion multi select user input methods

        #region Model search key input filter

        public string SearchKeyPlaceHolderText { get; set; }

        /// <summary>
        /// Truncates a placeholder longer than 90 characters. A 120-character text keeps its first
        /// 90 characters, loses any trailing spaces and gains "...", so it ends up at most 93
        /// characters long.
        /// </summary>
        private void SetupSearchKeyTextBox()
        {
            SearchKeyPlaceHolderText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "PlaceHolderModelName");
            if (SearchKeyPlaceHolderText.Length > 90)
            {
                SearchKeyPlaceHolderText = SearchKeyPlaceHolderText.Substring(0, 90).TrimEnd() + "...";
            }
        }

        #endregion Model search key input filter

        #region Refrigerant input filter

        private void SetupRefrigerantFilter()
        {
            RefrigerantListSelection = new ObservableCollection<RefrigerantListItem>();

            // The "All" item starts checked only when the number of selected indexes equals the
            // number of available refrigerants. With 4 available and 4 selected it is checked;
            // with 3 of 4 it is not. Only the counts are compared, not which indexes they are.
            var refrigerantAll = new RefrigerantListItem(new RefrigerantViewModel
            {
                Name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "All"),
                Index = 0
            }, SelectedRefigerantIndexes.Count == AvailableRefrigerants.Count);
            refrigerantAll.SelectedChanged += AllRefrigerantListItemSelected;

            RefrigerantListSelection.Add(refrigerantAll);

            foreach (var refrigerant in AvailableRefrigerants)
            {
                // Each real item starts checked when its Index appears in the filter's index list.
                var item = new RefrigerantListItem(refrigerant, SelectedRefigerantIndexes.Contains(refrigerant.Index));
                item.SelectedChanged += RefrigerantListItemSelectionUpdated;
                RefrigerantListSelection.Add(item);
            }

            // Matches the "All" item's starting state: when every refrigerant is selected, the
            // text is "All" rather than a list of every name.
            if (SelectedRefigerantIndexes.Count == AvailableRefrigerants.Count)
            {
                RefrigerantText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "All");
            }
            else
            {
                UpdateRefrigerantText();
            }
        }

        /// <summary>
        /// Built the same way as the refrigerant list. "All" sits at index 0 and is checked when
        /// the counts match, followed by one item per available power supply.
        /// </summary>
        private void SetupPowerSupplyFilter()
        {
            PowerSupplyListSelection = new ObservableCollection<PowerSupplyListItem>();

            var powerSupplyAll = new PowerSupplyListItem(new PowerSupplyViewModel
            {
                Name = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "All"),
                Index = 0
            }, SelectedPowerSupplyIndexes.Count == AvailablePowerSupplies.Count);

            powerSupplyAll.SelectedChanged += AllPowerSupplyListItemSelected;
            PowerSupplyListSelection.Add(powerSupplyAll);

            foreach (var pws in AvailablePowerSupplies)
            {
                var item = new PowerSupplyListItem(pws, SelectedPowerSupplyIndexes.Contains(pws.Index));
                item.SelectedChanged += PowerSupplyListItemSelectionUpdated;
                PowerSupplyListSelection.Add(item);
            }

            if (SelectedPowerSupplyIndexes.Count == AvailablePowerSupplies.Count)
            {
                PowerSupplyText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "All");
            }
            else
            {
                UpdatePowerSupplyText();
            }
        }

        #endregion Refrigerant input filter

        #region Form Exit Flag

        /// <summary>
        /// NotSet means there is no result to return, ReturnResult means the last search found
        /// models, and CloseAndReset is set by ResetFilters.
        /// </summary>
        public enum FormExitAction
        {
            NotSet,
            ReturnResult,
            CloseAndReset
        }

        public FormExitAction ExitAction { get; set; }
        /// <summary>
        /// Every call re-enables exit, so this is the only way exit comes back after
        /// SearchFilterUpdated disables it. Only ReturnResult gets the "ReturnResultToList" label;
        /// NotSet and CloseAndReset both show "Close".
        /// </summary>
        private void SetReturnButtonBehavior(FormExitAction action)
        {
            ExitAction = action;
            IsExitEnabled = true;
            ExitButtonText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, action == FormExitAction.ReturnResult ? "ReturnResultToList" : "Close");
        }

        public string ExitButtonText
        {
            get { return _exitButtonText; }
            set { SetProperty(ref _exitButtonText, value, () => ExitButtonText); }
        }

        #endregion Form Exit Flag

        #region Powersupply Input view

        private string _refrigerantText;
        private string _powerSupplyText;
        private List<RefrigerantViewModel> AvailableRefrigerants { get; set; }

        public string RefrigerantText
        {
            get { return _refrigerantText; }
            set { SetProperty(ref _refrigerantText, value, () => RefrigerantText); }
        }
        public string PowerSupplyText
        {
            get { return _powerSupplyText; }
            set { SetProperty(ref _powerSupplyText, value, () => PowerSupplyText); }
        }

        private List<PowerSupplyViewModel> AvailablePowerSupplies { get; set; }

        /// <summary>
        /// Joins the names of checked items with ", ". Checked items A and B give "A, B", and no
        /// checked items give the translated "Empty". The "All" item would be included if checked,
        /// but the callers in this class reach this only while it is unchecked.
        /// </summary>
        public void UpdateRefrigerantText()
        {
            var selectedItems = RefrigerantListSelection.Where(refN => refN.IsSelected).Select(refN => refN.Name).ToList();
            RefrigerantText = selectedItems.Count > 0 ? string.Join(", ", selectedItems) : LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Empty");
        }

        private void UpdatePowerSupplyText()
        {
            var selectedItems = PowerSupplyListSelection.Where(ps => ps.IsSelected).Select(ps => ps.Name).ToList();
            PowerSupplyText = selectedItems.Count > 0 ? string.Join(", ", selectedItems) : LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "Empty");
        }

        #endregion Powersupply Input view

        #region Search button

        /// <summary>
        /// The "All" item (index 0) is left out of both counts. A query is therefore valid only
        /// with at least one real refrigerant and at least one real power supply checked.
        /// </summary>
        private bool IsValidSearchQuery()
        {
            // Filter should always contain at least 1 refrigerant
            if (RefrigerantListSelection.Count(r => r.IsSelected && r.RefrigerantIndex > 0) == 0)
            {
                return false;
            }
            if (PowerSupplyListSelection.Count(p => p.IsSelected && p.PowerSupplyIndex > 0) == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a new filter from the current state rather than editing the one passed to the
        /// constructor. Only checked items with an index above 0 contribute their indexes.
        /// </summary>
        private SearchFilterViewModel GetCurrentSearchFilter()
        {
            var searchFilter = new SearchFilterViewModel();

            searchFilter.SearchKey = ModelSearchKey;

            searchFilter.RefrigerantIndexes = RefrigerantListSelection.Where(refg => refg.IsSelected && refg.RefrigerantIndex > 0).Select(refg => refg.RefrigerantIndex).ToList();
            searchFilter.PowerSupplyIndexes = PowerSupplyListSelection.Where(ps => ps.IsSelected && ps.PowerSupplyIndex > 0).Select(ps => ps.PowerSupplyIndex).ToList();

            searchFilter.IncludeAC = IncludeAC;
            searchFilter.IncludeRefMT = IncludeRefMT;
            searchFilter.IncludeRefLT = IncludeRefLT;
            searchFilter.IncludeRefLTBooster = IncludeRefLTBooster;
            searchFilter.IncludeHeating = IncludeHeating;
            searchFilter.IncludeLiquidReceiver = IncludeLiquidReceiver;
            searchFilter.IncludePistons = IncludePistons;
            searchFilter.IncludeScrolls = IncludeScrolls;

            searchFilter.IncludeIndoor = IncludeIndoor;
            searchFilter.IncludeOutdoor = IncludeOutdoor;
            searchFilter.IncludeOtherTech = IncludeOtherTech;
            searchFilter.IncludeStandardModel = IncludeStandardModel;
            searchFilter.IncludeDigital = IncludeDigital;
            searchFilter.IncludeVariableSpeed = IncludeVariableSpeed;
            searchFilter.IncludeVapourInjection = IncludeVapourInjection;

            return searchFilter;
        }

        /// <summary>
        /// The result text starts as the translated "NoResultTitle", which stays when the query is
        /// invalid or finds no models. With 12 models in 3 families on a compressor view, the text
        /// passed for translation is "[key.SearchResult] : 12 [key.Compressor], 3 [key.Family]".
        /// Exit becomes ReturnResult only when models were found; otherwise it is NotSet.
        /// </summary>
        public void StartSearch()
        {
            var noResults = true;
            IsExitTriggered = false;
            SearchResultText = LanguageTranslator.GetTranslatedWord(Properties.Settings.Default.Language, "NoResultTitle");

            if (IsValidSearchQuery())
            {
                ResultView = SearchModels(View, GetCurrentSearchFilter());
                noResults = ResultView.Models.Count == 0;

                if (!noResults)
                {
                    SearchResultText = IsCompressorView
                        ? LanguageTranslator.GetTranslatedText(
                            Properties.Settings.Default.Language,
                            $"[key.SearchResult] : {ResultView.Models.Count} [key.Compressor], {ResultView.Families.Count} [key.Family]")
                        : LanguageTranslator.GetTranslatedText(
                            Properties.Settings.Default.Language,
                            $"[key.SearchResult] : {ResultView.Models.Count} [key.CondensingUnit], {ResultView.Families.Count} [key.Family]");
                }
            }

            SetReturnButtonBehavior(noResults ? FormExitAction.NotSet : FormExitAction.ReturnResult);
        }

        /// <summary>
        /// Stores the filter on the returned result so the result carries the filter that produced
        /// it.
        /// </summary>
        private SearchResultViewModel SearchModels(ProductGroup prodGroup, SearchFilterViewModel filter)
        {
            var viewModel = ViewModelFactory.GetSearchResultViewModel(prodGroup, filter);
            viewModel.Filter = filter;

            return viewModel;
        }

        #endregion Search button

        #region Data input / output properties

        private string _modelSearchKey;
        private string _searchResultText;

        private List<int> SelectedRefigerantIndexes { get; set; }
        private List<int> SelectedPowerSupplyIndexes { get; set; }

        /// <summary>
        /// SearchFilterUpdated runs on every assignment, even when SetProperty finds the value
        /// unchanged.
        /// </summary>
        public string ModelSearchKey
        {
            get { return _modelSearchKey; }
            set
            {
                SetProperty(ref _modelSearchKey, value, () => ModelSearchKey);
                SearchFilterUpdated();
            }
        }

        public string SearchResultText
        {
            get { return _searchResultText; }
            set { SetProperty(ref _searchResultText, value, () => SearchResultText); }
        }

        #endregion Data input / output properties

        #region Application Input view

        /// <summary>
        /// Liquid receiver excludes the application types: if any of the five application flags is
        /// true, IncludeLiquidReceiver is cleared. Setting IncludeLiquidReceiver to false only
        /// stores the field and calls SearchFilterUpdated.
        /// </summary>
        private void applicationCheckboxClicked()
        {
            if (_includeAC || _includeRefMt || _includeRefLt || _includeRefLtBooster || _includeHeating)
            {
                IncludeLiquidReceiver = false;
            }
        }

        #endregion Application Input view

        #region Filter Changed - disable return button
        /// <summary>
        /// While the form holds a result to return, any filter change disables exit, so that result
        /// is not returned for a filter that has since changed. Exit is re-enabled through
        /// SetReturnButtonBehavior on the next StartSearch or ResetFilters.
        /// </summary>
        private void SearchFilterUpdated()
        {
            if (ExitAction == FormExitAction.ReturnResult)
                IsExitEnabled = false;
        }
        /// <summary>
        /// Checking the "All" items relies on their handler to check every refrigerant and power
        /// supply. IncludeLiquidReceiver is set to false after the application flags, and indoor
        /// and outdoor both end up checked, so the indoor-or-outdoor rule is never hit. ExitAction
        /// becomes CloseAndReset last, which re-enables exit after any earlier disable.
        /// </summary>
        public void ResetFilters()
        {
            // reset to default
            ModelSearchKey = string.Empty;
            RefrigerantListSelection.First().IsSelected = true;
            PowerSupplyListSelection.First().IsSelected = true;
            IncludeAC = true;
            IncludeRefMT = true;
            IncludeRefLT = true;
            IncludeRefLTBooster = true;
            IncludeHeating = true;
            IncludeLiquidReceiver = false;
            IncludePistons = true;
            IncludeScrolls = true;
            IncludeIndoor = true;
            IncludeOutdoor = true;
            IncludeOtherTech = true;
            IncludeStandardModel = true;
            IncludeDigital = true;
            IncludeVariableSpeed = true;
            IncludeVapourInjection = true;
            SearchResultText = string.Empty;
            SetReturnButtonBehavior(FormExitAction.CloseAndReset);
        }

        /// <summary>
        /// Unlike ResetFilters, this leaves every filter unchecked except IncludeIndoor and does
        /// not change ExitAction. IncludeIndoor is set to true before IncludeOutdoor goes false, so
        /// the indoor-or-outdoor rule accepts the change without raising
        /// IndoorOutdoorSelectionError.
        /// </summary>
        public void ClearAll()
        {
            // Clear data so that each filter UI must be changed to start new search
            ModelSearchKey = string.Empty;
            RefrigerantListSelection.First().IsSelected = false;
            PowerSupplyListSelection.First().IsSelected = false;
            IncludeAC = false;
            IncludeRefMT = false;
            IncludeRefLT = false;
            IncludeRefLTBooster = false;
            IncludeHeating = false;
            IncludeLiquidReceiver = false;
            IncludePistons = false;
            IncludeScrolls = false;
            IncludeIndoor = true;
            IncludeOutdoor = false;
            IncludeOtherTech = false;
            IncludeStandardModel = false;
            IncludeDigital = false;
            IncludeVariableSpeed = false;
            IncludeVapourInjection = false;
            SearchResultText = string.Empty;
        }

        #endregion

        #region data

        /// <summary>
        /// StartSearch sets it back to false; nothing in this class sets it to true.
        /// </summary>
        public bool IsExitTriggered { get; set; }

        private bool _isExitEnabled;
        /// <summary>
        /// Bound enable state of the exit button. SearchFilterUpdated turns it off and
        /// SetReturnButtonBehavior turns it on.
        /// </summary>
        public bool IsExitEnabled
        {
            get { return _isExitEnabled; }
            set { SetProperty(ref _isExitEnabled, value, () => IsExitEnabled); }
        }

        #region Application Filter View data

        private bool _includeAC;
        private bool _includeRefMt;
        private bool _includeRefLt;
        private bool _includeRefLtBooster;
        private bool _includeHeating;
        private bool _includeLiquidReceiver;
        /// <summary>
        /// Each application flag setter runs applicationCheckboxClicked, so setting it to true
        /// clears IncludeLiquidReceiver, and then runs SearchFilterUpdated. The next four flags
        /// follow the same pattern.
        /// </summary>
        public bool IncludeAC
        {
            get { return _includeAC; }
            set
            {
                SetProperty(ref _includeAC, value, () => IncludeAC);
                applicationCheckboxClicked();
                SearchFilterUpdated();
            }
        }
        public bool IncludeRefMT
        {
            get { return _includeRefMt; }
            set
            {
                SetProperty(ref _includeRefMt, value, () => IncludeRefMT);
                applicationCheckboxClicked();
                SearchFilterUpdated();
            }
        }
        public bool IncludeRefLT
        {
            get { return _includeRefLt; }
            set
            {
                SetProperty(ref _includeRefLt, value, () => IncludeRefLT);
                applicationCheckboxClicked();
                SearchFilterUpdated();
            }
        }
        public bool IncludeRefLTBooster
        {
            get { return _includeRefLtBooster; }
            set
            {
                SetProperty(ref _includeRefLtBooster, value, () => IncludeRefLTBooster);
                applicationCheckboxClicked();
                SearchFilterUpdated();
            }
        }
        public bool IncludeHeating
        {
            get { return _includeHeating; }
            set
            {
                SetProperty(ref _includeHeating, value, () => IncludeHeating);
                applicationCheckboxClicked();
                SearchFilterUpdated();
            }
        }
        /// <summary>
        /// Checking this flag clears the five application flags through SetProperty on their fields
        /// rather than through their setters. Each setter would run applicationCheckboxClicked, and
        /// while a later flag was still true it would set IncludeLiquidReceiver back to false. The
        /// setter then turns off pistons and scrolls and sets fixed type and technology flags.
        /// IncludeIndoor is checked before IncludeOutdoor is cleared, so the indoor-or-outdoor rule
        /// holds.
        /// </summary>
        public bool IncludeLiquidReceiver
        {
            get { return _includeLiquidReceiver; }
            set
            {
                SetProperty(ref _includeLiquidReceiver, value, () => IncludeLiquidReceiver);
                if (value)
                {
                    SetProperty(ref _includeAC, false, () => IncludeAC);
                    SetProperty(ref _includeRefMt, false, () => IncludeRefMT);
                    SetProperty(ref _includeRefLt, false, () => IncludeRefLT);
                    SetProperty(ref _includeRefLtBooster, false, () => IncludeRefLTBooster);
                    SetProperty(ref _includeHeating, false, () => IncludeHeating);

                    IncludePistons = false;
                    IncludeScrolls = false;

                    IncludeIndoor = true;
                    IncludeOutdoor = false;
                    IncludeOtherTech = true;
                    IncludeStandardModel = true;
                    IncludeDigital = true;
                    IncludeVariableSpeed = false;
                    IncludeVapourInjection = false;
                }
                SearchFilterUpdated();
            }
        }

        #endregion

        #region Technology Filter View

        private bool _includePistons;
        private bool _includeScrolls;
        public bool IncludePistons
        {
            get { return _includePistons; }
            set
            {
                SetProperty(ref _includePistons, value, () => IncludePistons);
                SearchFilterUpdated();
            }
        }
        public bool IncludeScrolls
        {
            get { return _includeScrolls; }
            set
            {
                SetProperty(ref _includeScrolls, value, () => IncludeScrolls);
                SearchFilterUpdated();
            }
        }

        #endregion

        #region Type, Model, Engineering filter view

        private bool _includeIndoor;
        private bool _includeOutdoor;
        private bool _includeOtherTech;
        private bool _includeStandardModel;
        private bool _includeDigital;
        private bool _includeVariableSpeed;
        private bool _includeVapourInjection;
        /// <summary>
        /// Refuses to leave both indoor and outdoor unchecked: clearing indoor while outdoor is
        /// already clear keeps indoor true and raises IndoorOutdoorSelectionError. IncludeOutdoor
        /// applies the same rule the other way round.
        /// </summary>
        public bool IncludeIndoor
        {
            get { return _includeIndoor; }
            set
            {
                if (!value && !_includeOutdoor)
                {
                    SetProperty(ref _includeIndoor, true, () => IncludeIndoor);
                    if (IndoorOutdoorSelectionError != null)
                    {
                        IndoorOutdoorSelectionError(null, null);
                    }
                }
                else
                {
                    SetProperty(ref _includeIndoor, value, () => IncludeIndoor);
                }
                SearchFilterUpdated();
            }
        }

        public bool IncludeOutdoor
        {
            get { return _includeOutdoor; }
            set
            {
                if (!value && !_includeIndoor)
                {
                    SetProperty(ref _includeOutdoor, true, () => IncludeOutdoor);
                    if (IndoorOutdoorSelectionError != null)
                    {
                        IndoorOutdoorSelectionError(null, null);
                    }
                }
                else
                {
                    SetProperty(ref _includeOutdoor, value, () => IncludeOutdoor);
                }
                SearchFilterUpdated();
            }
        }
        /// <summary>
        /// Unlike the other filter setters, this one does not call SearchFilterUpdated, so changing
        /// it alone leaves the exit button as it is.
        /// </summary>
        public bool IncludeOtherTech
        {
            get { return _includeOtherTech; }
            set { SetProperty(ref _includeOtherTech, value, () => IncludeOtherTech); }
        }
        public bool IncludeStandardModel
        {
            get { return _includeStandardModel; }
            set
            {
                SetProperty(ref _includeStandardModel, value, () => IncludeStandardModel);
                SearchFilterUpdated();
            }
        }
        public bool IncludeDigital
        {
            get { return _includeDigital; }
            set
            {
                SetProperty(ref _includeDigital, value, () => IncludeDigital);
                SearchFilterUpdated();
            }
        }
        public bool IncludeVariableSpeed
        {
            get { return _includeVariableSpeed; }
            set
            {
                SetProperty(ref _includeVariableSpeed, value, () => IncludeVariableSpeed);
                SearchFilterUpdated();
            }
        }
        public bool IncludeVapourInjection
        {
            get { return _includeVapourInjection; }
            set
            {
                SetProperty(ref _includeVapourInjection, value, () => IncludeVapourInjection);
                SearchFilterUpdated();
            }
        }
        #endregion
        #endregion
    }
}
