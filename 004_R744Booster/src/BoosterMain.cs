/*
 * Builds the compressor pack selection window for an R744 booster system. The window sorts the
 * data manager's compressors into variable-speed and fixed-speed lists for a low-temperature (LT)
 * side, a medium-temperature (MT) side and a PC side, and sizes each side's grid to its list. The
 * constructor runs first and creates the empty lists. Setup then supplies the data manager, builds
 * the booster system, the export manager and three side managers, and fills the lists. FormDetail
 * writes into the export manager that Setup creates, so it must be called after Setup.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;

using R744SystemCore;
using R744Booster.Utilities;

namespace R744Booster
{
    public partial class BoosterMain : Form
    {
        #region Declarations
        /// <summary>
        /// Created in Setup from the refrigerant and the shared inputParams; the LT operating
        /// conditions are read from it.
        /// </summary>
        private BoosterSystem boosterSystem;

        /// <summary>
        /// One manager per side; Setup binds each to its own error label, and IsErrorCondition
        /// reads their error codes.
        /// </summary>
        private SelectedPackManager ltSideManager;
        private SelectedPackManager mtSideManager;
        private SelectedPackManager pcSideManager;

        private CurrentProjectDetails cpd = new CurrentProjectDetails();
        private CurrentUserDetails cud = new CurrentUserDetails();
        private OutputSummary summary = new OutputSummary();
        /// <summary>
        /// The same instance is passed to the BoosterSystem constructor and reassigned as its
        /// ProgramInput in setLTbox.
        /// </summary>
        private BoosterSystem.InputParameters inputParams = new BoosterSystem.InputParameters();
        private ExportManager exportTool;

        private bool hasDocumentLoaded = false;

        private string currentDocument = "";

        private const int ltOversizedLimitInPercent = 30;
        private const int mtOversizedLimitInPercent = 30;

        public string CurrentLanguage = "en";

        private char degree = '°';
        private bool mtVariableHasBeenClicked;
        private bool ltVariableHasBeenClicked;
        private bool mtFixedHasBeenClicked;
        private bool ltFixedHasBeenClicked;
        private bool pcFixedHasBeenClicked;

        private string variableSpeedSuffixLT = "%";
        private string variableSpeedSuffixMT = "Hz";
        private bool pcVariableHasBeenClicked;
        private bool ltCompressorTypeHasBeenChanged;

        private Refrigerant refrigerant;
        private List<PackItem> listLTvariable;
        private List<PackItem> listMTvariable;
        private List<PackItem> listPCVariable;
        private List<PackItem> listLTfixed;
        private List<PackItem> listMTfixed;
        private List<PackItem> listPCFixed;
        private double critPressure;
        private ISelectDataManager _data;

        private CursorManager _cursorManager = new CursorManager();
        private string _errorMessage = string.Empty;
        private string _softwareVersion;
        private string _dbVersion;
        private bool isPCChecked;
        private bool _isDirty;

        /// <summary>
        /// LT and MT count as errors only for codes from 5 up to 49, while PC counts for any code
        /// of 5 or more; for example, an LT code of 50 is not an error, but a PC code of 50 is.
        /// </summary>
        private bool IsErrorCondition
        {
            get
            {
                return (int)ltSideManager.ErrorCode >= 5 && (int)ltSideManager.ErrorCode < 50 ||
                       (int)mtSideManager.ErrorCode >= 5 && (int)mtSideManager.ErrorCode < 50 ||
                       (int)pcSideManager.ErrorCode >= 5;
            }
        }
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Calls clear on every MT fixed and variable pack item; the PC lists, built from the same
        /// compressors, are left as they are.
        /// </summary>
        public void clearMTPackItems()
        {
            foreach (PackItem p in listMTfixed)
            {
                p.clear();
            }

            foreach (PackItem p in listMTvariable)
            {
                p.clear();
            }
        }

        #region Constructors
        /// <summary>
        /// loadDefaultValues must run before Setup, because setLTbox and setMTbox clear lists that
        /// only loadDefaultValues creates.
        /// </summary>
        public BoosterMain(Boolean isMt1Stage = false)
        {
            InitializeComponent();
            loadDefaultValues();

            // Only the direct children of these two containers are scanned, so numeric fields
            // nested deeper keep their wheel behaviour.
            preventMouseWheelEvent(pnl_TLControls);
            preventMouseWheelEvent(grpMT);
        }
        #endregion

        #region Event methods

        #region Main/Master Methods

        #region InitialLoad

        /// <summary>
        /// Set the default values for initial loading
        /// </summary>
        private void loadDefaultValues()
        {
            // Starts with the scroll option checked, which makes setLTbox filter LT compressors by
            // model prefix rather than by family index.
            radScrollLT.Checked = true;
            chkIncludePC.Checked = false;
            ltVariableHasBeenClicked = false;
            ltFixedHasBeenClicked = false;
            mtVariableHasBeenClicked = false;
            mtFixedHasBeenClicked = false;
            pcFixedHasBeenClicked = false;
            pcVariableHasBeenClicked = false;

            listLTvariable = new List<PackItem>();
            listMTvariable = new List<PackItem>();
            listLTfixed = new List<PackItem>();
            listMTfixed = new List<PackItem>();
            listPCVariable = new List<PackItem>();
            listPCFixed = new List<PackItem>();

            lb_error.Visible = false;
            lb_mtError.Visible = false;
            lb_pcError.Visible = false;
        }

        /// <summary>
        /// Prevent all NumericUpDown controls from responding to mouse wheel inputs.
        /// </summary>
        /// <param name="parent">The parent control of the given scope.</param>
        private void preventMouseWheelEvent(Control parent)
        {
            foreach (Control ctrl in parent.Controls)
            {
                // The exact type comparison skips controls derived from NumericUpDown.
                if (ctrl.GetType() == typeof (NumericUpDown))
                {
                    ctrl.MouseWheel += new MouseEventHandler(numericField_MouseWheel);
                }
            }
        }

        public void FormDetail(string version, string dbversion)
        {
            // Drops the first eight characters of each string; for example, "abcdefgh1.2" becomes
            // "1.2". A string shorter than eight characters makes Substring throw.
            version = version.Substring(8, version.Length - 8);
            dbversion = dbversion.Substring(8, dbversion.Length - 8);
            SetVersionInfo(version, " / Database version: " + dbversion);
        }

        public void FormDetail(string dbVersion)
        {
            FileVersionInfo fversion = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Reads the running assembly's file version; for example, file version 2.1.5 gives
            // "Version: 2.1.5".
            String version = String.Format("Version: {0}.{1}.{2}",
                                            fversion.FileMajorPart.ToString(),
                                            fversion.FileMinorPart.ToString(),
                                            fversion.FileBuildPart.ToString());
            // The database text gets a " / " prefix here, because SetVersionInfo joins both parts
            // without a separator.
            SetVersionInfo(version, String.Format(" / {0}", dbVersion));
        }


        private void SetVersionInfo(string version, string dbVersion)
        {
            _softwareVersion = version;
            _dbVersion = dbVersion;
            lblVersion.Text = _softwareVersion + _dbVersion;
            // exportTool is null until Setup has run, so calling this earlier throws.
            exportTool.ProjectVersion = _softwareVersion;
            exportTool.ProjectDBVersion = _dbVersion;
        }

        #endregion

        public void Setup(ISelectDataManager theData)
        {
            _data = theData;

            // The critical pressure is read from the refrigerant object returned for the display
            // name "R744".
            refrigerant = _data.GetRefrigerantByDisplayName("R744");
            critPressure = refrigerant.critPress;

            boosterSystem = new BoosterSystem(refrigerant, inputParams);
            // The export manager shares the booster system and the summary object with this form.
            exportTool = new ExportManager(boosterSystem, summary);

            ltSideManager = new SelectedPackManager();
            mtSideManager = new SelectedPackManager();
            pcSideManager = new SelectedPackManager();

            ltSideManager.ErrorLabel = lb_error;
            mtSideManager.ErrorLabel = lb_mtError;
            pcSideManager.ErrorLabel = lb_pcError;


            // Replaces the details object created at field initialisation.
            cpd = new CurrentProjectDetails();

            setLTdiagramLabels();
            // setLTbox takes the LT conditions from inputParams through boosterSystem, so the
            // input update runs before it.
            updateInputParameters();

            setLTbox();
            setMTbox();

            lblPackCappy.Text = "";
            lblPackLoad.Text = "";

            // Each grid gets a regular-style copy of the form's font name and size.
            boxLTvariable.Font = new System.Drawing.Font(Font.Name, Font.Size, System.Drawing.FontStyle.Regular);
            boxLTfixed.Font = new System.Drawing.Font(Font.Name, Font.Size, System.Drawing.FontStyle.Regular);
            boxMTvariable.Font = new System.Drawing.Font(Font.Name, Font.Size, System.Drawing.FontStyle.Regular);
            boxMTfixed.Font = new System.Drawing.Font(Font.Name, Font.Size, System.Drawing.FontStyle.Regular);
            boxPCVar.Font = new System.Drawing.Font(Font.Name, Font.Size, System.Drawing.FontStyle.Regular);
            boxPCFixed.Font = new System.Drawing.Font(Font.Name, Font.Size, System.Drawing.FontStyle.Regular);

            lblT8.Text = edMTevap.Text;
            picPH.Image = Properties.Resources.BoosterDiagramGraphAbovethanbar;
            pnl_Circuit.Visible = true;
            pnlPC.Visible = false;

            // Clearing the selection and the current cell means no grid row starts out selected.
            boxLTvariable.ClearSelection();
            boxLTfixed.ClearSelection();
            boxMTvariable.ClearSelection();
            boxMTfixed.ClearSelection();
            boxLTvariable.CurrentCell = null;
            boxLTfixed.CurrentCell = null;
            boxMTvariable.CurrentCell = null;
            boxMTfixed.CurrentCell = null;
        }

        #region Language Related Methods

        public void SetLanguage(string currLang)
        {
            SetUICulture(currLang);
        }

        #endregion

        #endregion

        #region Pack Selection

        /// <summary>
        /// Rebuilds both LT lists from scratch and resets LT errors and click flags; it is called
        /// again whenever the list contents need to follow the current inputs.
        /// </summary>
        private void setLTbox()
        {
            listLTvariable.Clear();
            listLTfixed.Clear();

            ltSideManager.ClearError();
            
            ltVariableHasBeenClicked = false;
            ltFixedHasBeenClicked = false;

            bool parallelCompressor = radScrollLT.Checked;

            foreach (Compressor c in _data.Compressors)
            {
                // Only compressors with this refrigerant, a 50 Hz supply and application range 1
                // are considered.
                if (c.refrigerant == refrigerant && c.powerSupply.frequency == 50 && c.appRange == 1)
                {
                    if (parallelCompressor)
                    {
                        // "ZOD" is tested before "ZO" because every "ZOD" name also starts with
                        // "ZO"; swapping the tests would put every model into the fixed list.
                        if (c.modelName.StartsWith("ZOD"))
                        {
                            listLTvariable.Add(new PackItem(c, PackType.Variable, CompressorFam.Scroll));
                        }
                        else if (c.modelName.StartsWith("ZO"))
                        {
                            listLTfixed.Add(new PackItem(c, PackType.Fixed, CompressorFam.Scroll));
                        }
                    }
                    else
                    {
                        // When scroll is not selected, family 81 goes to the variable list and
                        // family 69 to the fixed list, and any other family is skipped.
                        if (c.family.index == 81)
                        {
                            listLTvariable.Add(new PackItem(c, PackType.Variable, CompressorFam.Stream));
                        }
                        else if (c.family.index == 69)
                        {
                            listLTfixed.Add(new PackItem(c, PackType.Fixed, CompressorFam.Stream));
                        }
                    }
                }
            }

            boosterSystem.ProgramInput = inputParams;
            // Default pack item data for both LT lists is filled in from these conditions.
            ltSideManager.OpCond = boosterSystem.getLTConditions();

            setDefaultPackItemData(listLTvariable, ltSideManager.OpCond, Side.LowTemp);
            setDefaultPackItemData(listLTfixed, ltSideManager.OpCond, Side.LowTemp);

            // Each grid gets one more row than its list has items.
            boxLTvariable.RowCount = listLTvariable.Count + 1;
            boxLTvariable.Refresh();
            boxLTfixed.RowCount = listLTfixed.Count + 1;
            boxLTfixed.Refresh();

            lblPackCappy.Text = "";
            lblPackLoad.Text = "";
        }

        /// <summary>
        /// Unlike setLTbox, this does not reset MT or PC errors or click flags; it only rebuilds
        /// the four lists and the grids.
        /// </summary>
        private void setMTbox()
        {
            listMTvariable.Clear();
            listMTfixed.Clear();
            listPCVariable.Clear();
            listPCFixed.Clear();

            foreach (Compressor c in _data.Compressors)
            {
                // The filter requires isTL instead of application range 1; the LT-only family and
                // prefix tests are not applied.
                if (c.refrigerant == refrigerant && c.powerSupply.frequency == 50 && c.isTL())
                {
                    // Capacity control method2 gives a variable pack item; every other method
                    // gives a fixed one.
                    if (c.capacityControl() == CapControlMethod.method2)
                    {
                        listMTvariable.Add(new PackItem(c, PackType.Variable, CompressorFam.Stream));
                        // Each compressor is wrapped in a separate PackItem for the MT list and
                        // the PC list, so the paired lists always have equal counts.
                        listPCVariable.Add(new PackItem(c, PackType.Variable, CompressorFam.Stream));
                    }
                    else
                    {
                        listMTfixed.Add(new PackItem(c, PackType.Fixed, CompressorFam.Stream));
                        listPCFixed.Add(new PackItem(c, PackType.Fixed, CompressorFam.Stream));
                    }
                }
            }

            // Because the counts are equal, the MT count alone decides whether both the MT and the
            // PC variable grids are shown.
            if (listMTvariable.Count > 0)
            {
                boxMTvariable.RowCount = listMTvariable.Count + 1;
                boxMTvariable.Visible = true;
                boxMTvariable.Refresh();

                boxPCVar.RowCount = listPCVariable.Count + 1;
                boxPCVar.Visible = true;
                boxPCVar.Refresh();
            }
            else
            {
                // An empty list hides its grids, and their row counts are not updated.
                boxMTvariable.Visible = false;
                boxPCVar.Visible = false;
            }

            if (listMTfixed.Count > 0)
            {
                boxMTfixed.RowCount = listMTfixed.Count + 1;
                boxMTfixed.Visible = true;
                boxMTfixed.Refresh();

                boxPCFixed.RowCount = listPCFixed.Count + 1;
                boxPCFixed.Visible = true;
                boxPCFixed.Refresh();
            }
            else
            {
                boxMTfixed.Visible = false;
                boxPCFixed.Visible = false;
            }
        }
        #endregion
        #endregion

    }
}
