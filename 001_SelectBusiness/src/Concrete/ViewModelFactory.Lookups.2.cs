/*
 * Builds display view models for a user's current project: SEPR result tables for condensing
 * units, the country list, bills of material, saved search filters and selected-cell markers in
 * result tables. It also writes small settings back to the project. Most methods load the per-user
 * project with GetCurrentProject and resolve its base model through _selectData using the
 * project's BaseModelIndex and View. The setter methods change that project object and then
 * persist it with _projectManager.UpdateCurrentProject, so every change must happen before that
 * call. Text values are bracketed "[key.…]" placeholders and HTML entities rather than final
 * display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectBusiness.SelectObjects;
using SelectBusiness.BusinessCalls;
using SelectBusiness.Models;
using System.IO;
using IOPath = System.IO.Path;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region ViewModel Generators

        /// <inheritdoc/>
        private SeprCalculationViewModel GetSeprResultsForProject(ProjectModel project, bool isCustom)
        {
            // Builds the SEPR table as a flat list of rows: plain data items plus section headers
            // that start each ambient point. Any base model that is not a CondensingUnit,
            // including null, yields an empty model with no flags set.
            SeprCalculationViewModel model = new SeprCalculationViewModel();
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null && baseModel is CondensingUnit cu)
            {
                // These keep each side's current glide midpoint setting so the custom override
                // below can be undone after CalcSepr. When a side is null its flag stays false and
                // is never used for a restore.
                bool mpLt = cu.SeprLt != null && cu.SeprLt.UseMidPointForGlide;
                bool mpMt = cu.SeprMt != null && cu.SeprMt.UseMidPointForGlide;

                // The project's midpoint choice is applied only for glide refrigerants in a custom
                // calculation, so that CalcSepr runs with it.
                if (GetViewModelForRefrigerant(cu.refrigerant).IsGlide)
                {
                    // Both operands are plain bools, so the non-short-circuit & only combines them
                    // and never touches SeprLt when it is null.
                    if (cu.SeprLt != null & isCustom)
                    {
                        mpLt = cu.SeprLt.UseMidPointForGlide;
                        cu.SeprLt.UseMidPointForGlide = project.UseMidPointForGlide;
                    }

                    if (cu.SeprMt != null & isCustom)
                    {
                        mpMt = cu.SeprMt.UseMidPointForGlide;
                        cu.SeprMt.UseMidPointForGlide = project.UseMidPointForGlide;
                    }
                }

                // CalcSepr runs on the shared condensing unit object while any temporary override
                // is in place. Its results feed every row built below.
                cu.CalcSepr();

                // The restore runs for every custom call, even when the refrigerant has no glide.
                // In that case the saved values equal the current ones, so writing them back
                // changes nothing.
                if (isCustom)
                {
                    // Set UseMidPointForGlide setting back to what it was before the custom calculation.
                    if (cu.SeprLt != null)
                    {
                        cu.SeprLt.UseMidPointForGlide = mpLt;
                    }

                    if (cu.SeprMt != null)
                    {
                        cu.SeprMt.UseMidPointForGlide = mpMt;
                    }
                }

                // Generic 'Has' bool for transcritical, e.g. such that CO2 LT products dont default 'Use MT standalone' text
                bool hasLt = cu.SeprLt != null;
                // LT and MT results are optional and independent. Each row below passes null, or
                // an empty string, for a missing side so the view can leave that column blank.
                bool hasMt = cu.SeprMt != null;

                if (hasLt || hasMt)
                {
                    model.Items.Add(GetSeprDataItem("[key.EvaporatingTemperature]", "t", hasLt ? cu.SeprLt.EvapTemp.ToString("0") : null, hasMt ? cu.SeprMt.EvapTemp.ToString("0") : null, "&#176;C"));

                    // Electricity and SEPR rows appear only if at least one present side does not
                    // use COP. Within the row, a side that uses COP gets null.
                    if ((hasLt && !cu.SeprLt.UsesCOP || hasMt && !cu.SeprMt.UsesCOP))
                    {
                        model.Items.Add(GetSeprDataItem("[key.AnnualElectricityConsumption]", "E",  hasLt && !cu.SeprLt.UsesCOP ? cu.SeprLt.Electricity.ToString("0") : null, hasMt && !cu.SeprMt.UsesCOP ? cu.SeprMt.Electricity.ToString("0") : null, "kWh/a"));
                        model.Items.Add(GetSeprDataItem("[key.SeasonalEnergyPerformanceRatio]", "SEPR", hasLt && !cu.SeprLt.UsesCOP ? cu.SeprLt.Sepr.ToRoundedString(2, DecimalSeparator) : null, hasMt && !cu.SeprMt.UsesCOP ? cu.SeprMt.Sepr.ToRoundedString(2, DecimalSeparator) : null, string.Empty));
                    }

                    // Labels for the ambient points: indexes 0–3 are used by the loop and index 4
                    // by the max-ambient block. If either side uses COP, the second label becomes
                    // "2" and capType turns empty, so "[key.DeclaredCoolingCapacity]" becomes
                    // "[key.CoolingCapacity]".
                    string[] capIndex = { "A", "B", "C", "D", "3" };
                    string capType = "Declared";
                    if ((hasLt && cu.SeprLt.UsesCOP || hasMt && cu.SeprMt.UsesCOP))
                    {
                        capIndex[1] = "2";
                        capType = string.Empty;
                    }

                    // Display parameters
                    for (int x = 0; x < 4; x++)
                    {
                        // The ambient text is rounded to whole degrees. For example, 32.4 is shown
                        // as "32".
                        string ltAt = (hasLt ? cu.SeprLt.Ambient[x].ToString("0") : string.Empty);
                        string mtAt = (hasMt ? cu.SeprMt.Ambient[x].ToString("0") : string.Empty);
                        string speed = string.Empty;
                        string subcoolingDetails = string.Empty;

                        // Subcooling and speed details come from LT when it exists, otherwise from
                        // MT; the two are never combined. Speed text is empty for units that are
                        // not variable speed. Synchronous units show an integer-truncated speed in
                        // 1/min, and the rest show a drive frequency in Hz.
                        if (hasLt)
                        {
                            subcoolingDetails = "[key.Subcooling] " + Rounding.KRound(cu.SeprLt.Subcooling[x], Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            speed = cu.isVariableSpeed() ? cu.SeprLt.IsSynchronous ? $"[key.CompressorSpeed] {(int)cu.SeprLt.RequiredSpeed[x]} {"1/min"}" : "[key.DriveFrequency] " + cu.SeprLt.RequiredSpeed[x].ToString("0") + " Hz" : "";
                        }
                        else if (hasMt)
                        {
                            subcoolingDetails = "[key.Subcooling] " + Rounding.KRound(cu.SeprMt.Subcooling[x], Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            speed = cu.isVariableSpeed() ? cu.SeprMt.IsSynchronous ? $"[key.CompressorSpeed] {(int)cu.SeprMt.RequiredSpeed[x]} {"1/min"}" : "[key.DriveFrequency] " + cu.SeprMt.RequiredSpeed[x].ToString("0") + " Hz" : "";
                        }

                        // A point is labelled part load only for CO2 units, and only when its
                        // required speed on either side is below that side's speed at point 0.
                        // Point 0 itself is always full load.
                        bool isPart = false;
                        //Follow if CO2.
                        if (x > 0 && (cu.CUType == CuType.CO2))
                        {
                            isPart = (hasLt && cu.SeprLt.RequiredSpeed[x] < cu.SeprLt.RequiredSpeed[0]) || (hasMt && cu.SeprMt.RequiredSpeed[x] < cu.SeprMt.RequiredSpeed[0]);
                        }
                        // Points 0 and 1 are always listed. Points 2 and 3 appear only when a
                        // present side has a capacity above zero there. For example, with x = 1
                        // and isPart false, the header key is
                        // "[key.ParametersAtFullLoadAmbientPointB]".
                        if (x < 2 || hasLt && cu.SeprLt.Capacity[x] > 0 || hasMt && cu.SeprMt.Capacity[x] > 0)
                        {
                            model.Items.Add(GetSeprSectionHeader($"[key.ParametersAt{(isPart ? "Part" : "Full")}LoadAmbientPoint{capIndex[x]}]", ltAt, mtAt, "&#176;C", subcoolingDetails, speed));

                            // The first point uses the fixed "Rated" keys. Later points use the
                            // capType prefix, so they read "Declared…" unless a side uses COP.
                            if (x == 0)
                            {
                                model.Items.Add(GetSeprDataItem("[key.RatedCoolingCapacity]", "Q<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.Capacity[x], Params.Capacity).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.Capacity[x], Params.Capacity).ToRoundedString(2, DecimalSeparator) : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key.RatedPowerInput]", "P<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.Power[x], Params.Power).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.Power[x], Params.Power).ToRoundedString(2, DecimalSeparator) : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key.RatedCOP]", "COP<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.COP[x], Params.COP).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.COP[x], Params.COP).ToRoundedString(2, DecimalSeparator) : null, string.Empty));
                                // The liquid receiver pressure row is added per point only for
                                // IsMusselType units. For other CO2 variable-speed units, a single
                                // pressure is set on the model further down instead.
                                if (cu.IsMusselType) model.Items.Add(GetSeprDataItem("[key.RatedLiquidReceiverAbsPressure]", "pLR<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.LiquidReceiverPressure[x], Params.EvapPressure).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.LiquidReceiverPressure[x], Params.EvapPressure).ToRoundedString(2, DecimalSeparator) : null, "bar"));
                            }
                            else
                            {
                                model.Items.Add(GetSeprDataItem("[key." + capType + "CoolingCapacity]", "Q<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.Capacity[x], Params.Capacity).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.Capacity[x], Params.Capacity).ToRoundedString(2, DecimalSeparator) : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key." + capType + "PowerInput]", "P<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.Power[x], Params.Power).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.Power[x], Params.Power).ToRoundedString(2, DecimalSeparator) : null, "kW"));
                                model.Items.Add(GetSeprDataItem("[key." + capType + "COP]", "COP<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.COP[x], Params.COP).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.COP[x], Params.COP).ToRoundedString(2, DecimalSeparator) : null, string.Empty));
                                if (cu.IsMusselType) model.Items.Add(GetSeprDataItem("[key." + capType + "LiquidReceiverAbsPressure]", "pLR<sub>" + capIndex[x] + "</sub>", hasLt ? Rounding.KRound(cu.SeprLt.LiquidReceiverPressure[x], Params.EvapPressure).ToRoundedString(2, DecimalSeparator) : null, hasMt ? Rounding.KRound(cu.SeprMt.LiquidReceiverPressure[x], Params.EvapPressure).ToRoundedString(2, DecimalSeparator) : null, "bar"));
                            }
                        }
                    }

                    // Whip out max ambient at the bottom if set
                    bool maxAmbLt = hasLt && cu.SeprLt.UseMaxAmbient;
                    bool maxAmbMt = hasMt && cu.SeprMt.UseMaxAmbient;

                    if (maxAmbLt || maxAmbMt)
                    {
                        // Slot 4 of the SEPR arrays holds the max-ambient point, which is listed
                        // only when a present side has UseMaxAmbient set. Unlike the loop rows,
                        // its values are formatted straight from the arrays without
                        // Rounding.KRound.
                        int i = 4;// max ambient index

                        bool isPart = false;

                        if (cu.CUType == CuType.CO2)
                        {
                            // The part-load test matches the one in the loop: required speed at
                            // this point is compared with speed at point 0 on each present side.
                            isPart = (hasLt && cu.SeprLt.RequiredSpeed[i] < cu.SeprLt.RequiredSpeed[0]) || (hasMt && cu.SeprMt.RequiredSpeed[i] < cu.SeprMt.RequiredSpeed[0]);
                        }

                        string ltAt = maxAmbLt ? cu.SeprLt.Ambient[i].ToString("0") : string.Empty;
                        string mtAt = maxAmbMt ? cu.SeprMt.Ambient[i].ToString("0") : string.Empty;
                        string speed = string.Empty;
                        string subcoolingDetails = string.Empty;

                        if (maxAmbLt)
                        {
                            subcoolingDetails = "[key.Subcooling] " + Rounding.KRound(cu.SeprLt.Subcooling[i], Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            speed = cu.isVariableSpeed() ? cu.SeprLt.IsSynchronous ? $"[key.CompressorSpeed] {(int)cu.SeprLt.RequiredSpeed[i]} {"1/min"}" : "[key.DriveFrequency] " + cu.SeprLt.RequiredSpeed[i].ToString("0") + " Hz" : "";
                        }
                        else if (maxAmbMt)
                        {
                            subcoolingDetails = "[key.Subcooling] " + Rounding.KRound(cu.SeprMt.Subcooling[i], Params.TempDiff).ToRoundedString(1, DecimalSeparator) + " K";
                            speed = cu.isVariableSpeed() ? cu.SeprMt.IsSynchronous ? $"[key.CompressorSpeed] {(int)cu.SeprMt.RequiredSpeed[i]} {"1/min"}" : "[key.DriveFrequency] " + cu.SeprMt.RequiredSpeed[i].ToString("0") + " Hz" : "";
                        }

                        model.Items.Add(GetSeprSectionHeader("[key.ParametersAt" + (isPart ? "Part" : "Full") + "LoadAmbient]", ltAt, mtAt, "&#176;C", subcoolingDetails, speed));
                        model.Items.Add(GetSeprDataItem("[key." + capType + "CoolingCapacity]", "Q<sub>" + capIndex[i] + "</sub>", maxAmbLt ? cu.SeprLt.Capacity[i].ToRoundedString(2, DecimalSeparator) : null, maxAmbMt ? cu.SeprMt.Capacity[i].ToRoundedString(2, DecimalSeparator) : null, "kW"));
                        model.Items.Add(GetSeprDataItem("[key." + capType + "PowerInput]", "P<sub>" + capIndex[i] + "</sub>", maxAmbLt ? cu.SeprLt.Power[i].ToRoundedString(2, DecimalSeparator) : null, maxAmbMt ? cu.SeprMt.Power[i].ToRoundedString(2, DecimalSeparator) : null, "kW"));
                        model.Items.Add(GetSeprDataItem("[key." + capType + "COP]", "COP<sub>" + capIndex[i] + "</sub>", maxAmbLt ? cu.SeprLt.COP[i].ToRoundedString(2, DecimalSeparator) : null, maxAmbMt ? cu.SeprMt.COP[i].ToRoundedString(2, DecimalSeparator) : null, string.Empty));
                        if (cu.IsMusselType) model.Items.Add(GetSeprDataItem("[key." + capType + "LiquidReceiverAbsPressure]", "pLR<sub>" + capIndex[i] + "</sub>", maxAmbLt ? cu.SeprLt.LiquidReceiverPressure[i].ToRoundedString(2, DecimalSeparator) : null, maxAmbMt ? cu.SeprMt.LiquidReceiverPressure[i].ToRoundedString(2, DecimalSeparator) : null, "bar"));
                    }

                    model.UsedSuctionUnit = "&#176;C";

                    // The suction value shown comes from LT when present, otherwise from MT.
                    if (hasLt)
                        model.UsedSGR = cu.SeprLt.SuctionValue.ToRoundedString(2, DecimalSeparator);
                    else if (hasMt)
                        model.UsedSGR = cu.SeprMt.SuctionValue.ToRoundedString(2, DecimalSeparator);
                    else
                    {
                        model.UsedSGR = "20.00";
                        model.UsedSuctionUnit = "&#176;C";
                    }

                    // Degradation coefficients are kept per side. A missing side gets an empty
                    // string rather than null.
                    model.DegredationCoefficientLt = hasLt ? cu.SeprLt.DegradeCoeff.ToRoundedString(2, DecimalSeparator) : string.Empty;
                    model.DegredationCoefficientMt = hasMt ? cu.SeprMt.DegradeCoeff.ToRoundedString(2, DecimalSeparator) : string.Empty;

                    // Variable-speed and digital units count as stepless; all others are fixed.
                    model.CapacityControl = cu.isVariableSpeed() || cu.isDigital() ? "[key.Stepless]" : "[key.Fixed]";

                }

                // These flags and COP markers are set for every condensing unit, including one
                // with neither LT nor MT results.
                model.HasLt = hasLt;
                model.HasMt = hasMt;
                model.UsesCopLt = hasLt && cu.SeprLt.UsesCOP;
                model.UsesCopMt = hasMt && cu.SeprMt.UsesCOP;

                // For units that are not IsMusselType, one liquid receiver pressure comes from
                // Co2Data, but only for CO2 variable-speed units. All others get empty strings for
                // both value and unit.
                if (!cu.IsMusselType)
                {
                    model.LiquidReceiverPressure = cu.CUType == CuType.CO2 && cu.isVariableSpeed() ? cu.Co2Data.LiqReceiverPressure.ToRoundedString(2, DecimalSeparator) : string.Empty;
                    model.LiquidReceiverPressureUnit = cu.CUType == CuType.CO2 && cu.isVariableSpeed() ? "bar" : string.Empty;
                }
            }

            return model;
        }

        private SeprDataItemViewModel GetSeprDataItem(string name, string symbol, string ltValue, string mtValue, string unit)
        {
            // Plain data row: it carries a symbol and has no subcooling or speed details.
            // IsSectionHeader false tells the view to render it as a value line.
            return new SeprDataItemViewModel
            {
                Item = name,
                Symbol = symbol,
                LtValue = ltValue,
                MtValue = mtValue,
                Unit = unit,
                IsSectionHeader = false
            };
        }

        private SeprDataItemViewModel GetSeprSectionHeader(string name, string ltValue, string mtValue, string unit, string subcooling, string speed)
        {
            // Section header row for one ambient point: it has no symbol but carries subcooling
            // and speed text. IsSectionHeader true lets the view start a new group.
            return new SeprDataItemViewModel
            {
                Item = name,
                LtValue = ltValue,
                MtValue = mtValue,
                Unit = unit,
                SubcoolingDetails = subcooling,
                SpeedDetails = speed,
                IsSectionHeader = true
            };
        }

        /// <inheritdoc/>
        public List<CountryViewModel> GetListOfCountries()
        {
            // Picks the root folder from the "AllowUpdates" setting. The exact string "true"
            // selects the local application data folder and the "AppDataPath" setting; any other
            // value selects the application base directory and "AppDataInstallPath".
            bool useAppDataPath = Config.GetSetting("AllowUpdates") == "true";
            string dataPath = useAppDataPath ? Config.GetSetting("AppDataPath") : Config.GetSetting("AppDataInstallPath");
            string appData = useAppDataPath ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) : AppDomain.CurrentDomain.BaseDirectory;

            // Outside DeveloperLocal builds, a per-build subfolder is appended: the build source
            // folder name if it is non-empty, otherwise the build configuration name.
            if (Config.BuildConfiguration != BuildVersion.DeveloperLocal)
            {
                dataPath += (!string.IsNullOrEmpty(Config.BuildSource?.FolderName) ? Config.BuildSource?.FolderName : Config.BuildConfiguration.ToString()) + "\\";
            }

            // The parts are joined by plain concatenation, so the settings themselves must supply
            // any separators between folder names.
            return GetListOfCountries(appData + dataPath + Config.GetSetting("CountriesTextFile"));
        }

        /// <inheritdoc/>
        public List<CountryViewModel> GetListOfCountries(string dataPath)
        {
            // File.ReadAllLines throws if the file is missing or unreadable, so no list is
            // produced in that case.
            var countryCodes = System.IO.File.ReadAllLines(dataPath);
            var countries = new List<CountryViewModel>();
            foreach (var countryCode in countryCodes)
            {
                // Only lines of exactly two characters become countries. Lines are not trimmed, so
                // " GB" or "GB " are skipped, and duplicate codes are kept.
                if (countryCode.Length == 2)
                {
                    var country = new CountryViewModel
                    {
                        ISOTwoLetterCode = countryCode,
                        DisplayName = "[key.Country_" + countryCode + "]"
                    };

                    countries.Add(country);
                }
            }

            return countries;
        }

        /// <inheritdoc/>
        public ValveFiltersViewModel GetValveFilterOptions()
        {
            // Returns a fresh default instance with no project or user data.
            return new ValveFiltersViewModel();
        }

        /// <inheritdoc/>
        public BillOfMaterialViewModel GetBillOfMaterial(Guid userId)
        {
            // Delegates to the project-based builder using the user's current project.
            ProjectModel project = GetCurrentProject(userId);

            return GetBillOfMaterialForProject(project);
        }

        /// <summary>
        /// Gets the bill of material for the given project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>An object, representing the bill of material.</returns>
        private BillOfMaterialViewModel GetBillOfMaterialForProject(ProjectModel project)
        {
            // The model starts unavailable with no tables. It becomes available only when the
            // Components view has a component index that resolves.
            var model = new BillOfMaterialViewModel();

            // Areas where no selection has yet been made return an empty bill of material
            if (project.View == ProductGroup.Components)
            {
                if (project.BaseModelIndex.HasValue)
                {
                    var baseModel = _selectData.GetComponentByIndex(project.BaseModelIndex.Value);

                    if (baseModel != null)
                    {
                        model.IsAvailable = true;

                        // All BOMCategory values, in declaration order, give one table each,
                        // including categories with no items.
                        var boMCategories = (BOMCategory[])Enum.GetValues(typeof(BOMCategory));

                        if (baseModel.family.CategoryType == CategoryType.OilManagement)
                        {
                            // Oil management components use the first six enum values plus five
                            // named categories. Reordering the enum would change which categories
                            // the Take(6) picks.
                            var oilCategories = boMCategories.Take(6).ToList();
                            oilCategories.Add(BOMCategory.Body);
                            oilCategories.Add(BOMCategory.Adapter);
                            oilCategories.Add(BOMCategory.Coil);
                            oilCategories.Add(BOMCategory.PowerSupplyCableAssembly);
                            oilCategories.Add(BOMCategory.CableAlarmRelay);

                            boMCategories = oilCategories.ToArray();
                        }

                        foreach (var category in boMCategories)
                        {
                            var billOfMaterialTableModel = new BillOfMaterialTableViewModel { Category = category, Name = "[key." + category + "]" };

                            // The Valve table is renamed after the project's component families,
                            // checked in this order: filter driers, then suction accumulator, then
                            // oil separator. If none match, the default name is kept.
                            if (category == BOMCategory.Valve)
                            {
                                if (project.ComponentFamilies.Any
                                    (
                                        f => f.CategoryType == CategoryType.LiquidLineFilterDrier
                                          || f.CategoryType == CategoryType.SuctionLineFilterDrier
                                    ))
                                {
                                    billOfMaterialTableModel.Name = "[key.Filter]";
                                }
                                else if (project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.SuctionAccumulator))
                                {
                                    billOfMaterialTableModel.Name = "[key.SuctionAccumulator]";
                                }
                                else if (project.ComponentFamilies.Any(f => f.CategoryType == CategoryType.OilSeparator))
                                {
                                    billOfMaterialTableModel.Name = "[key.OilSeparator]";
                                }
                            }

                            // Items are grouped by exact category match. Each BoMItem is shown in
                            // the table of its own category only.
                            billOfMaterialTableModel.Items.AddRange
                            (
                                baseModel.BoMItems.Where(b => b.Category == category).Select(GetBillOfMaterialItem)
                            );

                            model.Tables.Add(billOfMaterialTableModel);
                        }
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Gets the bill of material item row.
        /// </summary>
        /// <param name="item">The core item.</param>
        /// <returns>The pretty item.</returns>
        private BillOfMaterialItemViewModel GetBillOfMaterialItem(BoMItem item)
        {
            // A translation key above zero becomes a "[key.BOM…]" placeholder; otherwise the raw
            // name is trimmed. For example, key 42 gives "[key.BOM42]". A description without a
            // key is shown as "-".
            var itemName = item.ItemNameTransKey > 0 ? $"[key.BOM{item.ItemNameTransKey}]" : item.ItemName.Trim();

            var itemDescription = item.ItemDescriptionTransKey > 0 ? $"[key.BOM{item.ItemDescriptionTransKey}]" : "-";

            return new BillOfMaterialItemViewModel(item.ItemNumber, itemName, itemDescription);
        }

        /// <inheritdoc/>
        public void SetSpeedConfig(Guid userId)
        {
            // The project is loaded, changed and then saved in that order. Without the final
            // UpdateCurrentProject call, the changes would stay only on the loaded object.
            ProjectModel project = GetCurrentProject(userId);
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            // With no base model, both values are left as they are. With one, the nominal speed is
            // copied from it, and SpeedTypeIndex is reset to 0 for non-synchronous models but kept
            // for synchronous ones.
            project.NominalSpeed = baseModel != null ? baseModel.NominalSpeed : project.NominalSpeed;
            project.SpeedTypeIndex = baseModel != null ? !baseModel.IsSynchronous() ? 0 : project.SpeedTypeIndex : project.SpeedTypeIndex;
            _projectManager.UpdateCurrentProject(project, userId);
        }

        /// <inheritdoc/>
        public void SetBaseModelIndex(Guid userId, int baseModelIndex)
        {
            ProjectModel project = GetCurrentProject(userId);
            // The index is stored without checking that it resolves to a base model. Later lookups
            // through _selectData handle a missing model by returning empty results.
            project.BaseModelIndex = baseModelIndex;
            _projectManager.UpdateCurrentProject(project, userId);
        }

        public void SetSelectedCapRequirementType(Guid userId, SelectBusiness.SelectObjects.CapacityRequirementType capReqType)
        {
            ProjectModel project = GetCurrentProject(userId);
            // The enum is stored as its integer value on the project.
            project.CapRequirementType = (int)capReqType;
            _projectManager.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Gets the search filter details.
        /// </summary>
        /// <param name="userId">The Id of the user.</param>
        /// <returns>A SearchFilterViewModel with the saved filter settings, or null when not in advanced search mode.</returns>
        public SearchFilterViewModel GetSearchFilterDetails(System.Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            // Filters are rebuilt only in advanced search mode; otherwise the method returns null.
            if (project.IsAdvanceSearchMode)
            {
                try
                {
                    SearchFilterViewModel model = new SearchFilterViewModel();
                    model.IsAdvanceSearchMode = project.IsAdvanceSearchMode;
                    model.SearchKey  = project.ModelNameFilter;
                    model.IncludeAC = project.IncludeACFilter;
                    model.IncludeRefMT = project.IncludeRefMTFilter;
                    model.IncludeRefLT = project.IncludeRefLTFilter;
                    model.IncludeRefLTBooster = project.IncludeRefLTBoosterFilter;
                    model.IncludeHeating = project.IncludeHeatingFilter;
                    model.IncludeLiquidReceiver = project.IncludeLiquidReceiverFilter;
                    model.IncludePistons = project.IncludePistonsFilter;
                    model.IncludeScrolls = project.IncludeScrollsFilter;
                    model.IncludeIndoor = project.IncludeIndoorFilter;
                    model.IncludeOutdoor = project.IncludeOutdoorFilter;
                    model.IncludeOtherTech = project.IncludeOtherTechFilter;
                    model.IncludeStandardModel = project.IncludeStandardModelFilter;
                    model.IncludeDigital = project.IncludeDigitalFilter;
                    model.IncludeVariableSpeed = project.IncludeVariableSpeedFilter;
                    model.IncludeVapourInjection = project.IncludeVapourInjectionFilter;
                    // The index lists are stored as comma-separated text. "3,7" parses to [3, 7].
                    // An empty string, a null string or any non-numeric entry throws, and the
                    // catch turns that into a null result.
                    model.RefrigerantIndexes = project.SelectedRefrigerantIndexesFilter.Split(',').Select(x => int.Parse(x)).ToList();
                    model.PowerSupplyIndexes = project.SelectedPowerSupplyIndexesFilter.Split(',').Select(x => int.Parse(x)).ToList();
                    return model;
                }
                catch
                {
                    return null;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public TablesViewModel GetTablesWithNewlySelectedCellForCurrentProject(Guid userId, TablesViewModel tableModel)
        {
            // The same tableModel instance is updated in place and returned. If the base model
            // does not resolve, it comes back unchanged.
            ProjectModel project = GetCurrentProject(userId);
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

            if (baseModel != null)
            {
                Compressor compressor = _selectData.BaseModelCompressor(baseModel, project.View);
                // Models flagged isHlr are treated as compressors whatever the project view is.
                ProductGroup productGroup = baseModel.isHlr ? ProductGroup.Compressors : project.View;

                bool isTrans = false;
                double cop, cap, td, dummyPress;

                // The && chain calls getEnvelopeLimits only for compressors. Only its td output is
                // used: the selection is treated as transcritical when the refrigerant is CO2 and
                // td exceeds the refrigerant's critical pressure.
                if (productGroup == ProductGroup.Compressors && compressor.getEnvelopeLimits(out cop, out cap, out dummyPress, out td) && project.Refrigerant.isCO2 && td > project.Refrigerant.critPress)
                    isTrans = true;

                foreach (var table in tableModel.Tables)
                {
                    // Don't show operating conditions next to HP column in comparison table
                    table.ShowOpConds = false;

                    // Each product group has its own cell marker, using the project's operating
                    // conditions and the user's units. Groups without a case keep their cells as
                    // they are, apart from ShowOpConds being turned off.
                    switch (productGroup)
                    {
                        case ProductGroup.CondensingUnits:
                            SetCondensingUnitTableViewModelSelectedCell(table, project.OperatingConditions, user.Units);
                            break;

                        case ProductGroup.Compressors:
                            if (isTrans)
                            {
                                // The transcritical marker also receives the critical pressure,
                                // which the standard compressor marker does not need.
                                SetCompressorTranscritTableViewModelSelectedCell(table, project.OperatingConditions, project.Refrigerant.critPress, user.Units);
                            }
                            else
                            {
                                SetCompressorTableViewModelSelectedCell(table, project.OperatingConditions, user.Units);
                            }
                            break;

                        case ProductGroup.Components:
                            SetComponentTableViewModelSelectedCell(table, project.OperatingConditions, user.Units);
                            break;
                    }
                }
            }

            return tableModel;
        }

        #endregion
    }
}
