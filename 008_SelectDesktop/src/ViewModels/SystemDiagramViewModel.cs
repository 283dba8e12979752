/*
 * Holds the values shown on a refrigeration system diagram and keeps them in step with a
 * calculation layer. SetupViewModel copies the user's inputs from the selection page's
 * MainViewModel while _loadingInProgress is set, so the setters' StatusUpdated calls do nothing
 * until it runs StatusUpdated once itself. StatusUpdated passes this object to ViewModelFactory,
 * writes the derived temperatures and pressures back through the same setters, and refills the
 * refrigerant property and EVI performance collections. The shared _loadingInProgress flag stops
 * those write-backs from recursing, and IsDirtyState marks any recalculation done after loading.
 * Combined properties such as Condensing, Evaporating and LiquidOrCoolGas route one bound value to
 * a temperature or a pressure field according to the mode flags.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using Ninject;
using SelectBusiness.ViewModels;
using SelectDesktop.Tools;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.PdfViewer;
using DataManager;
using Omu.ValueInjecter;
using SelectDesktop.Properties;
using System.Xml.Serialization;

namespace SelectDesktop.ViewModels
{
	public class SystemDiagramViewModel : BindableBase, ISystemDiagramViewModel
	{		
		#region Inits
		/// <summary>
		/// Set from the selection page's user details in SetupViewModel and passed to every
		/// ViewModelFactory call in StatusUpdated.
		/// </summary>
		private Guid _userId;
		/// <summary>
		/// Guard shared by SetupViewModel and StatusUpdated: while it is true, StatusUpdated
		/// returns at once. This batches the initial load and stops the values written back inside
		/// StatusUpdated from starting another recalculation.
		/// </summary>
		private bool _loadingInProgress;
		/// <summary>
		/// True only when the selection page shows the system cycle option with selection 0. It
		/// decides whether subcooling is judged from the stored Subcooling value and whether
		/// StatusUpdated recalculates Subcooling and UsefulSuperheat.
		/// </summary>
		private bool _usingBoosterCycle;
		/// <summary>
		/// Supplied by the constructor and searched by SetVariable; this class never adds to it or
		/// removes from it.
		/// </summary>
		public ObservableCollection<SystemVariableListItem> Variables { get; set; }
		public ObservableCollection<RefrigerantDetailsItemViewModel> RefrigerantHighSideProperties { get; set; }
		public ObservableCollection<RefrigerantDetailsItemViewModel> RefrigerantLowSideProperties { get; set; }
        public ObservableCollection<PerformanceDataViewModel> EviPerformanceData { get; set; }
        private SystemVariableListItem _selectedVariable;
		private IViewModelFactory ViewModelFactory { get; set; }
        private ILanguageProvider LanguageTranslator { get; set; }
        /// <summary>
        /// Set to true at the end of each StatusUpdated that completes, and cleared at the end of
        /// SetupViewModel; nothing else in this class resets it.
        /// </summary>
        public bool IsDirtyState { get; set; }

		public SystemVariableListItem SelectedVariable
		{
			get { return _selectedVariable; }
			set
			{
				// Changing the selection triggers a full recalculation through StatusUpdated,
				// except while loading.
				SetProperty(ref _selectedVariable, value, "SelectedVariable");
				StatusUpdated();
			}
		}
        private bool _isTranscritical;
        
        public bool IsTranscritical
		{
			get { return _isTranscritical; }
			set
			{
				SetProperty(ref _isTranscritical, value, "IsTranscritical");
			}
		}
        public bool DisplayForMusselAutoMode { get; set; }
        public bool IsEviTranscritical { get; set; }
        public bool IsEviSubcritical { get; set; }
        public bool IsEviSupercritical { get; set; }

        public bool IsEviSetupFlashTank { get; set; }
        public bool IsMusselEconomizer { get; set; }
        public bool IsNonMusselEvi { get; set; }

        /// <summary>
        /// Returns 200 when IsEviTranscritical is set and 100 otherwise; no other value feeds into
        /// it.
        /// </summary>
        public Int32 VOLeft
        {
            get { return IsEviTranscritical?200:100; }
        }

        /// <summary>
        /// Hidden in the EVI supercritical case and in mussel auto mode. IsLiquidTempEditable tests
        /// the same two flags the same way, so the two values are always equal.
        /// </summary>
        public bool DisplayDischargeLinePd
        {
            get
            {
                return !(IsEviSupercritical || DisplayForMusselAutoMode);
            }
        }
        public bool IsLiquidTempEditable
        {
            get
            {
                return !(DisplayForMusselAutoMode || IsEviSupercritical);
            }
        }
        private double _dischargePressure;
		public double DischargePressure
		{
			get { return _dischargePressure; }
			set { SetProperty(ref _dischargePressure, value, "DischargePressure"); }
		}

		private double _suctionPressure;
		public double SuctionPressure
		{
			get { return _suctionPressure; }
			set { SetProperty(ref _suctionPressure, value, "SuctionPressure"); }
		}
		
		private decimal _dischargeLinePd;
		public decimal DischargeLinePd
		{
			get { return _dischargeLinePd; }
			set
			{
				SetProperty(ref _dischargeLinePd, value, "DischargeLinePd");
				// HasDischargeLinePd is derived from this value, so its notification is raised
				// here; for example setting 0.5 makes it true and setting 0 makes it false.
				RaisePropertyChanged("HasDischargeLinePd");
				StatusUpdated();
			}
		}

		private decimal _suctionLinePd;
		public decimal SuctionLinePd
		{
			get { return _suctionLinePd; }
			set
			{
				SetProperty(ref _suctionLinePd, value, "SuctionLinePd");
				RaisePropertyChanged("HasSuctionLinePd");
				StatusUpdated();
			}
		}

		private decimal _usefulSuperheat;
		public decimal UsefulSuperheat
		{
			get { return _usefulSuperheat; }
			set
			{
				SetProperty(ref _usefulSuperheat, value, "UsefulSuperheat");
				StatusUpdated();
			}
		}

		/// <summary>
		/// Outside transcritical mode, chooses whether Condensing reads and writes
		/// CondensingTemperature or CondensingPressure; changing it does not call StatusUpdated.
		/// </summary>
		private bool _condIsTemp;
		public bool CondIsTemp
		{
			get { return _condIsTemp; }
			set
			{
				SetProperty(ref _condIsTemp, value, "CondIsTemp");
			}
		}

		private decimal _condensingTemperature;
		public decimal CondensingTemperature
		{
			get { return _condensingTemperature; }
			set
			{
				SetProperty(ref _condensingTemperature, value, "CondensingTemperature");
				// HasSubcooling and SubcoolingIsNegative compare against this value outside
				// booster and transcritical modes, and Condensing may return it, so all three are
				// re-notified.
				RaisePropertyChanged("HasSubcooling");
				RaisePropertyChanged("SubcoolingIsNegative");
				RaisePropertyChanged("Condensing");
				StatusUpdated();
			}
		}

		/// <summary>
		/// Single bound value for the condensing field: in transcritical mode it is always the
		/// pressure, otherwise CondIsTemp picks temperature or pressure. For example, with
		/// IsTranscritical false and CondIsTemp true, writing 40 sets CondensingTemperature to 40,
		/// which raises the subcooling notifications and recalculates.
		/// </summary>
		public decimal Condensing
		{
			get
			{
				if (IsTranscritical)
				    {
				        return CondensingPressure;
				    }
				else if (CondIsTemp)
				    {
				        return CondensingTemperature;
				    }
				    else
				    {
				        return CondensingPressure;
				    }
			}
			// Uses the same branches as the getter, so a write lands in the field that a read
			// comes from.
			set
			{
				if (IsTranscritical)
				    {
				        CondensingPressure = value;
				    }
				else if (CondIsTemp)
				    {
				        CondensingTemperature = value;
				    }
				    else
				    {
				        CondensingPressure = value;
				    }
			}
		}

		private decimal _condensingPressure;
		public decimal CondensingPressure
		{
			get { return _condensingPressure; }
			set
			{
				SetProperty(ref _condensingPressure, value, "CondensingPressure");
				RaisePropertyChanged("HasSubcooling");
				RaisePropertyChanged("SubcoolingIsNegative");
				RaisePropertyChanged("Condensing");
				StatusUpdated();
			}
		}
		private decimal _evaporatingTemperature;
		public decimal EvaporatingTemperature
		{
			get { return _evaporatingTemperature; }
			set
			{
				SetProperty(ref _evaporatingTemperature, value, "EvaporatingTemperature");
				RaisePropertyChanged("Evaporating");
				StatusUpdated();
			}
		}

		private decimal _evaporatingPressure;
		public decimal EvaporatingPressure
		{
			get { return _evaporatingPressure; }
			set
			{
				SetProperty(ref _evaporatingPressure, value, "EvaporatingPressure");
				RaisePropertyChanged("Evaporating");
				StatusUpdated();
			}
		}

		/// <summary>
		/// Routes the evaporating field to EvaporatingTemperature when EvapIsTemp is true and to
		/// EvaporatingPressure otherwise; unlike Condensing, there is no transcritical branch.
		/// </summary>
		public decimal Evaporating
		{
			get
			{
				if (EvapIsTemp)
				    {
				        return EvaporatingTemperature;                    
				    }
				    else
				    {
				        return EvaporatingPressure;
				    }
			}
			set
			{
				if (EvapIsTemp)
				    {
				        EvaporatingTemperature = value;
				    }
				    else
				    {
				        EvaporatingPressure = value;
				    }
			}
		}

		private bool _evapIsTemp;
		public bool EvapIsTemp
		{
			get { return _evapIsTemp; }
			set
			{
				SetProperty(ref _evapIsTemp, value, "EvapIsTemp");
			}
		}
		
		private decimal _liquidTemperature;
		public decimal LiquidTemperature
		{
			get { return _liquidTemperature; }
			set
			{
				SetProperty(ref _liquidTemperature, value, "LiquidTemperature");
                RaisePropertyChanged("HasSubcooling");
                RaisePropertyChanged("SubcoolingIsNegative");
                RaisePropertyChanged("LiquidOrCoolGas");
                StatusUpdated();
			}
		}
        private decimal _coolGasTemperature;
        public decimal CoolGasTemperature
        {
            get { return _coolGasTemperature; }
            set
            {
                SetProperty(ref _coolGasTemperature, value, "CoolGasTemperature");
                RaisePropertyChanged("HasSubcooling");
                RaisePropertyChanged("SubcoolingIsNegative");
                RaisePropertyChanged("LiquidOrCoolGas");
                StatusUpdated();
            }
        }

        /// <summary>
        /// Outside transcritical mode this is LiquidTemperature, and in transcritical mode it is
        /// CoolGasTemperature; the setter tests the same flag with its branches in the opposite
        /// order.
        /// </summary>
        public decimal LiquidOrCoolGas
        {
            get
            {
				if (!IsTranscritical)
				    {
				        return LiquidTemperature;
				    }
				    else
				    {
				        return CoolGasTemperature;
				    }
            }
            set
            {
				if (IsTranscritical)
				    {
				        CoolGasTemperature = value;
				    }
				    else
				    {
				        LiquidTemperature = value;
				    }
            }
        }

		private decimal _suctionGasReturn;
		public decimal SuctionGasReturn
		{
			get { return _suctionGasReturn; }
			set
			{
				SetProperty(ref _suctionGasReturn, value, "SuctionGasReturn");
                StatusUpdated();
                // Raised after the recalculation so that views bound to UsefulSuperheat refresh
                // even when StatusUpdated left its value unchanged.
                RaisePropertyChanged("UsefulSuperheat");

            }
		}

		/// <summary>
		/// This value and the intermediate, heat exchanger, flash tank and valve inlet values below
		/// are written by StatusUpdated from the factory's diagram settings; their own
		/// StatusUpdated calls return at once during that write-back.
		/// </summary>
		private decimal _outletVapourTemperature;
		public decimal OutletVapourTemperature
		{
			get { return _outletVapourTemperature; }
			set
			{
				SetProperty(ref _outletVapourTemperature, value, "OutletVapourTemperature");
				StatusUpdated();
			}
		}

		private decimal _intermediateDewTemp;
		public decimal IntermediateDewTemp
		{
			get { return _intermediateDewTemp; }
			set
			{
				SetProperty(ref _intermediateDewTemp, value, "IntermediateDewTemp");
				StatusUpdated();
			}
		}
		private decimal _intermediateSuctionPressure;
		public decimal IntermediateSuctionPressure
		{
			get { return _intermediateSuctionPressure; }
			set
			{
				SetProperty(ref _intermediateSuctionPressure, value, "IntermediateSuctionPressure");
				StatusUpdated();
			}
		}

		private decimal _heatExchangerOutletLiquidTemp;
		public decimal HeatExchangerOutletLiquidTemp
		{
			get { return _heatExchangerOutletLiquidTemp; }
			set
			{
				SetProperty(ref _heatExchangerOutletLiquidTemp, value, "HeatExchangerOutletLiquidTemp");
				StatusUpdated();
			}
		}

		private decimal _diagramFlashTankTemp;
		public decimal DiagramFlashTankTemp
		{
			get { return _diagramFlashTankTemp; }
			set
			{
				SetProperty(ref _diagramFlashTankTemp, value, "DiagramFlashTankTemp");
				StatusUpdated();
			}
		}

		private decimal _diagramFlashTankPressure;
		public decimal DiagramFlashTankPressure
		{
			get { return _diagramFlashTankPressure; }
			set
			{
				SetProperty(ref _diagramFlashTankPressure, value, "DiagramFlashTankPressure");
				StatusUpdated();
			}
		}

		private decimal _valveInletLiquidTemp;
		public decimal ValveInletLiquidTemp
		{
			get { return _valveInletLiquidTemp; }
			set
			{
				SetProperty(ref _valveInletLiquidTemp, value, "ValveInletLiquidTemp");
				StatusUpdated();
			}
		}        
        private decimal _eviLiquidLineTempRise;
		public decimal EviLiquidLineTempRise
		{
			get { return _eviLiquidLineTempRise; }
			set
			{
				SetProperty(ref _eviLiquidLineTempRise, value, "EviLiquidLineTempRise");
				StatusUpdated();
			}
		}

		private string _temperatureUnit;
		public string TemperatureUnit
		{
			get { return _temperatureUnit; }
			set
			{
				SetProperty(ref _temperatureUnit, value, "TemperatureUnit");
				StatusUpdated();
			}
		}

		private string _tempDiffUnit;
		public string TempDiffUnit
		{
			get { return _tempDiffUnit; }
			set
			{
				SetProperty(ref _tempDiffUnit, value, "TempDiffUnit");
				StatusUpdated();
			}
		}

		/// <summary>
		/// Unlike the temperature and difference unit setters, this one does not call
		/// StatusUpdated.
		/// </summary>
		private string _pressureUnit;
		public string PressureUnit
		{
			get { return _pressureUnit; }
			set
			{
				SetProperty(ref _pressureUnit, value, "PressureUnit");
			}
		}

		/// <summary>
		/// Read by HasSubcooling and SubcoolingIsNegative only in booster mode, where it is copied
		/// on load and then replaced by each recalculation. Its setter does not call StatusUpdated.
		/// </summary>
		private decimal _subCooling;
		public decimal Subcooling
		{
			get { return _subCooling; }
			set
			{
				SetProperty(ref _subCooling, value, "Subcooling");
				RaisePropertyChanged("HasSubcooling");
				RaisePropertyChanged("SubcoolingIsNegative");
			}
		}
		/// <summary>
		/// Copied from the selection page only in booster mode; nothing in this class reads it.
		/// </summary>
		private decimal _inputFlashtankAbsPressure;
		public decimal InputFlashTankAbsPressure
		{
			get { return _inputFlashtankAbsPressure; }
			set
			{
				SetProperty(ref _inputFlashtankAbsPressure, value, "InputFlashTankAbsPressure");
			}
		}

		/// <summary>
		/// In transcritical mode there is never subcooling; in booster mode the sign of Subcooling
		/// decides; otherwise the liquid must be colder than the condensing temperature. For
		/// example, liquid 30 and condensing 35 gives true, while 35 and 35 gives false here and
		/// also in SubcoolingIsNegative.
		/// </summary>
		public bool HasSubcooling
		{
			get
			{
				if (IsTranscritical)
				    {
				        return false;
				    }
				    else if (_usingBoosterCycle)
				    {
				        return Subcooling > 0;
				    }
				    else
				    {
				        return LiquidTemperature < CondensingTemperature;
				    }
			}
		}

		/// <summary>
		/// Uses the same three cases as HasSubcooling with the comparison reversed, so both can be
		/// false at once but never both true.
		/// </summary>
		public bool SubcoolingIsNegative
		{
			get
			{
				if (IsTranscritical)
				    {
				        return false;
				    }
				    else if (_usingBoosterCycle)
				    {
				        return Subcooling < 0;
				    }
				    else
				    {
				        return LiquidTemperature > CondensingTemperature;
				    }
			}
		}
        

        /// <summary>
        /// Copied from the base model's vapour injection flag on load; while it is true, each
        /// StatusUpdated also fetches performance data and rebuilds EviPerformanceData.
        /// </summary>
        private bool _allowVapourInjectionView;
        public bool AllowVapourInjectionView
        {
            get { return _allowVapourInjectionView; }
            set
            {
                SetProperty(ref _allowVapourInjectionView, value, "AllowVapourInjectionView");
                StatusUpdated();
            }
        }

        /// <summary>
        /// SetupViewModel makes this true only when neither the vapour injection nor the booster
        /// cycle diagram is shown.
        /// </summary>
        private bool _showDefaultDiagram;
        public bool ShowDefaultDiagram
        {
            get { return _showDefaultDiagram; }
            set
            {
                SetProperty(ref _showDefaultDiagram, value, "ShowDefaultDiagram");
                StatusUpdated();
            }
        }

        private bool _showBoosterCycleDiagram;
        public bool ShowBoosterCycleDiagram
        {
            get { return _showBoosterCycleDiagram; }
            set
            {
                SetProperty(ref _showBoosterCycleDiagram, value, "ShowBoosterCycleDiagram");
                StatusUpdated();
            }
        }

        private bool _showVapourInjection;
        public bool ShowVapourInjection
        {
            get { return _showVapourInjection; }
            set
            {
                SetProperty(ref _showVapourInjection, value, "ShowVapourInjection");
                StatusUpdated();
            }
        }
        public bool HasDischargeLinePd
		{
			get { return DischargeLinePd > 0; }
		}

		public bool HasSuctionLinePd
		{
			get { return SuctionLinePd > 0; }
		}

        private string _refrigerantTitle;
        public string RefrigerantTitle
        {
            get { return _refrigerantTitle; }
            set { SetProperty(ref _refrigerantTitle, value, "RefrigerantTitle"); }
        }
        private string _exchangerOrFlashTankToolTip;
        public string ExchangerOrFlashTankToolTip
        {
            get { return _exchangerOrFlashTankToolTip; }
            set { SetProperty(ref _exchangerOrFlashTankToolTip, value, "ExchangerOrFlashTankToolTip"); }
        }

        private string _exchangerOrFlashTankLabel;
        public string ExchangerOrFlashTankLabel
        {
            get { return _exchangerOrFlashTankLabel; }
            set { SetProperty(ref _exchangerOrFlashTankLabel, value, "ExchangerOrFlashTankLabel"); }
        }

        public string LanguageCode
        {
            get
            {
                // Fetches the shared language provider if LanguageTranslator is still null, then
                // returns its current language.
                if (LanguageTranslator == null)
                    LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
                return LanguageTranslator.CurrentLanguage;
            }
        }

        #endregion


        #region Constructors
        /// <summary>
        /// The variable list is kept by reference; the three detail collections start empty and are
        /// refilled by StatusUpdated.
        /// </summary>
        public SystemDiagramViewModel(ObservableCollection<SystemVariableListItem> variables, IViewModelFactory viewModelFactory)
        {
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            Variables = variables;
            ViewModelFactory = viewModelFactory;
            RefrigerantHighSideProperties = new ObservableCollection<RefrigerantDetailsItemViewModel>();
            RefrigerantLowSideProperties = new ObservableCollection<RefrigerantDetailsItemViewModel>();
            EviPerformanceData = new ObservableCollection<PerformanceDataViewModel>();
        }

		/// <summary>
		/// Selects the first item whose Variable equals the argument; if none matches, the current
		/// selection stays as it is. A match goes through the SelectedVariable setter, so it also
		/// recalculates.
		/// </summary>
		public void SetVariable(SystemVariables variable)
		{
			foreach (var item in Variables)
			{
				if (item.Variable == variable)
				{
					SelectedVariable = item;
					return;
				}
			}
		}

		public void ClearVariable()
		{
			// Going through the setter means clearing the selection recalculates the diagram too.
			SelectedVariable = null;
		}

		/// <summary>
		/// Take in the view model for the selection page and set up the system diagram view model
		/// </summary>
		/// <param name="viewModel"></param>
		public void SetupViewModel(MainViewModel viewModel)
		{
			// Raised first so that the many assignments below do not each call the factory; it is
			// lowered just before the single explicit StatusUpdated call.
			_loadingInProgress = true;
			_userId = viewModel.UserDetails.UserId;
			// The mode flags are copied before the values so that the Condensing, Evaporating and
			// LiquidOrCoolGas notifications raised by the value setters are read through the right
			// branch.
			CondIsTemp = viewModel.CondIsTemp;
			EvapIsTemp = viewModel.EvapIsTemp;
			IsTranscritical = viewModel.Display.ShowTranscritOpConds;
			CondensingPressure = viewModel.CondensingPressure;
			CondensingTemperature = viewModel.CondensingTemperature;
            CoolGasTemperature = viewModel.CoolGasTemp;
            LiquidTemperature = viewModel.LiquidTemperature;
            AllowVapourInjectionView = viewModel.SelectedBaseModel.BaseModel.IsVapourInjection;
            DischargeLinePd = viewModel.DischargeLinePd;
			SuctionLinePd = viewModel.SuctionLinePd;
			DischargePressure = viewModel.DischargePressure;
			SuctionPressure = viewModel.SuctionPressure;
			UsefulSuperheat = viewModel.UsefulSuperheat;
			EvaporatingTemperature = viewModel.EvaporatingTemperature;
			EvaporatingPressure = viewModel.EvaporatingPressure;
			SuctionGasReturn = viewModel.SuctionGasReturn;
			EviLiquidLineTempRise = viewModel.LiquidLineTempRise;
			TempDiffUnit = viewModel.TempDiffUnit;
			TemperatureUnit = viewModel.TemperatureUnit;
			PressureUnit = viewModel.PressureUnit;
            DisplayForMusselAutoMode = viewModel.Display?.DisplayForMusselAutoMode ?? false;
            // True for EVI with a CO2 refrigerant in either operating mode; the next two lines
            // split it into subcritical and supercritical using IsTranscritical, which is already
            // set above.
            IsEviTranscritical = viewModel.SelectedBaseModel?.BaseModel?.IsEvi == true && viewModel.SelectedBaseModel?.BaseModel?.Refrigerant?.IsCO2 == true;
            IsEviSubcritical = IsEviTranscritical && !IsTranscritical;
            IsEviSupercritical = IsEviTranscritical && IsTranscritical;
            // Must be set before the two lines below, which pick their translation keys from it.
            IsEviSetupFlashTank = viewModel.IsMusselEvi && viewModel.IsEviSetupFlashTank;
            IsMusselEconomizer = viewModel.IsMusselEvi && !viewModel.IsEviSetupFlashTank;
            IsNonMusselEvi = !viewModel.IsMusselEvi && !viewModel.IsNewCoolLTBooster;
            ExchangerOrFlashTankToolTip = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, IsEviSetupFlashTank ? "FlashTankTemp" : "LiquidTempExchangerOutlet");
            // A space is appended after the translated label.
            ExchangerOrFlashTankLabel = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, IsEviSetupFlashTank ? "FT" : "LO") + " ";

            // The booster values are copied only in this mode; otherwise Subcooling and
            // InputFlashTankAbsPressure keep whatever values they held before.
            _usingBoosterCycle = viewModel.Display.ShowSystemCycleOption && viewModel.CycleOptionSelection == 0;
            if (_usingBoosterCycle)
            {
				InputFlashTankAbsPressure = viewModel.InputFlashTankPressure;
				DiagramFlashTankPressure = viewModel.DiagramFlashTankPressure;
				DiagramFlashTankTemp = viewModel.DiagramFlashTankTemp;
				Subcooling = viewModel.Subcooling;
			}			            
            // The flash tank values are also copied for the EcoHX setup; the StatusUpdated call
            // below passes this object to the factory and then overwrites both with its results.
            if (viewModel.IsEviSetupEcoHX)
            {                
                DiagramFlashTankPressure = viewModel.DiagramFlashTankPressure;
                DiagramFlashTankTemp = viewModel.DiagramFlashTankTemp;
            }
            // Cleared while still loading, so the setter's StatusUpdated call is skipped.
            SelectedVariable = null;
			_loadingInProgress = false;
			StatusUpdated();
            // The diagram visibility flags are set before the dirty reset. Their setters call
            // StatusUpdated again.
            ShowVapourInjection = viewModel.SelectedBaseModel?.BaseModel?.IsEvi == true;
            ShowBoosterCycleDiagram = viewModel.IsNewCoolLTBooster;
            ShowDefaultDiagram = !ShowVapourInjection && !ShowBoosterCycleDiagram;
            // Reset after the recalculations above so that a freshly loaded diagram is not
            // reported as modified.
            IsDirtyState = false;
        }

		/// <summary>
		/// Does nothing while loading or while a recalculation is already running. Otherwise it
		/// raises the guard, fetches diagram settings, refrigerant details and, when vapour
		/// injection is allowed, performance data, writes them back through setters whose own
		/// StatusUpdated calls return at once, and marks the state dirty. The finally block lowers
		/// the guard even if a factory call or conversion throws, and IsDirtyState is then left
		/// unchanged.
		/// </summary>
		protected void StatusUpdated()
		{
            if (!_loadingInProgress)
			{
				_loadingInProgress = true;
				try
				{
				var diagramSettings = ViewModelFactory.GetDiagramSettingsForCurrentProject(_userId, this);
				// Converting a double to decimal throws OverflowException for NaN, infinity or
				// values outside the decimal range.
				OutletVapourTemperature = (decimal)diagramSettings.OutletVapourTemperature;
				IntermediateSuctionPressure = (decimal)diagramSettings.IntermediateSuctionPressure;
				IntermediateDewTemp = (decimal)diagramSettings.IntermediateDewPointSuctionTemp;
				HeatExchangerOutletLiquidTemp = (decimal)diagramSettings.HeatExchangerOutletLiquidTemp;
				DiagramFlashTankTemp = (decimal)diagramSettings.DiagramFlashTankTemp;
				DiagramFlashTankPressure = (decimal)diagramSettings.DiagramFlashTankPressure;
				ValveInletLiquidTemp = (decimal)diagramSettings.ValveInletLiquidTemp;
				// These two are already doubles, so they are assigned without conversion.
				SuctionPressure = diagramSettings.SuctionPressure;
				DischargePressure = diagramSettings.DischargePressure;
                SetupRefrigerantProperties(ViewModelFactory.GetRefrigerantDetailsForCurrentProject(_userId, this));
                if (AllowVapourInjectionView)
                {
                    SetupEVIPerformance(ViewModelFactory.GetPerformanceForCurrentProject(_userId));
                }
				// Outside booster mode Subcooling and UsefulSuperheat stay as entered; in booster
				// mode the calculated values replace them.
				if (_usingBoosterCycle)
				{
					Subcooling = (decimal)diagramSettings.Subcooling;
					UsefulSuperheat = (decimal)diagramSettings.UsefulSuperheat;                    
				}
                IsDirtyState = true;
                }
                finally
                {
                _loadingInProgress = false;				
                }
			}
		}
        #endregion

        /// <summary>
        /// Builds the title from the refrigerant name and, for glide refrigerants, adds a space and
        /// a translated MidPoint or DewPoint word, then replaces both property lists. For example,
        /// a glide refrigerant with IsMidPoint false shows its name followed by the translated
        /// DewPoint word.
        /// </summary>
        protected void SetupRefrigerantProperties(RefrigerantDetailsViewModel properties)
        {
            RefrigerantTitle = properties.RefrigerantName;

            if (properties.IsGlide)
            {
                RefrigerantTitle += " ";

                if (properties.IsMidPoint)
                {
                    RefrigerantTitle += LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "MidPoint");
                }
                else RefrigerantTitle += LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "DewPoint");

            }


            // Cleared first because this runs on every recalculation; without the clear, the lists
            // would grow with each call.
            RefrigerantHighSideProperties.Clear();
            RefrigerantLowSideProperties.Clear();

            foreach (var item in properties.HighSideProperties)
            {
                item.Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, item.Title);
                // Replaces the HTML degree entity with a literal degree sign for display; the item
                // objects are changed in place before they are added.
                item.Unit = item.Unit.Replace("&#176;", "°"); 
                RefrigerantHighSideProperties.Add(item);
            }
            
            foreach (var item in properties.LowSideProperties)
            {
                item.Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, item.Title);
                item.Unit = item.Unit.Replace("&#176;", "°"); 
                RefrigerantLowSideProperties.Add(item);
            }
        }

        /// <summary>
        /// Like the refrigerant lists, this collection is cleared and refilled on every call. Names
        /// and values are translated in place on the source items, with the HTML degree entity also
        /// replaced in names, and then those same items are added.
        /// </summary>
        protected void SetupEVIPerformance(PerformanceViewModel performance)
        {                 
            EviPerformanceData.Clear();

            foreach (var item in performance.VapourInjectionData)
            {
                item.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, item.Name).Replace("&#176;", "°");
                item.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, item.Value);
                
            }
            performance.VapourInjectionData.ForEach(item => EviPerformanceData.Add(item));
        }
    }

    /// <summary>
    /// One entry of the Variables list; SetVariable matches entries by Variable, and nothing in
    /// this class reads Title.
    /// </summary>
    public class SystemVariableListItem : BindableBase
	{
		public string Title { get; set; }
		public SystemVariables Variable { get; set; }
	}

    /// <summary>
    /// Plain data holder with no logic; nothing in this class uses it.
    /// </summary>
    public class TableCellDataViewModel
    {
        public bool IsTranscrit { get; set; }
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set;}

    }
    
}
