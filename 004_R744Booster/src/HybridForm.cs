/*
 * Drives a two-stage refrigeration calculator form. The low-temperature side runs on R744 and the
 * medium-temperature side on a refrigerant picked from a list. Setup loads compressors from the
 * data manager into four lists. Every input change, grid click or compressor-type switch funnels
 * into computeCascade. It rates each listed compressor at the side's operating conditions, hands
 * the fixed units the capacity the chosen variable unit leaves, and solves the low side before the
 * medium side, whose conditions come from the low-side result. Results fill an OutputSummary,
 * output labels, point tooltips and a temperature list, and the output group's visibility marks
 * them valid for Excel or PDF export. Setup must run before FormDetail and before any input event,
 * since both use objects it creates.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.Security.Principal;
using System.ComponentModel;

using R744SystemCore;
using R744Booster.Utilities;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness;
using SpreadsheetLight;
using R744Booster.Properties;

namespace R744Booster
{
    public partial class HybridForm : Form
    {
        /// <summary>
        /// Calculation engine for both sides, built in Setup around the R744 refrigerant and built
        /// again on every refreshPage, which also replaces the managers and export tool that refer
        /// to it.
        /// </summary>
        private CascadeSystem cascadeSystem;
        /// <summary>
        /// One input object kept for the form's lifetime; updateInputParameters overwrites its
        /// fields from the controls, and computeCascade and setLTbox hand it to
        /// cascadeSystem.ProgramInput before each calculation.
        /// </summary>
        private CascadeSystem.InputParameters inputParams = new CascadeSystem.InputParameters();
        /// <summary>
        /// Each manager tracks one side's chosen variable and fixed models, its error code and its
        /// operating conditions. computeCascade sets ltSideManager.OpCond on every run, while
        /// mtSideManager.OpCond is set only when the low side has a complete selection; that is why
        /// OutputSummary guards only the medium one against null.
        /// </summary>
        private SelectedPackManager ltSideManager;
        private SelectedPackManager mtSideManager;
        /// <summary>
        /// Built in Setup from the same cascadeSystem and summary objects, so exports read whatever
        /// the last computeCascade and OutputSummary left in them; SetVersionInfo writes the
        /// version strings into it.
        /// </summary>
        private ExportManager exportTool;

        /// <summary>
        /// Filled by OutputSummary and read both for the on-screen labels and, through exportTool,
        /// for the exports.
        /// </summary>
        private OutputSummary summary = new OutputSummary();
        /// <summary>
        /// Project and user details, passed by ref to the details dialogs, written into saved files
        /// and read back on open; a null project name makes saving and PDF export ask for project
        /// details first.
        /// </summary>
        private CurrentProjectDetails cpd = new CurrentProjectDetails();
        private CurrentUserDetails cud = new CurrentUserDetails();

        /// <summary>
        /// True once a project was saved or opened, which lets a plain save write straight to
        /// currentDocument without a dialog; refreshPage clears it.
        /// </summary>
        private bool hasDocumentLoaded = false;
        /// <summary>
        /// Short language code last passed to SetUICulture, kept before it is expanded to a full
        /// culture name and shared by ref with the details dialogs.
        /// </summary>
        public string CurrentLanguage = "en";
        private string currentDocument = "";

        /// <summary>
        /// Every long operation sets the wait cursor through it and restores the default at its
        /// end; the early returns in openAndLoadProjectFile restore it themselves.
        /// </summary>
        private CursorManager _cursorManager = new CursorManager();

        //used to store the compressors list
        private List<PackItem> listLTvariable;
        /// <summary>
        /// Rebuilt by setLTbox and SetMTbox. Grid row i paints and selects list item i, and each
        /// variable grid has one extra row at index Count that stands for no variable model.
        /// </summary>
        private List<PackItem> listMTvariable;
        private List<PackItem> listLTfixed;
        private List<PackItem> listMTfixed;

        private string nl = Environment.NewLine;

        /// <summary>
        /// Supplies refrigerants and compressors; kept so refreshPage can run Setup again with the
        /// same source.
        /// </summary>
        private ISelectDataManager _data;
        /// <summary>
        /// The R744 entry; low-side compressors are kept only when their refrigerant is this same
        /// object.
        /// </summary>
        private Refrigerant _refrigerant;

        /// <summary>
        /// Set by the first click on each grid and cleared by refreshPage. The variable flags
        /// decide whether computeCascade gives fixed units the remaining load and whether the None
        /// row is highlighted; each flag also decides whether saveFileDialog1_FileOk records that
        /// grid's current row.
        /// </summary>
        private bool mtVariableHasBeenClicked = false;
        private bool ltVariableHasBeenClicked = false;   
        private bool mtfixedHasBeenClicked = false;
        private bool ltfixedHasBeenClicked = false;     
        /// <summary>
        /// Set when a compressor-type radio button becomes checked and cleared by a fixed-grid
        /// click; while set, the next variable-grid click drops every selected model of that side
        /// before taking the new one.
        /// </summary>
        private bool ltCompressorTypeHasBeenChanged = false;
        private bool mtCompressorTypeHasBeenChanged = false;

        /// <summary>
        /// Kept for the status bar and the Excel header text.
        /// </summary>
        private string _softwareVersion;
        private string _dbVersion;

        /// <summary>
        /// Only builds the controls and blocks the mouse wheel on the two input group boxes; Setup
        /// and FormDetail must still be called before the form calculates anything.
        /// </summary>
        public HybridForm()
        {
            this.InitializeComponent();

            preventMouseWheelEvent(this.grpLT);
            preventMouseWheelEvent(this.grpMT);
        }

        /// <summary>
        /// Disable the MouseWheel event on all the NumericUpDown controls within the Group box
        /// </summary>
        /// <param name="parent"></param>
        private void preventMouseWheelEvent(Control parent)
        {
            // Only direct children are visited and the type test is exact, so a NumericUpDown
            // nested deeper, or a derived type, keeps its wheel behaviour.
            foreach (Control groupBoxComponent in parent.Controls)
            {
                if (groupBoxComponent.GetType() == typeof(NumericUpDown))
                {
                    groupBoxComponent.MouseWheel += new MouseEventHandler(numericField_MouseWheel);
                }
            }
        }

        /// <summary>
        /// True when either side's error code reaches Constant.ErrorModelTooSmall, the threshold
        /// used throughout this class to mark a failed rating; codes below it count as usable.
        /// </summary>
        private bool IsErrorCondition
        {
            get { return ltSideManager.ErrorCode >= Constant.ErrorModelTooSmall || mtSideManager.ErrorCode >= Constant.ErrorModelTooSmall; }
        }

        /// <summary>
        /// Drops the first eight characters of both strings, so each must be at least eight
        /// characters long or Substring throws; for example "Version 2.1" becomes "2.1". It must
        /// run after Setup, because SetVersionInfo writes into exportTool.
        /// </summary>
        public void FormDetail(string version, string dbversion)
        {
            string softwareVersion = version.Substring(8, version.Length - 8);
            string dbVers = " / Database version: " + dbversion.Substring(8, dbversion.Length - 8);
            this.SetVersionInfo(softwareVersion, dbVers);
        }

        /// <summary>
        /// Builds the software text from the executing assembly's file version, so major 1, minor 4
        /// and build 2 give "Version: 1.4.2". The database text is shown unchanged after a slash.
        /// </summary>
        public void FormDetail(string dbVersion)
        {
            var ver = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            var softwareVersion = string.Format("Version: {0}.{1}.{2}", ver.FileMajorPart.ToString(), ver.FileMinorPart.ToString(), ver.FileBuildPart.ToString());
            var dbVers = string.Format(" / {0}", dbVersion);
            this.SetVersionInfo(softwareVersion, dbVers);
        }

        /// <summary>
        /// Stores both strings for the Excel header and copies them into exportTool, which is null
        /// until Setup has run.
        /// </summary>
        private void SetVersionInfo(string version, string dbVersion)
        {
            _softwareVersion = version;
            _dbVersion = dbVersion;
            this.lblVersion.Text = _softwareVersion + _dbVersion;

            this.exportTool.ProjectVersion = _softwareVersion;
            this.exportTool.ProjectDBVersion = _dbVersion;
        }

        /// <summary>
        /// Prepares the whole calculation state: engine, export tool, empty compressor lists, side
        /// managers, the refrigerant list and both grids. refreshPage calls it again to reset the
        /// form, so every object it creates is replaced on each call.
        /// </summary>
        public void Setup(ISelectDataManager theData)
        {
            _data = theData;
            _refrigerant = _data.GetRefrigerantByDisplayName("R744");

            // The engine receives the shared inputParams before it is filled;
            // updateInputParameters below and later input events fill it.
            cascadeSystem = new CascadeSystem(_refrigerant, inputParams);
            this.exportTool = new ExportManager(cascadeSystem, summary);
           
            //used to store the compressors list
            listLTvariable = new List<PackItem>();
            listMTvariable = new List<PackItem>();
            listLTfixed = new List<PackItem>();
            listMTfixed = new List<PackItem>();

            // Created before boxRefrig is filled, because setting SelectedIndex below raises
            // boxRefrig_SelectedIndexChanged, which uses mtSideManager and runs computeCascade
            // with ltSideManager.
            ltSideManager = new SelectedPackManager();
            mtSideManager = new SelectedPackManager();

            /// Handles error
            this.ltSideManager.ErrorLabel = this.lb_error;
            this.mtSideManager.ErrorLabel = this.lb_mtError;
            
            // Example: condensing temperature 0 and HX difference 5 give "-5.00".
            lblT7.Text = (edLtCondTemp.Value - edHXtd.Value).ToString("0.00");
            // CellPainting draws text with these grid fonts, so they set the look of every
            // owner-drawn cell.
            boxLTvariable.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Regular);
            boxLTfixed.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Regular);
            boxMTvariable.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Regular);
            boxMTfixed.Font = new Font(this.Font.Name, this.Font.Size, FontStyle.Regular);

            this.boxRefrig.Items.Clear();
            // R744 is excluded from the medium-side choices; null entries are skipped.
            foreach (Refrigerant refrigerant in _data.Refrigerants)
            {
                if (null != refrigerant && refrigerant.name != "R744")
                {
                    this.boxRefrig.Items.Add(refrigerant);
                }
            }

            // Selecting the first entry raises SelectedIndexChanged when the index actually
            // changes. That runs SetMTbox and computeCascade before updateInputParameters and
            // setLTbox below, so the low-side lists are still empty for that first calculation.
            // With no refrigerants the medium side keeps a null refrigerant.
            if (this.boxRefrig.Items.Count > 0)
            {
                this.boxRefrig.SelectedIndex = 0;
            }
            /// Updates input parameters

            this.updateInputParameters();

            /// Initialisation of the list of model
            this.setLTbox();
            // setLTbox runs first, so the low-side lists are filled and rated by the time SetMTbox
            // ends with computeCascade.
            this.SetMTbox();
        }

        // Updates the class that stores the input parameters
        private void updateInputParameters()
        {
            // Each spin box value is converted from decimal to double; the medium refrigerant
            // comes from the combo box and is null when nothing is selected.
            this.inputParams.LT_RequiredEvapCapacity = (double)edLTduty.Value;
            this.inputParams.LT_EvaporatingTemperature = (double)edLTevap.Value;
            this.inputParams.LT_UsefulSuperHeat = (double)edLTsuperheat.Value;
            this.inputParams.LT_SuctionSuperHeat = (double)edLTgain.Value;
            this.inputParams.LT_HXSubCooling = (double)edSubcool.Value;
            this.inputParams.LT_CondensingTemperature = (double)edLtCondTemp.Value;
            this.inputParams.LT_HXTempDifference = (double)edHXtd.Value;
            this.inputParams.DeSuperHeating = (double)edMTdesuper.Value;

            // Medium side properties
            this.inputParams.MT_Refrigerant = this.boxRefrig.SelectedItem as Refrigerant;
            this.inputParams.MT_RequiredEvapCapacity = (double)edMTduty.Value;
            this.inputParams.MT_UsefulSuperHeat = (double)edMTsuperheat.Value;
            this.inputParams.MT_CondensingTemperature = (double)edMTCondTemp.Value;
            this.inputParams.MT_SubCooling = (double)edMTsubcool.Value;
            this.inputParams.HeatRecovery = (double)edHeatRecovery.Value;
        }

        //Update the list of model, if variable speed model are selected, compute them so we can use it to find out which fixed speed model we should select
        private void setDefaultPackItemData(List<PackItem> packList, OpConditions cond, Side side)
        {
            // Rates every item of one list at the given operating conditions and stores minimum,
            // maximum and current values on it, which the grids draw and computeCascade uses. Low
            // and medium sides use different rules for variable models. A failed rating, with an
            // error code at or above ErrorModelTooSmall, zeroes capacity fields so the item
            // contributes no load.
            if (side == Side.LowTemp)
            {
                foreach (var item in packList)
                {
                    if (null == item) continue;

                    if (item.packType == PackType.Variable)
                    {
                        // Scroll variable models are rated once at full loading, and their range
                        // is then expressed in percent, from 10 to 100.
                        if (radScrollLT.Checked)
                        {
                            item.comp.requiredLoading = 100;
                            item.ErrorCode = item.comp.calculate(cond, ProductClass.Compressor, false);
                        }
                        else
                        {
                            // Non-scroll models are evaluated at two speed ends. The first call's
                            // result is stored as the minimum and the call with 1 as the maximum.
                            // The code of the maximum is kept too, so a failure there takes the
                            // failure branch below.
                            item.ErrorCode = item.comp.getEndSpeed(cond, ProductClass.Compressor, -1);
                            if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                            {
                                item.minCapacity = item.comp.getValue(Params.Capacity);
                                item.minSpeed = item.comp.RequiredHzSpeed;

                                item.ErrorCode = item.comp.getEndSpeed(cond, ProductClass.Compressor, 1);
                            }
                        }

                        // Example for a scroll model rated at 12.0 capacity: minimum 1.2, speed
                        // range 10 to 100 %, current speed 100 %. For other models the speed read
                        // back after the second end-speed call becomes both the maximum and the
                        // current speed.
                        if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                        {
                            if (radScrollLT.Checked)
                            {
                                item.minCapacity = item.comp.getValue(Params.Capacity) / 10;
                                item.maxSpeed = 100;
                                item.speedload = 100;
                                item.minSpeed = 10;
                            }
                            else
                            {
                                item.maxSpeed = item.comp.RequiredHzSpeed;
                                item.speedload = item.maxSpeed;
                            }

                            // Mass flow from the compressor is divided by 1000 before storage,
                            // here and for every other item kind. Current values start at the
                            // maximum, so an unselected item shows its full output.
                            item.maxCapacity = item.comp.getValue(Params.Capacity);
                            item.maxPower = item.comp.getValue(Params.Power);
                            item.maxMassflow = item.comp.getValue(Params.MassFlow) / 1000;
                            item.maxDischTemp = item.comp.getValue(Params.DischargeTemp);
                            item.capacity = item.maxCapacity;
                            item.dischargeTemp = item.maxDischTemp;
                            item.heatRejection = item.maxHeatRejection;
                            item.massFlow = item.maxMassflow;
                            item.power = item.maxPower;
                        }
                        else if (item.ErrorCode >= SelectBusiness.Constant.ErrorModelTooSmall)
                        {
                            item.maxCapacity = 0;
                            item.speedload = 0;
                        }
                    }
                    else if (item.packType == PackType.Fixed)
                    {
                        // Fixed models are rated once at these conditions; on failure capacity,
                        // mass flow, discharge temperature and heat rejection go to zero while
                        // power keeps its previous value.
                        item.ErrorCode = item.comp.calculate(cond, ProductClass.Compressor, false);

                        if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                        {
                            item.capacity = item.comp.getValue(Params.Capacity);
                            item.massFlow = item.comp.getValue(Params.MassFlow) / 1000;
                            item.dischargeTemp = item.comp.getValue(Params.DischargeTemp);
                            item.heatRejection = item.comp.getValue(Params.HeatRejection);
                            item.power = item.comp.getValue(Params.Power);
                        }
                        else
                        {
                            item.capacity = 0;
                            item.massFlow = 0;
                            item.dischargeTemp = 0;
                            item.heatRejection = 0;
                        }
                    }
                }
            }
            else if (side == Side.MediumTemp)
            {
                foreach (var item in packList)
                {
                    if (null == item) continue;

                    if (item.packType == PackType.Variable)
                    {
                        // Both settings are reset before every rating, so values left by an
                        // earlier run or another branch do not carry into this one; the branches
                        // below may overwrite them.
                        item.comp.RequiredHzSpeed = 70;
                        item.comp.requiredLoading = 100;

                        // Variable-speed models are rated at both speed ends, and the speed read
                        // back after each call becomes the minimum and the maximum.
                        if (item.comp.isVariableSpeed())
                        {
                            item.ErrorCode = item.comp.getEndSpeed(cond, ProductClass.Compressor, -1);
                            if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                            {
                                item.minCapacity = item.comp.getValue(Params.Capacity);
                                item.minSpeed = item.comp.RequiredHzSpeed;

                                // A failure at the maximum is kept, so the item is zeroed below.
                                item.ErrorCode = item.comp.getEndSpeed(cond, ProductClass.Compressor, 1);
                                item.maxCapacity = item.comp.getValue(Params.Capacity);
                                item.maxSpeed = item.comp.RequiredHzSpeed;
                                item.maxDischTemp = item.comp.getValue(Params.DischargeTemp);
                                item.maxMassflow = item.comp.getValue(Params.MassFlow) / 1000;

                                item.capacity = item.maxCapacity;
                                item.speedload = item.maxSpeed;
                                item.massFlow = item.maxMassflow;
                                item.dischargeTemp = item.maxDischTemp;

                                item.power = item.comp.getValue(Params.Power);
                                item.maxPower = item.power;
                            }
                        }
                        else if (item.comp.isDigital())
                        {
                            // For digital models the lowest loading is 33 when the 33 % data
                            // exists, else 50 when the 66 % data exists, else 10. Example:
                            // loaded33 null and loaded66 present give minSpeed 50, so the first
                            // rating runs at 50 % loading.
                            if (item.comp.loaded33 != null)
                            {
                                item.minSpeed = 33;
                            }
                            else
                            {
                                if (item.comp.loaded66 != null)
                                {
                                    item.minSpeed = 50;
                                }
                                else
                                {
                                    item.minSpeed = 10;
                                }
                            }

                            item.comp.requiredLoading = (int)item.minSpeed;
                            // The error of this minimum rating is not stored; only the full-load
                            // rating below sets the item's ErrorCode.
                            if (item.comp.calculate(cond, ProductClass.Compressor, false) < SelectBusiness.Constant.ErrorModelTooSmall)
                            {
                                item.minCapacity = item.comp.getValue(Params.Capacity);
                            }

                            item.comp.requiredLoading = 100;
                            item.ErrorCode = item.comp.calculate(cond, ProductClass.Compressor, false);
                            if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                            {
                                item.maxCapacity = item.comp.getValue(Params.Capacity);
                                item.maxSpeed = 100;
                                item.maxDischTemp = item.comp.getValue(Params.DischargeTemp);
                                item.maxMassflow = item.comp.getValue(Params.MassFlow) / 1000;

                                item.capacity = item.maxCapacity;
                                item.speedload = item.maxSpeed;
                                item.massFlow = item.maxMassflow;
                                item.dischargeTemp = item.maxDischTemp;

                                item.power = item.comp.getValue(Params.Power);
                                item.maxPower = item.power;
                            }
                        }
                        else if (radScrollMT.Checked)
                        {
                            // Scroll models with neither speed nor digital control are treated
                            // like low-side scroll models: rated at 100 % with a 10 % floor, so
                            // 30.0 capacity gives a 3.0 minimum. A model that matches no branch is
                            // not rated and keeps its earlier values and error code.
                            item.comp.requiredLoading = 100;
                            item.ErrorCode = item.comp.calculate(cond, ProductClass.Compressor, false);
                            if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                            {
                                item.maxCapacity = item.comp.getValue(Params.Capacity);
                                item.capacity = item.maxCapacity;
                                item.maxPower = item.comp.getValue(Params.Power);
                                item.power = item.maxPower;
                                item.maxMassflow = (double)item.comp.getValue(Params.MassFlow) / 1000;
                                item.massFlow = item.maxMassflow;
                                item.maxDischTemp = item.comp.getValue(Params.DischargeTemp);
                                item.dischargeTemp = item.maxDischTemp;

                                item.speedload = 100;
                                item.maxSpeed = 100;
                                item.minCapacity = item.maxCapacity * 0.1;
                                item.minSpeed = 10;
                            }
                        }

                        // Any failed rating in the branches above clears all capacity, flow and
                        // power fields, so a failed model reads as zero wherever it is drawn or
                        // summed.
                        if (item.ErrorCode >= SelectBusiness.Constant.ErrorModelTooSmall)
                        {
                            item.capacity = 0;
                            item.massFlow = 0;
                            item.maxCapacity = 0;
                            item.minCapacity = 0;
                            item.speedload = 0;
                            item.maxMassflow = 0;
                            item.power = 0;
                            item.maxPower = 0;
                        }
                    }
                    else if (item.packType == PackType.Fixed)
                    {
                        // Same fixed-model rule as on the low side.
                        item.ErrorCode = item.comp.calculate(cond, ProductClass.Compressor, false);

                        if (item.ErrorCode < SelectBusiness.Constant.ErrorModelTooSmall)
                        {
                            item.capacity = item.comp.getValue(Params.Capacity);
                            item.massFlow = item.comp.getValue(Params.MassFlow) / 1000;
                            item.dischargeTemp = item.comp.getValue(Params.DischargeTemp);
                            item.heatRejection = item.comp.getValue(Params.HeatRejection);
                            item.power = item.comp.getValue(Params.Power);
                        }
                        else
                        {
                            item.capacity = 0;
                            item.massFlow = 0;
                            item.dischargeTemp = 0;
                            item.heatRejection = 0;
                        }
                    }
                }
            }
        }

        // Assign the value of the list of compressor to the datagridview
        private void setLTbox()
        {
            // Rebuilds both low-side lists for the current compressor type and rates them. It does
            // not run computeCascade, so its callers must do that afterwards.
            listLTvariable.Clear();
            listLTfixed.Clear();
            ltSideManager.ClearError();
            // The fixed choice goes with the old list; saving must not read the grid's old row.
            ltfixedHasBeenClicked = false;

            bool isScroll = radScrollLT.Checked;

            foreach (Compressor compressor in _data.Compressors)
            {
                if (compressor.refrigerant == _refrigerant) // R744 refrigerant
                {
                    // Only 50 Hz, three-phase compressors with application range 1 are offered on
                    // the low side.
                    if (compressor.powerSupply.frequency != 50 || compressor.powerSupply.phases != 3 || compressor.appRange != 1) continue; //application range
                    if (isScroll)
                    {
                        // The ZOD test must come first, because those names also start with ZO and
                        // would otherwise land in the fixed list.
                        if (compressor.modelName.StartsWith("ZOD"))
                        {
                            listLTvariable.Add(new PackItem(compressor, PackType.Variable));
                        }
                        else if (compressor.modelName.StartsWith("ZO"))
                        {
                            listLTfixed.Add(new PackItem(compressor, PackType.Fixed));
                        }
                    }
                    else
                    {
                        // Other compressor types are split by family index: 81 goes to the
                        // variable list, 69 to the fixed list, and any other family is skipped.
                        if (compressor.family.index == 81)
                        {
                            listLTvariable.Add(new PackItem(compressor, PackType.Variable));
                        }
                        else if (compressor.family.index == 69)
                        {
                            listLTfixed.Add(new PackItem(compressor, PackType.Fixed));
                        }
                    }
                }
            }

            // Update required capacity for overall cycle
            this.cascadeSystem.ProgramInput = this.inputParams;
          
            // Conditions are taken after ProgramInput was refreshed, so the ratings below use the
            // current inputs.
            ltSideManager.OpCond = this.cascadeSystem.getLTConditions();

            setDefaultPackItemData(this.listLTvariable, ltSideManager.OpCond, Side.LowTemp);
            setDefaultPackItemData(this.listLTfixed, ltSideManager.OpCond, Side.LowTemp);
           
            // One extra row for the painted None entry; the fixed grid has no such row.
            boxLTvariable.RowCount = listLTvariable.Count + 1;
            boxLTvariable.Refresh();
            boxLTfixed.RowCount = listLTfixed.Count;
            boxLTfixed.Refresh();

            // Cleared so no pack figure from the previous compressor type stays on screen.
            this.lblPackCappy.Text = "";
            this.lblPackLoad.Text = "";            
        }

        private void SetMTbox()
        {
            // Rebuilds the medium-side lists for the selected refrigerant and compressor type,
            // shows or hides the grids, and ends with computeCascade, so callers need not compute
            // again.
            mtSideManager.ClearError();
            mtSideManager.removeModels();
            mtfixedHasBeenClicked = false;
            listMTvariable.Clear();
            listMTfixed.Clear();

            foreach (Compressor compressor in _data.Compressors)
            {
                if (compressor.refrigerant == inputParams.MT_Refrigerant)
                {
                    // Unlike on the low side, no application-range filter is applied here.
                    if (compressor.powerSupply.frequency != 50 || compressor.powerSupply.phases != 3) continue;
                    bool keep = false;
                    bool isFixed = true;
                    // Stream mode keeps names starting with 4M or 6M, sending models without
                    // capacity control to the fixed list and the rest to the variable list.
                    if (radStreamMT.Checked)
                    {
                        keep = compressor.modelName.StartsWith("4M") ||
                            compressor.modelName.StartsWith("6M");

                        isFixed = compressor.capacityControl() == CapControlMethod.noCapControl;
                    }
                    else
                    {
                        // In scroll mode a ZBD model is marked variable; the ZB test below also
                        // matches it but only sets keep, so it stays variable. Example: a ZBD name
                        // goes to the variable list, while a plain ZB or ZP name goes to the fixed
                        // list.
                        if (compressor.modelName.StartsWith("ZBD"))
                        {
                            keep = true;
                            isFixed = false;
                        }
                        
                        if (compressor.modelName.StartsWith("ZB"))
                        {
                            keep = true;
                        }
                        else if (compressor.modelName.StartsWith("ZP"))
                        {
                            keep = true;
                        }
                    }

                    if (keep)
                    {
                        if (isFixed)
                        {
                            listMTfixed.Add(new PackItem(compressor, PackType.Fixed));
                        }
                        else
                        {
                            listMTvariable.Add(new PackItem(compressor, PackType.Variable));
                        }
                    }
                }
            }

            // The variable grid stays visible whenever either list has models, so its None row is
            // available even with no variable models.
            if (listMTvariable.Count > 0 || listMTfixed.Count > 0)
            {
                boxMTvariable.RowCount = listMTvariable.Count + 1;
                boxMTvariable.Visible = true;
                boxMTvariable.Refresh();
            }
            else
            {
                boxMTvariable.Visible = false;
            }

            if (listMTfixed.Count > 0)
            {
                boxMTfixed.RowCount = listMTfixed.Count;
                boxMTfixed.Visible = true;
                boxMTfixed.Refresh();
            }
            else
            {
                boxMTfixed.Visible = false;
            }          

            computeCascade();
        }

        //--------------CALLED EVENT
        private void LtInputDataChanged(object sender, System.EventArgs e)
        {
            // Handles every low-side spin box except the condensing temperature, which reaches
            // here through edLtCondTemp_ValueChanged. The inputs are copied before computeCascade
            // so the engine sees the new value.
            _cursorManager.Set(this, Cursors.WaitCursor);
            this.lblT7.Text = formatNumber((double)this.edLtCondTemp.Value - (double)this.edHXtd.Value, 2);
            this.updateInputParameters();
            this.setLTdiagramLabels();
            this.computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        private void MtInputDataChanged(object sender, System.EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);
            // The medium-side error is reset before recomputing. computeCascade resets the
            // low-side error itself, but it resets the medium one only when the low side is
            // complete.
            mtSideManager.ClearError();

            this.updateInputParameters();
            this.computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        private void OutputSummary()
        {
            // Copies the last calculation into summary and onto the output labels, tooltips and
            // temperature list. It reads what computeCascade produced, so it is meaningful right
            // after a successful run; SetUICulture also calls it to redraw the texts in the new
            // language.
            PackItem ltVariablePack = ltSideManager.getModel(PackType.Variable);
            PackItem ltFixedPack = ltSideManager.getModel(PackType.Fixed);
            PackItem mtVariablePack = mtSideManager.getModel(PackType.Variable);
            PackItem mtFixedPack = mtSideManager.getModel(PackType.Fixed);

            // Defaults are an empty max-load text and the localized no-model texts, replaced below
            // only when a model exists.
            summary.LtMaxLoadDescription = "";
            summary.LtVariableSpeedCompressor = Resources.ResourceManager.GetString("NoCapCtrl");
            summary.LtFixedSpeedCompressors = Resources.ResourceManager.GetString("NoFixSpeed");
            summary.MtMaxLoadDescription = "";
            summary.MtVariableSpeedCompressor = Resources.ResourceManager.GetString("NoCapCtrl");
            summary.MtFixedSpeedCompressors = Resources.ResourceManager.GetString("NoFixSpeed");

            // Example: one model X with variable speed at speedload 45.5 reads "1 x X, 45.50 Hz".
            // A model without variable speed shows " %", and its max-load text uses a fixed 100.
            if (null != ltVariablePack && !ltSideManager.isFixedModelOnly())
            {
                summary.LtVariableSpeedCompressor = string.Format("{0} x {1}, {2}{3}", 1, ltVariablePack.comp.modelName, formatNumber(ltVariablePack.speedload, 2), ltVariablePack.comp.isVariableSpeed()? " Hz":" %");
                summary.LtMaxLoadDescription = string.Format("{0} {1} {2}", Resources.ResourceManager.GetString("LtMaxLoadDescription"), ltVariablePack.comp.isVariableSpeed()? formatNumber(ltVariablePack.maxSpeed, 2):"100", ltVariablePack.comp.isVariableSpeed()? " Hz":" %");
            }

            // Example: chosenNumber 3 of model Y reads "3 x Y".
            if (null != ltFixedPack)
            {
                summary.LtFixedSpeedCompressors = string.Format("{0} x {1}", ltFixedPack.chosenNumber, ltFixedPack.comp.modelName);
            }

            // The medium side shows the maximum speed in both cases and prints the current speed
            // with no decimals.
            if (null != mtVariablePack && !mtSideManager.isFixedModelOnly())
            {
                summary.MtMaxLoadDescription = string.Format("{0} {1} {2}", Resources.ResourceManager.GetString("MtMaxLoadDescription"), formatNumber(mtVariablePack.maxSpeed, 2), mtVariablePack.comp.isVariableSpeed() ? " Hz" : " %");
                summary.MtVariableSpeedCompressor = string.Format("{0} x {1}, {2}{3}", 1, mtVariablePack.comp.modelName, formatNumber(mtVariablePack.speedload, 0), mtVariablePack.comp.isVariableSpeed() ? " Hz" : " %");
            }

            if (null != mtFixedPack)
            {
                summary.MtFixedSpeedCompressors = string.Format("{0} x {1}", mtFixedPack.chosenNumber, mtFixedPack.comp.modelName);
            }

            // Every value comes from cascadeSystem.Value for one side; note that the heat recovery
            // load is read with Side.LowTemp.
            summary.LtCapacity = cascadeSystem.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp);
            summary.LtPowerInput = cascadeSystem.Value(OutputParameters.PowerInput, Side.LowTemp);
            summary.LtAvailableCapacity = cascadeSystem.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp);
            summary.LtMassFlow = cascadeSystem.Value(OutputParameters.MassFlow, Side.LowTemp);
            summary.LtSubcoolerLoad = cascadeSystem.Value(OutputParameters.SubcoolerLoad, Side.LowTemp);
            summary.LtPercentRequiredLoad = cascadeSystem.Value(OutputParameters.Relative2Required, Side.LowTemp);
            summary.LtCop = cascadeSystem.Value(OutputParameters.SystemCOP, Side.LowTemp);

            summary.MtRequiredCapacity = cascadeSystem.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);
            summary.MTDelivEvapQ = cascadeSystem.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.MediumTemp);

            summary.MtCapacity = cascadeSystem.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp);
            summary.MtAvailableCapacity = cascadeSystem.Value(OutputParameters.AvailablePackCapacity, Side.MediumTemp);
            summary.MtPowerInput = cascadeSystem.Value(OutputParameters.PowerInput, Side.MediumTemp);
            summary.MtDeSuperheatingLoad = cascadeSystem.Value(OutputParameters.DesuperheatingLoad, Side.MediumTemp);
            summary.HeatRecoveryLoad = cascadeSystem.Value(OutputParameters.HeatRecoveryLoad, Side.LowTemp);

            summary.MassFlowMfmt = cascadeSystem.Value(OutputParameters.MassFlow, Side.MediumTemp);
            summary.MassFlowMfl = cascadeSystem.Value(OutputParameters.MFL, Side.MediumTemp);
            summary.MassFlowMfv = cascadeSystem.Value(OutputParameters.MFHX, Side.MediumTemp);
            summary.MassFlowMfsum = cascadeSystem.Value(OutputParameters.MFSUM, Side.MediumTemp);
            summary.GasCooler = cascadeSystem.Value(OutputParameters.GasCoolerOrCondensorCapacity);
            summary.CondensingTemp = cascadeSystem.Value(OutputParameters.CondensingTemperature);
            summary.MtPercentRequiredLoad = cascadeSystem.Value(OutputParameters.Relative2Required, Side.MediumTemp);
            summary.MtCop = cascadeSystem.Value(OutputParameters.SystemCOP, Side.MediumTemp);

            summary.OverallSystemCop = cascadeSystem.Value(OutputParameters.OverallCOPwoPC, Side.MediumTemp);

            // The labels take the summary's Display strings, so unit and number formatting live in
            // OutputSummary.
            lb_LtCapacity.Text = summary.DisplayLtCapacity;
            lb_LtMassFlow.Text = summary.DisplayLtMassFlow;
            lb_LtPowerInput.Text = summary.DisplayLtPowerInput;
            lb_LtSubcoolerLoad.Text = summary.DisplayLtSubcoolerLoad;
            lb_MaxLoadDesctiption.Text = summary.DisplayLtMaxLoadDescription; //number estimated for the max speed
            lb_LtAvailableCapactity.Text = summary.DisplayLtAvailableCapacity;
            lb_LtPercentRequiredLoad.Text = summary.DisplayLtPercentRequiredLoad;
            lb_LtVariableSpeedCompressor.Text = summary.DisplayLtVariableSpeedCompressor;
            lb_LtFixedSpeedCompressors.Text = summary.DisplayLtFixedSpeedCompressors;
            // Copies the refrigerant name shown on the circuit panel.
            lb_highStageRefrigerant.Text = lb_HighStageRefrigerantLabel.Text;

            //Medium Temp Output
            lb_MtRequiredCapacity.Text = summary.DisplayMtRequiredCapacity;
           
            lb_MtGasCooler.Text = summary.DisplayGasCooler;
            lb_MtVariableSpeedCompressor.Text = summary.DisplayMtVariableSpeedCompressor;
            lb_MtFixedSpeedCompressors.Text = summary.DisplayMtFixedSpeedCompressors;
            lb_MtCapacity.Text = summary.DisplayMtCapacity;
            lb_MtPowerInput.Text = summary.DisplayMtPowerInput;
           
            lb_MtMassFlowMfMt.Text = summary.DisplayMassFlowMfmt;
            lb_MtMassFlowMfv.Text = summary.DisplayMassFlowMfv;
            lb_MtMassFlowMfSum.Text = summary.DisplayMassFlowMfsum;
           
            lb_MtDeSuperheatingLoad.Text = summary.DisplayMtDeSuperheatingLoad; //number estimated for the max speed
            lb_MtHeatRecovery.Text = summary.DisplayHeatRecoveryLoad;  
            
            lb_MtMaxLoadDescription.Text = summary.DisplayMtMaxLoadDescription;
            lb_MtAvailableCapactity.Text = summary.DisplayMtAvailableCapacity;
            lb_MtPercentRequiredLoad.Text = summary.DisplayMtPercentRequiredLoad;
            lb_mtCondensingTemperature.Text = summary.DisplayCondensingTemp;
            lb_LtCop.Text = summary.DisplayLtCop;
            lb_MtCop.Text = summary.DisplayMtCop;
            lb_SystemCop.Text = summary.DisplayOverallSystemCop;
            
            //--
            double pressLowSuction = ltSideManager.OpCond.pressSuc;
            // Low-side pressures come from conditions set on every computeCascade run; medium-side
            // ones stay 0 when the medium side was never given conditions.
            double pressLowDisc = ltSideManager.OpCond.pressDis;
            double pressHighSuction = 0.0;
            double pressHighDisc = 0.0;

            if (mtSideManager.OpCond != null)
            {
                pressHighSuction = mtSideManager.OpCond.pressSuc;
                pressHighDisc = mtSideManager.OpCond.pressDis;
            }

            // Each circuit point gets its temperature and the pressure of its line. Points 1 and 5
            // to 8 use medium suction, 2 to 4 medium discharge, 9, 10, 15 and 16 low discharge,
            // and 11 to 14 low suction. tip4_2 and tip7_2 repeat points 4 and 7.
            tt_Point1.SetToolTip(this.tip1, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t1, 1), Environment.NewLine, formatNumber(pressHighSuction, 2)));
            tt_Point1.SetToolTip(this.tip2, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t2, 1), Environment.NewLine, formatNumber(pressHighDisc, 2)));
            tt_Point1.SetToolTip(this.tip3, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t3, 1), Environment.NewLine, formatNumber(pressHighDisc, 2)));
            tt_Point1.SetToolTip(this.tip4, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t4, 1), Environment.NewLine, formatNumber(pressHighDisc, 2)));
            tt_Point1.SetToolTip(this.tip4_2, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t4, 1), Environment.NewLine, formatNumber(pressHighDisc, 2)));
            tt_Point1.SetToolTip(this.tip5, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t5, 1), Environment.NewLine, formatNumber(pressHighSuction, 2)));
            tt_Point1.SetToolTip(this.tip6, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t6, 1), Environment.NewLine, formatNumber(pressHighSuction, 2)));
            tt_Point1.SetToolTip(this.tip7, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t7, 1), Environment.NewLine, formatNumber(pressHighSuction, 2)));
            tt_Point1.SetToolTip(this.tip7_2, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t7, 1), Environment.NewLine, formatNumber(pressHighSuction, 2)));
            tt_Point1.SetToolTip(this.tip8, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t8, 1), Environment.NewLine, formatNumber(pressHighSuction, 2)));
            tt_Point1.SetToolTip(this.tip9, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t9, 1), Environment.NewLine, formatNumber(pressLowDisc, 2)));
            tt_Point1.SetToolTip(this.tip10, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t10, 1), Environment.NewLine, formatNumber(pressLowDisc, 2)));
            tt_Point1.SetToolTip(this.tip11, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t11, 1), Environment.NewLine, formatNumber(pressLowSuction, 2)));
            tt_Point1.SetToolTip(this.tip12, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t12, 1), Environment.NewLine, formatNumber(pressLowSuction, 2)));
            tt_Point1.SetToolTip(this.tip13, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t13, 1), Environment.NewLine, formatNumber(pressLowSuction, 2)));
            tt_Point1.SetToolTip(this.tip14, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t14, 1), Environment.NewLine, formatNumber(pressLowSuction, 2)));
            tt_Point1.SetToolTip(this.tip15, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t15, 1), Environment.NewLine, formatNumber(pressLowDisc, 2)));
            tt_Point1.SetToolTip(this.tip16, string.Format("{0} °C {1} {2} bar", formatNumber(cascadeSystem.t16, 1), Environment.NewLine, formatNumber(pressLowDisc, 2)));

            // Items are rebuilt from scratch. The three-argument formatNumber pads temperatures to
            // 6 and pressures to 5 characters so the values line up, e.g. 12.5 becomes "  12.5".
            this.lsTemp.Items.Clear();

            this.lsTemp.Items.Add(string.Format("1  : {0} °C", formatNumber(cascadeSystem.t1, 1, 6)));
            this.lsTemp.Items.Add(string.Format("2  : {0} °C", formatNumber(cascadeSystem.t2, 1, 6)));
            this.lsTemp.Items.Add(string.Format("3  : {0} °C", formatNumber(cascadeSystem.t3, 1, 6)));
            this.lsTemp.Items.Add(string.Format("4  : {0} °C", formatNumber(cascadeSystem.t4, 1, 6)));
            this.lsTemp.Items.Add(string.Format("5  : {0} °C", formatNumber(cascadeSystem.t5, 1, 6)));
            this.lsTemp.Items.Add(string.Format("6  : {0} °C", formatNumber(cascadeSystem.t6, 1, 6)));
            this.lsTemp.Items.Add(string.Format("7  : {0} °C", formatNumber(cascadeSystem.t7, 1, 6)));
            this.lsTemp.Items.Add(string.Format("8  : {0} °C", formatNumber(cascadeSystem.t8, 1, 6)));
            this.lsTemp.Items.Add(string.Format("9  : {0} °C", formatNumber(cascadeSystem.t9, 1, 6)));
            this.lsTemp.Items.Add(string.Format("10 : {0} °C", formatNumber(cascadeSystem.t10, 1, 6)));
            this.lsTemp.Items.Add(string.Format("11 : {0} °C", formatNumber(cascadeSystem.t11, 1, 6)));
            this.lsTemp.Items.Add(string.Format("12 : {0} °C", formatNumber(cascadeSystem.t12, 1, 6)));
            this.lsTemp.Items.Add(string.Format("13 : {0} °C", formatNumber(cascadeSystem.t13, 1, 6)));
            this.lsTemp.Items.Add(string.Format("14 : {0} °C", formatNumber(cascadeSystem.t14, 1, 6)));
            this.lsTemp.Items.Add(string.Format("15 : {0} °C", formatNumber(cascadeSystem.t15, 1, 6)));
            this.lsTemp.Items.Add(string.Format("16 : {0} °C", formatNumber(cascadeSystem.t16, 1, 6)));
            this.lsTemp.Items.Add(string.Format("LTLP : {0} bar", formatNumber(pressLowSuction, 2, 5)));
            this.lsTemp.Items.Add(string.Format("LTHP : {0} bar", formatNumber(pressLowDisc, 2, 5)));
            this.lsTemp.Items.Add(string.Format("MTLP : {0} bar", formatNumber(pressHighSuction, 2, 5)));
            this.lsTemp.Items.Add(string.Format("MTHP : {0} bar", formatNumber(pressHighDisc, 2, 5)));
        }

        private void btnShowTemp_Click(object sender, System.EventArgs e)
        {
            // Flips the temperature panel; the button text follows through showParametersPanel.
            toggleDisplayOfParametersPanel(tempPanel, btnShowTemp);
        }

        private void toggleDisplayOfParametersPanel(Panel pnl2Toggle, Button btn2Edit)
        {
            if (pnl2Toggle.Visible == true)
            {
                this.showParametersPanel(pnl2Toggle, btn2Edit, false);
            }
            else
            {
                this.showParametersPanel(pnl2Toggle, btn2Edit, true);
            }
        }

        private void showParametersPanel(Panel pnl, Button btn2Edit, bool display)
        {
            // Every visibility change refreshes btnShowTemp's text, so the label also matches when
            // computeCascade shows or hides the panel.
            pnl.Visible = display;
            //Set label for button which shows temperature
            this.updateLabelShowTempButton();
        }
        private void updateLabelShowTempButton()
        {
            if (this.tempPanel.Visible == true)
                this.btnShowTemp.Text = Resources.HideTemperatureLbl;
            else
                this.btnShowTemp.Text = Resources.ShowTemperatureLbl;
        }
              

        /// <summary>
        /// Two-argument calls bind to the overload below, because C# prefers a candidate that needs
        /// no default values; this one serves the three-argument calls. It builds a custom format
        /// with dps zeros after the point, so dps 1 gives "{0:####0.0}" and 12.5 becomes "12.5".
        /// The result is then padded on the left to pad characters.
        /// </summary>
        private static string formatNumber(double z, int dps = 2, int pad = 0)
        {
            var formatString = "{0:####0.";
            for (int i = 0; i < dps; i++) formatString += "0";
            formatString += "}";
            return string.Format(formatString, z).PadLeft(pad);
        }

        private void setLTdiagramLabels()
        {
            double evapC = (double)edLTevap.Value;
            double superheat = (double)edLTsuperheat.Value;
            double gain = (double)edLTgain.Value;
        }

        /// <summary>
        /// Serves every two-argument call. A negative dps is raised to 0 and the value goes through
        /// the standard F format, so 3.14159 gives "3.14" with dps 2 and "3" with dps 0. An empty
        /// result is replaced by a zero with dps decimals, such as "0.00". The separator follows
        /// the thread's current culture.
        /// </summary>
        private static string formatNumber(double z, int dps)
        {
            if (dps < 0) dps = 0;
            var output = string.Format("{0:F" + dps + "}", z).Trim();
            if (output.Length == 0)
            {
                if (dps == 0) output = "0";
                else
                {
                    output = "0.";
                    for (int i = 0; i < dps; i++) output += "0";
                }
            }
            return output;
        }   

        private void computeCascade()
        {
            // Central recalculation after every input, grid or type change. It rates the low-side
            // lists, gives fixed units their share of the load, solves the low side, and derives
            // the medium conditions from that result. It then rates and solves the medium side and
            // the whole system. Output appears only when both sides are complete and neither error
            // code reaches the failure threshold.
            this.cascadeSystem.ProgramInput = this.inputParams;

            // Hidden first so an unfinished or failed run leaves no results visible; both export
            // methods check this visibility before exporting.
            outputGroup.Visible = false;
            ltSideManager.OpCond = this.cascadeSystem.getLTConditions();
            ltSideManager.ClearError();
           
            /// Computing low section
            
            setDefaultPackItemData(this.listLTvariable, ltSideManager.OpCond, Side.LowTemp);
            setDefaultPackItemData(this.listLTfixed, ltSideManager.OpCond, Side.LowTemp);
            // The side error is taken from the freshly rated models before any selection logic
            // runs.
            ltSideManager.setErrorFromModels();
            
            // Once the variable grid was clicked, each fixed model is fitted to the load the
            // chosen variable model does not cover. Example: required 20 and a variable model with
            // maximum 8 pass 12 to AdjustPackItemToRequirement; with None selected the whole 20 is
            // passed.
            if (ltVariableHasBeenClicked)
            {
                double power = inputParams.LT_RequiredEvapCapacity;
                if (null != ltSideManager.getModel(PackType.Variable))    
                {
                    power -= ltSideManager.getModel(PackType.Variable).maxCapacity;
                }
               
                foreach (PackItem pi in listLTfixed)
                {
                    this.cascadeSystem.AdjustPackItemToRequirement(pi, ltSideManager.OpCond, power, ComputationBasis.Capacity);
                }
            }

            // Nothing on the medium side is rated until the low side is complete, because the
            // medium conditions come from the low-side solution.
            if (ltSideManager.hasCompleteSelection())
            {
                // The engine receives the manager's selected models and solves the low side with
                // the same conditions the list ratings used.
                this.cascadeSystem.AssignSidePack(Side.LowTemp, ltSideManager.getModels());
                this.cascadeSystem.calculateSide(Side.LowTemp, ltSideManager.OpCond);
                
                //sets input parameter
                mtSideManager.OpCond = this.cascadeSystem.getMTConditions();
                mtSideManager.ClearError();
                setDefaultPackItemData(this.listMTvariable, mtSideManager.OpCond, Side.MediumTemp);
                setDefaultPackItemData(this.listMTfixed, mtSideManager.OpCond, Side.MediumTemp);
                mtSideManager.setErrorFromModels();

                if (mtVariableHasBeenClicked)
                {
                    // The medium requirement is read from the engine after the low side was
                    // solved, not from edMTduty directly.
                    double power = this.cascadeSystem.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);

                    if (null != mtSideManager.getModel(PackType.Variable))
                    {
                        power -= mtSideManager.getModel(PackType.Variable).maxCapacity;
                    }
                    
                    foreach (PackItem pi in listMTfixed)
                    {
                        this.cascadeSystem.AdjustPackItemToRequirement(pi, mtSideManager.OpCond, power, ComputationBasis.Capacity);
                    }
                }

                // A medium side with no model at all is treated as incomplete even if the manager
                // reports a complete selection.
                if (mtSideManager.hasCompleteSelection() && !mtSideManager.hasNoModelSelected())
                {
                    this.cascadeSystem.AssignSidePack(Side.MediumTemp, mtSideManager.getModels());
                    this.cascadeSystem.calculateSide(Side.MediumTemp, mtSideManager.OpCond);

                    //Overall
                    this.cascadeSystem.calculateOverAllSystem();
                  
                    // Output, tooltips and the temperature button share one condition, so they
                    // appear and disappear together.
                    this.outputGroup.Visible = !IsErrorCondition;
                    tt_Point1.Active = !IsErrorCondition;
                    btnShowTemp.Enabled = !IsErrorCondition;

                    if (!IsErrorCondition)
                    {
                        this.OutputSummary();
                        this.showParametersPanel(tempPanel, btnShowTemp, true);
                    }
                }
            }

            // This also runs when the low side was incomplete, so a low-side rating failure is
            // shown even though no medium work was done.
            if (IsErrorCondition)
            {
                ltSideManager.ShowError();
                mtSideManager.ShowError();

                this.showParametersPanel(tempPanel, btnShowTemp, false);
            }

            // All four grids redraw so CellPainting picks up the new ratings, selections and error
            // colours.
            boxLTvariable.Refresh();
            boxLTfixed.Refresh();
            boxMTvariable.Refresh();
            boxMTfixed.Refresh();
        }

        //-- EVENT STUFF
        private void boxLTvariable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Owner-draws the low-side variable grid from listLTvariable. Rows below Count are
            // models, the row at Count is the None entry, and header cells (row -1) get default
            // painting. A selected row is yellow on dark blue, and a failed model gets red text
            // that overrides the yellow.
            if (e.RowIndex >= 0 && e.RowIndex < listLTvariable.Count)
            {
                Rectangle cellBounds = e.CellBounds;
                PackItem pi = listLTvariable[e.RowIndex];
                bool isSelected = pi == ltSideManager.getModel(PackType.Variable);

                Brush txtBrush = Brushes.Black;
                Brush bkBrush = Brushes.White;

                if (isSelected)
                {
                    txtBrush = Brushes.Yellow;
                    bkBrush = Brushes.DarkBlue;
                }

                if (pi.ErrorCode >= Constant.ErrorModelTooSmall)
                {
                    txtBrush = Brushes.Red;
                }

                e.Graphics.FillRectangle(bkBrush, e.CellBounds);

                // Columns are 0 model name, 1 speed, 2 capacity, 3 maximum capacity.
                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(pi.comp.modelName, boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 1)
                {
                    // The selected model shows its current speed and the others their maximum.
                    // Nothing is drawn at zero, so failed models leave the cell blank. The unit is
                    // Hz for variable-speed models and % otherwise, e.g. 60 becomes "60 Hz".
                    double s = pi.maxSpeed;  
                    if (isSelected)
                    {
                        s = pi.speedload;
                    }
                    
                    if (s > 0)
                    {
                        string unit = " %";
                        if (pi.comp.isVariableSpeed())
                        {
                            unit = " Hz";
                        }

                        e.Graphics.DrawString(formatNumber(s, 0) + unit, boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    }
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 2)
                {
                    // Current capacity for the selected model, maximum capacity for the others.
                    double c = 0;
                    if (isSelected)
                    {
                        c = pi.capacity;
                    }
                    else
                    {
                        c = pi.maxCapacity;
                    }
                    e.Graphics.DrawString(formatNumber(c, 2), boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 3)
                {
                    e.Graphics.DrawString(formatNumber(pi.maxCapacity, 2), boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
            }
            else if (e.RowIndex == listLTvariable.Count)
            {
                Rectangle cellBounds = e.CellBounds;
                // The None row counts as selected when no variable model is set, but it is
                // highlighted only after the grid was clicked, so a fresh form shows no choice.
                bool isSelected = null == ltSideManager.getModel(PackType.Variable);

                Brush txtBrush = Brushes.Black;
                Brush bkBrush = Brushes.White;

                if (isSelected && ltVariableHasBeenClicked)
                {
                    txtBrush = Brushes.Yellow;
                    bkBrush = Brushes.DarkBlue;
                }

                e.Graphics.FillRectangle(bkBrush, e.CellBounds);

                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(Resources.ResourceManager.GetString("ItemNone"), boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                }

                e.Handled = true;
            }
        }

        private void boxLTfixed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Owner-draws the low-side fixed grid, leaving rows outside the list to default
            // painting. Text uses the variable grid's font, which Setup sets to the same font.
            if (e.RowIndex >= 0 && e.RowIndex < listLTfixed.Count)
            {
                Rectangle cellBounds = e.CellBounds;
                PackItem pi = listLTfixed[e.RowIndex];
                bool isSelected = pi == ltSideManager.getModel(PackType.Fixed);

                Brush txtBrush = Brushes.Black;
                Brush bkBrush = Brushes.White;

                if (isSelected)
                {
                    txtBrush = Brushes.Yellow;
                    bkBrush = Brushes.DarkBlue;
                }

                if (pi.ErrorCode >= Constant.ErrorModelTooSmall)
                {
                    txtBrush = Brushes.Red;
                }

                e.Graphics.FillRectangle(bkBrush, e.CellBounds);

                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(pi.comp.modelName, boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 1)
                {
                    e.Graphics.DrawString(formatNumber(pi.capacity, 2), boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 2)
                {
                    if (pi.chosenNumber > 0)
                    {
                        e.Graphics.DrawString(formatNumber(pi.chosenNumber, 0), boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    }
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 3)
                {
                    // Example: 5.2 per unit with chosenNumber 3 draws "3" in the count column and
                    // "15.60" as total. A zero count leaves the count cell blank but still draws a
                    // total of 0.00.
                    e.Graphics.DrawString(formatNumber(pi.capacity * pi.chosenNumber, 2), boxLTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
            }
        }

        private void boxMTvariable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The background is painted for every cell first, header row included, before the
            // owner drawing below. Unlike the low-side grid, capacity is drawn only when above
            // zero.
            e.PaintBackground(e.ClipBounds, false);   
            if (e.RowIndex >= 0 && e.RowIndex < listMTvariable.Count)
            {
                Rectangle cellBounds = e.CellBounds;
                PackItem pi = listMTvariable[e.RowIndex];
                bool isSelected = pi == mtSideManager.getModel(PackType.Variable);

                 Brush txtBrush = Brushes.Black;
                Brush bkBrush = Brushes.White;

                 if (isSelected)
                {
                    txtBrush = Brushes.Yellow;
                    bkBrush = Brushes.DarkBlue;
                }

                if (pi.ErrorCode >= Constant.ErrorModelTooSmall)
                {
                    txtBrush = Brushes.Red;
                }

                e.Graphics.FillRectangle(bkBrush, e.CellBounds);

                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(pi.comp.modelName, boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 1)
                {
                    double s = 0;
                    if (isSelected)
                    {
                        s = pi.speedload;
                    }
                    else
                    {
                        s = pi.maxSpeed;
                    }
                    
                    if (s > 0)
                    {
                        string unit = " %";
                        if (pi.comp.isVariableSpeed())
                        {
                            unit = " Hz";
                        }

                        e.Graphics.DrawString(string.Format("{0}{1}", formatNumber(s, 0), unit), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    }
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 2)
                {
                    double c = 0;
                    if (isSelected)
                    {
                        c = pi.capacity;
                    }
                    else
                    {
                        c = pi.maxCapacity;
                    }
                    if (c > 0)
                    {
                        e.Graphics.DrawString(formatNumber(c, 2), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    }
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 3)
                {
                    e.Graphics.DrawString(formatNumber(pi.maxCapacity, 2), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
            }
            else if (e.RowIndex == listMTvariable.Count)
            {
                Rectangle cellBounds = e.CellBounds;
                // Same None-row rule as on the low side, tied to mtVariableHasBeenClicked.
                bool isSelected = null == mtSideManager.getModel(PackType.Variable);

                Brush txtBrush = Brushes.Black;
                Brush bkBrush = Brushes.White;

                if (isSelected && mtVariableHasBeenClicked)
                {
                    txtBrush = Brushes.Yellow;
                    bkBrush = Brushes.DarkBlue;
                }

                e.Graphics.FillRectangle(bkBrush, e.CellBounds);

                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(Resources.ResourceManager.GetString("ItemNone"), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                }

                e.Handled = true;
            }
        }

        private void boxMTfixed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Mirrors boxLTfixed_CellPainting for listMTfixed, drawing with the medium variable
            // grid's font.
            if (e.RowIndex >= 0 && e.RowIndex < listMTfixed.Count)
            {
                Rectangle cellBounds = e.CellBounds;
                PackItem pi = listMTfixed[e.RowIndex];
                bool isSelected = pi == mtSideManager.getModel(PackType.Fixed);

                Brush txtBrush = Brushes.Black;
                Brush bkBrush = Brushes.White;

                if (isSelected)
                {
                    txtBrush = Brushes.Yellow;
                    bkBrush = Brushes.DarkBlue;
                }

                if (pi.ErrorCode >= Constant.ErrorModelTooSmall)
                {
                    txtBrush = Brushes.Red;
                }

                e.Graphics.FillRectangle(bkBrush, e.CellBounds);

                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(pi.comp.modelName, boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 1)
                {
                    e.Graphics.DrawString(formatNumber(pi.capacity, 2), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 2)
                {
                    if (pi.chosenNumber > 0)
                    {
                        e.Graphics.DrawString(formatNumber(pi.chosenNumber, 0), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    }
                    e.Handled = true;
                }
                else if (e.ColumnIndex == 3)
                {
                    e.Graphics.DrawString(formatNumber(pi.capacity * pi.chosenNumber, 2), boxMTvariable.Font, txtBrush, cellBounds.Left + 2, cellBounds.Top + 2);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Records a low-side variable choice and recomputes. Any row index outside the model list
        /// clears the variable model, including the None row and the header at -1.
        /// </summary>
        private void boxLTvariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            // After a compressor-type switch, a variable click discards all earlier selections of
            // the side; the flag stays set until a fixed row is clicked.
            if (ltCompressorTypeHasBeenChanged)
            {
                ltSideManager.removeModels();
            }

            ltVariableHasBeenClicked = true;

            if (e.RowIndex >= 0 && e.RowIndex < listLTvariable.Count)
            {
                PackItem pi = listLTvariable[e.RowIndex];

                // Clicking the already selected model changes nothing here but still recomputes
                // below.
                if (pi != ltSideManager.getModel(PackType.Variable))
                {
                    ltSideManager.setModel(PackType.Variable, pi);

                    this.boxLTvariable.Refresh();
                    this.boxLTfixed.Refresh();
                }
            }
            else
            {
                ltSideManager.setModel(PackType.Variable, null);

                //cannot remove all models so it resets one of the item if no model
                if (ltSideManager.hasCompleteSelection() && ltSideManager.hasNoModelSelected())
                {
                    // Resets the manager and then records the None choice again for the variable
                    // slot.
                    ltSideManager.removeModels();
                    ltSideManager.setModel(PackType.Variable, null);
                }
                this.boxLTvariable.Refresh();
                this.boxLTfixed.Refresh();
            }

            computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        private void boxLTfixed_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);
            // A fixed click ends the type-switch state, so later variable clicks keep this fixed
            // choice.
            ltfixedHasBeenClicked = true;
            ltCompressorTypeHasBeenChanged = false;

            if (e.RowIndex >= 0 && e.RowIndex < listLTfixed.Count)
            {
                PackItem pi = listLTfixed[e.RowIndex];

                if (pi != ltSideManager.getModel(PackType.Fixed))
                {
                    ltSideManager.setModel(PackType.Fixed, pi);

                    this.boxLTfixed.Refresh();
                    this.boxLTvariable.Refresh();
                }
            }
            computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Same flow as the low-side handler, except that only the None row at index Count clears
        /// the variable model; a header click (row -1) leaves the selection as it is.
        /// </summary>
        private void boxMTvariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            if (mtCompressorTypeHasBeenChanged)
            {
                mtSideManager.removeModels();
            }

            mtVariableHasBeenClicked = true;

            if (e.RowIndex >= 0 && e.RowIndex < listMTvariable.Count)
            {
                PackItem pi = listMTvariable[e.RowIndex];

                if (pi != mtSideManager.getModel(PackType.Variable))
                {
                    mtSideManager.setModel(PackType.Variable, pi);

                    this.boxMTvariable.Refresh();
                    this.boxMTfixed.Refresh();
                }
            }
            else if (e.RowIndex == listMTvariable.Count)
            {
                mtSideManager.setModel(PackType.Variable, null);

                //cannot remove all models so it resets one of the item if no model
                // fix bug where both list are empty
                if (mtSideManager.hasCompleteSelection() && mtSideManager.hasNoModelSelected())
                {
                    mtSideManager.removeModels();
                    mtSideManager.setModel(PackType.Variable, null);
                }

                this.boxMTvariable.Refresh();
                this.boxMTfixed.Refresh();
            }

            computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Mirrors boxLTfixed_CellClick for the medium side.
        /// </summary>
        private void boxMTfixed_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);
            mtfixedHasBeenClicked = true;
            mtCompressorTypeHasBeenChanged = false;
            if (e.RowIndex >= 0 && e.RowIndex < listMTfixed.Count)
            {
                PackItem pi = listMTfixed[e.RowIndex];
                if (pi != mtSideManager.getModel(PackType.Fixed))
                {
                    mtSideManager.setModel(PackType.Fixed, pi);

                    this.boxMTfixed.Refresh();
                    this.boxMTvariable.Refresh();
                }
            }
            computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Switching the medium refrigerant drops both medium selections and rebuilds the medium
        /// lists, which only hold compressors of the selected refrigerant. SetMTbox already
        /// computes once, and the final computeCascade runs again after the circuit label is
        /// updated.
        /// </summary>
        private void boxRefrig_SelectedIndexChanged(object sender, EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            this.inputParams.MT_Refrigerant = this.boxRefrig.SelectedItem as Refrigerant;
            mtSideManager.ClearError();
            mtSideManager.removeModels();
            SetMTbox();

            if (inputParams.MT_Refrigerant != null)
            {
                this.lb_HighStageRefrigerantLabel.Text = inputParams.MT_Refrigerant.name;
            }
            else
            {
                this.lb_HighStageRefrigerantLabel.Text = String.Empty;
            }


            computeCascade();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Writes the condensing temperature to lblT7, then hands the input update and recompute to
        /// LtInputDataChanged.
        /// </summary>
        private void edLtCondTemp_ValueChanged(object sender, EventArgs e)
        {
            this.lblT7.Text = formatNumber((double)this.edLtCondTemp.Value, 2);
            this.LtInputDataChanged(sender, e);
        }

        /// <summary>
        /// Checking one radio button unchecks the other and raises CheckedChanged on both, so each
        /// handler acts only for the button that became checked. The side's selections are dropped
        /// and setLTbox rebuilds the lists, then computeCascade runs, since setLTbox does not
        /// compute itself.
        /// </summary>
        private void radScrollLT_CheckedChanged(object sender, EventArgs e)
        {
            if (radScrollLT.Checked)
            {
                ltCompressorTypeHasBeenChanged = true;
                _cursorManager.Set(this, Cursors.WaitCursor);

                ltSideManager.removeModels();
                ltSideManager.setModel(PackType.Variable, null);

                setLTbox();
                computeCascade();
                _cursorManager.Set(this, Cursors.Default);
            }
        }

        /// <summary>
        /// Same as radScrollLT_CheckedChanged for the stream type.
        /// </summary>
        private void radStreamLT_CheckedChanged(object sender, EventArgs e)
        {
            if (radStreamLT.Checked)
            {
                ltCompressorTypeHasBeenChanged = true;
                _cursorManager.Set(this, Cursors.WaitCursor);
                ltSideManager.removeModels();
                ltSideManager.setModel(PackType.Variable, null);

                setLTbox();
                computeCascade();
                _cursorManager.Set(this, Cursors.Default);
            }
        }

        /// <summary>
        /// Medium-side counterpart of radScrollLT_CheckedChanged; there is no computeCascade call
        /// here because SetMTbox ends with one.
        /// </summary>
        private void radScrollMT_CheckedChanged(object sender, EventArgs e)
        {
            if (radScrollMT.Checked)
            {
                mtCompressorTypeHasBeenChanged = true;
                _cursorManager.Set(this, Cursors.WaitCursor);
                mtSideManager.removeModels();
                mtSideManager.setModel(PackType.Variable, null);

                SetMTbox();
                
                _cursorManager.Set(this, Cursors.Default);
            }

        }

        private void radStreamMT_CheckedChanged(object sender, EventArgs e)
        {
            if (radStreamMT.Checked)
            {
                mtCompressorTypeHasBeenChanged = true;
                _cursorManager.Set(this, Cursors.WaitCursor);
                mtSideManager.removeModels();

                mtSideManager.setModel(PackType.Variable, null);

                SetMTbox();
                
                _cursorManager.Set(this, Cursors.Default);
            }
        }
        
        /// <summary>
        /// With a loaded document the FileOk handler is called directly with the stored path,
        /// skipping the dialog. Otherwise a null project name first opens the details dialog, and
        /// the save dialog runs only if it returns OK. The actual write happens in
        /// saveFileDialog1_FileOk once the user confirms a path.
        /// </summary>
        private void saveFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (hasDocumentLoaded)
            {
                this.saveFileDialog1.FileName = this.currentDocument;
                this.saveFileDialog1_FileOk(sender, new System.ComponentModel.CancelEventArgs());
            }
            else
            {
                if (cpd.currentProjectName == null)
                {
                    if (MessageBox.Show(Resources.SaveProjectDetailsFirst) == DialogResult.OK)
                    {
                        var pd = new ProjectDetails(ref cpd, ref this.CurrentLanguage);
                        if (pd.ShowDialog() == DialogResult.OK)
                        {
                            this.saveFileDialog1.ShowDialog();
                        }
                    }
                }
                else
                {
                    this.saveFileDialog1.ShowDialog();
                }
            }
           
            
        }

        /// <summary>
        /// WinForms passes HandledMouseEventArgs for wheel events. Marking it handled stops the
        /// NumericUpDown from stepping, so scrolling over a field cannot change an input and
        /// trigger a recompute.
        /// </summary>
        private void numericField_MouseWheel(object sender, MouseEventArgs e)
        {
            // Do nothing, therefore, disable the MouseWheel event
            ((HandledMouseEventArgs)e).Handled = true;
        }

     
        /// <summary>
        /// Collects inputs, compressor types, selected model names and project and user details
        /// into a SaveXMLItem and writes it to saveFileDialog1.FileName. Each parameter is stored
        /// as "ControlName:Value", e.g. "edLTduty:20", which openAndLoadProjectFile splits on ':'
        /// to find the control again.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveXMLItem saveConfigurations = new SaveXMLItem();

            //LT Variable Parameters
            ArrayList listLTParam = new ArrayList();
            ArrayList listMTParam = new ArrayList();

            // openAndLoadProjectFile rejects files whose system type is not Cascade or whose
            // template version differs from the 600 written below.
            saveConfigurations.systemType = Enums.System.Cascade.ToString();
           
            //reassigned to the new definition
            saveConfigurations.templateVersion = 600;


            // Only direct children of grpLT tagged paramlist are stored, and the cast requires
            // each of them to be a NumericUpDown.
            foreach (Control sidePanel in grpLT.Controls)
            {
                if (sidePanel.Tag == "paramlist")
                {
                    NumericUpDown edValue = (NumericUpDown)sidePanel;
                    listLTParam.Add(sidePanel.Name + ":" + edValue.Value);
                }
            }

            saveConfigurations.listLTParam = listLTParam;

            // The saved model comes from the grid's current row, not from ltSideManager, and a row
            // index at or past the list count means the None row. Nothing is stored unless the
            // grid was clicked since the last reset.
            if (ltVariableHasBeenClicked)
            {
                if (boxLTvariable.CurrentRow.Index >= this.listLTvariable.Count)
                {
                    saveConfigurations.selLTVar = "None";
                }
                else
                {
                    saveConfigurations.selLTVar = listLTvariable[boxLTvariable.CurrentRow.Index].comp.modelName;
                }
            }

            // Needs a current row in boxLTfixed, which the recorded click provides.
            if (ltfixedHasBeenClicked)
            {
                saveConfigurations.selLTFix = listLTfixed[boxLTfixed.CurrentRow.Index].comp.modelName;
            }
            saveConfigurations.selScrollStreamLT = radScrollLT.Checked?"Scroll":"Stream";


            // In grpMT the refrigerant combo box also carries the paramlist tag, so its display
            // text is saved; every other tagged control is a NumericUpDown.
            foreach (Control sidePanel in this.grpMT.Controls)
            {
                if (sidePanel.Tag == "paramlist")
                {
                    if (sidePanel.GetType() == typeof(ComboBox))
                    {
                        ComboBox box = (ComboBox)sidePanel;
                        listMTParam.Add(box.Name + ":" + box.Text);
                    }
                    else 
                    {
                        NumericUpDown edValue = (NumericUpDown)sidePanel;
                        listMTParam.Add(sidePanel.Name + ":" + edValue.Value);
                    }
                }
            }

            saveConfigurations.listMTParam = listMTParam;

            if (mtVariableHasBeenClicked)
            {
                if (boxMTvariable.CurrentRow.Index >= this.listMTvariable.Count)
                {
                    saveConfigurations.selMTVar = "None";
                }
                else
                {
                    saveConfigurations.selMTVar = listMTvariable[boxMTvariable.CurrentRow.Index].comp.modelName;
                }
            }

            if (mtfixedHasBeenClicked)
            {
                saveConfigurations.selMTFix = listMTfixed[boxMTfixed.CurrentRow.Index].comp.modelName;
            }
            saveConfigurations.selScrollStreamMT = radScrollMT.Checked?"Scroll":"Stream";

            //Save the details like  Project Name, User Name, Customer Name
            ArrayList cprojectdetails = new ArrayList();

            // Eleven project fields in a fixed order; openAndLoadProjectFile reads them back by
            // index 0 to 10, so the order must match there.
            cprojectdetails.Add(cpd.currentProjectName);
            cprojectdetails.Add(cpd.currentCustomerName);
            cprojectdetails.Add(cpd.currentProjectAddress1);
            cprojectdetails.Add(cpd.currentProjectAddress2);
            cprojectdetails.Add(cpd.currentProjectAddress3);
            cprojectdetails.Add(cpd.currentProjectContact);
            cprojectdetails.Add(cpd.currentProjectEmail);
            cprojectdetails.Add(cpd.currentProjectTelephone);
            cprojectdetails.Add(cpd.currentProjectRemarks);
            cprojectdetails.Add(cpd.currentProjectPostalZipCode);
            cprojectdetails.Add(cpd.currentProjectCountry);

            ArrayList cuserdetails = new ArrayList();

            // Nine user fields, read back by index 0 to 8 on open.
            cuserdetails.Add(cud.currentUserName);
            cuserdetails.Add(cud.currentUserAddress1);
            cuserdetails.Add(cud.currentUserAddress2);
            cuserdetails.Add(cud.currentUserAddress3);
            cuserdetails.Add(cud.currentUserContact);
            cuserdetails.Add(cud.currentUserEmail);
            cuserdetails.Add(cud.currentUserTelephone);
            cuserdetails.Add(cud.currentUserPostalZipCode);
            cuserdetails.Add(cud.currentUserCountry);

            saveConfigurations.projectDetails = cprojectdetails;
            saveConfigurations.userDetails = cuserdetails;

            SaveValues(this.saveFileDialog1, saveConfigurations);
        }

        /// <summary>
        /// Serializes the item as XML to the dialog's file name, replacing any existing file. It
        /// then makes that file the current document, so later plain saves skip the dialog, and
        /// clears the dirty flag.
        /// </summary>
        public void SaveValues(SaveFileDialog fileDialog, SaveXMLItem s)
        {
            XmlSerializer x = new XmlSerializer(typeof(SaveXMLItem));

            string file = fileDialog.FileName;
            FileStream fs = System.IO.File.Create(file);
            x.Serialize(fs, s);
            fs.Close();

            MessageBox.Show(Resources.ReportSuccessfullySaved);
            currentDocument = file;
            hasDocumentLoaded = true;
            _isDirty = false;
        }

        /// <summary>
        /// Resets the form, then restores a saved project: inputs, compressor types, model
        /// selections by replaying grid clicks, and project and user details. Each value assignment
        /// raises the controls' change handlers, so the form recomputes as values arrive.
        /// </summary>
        private void openAndLoadProjectFile()
        {
            _cursorManager.Set(this, Cursors.WaitCursor);
            this.refreshPage();

            XmlSerializer x = new XmlSerializer(typeof(SaveXMLItem));
            System.IO.StreamReader openfile = new System.IO.StreamReader(openFileDialog1.FileName);
            XmlSerializer y = new XmlSerializer(typeof(SaveXMLItem));
            SaveXMLItem parameters;

            parameters = (SaveXMLItem)x.Deserialize(openfile);
            openfile.Close();

            // A zero template version marks a file without version data: the user is warned but
            // loading goes on. Any other version than 600, or a system type other than Cascade,
            // stops the load.
            if (parameters.templateVersion != 0)
            {
                if (parameters.templateVersion.Equals(600) == false)
                {
                    //“Cannot open older or newer version project”
                    MessageBox.Show(Resources.ProjectVersionNotMatch);
                    _cursorManager.Set(this, Cursors.Default);
                    return;
                }
                else if (parameters.systemType.Equals(Enums.System.Cascade.ToString()) == false)
                {
                    //This project file not for selective cascade system
                    MessageBox.Show(string.Format(Resources.ProjectSystemNotMatch, Enums.System.Cascade.ToString()));
                    _cursorManager.Set(this, Cursors.Default);
                    return;
                }
            }
            else
            {
                MessageBox.Show(Resources.ProjectOutOfDate);
            }

            ArrayList listLTParam = parameters.listLTParam;
            ArrayList listMTParam = parameters.listMTParam;

            // Each entry is split on ':' into control name and value, and names not found in grpLT
            // are skipped. decimal.Parse reads the value with the current culture.
            for (int i = 0; i < listLTParam.Count; i++)
            {
                string[] values = listLTParam[i].ToString().Split(':');
                if (grpLT.Controls.Find(values[0].ToString(), true).Length != 0)
                {
                    NumericUpDown edValue = (NumericUpDown)grpLT.Controls[values[0]];
                    edValue.Value = decimal.Parse(values[1].ToString());
                }

            }

            // Setting the combo box text selects the refrigerant whose display text matches the
            // saved name, which raises boxRefrig_SelectedIndexChanged when the selection changes.
            for (int i = 0; i < listMTParam.Count; i++)
            {
                string[] values = listMTParam[i].ToString().Split(':');
                if (grpMT.Controls.Find(values[0].ToString(), true).Length != 0)
                {
                    if (grpMT.Controls[values[0]].GetType() == typeof(ComboBox))
                    {
                        ComboBox box = (ComboBox)this.grpMT.Controls[values[0]];
                        box.Text = values[1].ToString();
                    }
                    else
                    {
                        NumericUpDown edValue = (NumericUpDown)this.grpMT.Controls[values[0]];
                        edValue.Value = decimal.Parse(values[1].ToString());
                    }
                }
            }

            // Set after the numeric inputs: checking a type radio button rebuilds that side's
            // lists and drops its selections, so selections can only be replayed afterwards.
            radScrollLT.Checked = (parameters.selScrollStreamLT == "Scroll") ? true : false;
            radStreamLT.Checked = (parameters.selScrollStreamLT == "Stream") ? true : false;

            radScrollMT.Checked = (parameters.selScrollStreamMT == "Scroll") ? true : false;
            radStreamMT.Checked = (parameters.selScrollStreamMT == "Stream") ? true : false;

            // Selections are replayed through the click handlers with synthetic arguments (column
            // 0, the saved row), so flags, manager and computeCascade behave as for a real click.
            // CurrentCell is set as well so a later save reads the same row. Names no longer in a
            // list are skipped without notice.
            if (parameters.selLTVar != null)
            {
                
                if (parameters.selLTVar == "None")
                {
                    // For None the row index equals the list count, the extra painted row.
                    boxLTvariable_CellClick(this.boxLTvariable, new DataGridViewCellEventArgs(0, listLTvariable.Count));
                    this.boxLTvariable.CurrentCell = this.boxLTvariable.Rows[listLTvariable.Count].Cells[0];
                }
                else
                {
                    for (int z = 0; z < listLTvariable.Count; z++)
                    {
                        if (parameters.selLTVar == listLTvariable[z].comp.modelName)
                        {
                            boxLTvariable_CellClick(this.boxLTvariable, new DataGridViewCellEventArgs(0, z));
                            this.boxLTvariable.CurrentCell = this.boxLTvariable.Rows[z].Cells[0];
                            break;
                        }
                    }
                }
            }

            if (parameters.selLTFix != null)
            {
                for (int z = 0; z < listLTfixed.Count; z++)
                {
                    if (parameters.selLTFix == listLTfixed[z].comp.modelName)
                    {
                        boxLTfixed_CellClick(this.boxLTfixed, new DataGridViewCellEventArgs(0, z));
                        this.boxLTfixed.CurrentCell = this.boxLTfixed.Rows[z].Cells[0];
                        break;
                    }
                }
            }

            // The medium side is replayed after the low side because its conditions need a
            // complete low-side selection.
            if (parameters.selMTVar != null)
            {
                if (parameters.selMTVar == "None")
                {
                    boxMTvariable_CellClick(this.boxMTvariable, new DataGridViewCellEventArgs(0, listMTvariable.Count));
                    this.boxMTvariable.CurrentCell = this.boxMTvariable.Rows[listMTvariable.Count].Cells[0];
                }
                else
                {
                    for (int z = 0; z < listMTvariable.Count; z++)
                    {
                        if (parameters.selMTVar == listMTvariable[z].comp.modelName)
                        {
                            boxMTvariable_CellClick(this.boxMTvariable, new DataGridViewCellEventArgs(0, z));
                            this.boxMTvariable.CurrentCell = this.boxMTvariable.Rows[z].Cells[0];
                            break;
                        }
                    }
                }
            }
            if (parameters.selMTFix != null)
            {
                for (int z = 0; z < listMTfixed.Count; z++)
                {
                    if (parameters.selMTFix == listMTfixed[z].comp.modelName)
                    {
                        boxMTfixed_CellClick(this.boxMTfixed, new DataGridViewCellEventArgs(0, z));
                        this.boxMTfixed.CurrentCell = this.boxMTfixed.Rows[z].Cells[0];
                        break;
                    }
                }
            }

            //Get project details
            ArrayList projectDetails = parameters.projectDetails;
            // A non-empty list must hold all eleven entries, since indexes up to 10 are read; null
            // entries become empty strings.
            if (projectDetails.Count > 0)
            {
                cpd.currentProjectName = projectDetails[0] == null ? "" : projectDetails[0].ToString();
                cpd.currentCustomerName = projectDetails[1] == null ? "" : projectDetails[1].ToString();
                cpd.currentProjectAddress1 = projectDetails[2] == null ? "" : projectDetails[2].ToString();
                cpd.currentProjectAddress2 = projectDetails[3] == null ? "" : projectDetails[3].ToString();
                cpd.currentProjectAddress3 = projectDetails[4] == null ? "" : projectDetails[4].ToString();
                cpd.currentProjectContact = projectDetails[5] == null ? "" : projectDetails[5].ToString();
                cpd.currentProjectEmail = projectDetails[6] == null ? "" : projectDetails[6].ToString();
                cpd.currentProjectTelephone = projectDetails[7] == null ? "" : projectDetails[7].ToString();
                cpd.currentProjectRemarks = projectDetails[8] == null ? "" : projectDetails[8].ToString();
                cpd.currentProjectPostalZipCode = projectDetails[9] == null ? "" : projectDetails[9].ToString();
                cpd.currentProjectCountry = projectDetails[10] == null ? "" : projectDetails[10].ToString();
            }

            ArrayList userDetails = parameters.userDetails;
            // Same rule for user details, with nine entries.
            if (userDetails.Count > 0)
            {
                cud.currentUserName = userDetails[0] == null ? "" : userDetails[0].ToString();
                cud.currentUserAddress1 = userDetails[1] == null ? "" : userDetails[1].ToString();
                cud.currentUserAddress2 = userDetails[2] == null ? "" : userDetails[2].ToString();
                cud.currentUserAddress3 = userDetails[3] == null ? "" : userDetails[3].ToString();
                cud.currentUserContact = userDetails[4] == null ? "" : userDetails[4].ToString();
                cud.currentUserEmail = userDetails[5] == null ? "" : userDetails[5].ToString();
                cud.currentUserTelephone = userDetails[6] == null ? "" : userDetails[6].ToString();
                cud.currentUserPostalZipCode = userDetails[7] == null ? "" : userDetails[7].ToString();
                cud.currentUserCountry = userDetails[8] == null ? "" : userDetails[8].ToString();
            }

            // From here on, plain saves go straight back to the opened file.
            hasDocumentLoaded = true;

            this.currentDocument = openFileDialog1.FileName;
            _cursorManager.Set(this, Cursors.Default); 
        }
        private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = openFileDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                openAndLoadProjectFile();
            }      
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetUICulture("en");
        }

        private void refreshOutput()
        {
            this.OutputSummary();
        }

        private void frenchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetUICulture("fr");
        }

        private void germanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetUICulture("de");
        }
      
        /// <summary>
        /// Maps the short code to a culture: fr to fr-FR, de to de-DE and anything else to en-US,
        /// while CurrentLanguage keeps the short form. Only the UI culture changes, so number
        /// formatting still follows the thread's current culture. Resources are reapplied to every
        /// control, then the button, error and output texts are rebuilt.
        /// </summary>
        private void SetUICulture(string language)
        {
            CurrentLanguage = language;
            switch (language)
            { 
                case "fr":
                    language = "fr-FR";
                    break;
                case "de":
                    language = "de-DE";
                    break;
                default:
                    language = "en-US";
                    break;            
            }

            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            ApplyResourceToControl(new ComponentResourceManager(this.GetType()), this);

            this.updateLabelShowTempButton();
            this.refreshErrorMsg();
            this.refreshOutput();
        }

        /// <summary>
        /// Maps each side's error code to a resource key through OutputSummary.GetErrorMessage and
        /// shows the localized text.
        /// </summary>
        private void refreshErrorMsg()
        {
            this.lb_mtError.Text = Resources.ResourceManager.GetString(R744Booster.OutputSummary.GetErrorMessage(mtSideManager.ErrorCode));
            this.lb_error.Text = Resources.ResourceManager.GetString(R744Booster.OutputSummary.GetErrorMessage(ltSideManager.ErrorCode));
        }

        /// <summary>
        /// Recursively applies the resources for the current application <see cref="Thread.CurrentUICulture"/> to all the controls of the specified <see cref="Control"/>.
        /// </summary>
        /// <param name="res">The <see cref="ComponentResourceManager"/> class.</param>
        /// <param name="control">The control to apply the resources for.</param>
        private static void ApplyResourceToControl(ComponentResourceManager res, Control control)
        {
            // Walks the control tree depth first, setting each control's Text from the resource
            // named "Name.Text" and keeping the old text when the key is missing. The title is set
            // only for a control whose direct base type is Form, as HybridForm's is.
            if (control.GetType().BaseType == typeof(Form))
            {
                control.Text = res.GetString("$this.Text");
            }

            foreach (Control childControl in control.Controls)
            {
                ApplyResourceToControl(res, childControl);
                childControl.GetType();
                string resourceText = res.GetString(string.Format("{0}.Text", childControl.Name));
                childControl.Text = resourceText ?? childControl.Text;

                // Grid column headers are separate resources, applied by column name.
                if (childControl.GetType() == typeof(DataGridView))
                {
                    foreach (DataGridViewColumn column in ((DataGridView)childControl).Columns)
                    {
                        res.ApplyResources(column, column.Name);
                    }
                }

                if (childControl.GetType() == typeof(Label))
                {
                    var lbl = (Label)childControl;
                    if (lbl.Tag == "label-label")
                    {
                        resourceText = res.GetString(string.Format("{0}.Text", lbl.Name));
                        lbl.Text = resourceText ?? control.Text;
                    }
                }

                if (childControl.GetType() == typeof(Button))
                {
                    Button button = (Button)childControl;
                    resourceText = res.GetString(string.Format("{0}.Text", button.Name));
                    button.Text = resourceText ?? control.Text;
                }

                // Menus are handled three levels deep, and the foreach casts need every item at
                // those levels to be a ToolStripMenuItem.
                if (childControl.GetType() == typeof(MenuStrip))
                {
                    foreach (ToolStripMenuItem item in ((MenuStrip)childControl).Items)
                    {
                        res.ApplyResources(item, item.Name);

                        foreach (ToolStripMenuItem subItem in item.DropDownItems)
                        {
                            res.ApplyResources(subItem, subItem.Name);

                            if (subItem.HasDropDownItems)
                            {
                                foreach (ToolStripMenuItem subItemSub in subItem.DropDownItems)
                                {
                                    res.ApplyResources(subItemSub, subItemSub.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        //--EXPORT
        private void exportDataInExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            createExcelReporting();
        }

        /// <summary>
        /// Exports only while results are visible, which computeCascade allows only after a
        /// complete, error-free calculation. The workbook comes from exportTool's cascade and
        /// summary and is saved only when both a file name and a document are present.
        /// </summary>
        private void createExcelReporting()
        {
            if (!this.outputGroup.Visible)
            {
                MessageBox.Show(Resources.ReportSelectFirstLTMT);
                return;
            }

            _cursorManager.Set(this, Cursors.WaitCursor);

            SaveFileDialog dlg = new SaveFileDialog();
            string variant = "export.xlsx";
            dlg.Filter = "Excel files (*.xls or .xlsx)|.xls;*.xlsx";
            dlg.FileName = variant;
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                // Passes the form title and a header line carrying both version strings to the
                // exporter.
                SLDocument excel = exportTool.exportCascade2Excel(this.Text, "Select R744 System Calculator " + this._softwareVersion + " " + this._dbVersion ?? "");
                string file = dlg.FileName;
                if (file != "" && excel != null)
                {
                    excel.SaveAs(file);
                    MessageBox.Show(Resources.ReportSuccessfullySaved + ".");
                }
            }

            _cursorManager.Set(this, Cursors.Default);
        }
      
      
        //Simple dirty tracker between save and saveas
        private void SimpleDirtyTracker_TextChanged(object sender, EventArgs e)
        {
            _isDirty = true;
        }


        private void SimpleDirtyTracker_CheckedChanged(object sender, EventArgs e)
        {
            _isDirty = true;
       }

        private void SimpleDirtyTracker_ValueChanged(object sender, EventArgs e)
        {
            _isDirty = true;
        }

        private void SimpleDirtyTracker_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _isDirty = true;
        }

        /// <summary>
        /// Set by any tracked change and cleared by SaveValues and refreshPage;
        /// newFileToolStripMenuItem_Click offers to save only while it is set.
        /// </summary>
        private bool _isDirty = false;

        /// <summary>
        /// Attaches the dirty-flag handlers to every TextBox, CheckBox, NumericUpDown and
        /// DataGridView in the tree, recursing into containers. RadioButton does not derive from
        /// CheckBox, so compressor-type switches are not among them.
        /// </summary>
        private void AssignHandlersForControlCollection(Control.ControlCollection coll)
        {
            foreach (Control c in coll)
            {
                if (c is TextBox)
                    (c as TextBox).TextChanged += new EventHandler(SimpleDirtyTracker_TextChanged);

                if (c is CheckBox)
                    (c as CheckBox).CheckedChanged += new EventHandler(SimpleDirtyTracker_CheckedChanged);
  
                if (c is NumericUpDown)
                    (c as NumericUpDown).ValueChanged += new EventHandler(SimpleDirtyTracker_ValueChanged);

                if (c is DataGridView)
                    (c as DataGridView).CellClick += new DataGridViewCellEventHandler(SimpleDirtyTracker_CellClick);

                if (c.HasChildren)
                    AssignHandlersForControlCollection(c.Controls);
            }
        }

        /// <summary>
        /// Offers to save only when changes exist, with a different prompt depending on whether a
        /// document is loaded, then resets the form whatever the answer.
        /// </summary>
        private void newFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            if (hasDocumentLoaded)
            {
                if (_isDirty)
                {
                    if (MessageBox.Show(Resources.SaveChangesMsg, Resources.SaveMsgTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        //this saves already loaded projects
                        this.savedataToolStripMenu_Click(sender, e);
                    }
                }
            }
            else
            {
                if (_isDirty)
                {
                    if (MessageBox.Show(Resources.SaveCurrentSessionMsg, Resources.SaveMsgTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        this.savedataToolStripMenu_Click(sender, e);
                    }
                }
            } 
            
            refreshPage();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Always shows the save dialog, even for a loaded document, after the same project-name
        /// check as a plain save.
        /// </summary>
        private void saveFileAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cpd.currentProjectName == null)
            {
                if (MessageBox.Show(Resources.SaveProjectDetailsFirst) == DialogResult.OK)
                {
                    ProjectDetails pd = new ProjectDetails(ref cpd, ref this.CurrentLanguage);
                    if (pd.ShowDialog() == DialogResult.OK)
                    {
                        this.saveFileDialog1.ShowDialog();
                    }
                }
            }
            else
            {
                this.saveFileDialog1.ShowDialog();
            }
            
        }

        /// <summary>
        /// Same flow as saveFileToolStripMenuItem_Click; newFileToolStripMenuItem_Click calls it
        /// when the user agrees to save.
        /// </summary>
        private void savedataToolStripMenu_Click(object sender, EventArgs e)
        {
            if (hasDocumentLoaded)
            {
                this.saveFileDialog1.FileName = this.currentDocument;
                this.saveFileDialog1_FileOk(sender, new System.ComponentModel.CancelEventArgs());
            }
            else
            {
                if (cpd.currentProjectName == null)
                {
                    if (MessageBox.Show(Resources.SaveProjectDetailsFirst) == DialogResult.OK)
                    {
                        ProjectDetails pd = new ProjectDetails(ref cpd, ref this.CurrentLanguage);
                        if (pd.ShowDialog() == DialogResult.OK)
                        {
                            this.saveFileDialog1.ShowDialog();
                        }
                    }
                }
                else
                {
                    this.saveFileDialog1.ShowDialog();
                }
            }

            
        }

        /// <summary>
        /// Returns the form to a fresh state: radio buttons back to scroll, click flags cleared,
        /// inputs reset, then Setup rebuilds engine, managers and lists. Resetting values and radio
        /// buttons raises their handlers and marks the form dirty, so the dirty flag is cleared
        /// last.
        /// </summary>
        private void refreshPage()
        {
            hasDocumentLoaded = false;
            this.btnShowTemp.Enabled = false;
            this.tempPanel.Visible = false;

            this.radScrollLT.Checked = true;
            this.radScrollMT.Checked = true;

            //For LT  & MT automatically load the Variable speed compressor
            ltVariableHasBeenClicked = false;
            ltfixedHasBeenClicked = false;
            mtVariableHasBeenClicked = false;
            mtfixedHasBeenClicked = false;
                    
            this.updateLabelShowTempButton();
            
            // Runs before Setup, so each changed value recomputes with the existing engine before
            // it is replaced.
            this.reInitParametersFields(); 

            this.currentDocument = "";

            this.Setup(this._data);
          
            mtSideManager.ClearError();
            ltSideManager.ClearError();
            _isDirty = false;
            this.Refresh();

        }

        /// <summary>
        /// Restores the same defaults the designer sets. Each assignment that changes a value
        /// raises ValueChanged and a recompute.
        /// </summary>
        private void reInitParametersFields()
        {
            this.edLTsuperheat.Value = 10;
            this.edLTduty.Value = 20;
            this.edLTevap.Value = -35;
            this.edLTgain.Value = 0;
            this.edSubcool.Value = 0;
            this.edLtCondTemp.Value = 0;
            this.edHXtd.Value = 5;
            this.edMTdesuper.Value = 0;

            this.edMTduty.Value = 100;
            this.lblT7.Text = formatNumber((double)this.edLtCondTemp.Value - (double)this.edHXtd.Value, 2, 0);
            this.edMTsuperheat.Value = 10;
            this.edMTgain.Value = 0;
            this.edMTCondTemp.Value = 50;
            this.edMTsubcool.Value = 5;
            this.edHeatRecovery.Value = 0;
        }

        /// <summary>
        /// Writes the embedded help bytes under a new temporary name with .pdf appended and opens
        /// it with the system's default handler for that extension. GetTempFileName itself also
        /// creates an empty file under the name without the suffix.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = System.IO.Path.GetTempFileName() + ".pdf";
            File.WriteAllBytes(path, R744Booster.Properties.Resources.help);
            System.Diagnostics.Process.Start(path);
        }

        private void exitFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        //--projectDetails
        private void currentProjectDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // cpd is passed by ref, so the dialog edits the form's own object.
            ProjectDetails pd = new ProjectDetails(ref cpd, ref this.CurrentLanguage);
            pd.ShowDialog();
        }

        //-- personalDetails
        private void userDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UserDetails ud = new UserDetails(ref cud, ref this.CurrentLanguage);
            ud.ShowDialog();
        }

        //-- DEPRECATED
        private void loadProjectDetails()
        {
            // Reads a list of "key:value" strings from projectdetails.xml in the working directory
            // and maps entries 0 to 8 to project fields, taking the text after the first colon.
            string fileProject = @"projectdetails.xml";
            if (System.IO.File.Exists(fileProject))
            {
                XmlSerializer x2 = new XmlSerializer(typeof(ArrayList));
                System.IO.StreamReader openfile2 = new System.IO.StreamReader(fileProject);
                ArrayList parametersProject = (ArrayList)x2.Deserialize(openfile2);
                openfile2.Close();

                for (int i = 0; i < parametersProject.Count; i++)
                {
                    string[] values = parametersProject[i].ToString().Split(':');
                    switch (i)
                    {
                        case 0:
                            cpd.currentProjectName = values[1].ToString();
                            break;
                        case 1:
                            cpd.currentProjectAddress1 = values[1].ToString();
                            break;
                        case 2:
                            cpd.currentProjectAddress2 = values[1].ToString();
                            break;
                        case 3:
                            cpd.currentProjectContact = values[1].ToString();
                            break;
                        case 4:
                            cpd.currentProjectEmail = values[1].ToString();
                            break;
                        case 5:
                            cpd.currentProjectTelephone = values[1].ToString();
                            break;
                        case 6:
                            cpd.currentProjectRemarks = values[1].ToString();
                            break;
                        case 7:
                            cpd.currentProjectPostalZipCode = values[1].ToString();
                            break;
                        case 8:
                            cpd.currentProjectCountry = values[1].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the current Windows account in userdetails.xml, inside a folder named after the
        /// product under local application data, and fills cud from the matching entry. Each entry
        /// is a list of "key:value" strings whose first item holds the login name, compared
        /// case-insensitively; when several entries match, the last one wins.
        /// </summary>
        private void loadUserDetails()
        {
            //loading user details
            string fileUser = @"userdetails.xml";
            string currentLoggedInUser = WindowsIdentity.GetCurrent().Name;

            fileUser = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            fileUser = fileUser + "\\" + Application.ProductName;
            string userDetails = "userdetails.xml";
            fileUser = fileUser + "\\" + userDetails;

            ArrayList savedUserDetails = new ArrayList();
            ArrayList singleUserDetail = new ArrayList();
            ArrayList currentUser = new ArrayList();

            if (System.IO.File.Exists(fileUser))
            {
                XmlSerializer x2 = new XmlSerializer(typeof(CurrentUserDetails));
                System.IO.StreamReader openfile2 = new System.IO.StreamReader(fileUser);
                CurrentUserDetails parametersUser = (CurrentUserDetails)x2.Deserialize(openfile2);
                openfile2.Close();

                bool hasCurrentUser = false;

                for (int j = 0; j < parametersUser.usersList.Count; j++)
                {
                    hasCurrentUser = false;
                    singleUserDetail = new ArrayList();
                    CurrentUserDetails singleUserDetails = new CurrentUserDetails();
                    ArrayList arrayLists = (ArrayList)parametersUser.usersList[j];
                    for (int k = 0; k < arrayLists.Count; k++)
                    {
                        // Only the text between the first and second ':' is used, so a value
                        // containing a colon is cut there.
                        string[] values = arrayLists[k].ToString().Split(':');
                        switch (k)
                        {
                            case 0:
                                singleUserDetail.Add(arrayLists[k]);
                                if (values[1].ToUpper().Equals(currentLoggedInUser.ToUpper()))
                                {
                                    hasCurrentUser = true;
                                }
                                break;
                            case 1:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 2:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 3:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 4:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 5:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 6:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 7:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 8:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            case 9:
                                singleUserDetail.Add(arrayLists[k]);
                                break;
                            default:
                                break;
                        }
                    }
                    savedUserDetails.Add(singleUserDetail);

                    if (hasCurrentUser)
                    {
                        currentUser = singleUserDetail;
                    }
                }
            }
            // Indexes 0 to 9 map to the login name and nine user fields; further items are
            // ignored.
            if (currentUser.Count > 0)
            {
                for (int i = 0; i < currentUser.Count; i++)
                {
                    string[] values = currentUser[i].ToString().Split(':');
                    switch (i)
                    {
                        case 0:
                            cud.currentLoginUser = values[1].ToString();
                            break;
                        case 1:
                            cud.currentUserName = values[1].ToString();
                            break;
                        case 2:
                            cud.currentUserAddress1 = values[1].ToString();
                            break;
                        case 3:
                            cud.currentUserAddress2 = values[1].ToString();
                            break;
                        case 4:
                            cud.currentUserAddress3 = values[1].ToString();
                            break;
                        case 5:
                            cud.currentUserContact = values[1].ToString();
                            break;
                        case 6:
                            cud.currentUserEmail = values[1].ToString();
                            break;
                        case 7:
                            cud.currentUserTelephone = values[1].ToString();
                            break;
                        case 8:
                            cud.currentUserPostalZipCode = values[1].ToString();
                            break;
                        case 9:
                            cud.currentUserCountry = values[1].ToString();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after InitializeComponent, so the dirty handlers are attached once to every control
        /// already on the form.
        /// </summary>
        private void HybridForm_Load(object sender, EventArgs e)
        {
            loadUserDetails();
            this.AssignHandlersForControlCollection(Controls);
        }

        //-- PDF
        private void printPDFReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A null project name opens the details dialog first, and the report is made only if
            // that dialog returns OK.
            if (cpd.currentProjectName == null)
            {
                if (MessageBox.Show(Resources.ReportProjectDetailsNeededBeforeExport) == DialogResult.OK)
                {
                    var pd = new ProjectDetails(ref cpd, ref this.CurrentLanguage);
                    if (pd.ShowDialog() == DialogResult.OK)
                    {
                        this.createPDFReporting();
                    }
                }
            }
            else
            {
                this.createPDFReporting();
            }
        }

        /// <summary>
        /// Exports only while results are visible. The English template in the Resources folder
        /// next to the executable is opened for shared reading, while the target file is created or
        /// replaced and opened exclusively. exportTool fills the output from the template and the
        /// project and user details.
        /// </summary>
        private void createPDFReporting()
        {
            if (!this.outputGroup.Visible)
            {
                MessageBox.Show(Resources.ReportSelectFirstLTMT);
                return;
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Pdf file|*.pdf";
            if (dlg.ShowDialog() != DialogResult.Cancel)
            {
                _cursorManager.Set(this, Cursors.WaitCursor);
                string currDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                //Taking template pdf from the resource.
                string templateFileName = currDir + "\\Resources\\en_reporttemplate.pdf";

                string fileName = dlg.FileName;

                using (Stream input = new FileStream(templateFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (Stream output = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        exportTool.exportCascade2PDF(cud, cpd, input, output, currDir);
                    }
                }

                _cursorManager.Set(this, Cursors.Default);

                MessageBox.Show(Resources.ReportSuccessfullySaved);
            }

        }

        #region Public
        /// <summary>
        /// Public entry for the hosting code to switch language, taking the same short codes as
        /// SetUICulture.
        /// </summary>
        public void SetLanguage(string currLang)
        {
            this.SetUICulture(currLang);
        }
        #endregion
      
    }
}
