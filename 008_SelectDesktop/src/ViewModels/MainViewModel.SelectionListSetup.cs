/*
 * Prepares two server results for display in the main window: a list of candidate models and the
 * performance data for one model. SetupSelectionList translates the list's cells and column
 * headers into the language in Settings.Default.Language, sorts the rows by the stored sort
 * column, and rebuilds the bound row collection and its view. It then restores or picks the
 * selected row, recolours rows and cells, and chooses the requirement and pressure-drop labels.
 * SetupPerformance translates each output group, picks an overview image with a fallback, and
 * builds the overview text. SetupPerformance reads SelectedBaseModel, so its SEPR flag depends on
 * the selection that SetupSelectionList last left.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Ribbon;
using Ninject;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Properties;
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SelectDesktop.ViewModels
{
    using Thread = System.Threading.Thread;

    using DevExpress.Xpf.Core;
    using System.Windows.Threading;

    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Setup

        /// <summary>
        /// Changes selectionList in place (cell text, header names and units, sort flags, row
        /// order) as well as the view model's bound properties. From settings it reads only
        /// IsManualSelection, IsFixSpeedRunning and BaseModelIndex. ShowAnnualRunningCost,
        /// ShowPack, SelectionListSortColumn and the Display flags must already be set, because the
        /// steps below read them.
        /// </summary>
        protected void SetupSelectionList(SelectionListTableViewModel selectionList, ref ConditionsSettingsViewModel settings)
        {
            SelectionListModelTypeName = LanguageTranslator.GetTranslatedText(Settings.Default.Language, selectionList.ProductTypeName);
            ShowSpeedHz = selectionList.HasSpeedHzColumn;
            ShowSpeedRPM = selectionList.HasSpeedRPMColumn;
            // The speed column needs a Hz or RPM column and a hidden annual running cost. For
            // example, HasSpeedRPMColumn true with ShowAnnualRunningCost true gives false. Further
            // down it is also cleared when the selected model is not variable speed.
            ShowSpeed = (ShowSpeedHz || ShowSpeedRPM) && !ShowAnnualRunningCost;
            ShowFamilyColumn = selectionList.HasFamilyColumn;
            ShowFixSpeedStatus = selectionList.HasFixSpeedColumn;
            // Uses ShowSpeed as it stands here, so the later clearing of ShowSpeed for a
            // fixed-speed selection does not reach CanEditSpeed.
            CanEditSpeed = ShowSpeed && settings.IsManualSelection;
            // Starts as false on every call; only the variable-speed checks after the selection is
            // settled can turn it on.
            CanSwitchSpeedType = false;

            // Lists with these units hide the requirement options and force a cooling requirement.
            // Unless an earlier Display flag matches, this sends the label step at the end into
            // the cooling branch.
            if (selectionList.ContainsMusselVS)
            {
                ShowRequirementOptions = false;
                SelectedCapRequirementType = CapacityRequirementType.Cooling;
            }

            // Taken before the rows are rebuilt, so the previous selection can be found again
            // among the new row objects. With no selection, this string is compared instead of a
            // model name.
            string selectedModelName = SelectedBaseModel != null ? SelectedBaseModel.BaseModel.Name : "NULL";

            foreach (var row in selectionList.Rows)
            {
                #region Web Translation code

                // The family name is translated whenever it is non-empty, without the
                // translation-key test that the data cells below use.
                if (!string.IsNullOrEmpty(row.FamilyName.DisplayValue))
                {
                    row.FamilyName.DisplayValue = LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.FamilyName.DisplayValue);
                }

                // Each of the ten data cells is translated only when IsTranslationKey accepts its
                // text, so values that are not keys, such as numbers, pass through unchanged.
                row.DataItem1.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem1.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem1.DisplayValue)
                    : row.DataItem1.DisplayValue;

                row.DataItem2.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem2.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem2.DisplayValue)
                    : row.DataItem2.DisplayValue;

                row.DataItem3.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem3.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem3.DisplayValue)
                    : row.DataItem3.DisplayValue;

                row.DataItem4.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem4.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem4.DisplayValue)
                    : row.DataItem4.DisplayValue;

                row.DataItem5.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem5.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem5.DisplayValue)
                    : row.DataItem5.DisplayValue;

                row.DataItem6.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem6.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem6.DisplayValue)
                    : row.DataItem6.DisplayValue;

                row.DataItem7.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem7.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem7.DisplayValue)
                    : row.DataItem7.DisplayValue;

                row.DataItem8.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem8.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem8.DisplayValue)
                    : row.DataItem8.DisplayValue;

                row.DataItem9.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem9.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem9.DisplayValue)
                    : row.DataItem9.DisplayValue;

                row.DataItem10.DisplayValue = ExtensionMethods.IsTranslationKey(row.DataItem10.DisplayValue)
                    ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, row.DataItem10.DisplayValue)
                    : row.DataItem10.DisplayValue;
                #endregion
            }

            // The percent-loaded column is hidden whenever ShowPack is on, even if the list
            // provides that column.
            ShowPercentLoaded = selectionList.HasPercentLoadedColumn && !ShowPack;

            SpeedUnitHz = selectionList.SpeedUnitHz;
            SpeedUnitRPM = selectionList.SpeedUnitRPM;

            // Header names go through GetTranslatedWord, while cell text above goes through
            // GetTranslatedText.
            selectionList.ColumnHeader1.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader1.Name);
            selectionList.ColumnHeader2.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader2.Name);
            selectionList.ColumnHeader3.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader3.Name);
            selectionList.ColumnHeader4.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader4.Name);
            selectionList.ColumnHeader5.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader5.Name);
            selectionList.ColumnHeader6.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader6.Name);
            selectionList.ColumnHeader7.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader7.Name);
            selectionList.ColumnHeader8.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader8.Name);
            selectionList.ColumnHeader9.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader9.Name);
            selectionList.ColumnHeader10.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader10.Name);

            // Units can arrive with the HTML degree entity; it is replaced by the literal sign so
            // that, for example, "&#176;C" displays as "°C".
            selectionList.ColumnHeader1.Unit = selectionList.ColumnHeader1.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader2.Unit = selectionList.ColumnHeader2.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader3.Unit = selectionList.ColumnHeader3.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader4.Unit = selectionList.ColumnHeader4.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader5.Unit = selectionList.ColumnHeader5.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader6.Unit = selectionList.ColumnHeader6.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader7.Unit = selectionList.ColumnHeader7.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader8.Unit = selectionList.ColumnHeader8.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader9.Unit = selectionList.ColumnHeader9.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader10.Unit = selectionList.ColumnHeader10.Unit.Replace("&#176;", "°");

            // For sort columns 0 to 2 (and any negative value), every header's sort marker is
            // cleared. For 3, 4 and higher, the headers keep the IsSortColumn values the list
            // arrived with.
            if (SelectionListSortColumn <= 2)
            {
                selectionList.ColumnHeader1.IsSortColumn = false;
                selectionList.ColumnHeader2.IsSortColumn = false;
                selectionList.ColumnHeader3.IsSortColumn = false;
                selectionList.ColumnHeader4.IsSortColumn = false;
                selectionList.ColumnHeader5.IsSortColumn = false;
                selectionList.ColumnHeader6.IsSortColumn = false;
                selectionList.ColumnHeader7.IsSortColumn = false;
                selectionList.ColumnHeader8.IsSortColumn = false;
                selectionList.ColumnHeader9.IsSortColumn = false;
                selectionList.ColumnHeader10.IsSortColumn = false;
            }

            // Copied only after translation and sort-marker changes, so the bound headers show
            // their final names and flags.
            ColumnHeader1 = selectionList.ColumnHeader1;
            ColumnHeader2 = selectionList.ColumnHeader2;
            ColumnHeader3 = selectionList.ColumnHeader3;
            ColumnHeader4 = selectionList.ColumnHeader4;
            ColumnHeader5 = selectionList.ColumnHeader5;
            ColumnHeader6 = selectionList.ColumnHeader6;
            ColumnHeader7 = selectionList.ColumnHeader7;
            ColumnHeader8 = selectionList.ColumnHeader8;
            ColumnHeader9 = selectionList.ColumnHeader9;
            ColumnHeader10 = selectionList.ColumnHeader10;

            // At most one ordering applies: 0 is condensing unit name, 1 compressor name, 2
            // family, 3 refrigerant name, 4 voltage and phase. Each Sort flag is true only for its
            // own value; for example, 3 sets SortSelectionListByRef and clears the other four. Any
            // other value keeps the order the rows came in. OrderBy is stable, so rows with equal
            // keys keep their incoming order.
            if (SelectionListSortColumn == 0)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.CondensingUnitName.DisplayValue).ToList();
                SortSelectionListByCU = true;
            }
            else
            {
                SortSelectionListByCU = false;
            }

            if (SelectionListSortColumn == 1)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.CompressorName.DisplayValue).ToList();
                SortSelectionListByComp = true;
            }
            else
            {
                SortSelectionListByComp = false;
            }

            if (SelectionListSortColumn == 2)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.FamilyName.DisplayValue).ToList();
                SortSelectionListByFamily = true;
            }
            else
            {
                SortSelectionListByFamily = false;
            }

            if (SelectionListSortColumn == 3)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.BaseModel.Refrigerant.Name).ToList();
                SortSelectionListByRef = true;
            }
            else
            {
                SortSelectionListByRef = false;
            }

            if (SelectionListSortColumn == 4)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.BaseModel.VoltageAndPhase).ToList();
                SortSelectionListByPS = true;
            }
            else
            {
                SortSelectionListByPS = false;
            }

            // Create a new collection of rows then fill it.
            var rows = new System.Collections.ObjectModel.ObservableCollection<SelectionListRowViewModel>();

            // Walks the rows in their sorted order, so the new collection is filled in that same
            // order.
            foreach (var row in selectionList.Rows)
            {
                // Place the item
                rows.Add(row);

                // Select the row representing the current model.
                if (row.BaseModel.Name.Equals(selectedModelName)
                        && row.BaseModel.Refrigerant.Index == SelectedBaseModel.BaseModel.Refrigerant.Index
                        && row.BaseModel.PowerSupplyIndex == SelectedBaseModel.BaseModel.PowerSupplyIndex)
                {
                    // Track the old model selection so that after updating the grid we "click" back on it again.
                    SelectedBaseModel = row;
                }

                // Highlight the background in red if a results row is invalid or has a limitation.
                if ((row.IsErrorRow || row.HasRestriction || !row.IsOfficialModel) && row.BackgroundColour != null)
                {
                    // Error, restricted and unofficial rows get the colour that ErrorColour maps
                    // their current colour to, and so do valve rows. A row with a null colour goes
                    // to the White branch instead.
                    row.BackgroundColour = ErrorColour[row.BackgroundColour];
                }
                else if (row.IsValve && row.BackgroundColour != null)
                {
                    // Highlight the background in red if valve is not suitable
                    row.BackgroundColour = ErrorColour[row.BackgroundColour];
                }
                else
                {
                    // Reached by valid rows and by every row whose BackgroundColour is null.
                    row.BackgroundColour = "White";
                }

                row.ToolTip = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, row.ToolTip);

                // Cleared first so that only tandem compressor units of the Mussel kind show a
                // status, On or Off according to settings.IsFixSpeedRunning.
                row.FixSpeedStatus = string.Empty;
                if (row.BaseModel.IsMusselUnit && row.BaseModel.IsTandemCompressor)
                {
                    row.FixSpeedStatus = settings.IsFixSpeedRunning
                        ? LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.On]")
                        : LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Off]");
                }
            }

            // The collection is replaced and the change is raised explicitly before the view is
            // fetched. That way the view returned by CollectionViewSource belongs to the new
            // collection. WPF supplies a ListCollectionView for IList sources, and
            // ObservableCollection is one, so the cast holds.
            SelectionListRows = rows;
            RaisePropertyChanged("SelectionListRows");
            SelectionListRowsView = (ListCollectionView)CollectionViewSource.GetDefaultView(SelectionListRows);
            RaisePropertyChanged("SelectionListRowsView");

            // A stored base model index overrides the match by name: the first row whose
            // BaseModel.Index equals it becomes the selection.
            if (settings.BaseModelIndex != null)
            {
                foreach (var item in SelectionListRows)
                {
                    if (item.BaseModel.Index == settings.BaseModelIndex)
                    {
                        SelectedBaseModel = item;
                        break;
                    }
                }
            }

            // If there is still no selection, the first row is taken, but only when the filter box
            // is shown and the list has rows. For a compressor model, the loading flag is also
            // cleared and StatusUpdate runs here.
            if (SelectedBaseModel == null && ShowModelNameFilterBox && SelectionListRows.Count > 0)
            {
                SelectedBaseModel = SelectionListRows[0];

                if (SelectedBaseModel.BaseModel.IsMusselCompressor)
                {
                    _loadingInProgress = false;
                    StatusUpdate();
                }
            }

            // For a variable-speed selection, an RPM-only list allows switching the speed type, a
            // list with both RPM and Hz allows it only for synchronous models, and a Hz-only list
            // leaves it false. A fixed-speed selection hides the speed column.
            if (SelectedBaseModel != null)
            {
                if (SelectedBaseModel.BaseModel.IsVariableSpeed)
                {
                    if (selectionList.HasSpeedRPMColumn && !selectionList.HasSpeedHzColumn)
                    {
                        CanSwitchSpeedType = true;
                    }
                    else if (selectionList.HasSpeedRPMColumn)
                    {
                        CanSwitchSpeedType = SelectedBaseModel.BaseModel.IsSynchronous;
                    }
                }
                else
                {
                    ShowSpeed = false;
                }
            }

            // Runs after the selection is settled, because the selected row is coloured
            // differently from the others.
            foreach (var row in SelectionListRows)
            {
                // The selected row, and any row whose foreground is already "White", gets opaque
                // white text in its cells and an opaque white foreground, in ARGB hex.
                if (row == SelectedBaseModel || row.ForegroundColour == "White")
                {
                    row.DataItem1.TextColour = "#ffffffff";
                    row.DataItem2.TextColour = "#ffffffff";
                    row.DataItem3.TextColour = "#ffffffff";
                    row.DataItem4.TextColour = "#ffffffff";
                    row.DataItem5.TextColour = "#ffffffff";
                    row.DataItem6.TextColour = "#ffffffff";
                    row.DataItem6.TextColour = "#ffffffff";
                    row.DataItem7.TextColour = "#ffffffff";
                    row.DataItem8.TextColour = "#ffffffff";
                    row.DataItem9.TextColour = "#ffffffff";
                    row.DataItem10.TextColour = "#ffffffff";

                    row.ForegroundColour = "#ffffffff";
                }
                else
                {
                    // Each cell's colour name is mapped through TableTextColour; a name that is
                    // not a key gets the "Default" entry. The row's foreground becomes opaque
                    // black.
                    row.DataItem1.TextColour = TableTextColour.ContainsKey(row.DataItem1.TextColour) ? TableTextColour[row.DataItem1.TextColour] : TableTextColour["Default"];
                    row.DataItem2.TextColour = TableTextColour.ContainsKey(row.DataItem2.TextColour) ? TableTextColour[row.DataItem2.TextColour] : TableTextColour["Default"];
                    row.DataItem3.TextColour = TableTextColour.ContainsKey(row.DataItem3.TextColour) ? TableTextColour[row.DataItem3.TextColour] : TableTextColour["Default"];
                    row.DataItem4.TextColour = TableTextColour.ContainsKey(row.DataItem4.TextColour) ? TableTextColour[row.DataItem4.TextColour] : TableTextColour["Default"];
                    row.DataItem5.TextColour = TableTextColour.ContainsKey(row.DataItem5.TextColour) ? TableTextColour[row.DataItem5.TextColour] : TableTextColour["Default"];
                    row.DataItem6.TextColour = TableTextColour.ContainsKey(row.DataItem6.TextColour) ? TableTextColour[row.DataItem6.TextColour] : TableTextColour["Default"];
                    row.DataItem7.TextColour = TableTextColour.ContainsKey(row.DataItem7.TextColour) ? TableTextColour[row.DataItem7.TextColour] : TableTextColour["Default"];
                    row.DataItem8.TextColour = TableTextColour.ContainsKey(row.DataItem8.TextColour) ? TableTextColour[row.DataItem8.TextColour] : TableTextColour["Default"];
                    row.DataItem9.TextColour = TableTextColour.ContainsKey(row.DataItem9.TextColour) ? TableTextColour[row.DataItem9.TextColour] : TableTextColour["Default"];
                    row.DataItem10.TextColour = TableTextColour.ContainsKey(row.DataItem10.TextColour) ? TableTextColour[row.DataItem10.TextColour] : TableTextColour["Default"];

                    row.ForegroundColour = "#ff000000";
                }
            }

            if (SelectedBaseModel != null)
            {
                // Info is shown for a restricted or unofficial selection. The text is rebuilt from
                // empty each time, so text from an earlier selection does not carry over.
                ShowSelectedModelInfo = SelectedBaseModel.HasRestriction || !SelectedBaseModel.IsOfficialModel;
                if (ShowSelectedModelInfo)
                {
                    SelectedModelInfo = string.Empty;
                    if (!SelectedBaseModel.IsOfficialModel)
                    {
                        SelectedModelInfo = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.PrelimAndUnofficialData_popup]");
                    }
                    if (SelectedBaseModel.HasRestriction)
                    {
                        // The restriction text is keyed by the numeric RestrictionType; for
                        // example, value 2 looks up "[key.Restriction2_popup]". When both cases
                        // apply, the result is "unofficial text | restriction text".
                        SelectedModelInfo += (SelectedModelInfo != string.Empty ? " | " : string.Empty)
                         + LanguageTranslator.GetTranslatedText(Settings.Default.Language, $"[key.Restriction{(int)SelectedBaseModel.RestrictionType}_popup]");
                    }
                }

                if (SelectedBaseModel.BaseModel.IsVariableSpeed)
                {
                    if (selectionList.HasSpeedRPMColumn && !selectionList.HasSpeedHzColumn)
                    {
                        CanSwitchSpeedType = true;
                    }
                    else if (selectionList.HasSpeedRPMColumn)
                    {
                        CanSwitchSpeedType = SelectedBaseModel.BaseModel.IsSynchronous;
                    }
                }
            }
            else
            {
                // With no selection the info panel is hidden, but SelectedModelInfo keeps its
                // previous text.
                ShowSelectedModelInfo = false;
            }

            // system pressure drop label
            if (Display.ShowRequiredPressureDrop)
            {
                // Precedence: a required pressure drop wins, then a differential across a
                // component; otherwise the generic system pressure drop label is used.
                SystemPressureDropLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.RequiredPressureDrop]");
            }
            else if (Display.ShowDiffPressAcrossComponent)
            {
                SystemPressureDropLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.DiffPressAcrossComponent]");
            }
            else
            {
                SystemPressureDropLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.SystemPressureDrop]");
            }

            // The default unit is the capacity unit; only the mass flow branch below replaces it.
            RequirementUnitLabel = CapacityUnit;

            // The first matching case wins. The first four branches set only RequirementLabel (and
            // the tooltip, for evaporator capacity), so CapacityLabel, the complete labels and the
            // minimum labels keep their values from an earlier call.
            if (Display.ShowEvaporatorCoolingCapacity)
            {
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.EvapCoolingCapacity]");
                RequirementToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.EvaporatorCoolingCapacity]");
            }
            else if (Display.ShowBypassCoolingCapacity)
            {
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.BypassCoolingCapacity]");
            }
            else if (Display.ShowCapacityHeatReclaim)
            {
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.CapacityHeatReclaim]");
            }
            else if (Display.ShowRequiredPressureDiff)
            {
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.RequiredPressureDiff]");
            }
            else if (SelectedBaseModel != null && SelectedBaseModel.IsObbemexLiquidInjection && SelectedBaseModel.IsElectroValve)
            {
                // Used only when a liquid-injection electro-valve model is selected; the unit
                // comes from GetUnitForParam for mass flow in the selected unit system, with "g/s"
                // as the third argument.
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MassFlowRequirement]");
                RequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MassFlowRequirement]");
                RequirementUnitLabel = UnitConversions.GetUnitForParam(Params.MassFlow, SelectedUnits.Units, "g/s");
            }
            else if (SelectedCapRequirementType == CapacityRequirementType.Heating)
            {
                // Heating labels apply when heating is the requirement type. Every other case,
                // including the cooling that the VS branch forced, falls to the cooling labels
                // below.
                CapacityLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HeatingCapacity]");
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HeatingCapRequirement]");
                RequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HeatingCapacityRequirement]");
                MinRequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MinHeatingCapRequirement]");
                MinRequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MinimumHeatingCapacityRequirement]");
                RequirementToolTip = RequirementLabel;
            }
            else
            {
                CapacityLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Capacity]");
                RequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.CoolingCapRequirement]");
                RequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.CoolingCapacityRequirement]");
                MinRequirementLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MinCoolingCapRequirement]");
                MinRequirementCompleteLabel = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MinimumCoolingCapacityRequirement]");
                RequirementToolTip = RequirementLabel;
            }
        }

        /// <summary>
        /// Translates a performance result in place, assigns it to Performance, and then derives
        /// the overview image, the overview text and the SEPR report flag from it. Translation
        /// happens before the assignment, so the bound object already holds translated text when it
        /// becomes Performance.
        /// </summary>
        protected void SetupPerformance(PerformanceViewModel performance)
        {
            // HtmlDecode converts every HTML entity in the specified point text, not only the
            // degree entity.
            performance.SpecifiedPoint = WebUtility.HtmlDecode(performance.SpecifiedPoint);

            // Translate the outputs into the destination language
            foreach (var output in performance.CuHeader)
            {
                // The name is translated first and the degree entity is replaced afterwards, so
                // entities in the translated text are converted too. Values are translated without
                // any entity replacement.
                output.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Name).Replace("&#176;", "°");
                output.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Value);
            }

            // Translate the outputs into the destination language
            foreach (var output in performance.PerformanceData)
            {
                output.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Name).Replace("&#176;", "°");
                output.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Value);
            }

            // Translate the outputs into the destination language
            foreach (var output in performance.VapourInjectionData)
            {
                output.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Name).Replace("&#176;", "°");
                output.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Value);
            }

            // The LT and MT SEPR groups and the system charge group are treated the same way as
            // the groups above.
            foreach (var output in performance.SeprLtData)
            {
                output.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Name).Replace("&#176;", "°");
                output.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Value);
            }

            foreach (var output in performance.SeprMtData)
            {
                output.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Name).Replace("&#176;", "°");
                output.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Value);
            }

            foreach (var output in performance.SystemChargeData)
            {
                output.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Name).Replace("&#176;", "°");
                output.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, output.Value);
            }

            // Assigned only after all six groups are translated.
            Performance = performance;

            // If the drawing has no file, or the lookup returns no image, a default is used
            // instead. The condensing-unit view takes the unit default; every other view takes the
            // compressor default.
            OverviewPicture = Images.GetPhotoRealismImage(performance?.PhotoRealismDrawing?.FileName);
            if (OverviewPicture == null)
            {
                // Find proper default image
                string defaultImg = View == ProductGroup.CondensingUnits
                    ? "prod_img_u_default.jpg"
                    : "prod_img_c_default.jpg";
                OverviewPicture = Images.GetPhotoRealismImage(defaultImg);
            }

            // A null translation, or one equal to the key itself, counts as missing and leaves the
            // text empty, so a raw key never reaches the screen.
            if (performance.OverviewTextKey != null)
            {
                OverviewText = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, performance.OverviewTextKey);

                if (OverviewText == null || OverviewText.Equals(performance.OverviewTextKey))
                {
                    OverviewText = string.Empty;
                }
            }
            else
            {
                OverviewText = string.Empty;
            }

            // The SEPR report needs the condensing-unit view, LT or MT SEPR data, and a known
            // selection that is not a Mussel unit. With no selection, the null-conditional chain
            // gives null, and null == false is false. The custom SEPR report is switched off on
            // every call.
            ShowSeprReport = View == ProductGroup.CondensingUnits
                && (performance.HasLtSepr || performance.HasMtSepr)
                && SelectedBaseModel?.BaseModel?.IsMusselUnit == false;
            ShowCustomSEPRReport = false;

            // The overview is shown only when the text has non-whitespace characters and the
            // HTML-to-XAML conversion returned a document.
            OverviewTextXaml = XamlFactory.GetDocumentFromHtmlString(OverviewText);
            ShowOverviewText = OverviewText.Trim().Length > 0 && OverviewTextXaml != null;
        }

        #endregion
    }
}
