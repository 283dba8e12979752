/*
 * Builds view-model data for the selection screens: the column sets for selection lists, the
 * legend ("envelope key") for the operating-envelope chart of the current project's base model,
 * and the selection header with certification-preset flags and previous/next navigation. Each
 * public method loads the user's project with GetCurrentProject and returns an empty view model
 * when there is none. Otherwise it hands the project to a private builder that reads the base
 * model and its compressor through _selectData. The datasheet envelope variant first applies a
 * standard-condition preset through _projectManager, then shares the same envelope builder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Factories;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
// ReSharper disable InconsistentNaming

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
		#region Header private vars

		/// <summary>
		/// Used here only to apply standard-condition presets to the operating conditions for
		/// datasheet envelope keys.
		/// </summary>
		private IProjectManager _projectManager;
        /// <summary>
        /// Supplies technical-data headers, base model and compressor lookups, and selection lists;
        /// the methods here use it without a null check, so it must be set before any of them runs.
        /// </summary>
        private ISelectDataManager _selectData;

	    /// <summary>
	    /// Pairs column names that belong together in the selection list for a product group: each
	    /// entry links a ColumnName1 to a ColumnName2 shared by its block, e.g. three entries share
	    /// "TECH10704". Any other group, Components included, gets an empty list.
	    /// </summary>
	    private List<SLColumnGroup> GetSelectionListColumnGroup(ProductGroup view)
	    {
		    var retVal = new List<SLColumnGroup>();

		    if (view == ProductGroup.Compressors)
		    {
			    //sound data pressure -enclosure
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7454", ColumnName2 = "TECH10704",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7460", ColumnName2 = "TECH10704",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7457", ColumnName2 = "TECH10704",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				//sound data power - enclosure
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7453", ColumnName2 = "TECH10698",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7459", ColumnName2 = "TECH10698",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7456", ColumnName2 = "TECH10698",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				//sound data pressure - car
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7455", ColumnName2 = "TECH10710",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7458", ColumnName2 = "TECH10710",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7461", ColumnName2 = "TECH10710",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				//sound data power - bare
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7536", ColumnName2 = "TECH10719",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7538", ColumnName2 = "TECH10719",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH7537", ColumnName2 = "TECH10719",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				//eu kp21 8046 sound data
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10692", ColumnName2 = "TECH10722",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10695", ColumnName2 = "TECH10722",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
				retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10689", ColumnName2 = "TECH10722",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			}
		    else if (view == ProductGroup.CondensingUnits)
		    {
			    //car Documentation - Sound data OSN	-pressure
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10746", ColumnName2 = "TECH10761",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10731", ColumnName2 = "TECH10761",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    //car Documentation - Sound data CSN	-pressure
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10743", ColumnName2 = "TECH10758",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10728", ColumnName2 = "TECH10758",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    //car Documentation - Sound data OSH	-pressure
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10749", ColumnName2 = "TECH10764",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10734", ColumnName2 = "TECH10764",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    //car Documentation - Sound data CSH	-pressure
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10752", ColumnName2 = "TECH10767",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10737", ColumnName2 = "TECH10767",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    //car Documentation - Sound data OSD	-pressure
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10755", ColumnName2 = "TECH10770",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECH10740", ColumnName2 = "TECH10770",GroupType = SLColumnGroup.ColumnGroupType.SoundData});
			    //ecoDesigner COP
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECHSEPR_COP_LT", ColumnName2 = "TECHSEPR_COP_TEMPREF",GroupType = SLColumnGroup.ColumnGroupType.EcoDesigner});
			    retVal.Add(new SLColumnGroup{ColumnName1 = "TECHSEPR_COP_MT", ColumnName2 = "TECHSEPR_COP_TEMPREF",GroupType = SLColumnGroup.ColumnGroupType.EcoDesigner});
			}

		    return retVal;
	    }

		/// <summary>
		/// Six default columns in a fixed order. ToArray builds a new array on each call, so a
		/// caller can change its copy without affecting another caller's.
		/// </summary>
		private SelectionListColumn[] GetDefaultSelectionListColumns()
		{
			return (from columnParam in new List<Params>
				{Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow, Params.Displacement}
				select new SelectionListColumn(columnParam)).ToArray();
		}

		/// <summary>
		/// Yields at most two columns, and isTranscrit wins over isSolenoid for the first one.
		/// Examples: both flags true gives just MassFlow; isSolenoid alone gives just PressureDiff;
		/// both false gives Capacity then LoadRatio.
		/// </summary>
		private SelectionListColumn[] GetSelectionListColumnsForComponents(bool isTranscrit, bool isSolenoid)
		{
			var columns = new List<Params>();

			// Capacity column is swapped with Massflow for transcritical comps
			if (isTranscrit)
			{
				columns.Add(Params.MassFlow);
			}
			else if (isSolenoid)
			{
				columns.Add(Params.PressureDiff);
			}
			else
			{
				columns.Add(Params.Capacity);
			}

			//Remove Load Ratio for solenoids
			if (!isSolenoid)
			{
				columns.Add(Params.LoadRatio);
			}

			return
				(from columnParam in columns
					select new SelectionListColumn(columnParam)).ToArray();
		}

		/// <summary>
		/// Lists every column a user may pick for a product group, in this order: HideColumn, eight
		/// common parameters, the group's extras, then the technical-data columns. Components get
		/// only HideColumn, the common eight and no technical data.
		/// </summary>
		private List<SelectionListColumn> GetAvailableSelectionListColumns(ProductGroup view)
		{
			var columns = new List<SelectionListColumn>();

			// HideColumn always sits at position 0, ahead of every parameter column.
			columns.Add(new SelectionListColumn(Params.HideColumn));
			var commonParams = new List<Params>
			{
				Params.Capacity, Params.Power, Params.COP, Params.Current, Params.MassFlow, Params.Displacement,
				Params.HeatingCapacity, Params.HeatingCOP
			};
			if (view == ProductGroup.Compressors)
			{
				commonParams.Add(Params.IsenEfficiency);
				commonParams.Add(Params.SubcoolerCapacity);
				commonParams.Add(Params.InjectionMassFlow);
				commonParams.Add(Params.DischargeMassFlow);
				commonParams.Add(Params.TsiDew);
				commonParams.Add(Params.TsiBubble);
				commonParams.Add(Params.LiquidTemp);
				commonParams.Add(Params.FlashTankTemp);
			}
			else if (view == ProductGroup.CondensingUnits)
			{
				commonParams.Add(Params.CondTemp);
			}

			columns.AddRange(
				commonParams.ToArray().Select(columnParam => new SelectionListColumn(columnParam)));


			// User defined params
			foreach (var techHeader in _selectData.TechnicalData)
			{
				// A header is taken only when its UsedBy code matches the view ('U' with
				// condensing units, 'C' with compressors) and its type is mechanical or
				// electrical. The column name is "TECH" plus the header index, e.g. index 7454
				// gives "TECH7454", the same form as the grouped names above.
				if ((techHeader.UsedBy == 'U' && view == ProductGroup.CondensingUnits) ||
				    (techHeader.UsedBy == 'C' && view == ProductGroup.Compressors))
				{
					if (techHeader.Type == TechType.MechanicalData || techHeader.Type == TechType.ElectricalData)
					{
						columns.Add(new SelectionListColumn("TECH" + techHeader.Index,
							techHeader.Type == TechType.MechanicalData
								? SelectionListColumn.ColumnCategory.mechanical
								: SelectionListColumn.ColumnCategory.electrical));
					}
				}
			}

			return columns;
		}

		#endregion

		/// <summary>
		/// Uses the project's own operating conditions and considers every envelope, OEM and ENG
		/// ones included.
		/// </summary>
		public EnvelopeKeyViewModel GetEnvelopeKeyForCurrentProject(Guid userId)
		{
			var model = GetCurrentProject(userId);

			return model != null ? GetEnvelopeKeyForProject(model, model.OperatingConditions, false) : new EnvelopeKeyViewModel();
		}

	    /// <summary>
	    /// Replaces speed, load and glide protocol, and for AHRI and EN12900 the preset conditions
	    /// too, before building the key, so the chart shows a standard rating point rather than the
	    /// project's point.
	    /// </summary>
	    public EnvelopeKeyViewModel GetDataSheetEnvelopeKeyForCurrentProject(Guid userId, StandardCondition cond)
	    {
		    var model = GetCurrentProject(userId);

		    if (model == null) return new EnvelopeKeyViewModel();

		    // opCons is passed by ref to SetOpCondsToPreset, so every later step uses whatever
		    // that call leaves in the variable.
		    OpConditions opCons = model.OperatingConditions;

		    if (cond == StandardCondition.AHRI)
		    {
			    _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.AhriMedTempPresets, MeasurementUnits.SI);
		    }
		    else if (cond == StandardCondition.EN12900)
		    {
				// A null Refrigerant counts as non-CO2 through "?? false" and gets the EN preset.
				if(model.Refrigerant?.isCO2 ?? false)
					_projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.R744MedTempPresets, MeasurementUnits.SI);
				else
					_projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.EnMedTempPresets, MeasurementUnits.SI);
			}

		    // Every condition except the two custom ones forces 50 Hz and 100 percent load; the
		    // custom ones keep the project's speed and load.
		    if ((cond != StandardCondition.Custom) && (cond != StandardCondition.CustomStdEnv))
		    {
			    opCons.SpeedHz = 50;
			    opCons.percentLoaded = 100;
		    }
			// Because dew point is set in every case, the midpoint-to-dew conversion in
			// GetEnvelopeKeyForProject never runs for datasheet keys.
			opCons.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

			// Only CustomStdEnv restricts the key to standard envelopes, which excludes OEM and
			// ENG ones.
			return GetEnvelopeKeyForProject(model, opCons, cond == StandardCondition.CustomStdEnv);
	    }

		/// <summary>
		/// Places the operating point (Evap, Cond) on the chart axes, lists legend entries for the
		/// compressor's envelopes, and sets ConditionsInsideEnvelope once the point lies in any one
		/// of them. If the base model lookup fails, only the axis values and product class are set.
		/// </summary>
		private EnvelopeKeyViewModel GetEnvelopeKeyForProject(ProjectModel project, OpConditions opCons, bool useStandardEnvelopesOnly)
		{
			var retVal = new EnvelopeKeyViewModel();

			if (project.View == ProductGroup.Components) return retVal;

			retVal.Evap = opCons.EvaporatingTemperature;
			// CO2 plots the condensing side as pressure and other refrigerants as temperature;
			// later steps may overwrite Cond.
			if ((project.Refrigerant != null) && project.Refrigerant.isCO2) retVal.Cond = opCons.CondensingPressure;
			else retVal.Cond = opCons.CondensingTemperature;
			switch (project.View)
			{
				case ProductGroup.CondensingUnits:
					retVal.ProductClass = ProductClass.CondUnit; break;
				case ProductGroup.Compressors:
					retVal.ProductClass = ProductClass.Compressor; break;
				case ProductGroup.Components:
					retVal.ProductClass = ProductClass.Component; break;
			}

			BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);

			if (bm != null)
			{
				// These values are written onto the looked-up base model; the variable-speed
				// envelope checks below read bm.RequiredHzSpeed.
				bm.RequiredHzSpeed = opCons.SpeedHz;
				bm.requiredLoading = opCons.percentLoaded;
				Compressor comp = _selectData.BaseModelCompressor(bm, project.View);
				retVal.CompressorName = comp.modelName + " (" + comp.refrigerant.name + ")";

				double evapMax, evapMin, condMin, condMax;
				// C# assigns the out values whatever the call returns, and condMin and condMax are
				// read again for the condensing-unit max-pressure line.
				if (comp.getEnvelopeLimits(out evapMax, out evapMin, out condMin, out condMax))
				{
					//transcrits
					if ((project.Refrigerant?.isCO2 ?? false) && (condMax > project.Refrigerant.critPress))
					{
						retVal.IsTranscrit = true;
						retVal.Cond = opCons.CondensingPressure;
					}
				}

				// Digital compressors choose envelopes at the project's load percentage; all
				// others always use 99.
				int limPowerSetting = comp.isDigital() ? opCons.percentLoaded : 99;

				retVal.IsUnitEnv = false;
				retVal.IsEnvForVS = false;
				// Condensing units recalculate first, and Cond becomes the unit's condensing
				// temperature. A unit with its own performance data then moves Cond to ambient,
				// and a CO2 unit moves it to discharge absolute pressure. For the last two cases,
				// the max-pressure line is shown only when MaxPressureAsTemp lies within
				// condMin..condMax inclusive.
				if (project.View == ProductGroup.CondensingUnits)
				{
					var cu = (CondensingUnit) bm;
					cu.calculate(opCons, ProductClass.CondUnit);
					retVal.Cond = cu.getValue(Params.CondTemp);
					if (cu.hasUnitPerf)
					{
						retVal.IsUnitEnv = true;
						//Condensing is either Condensing Pressure or Ambient
						retVal.Cond = opCons.ambient;
						retVal.HasMaxPressureLine = false;
						retVal.CompressorName = cu.modelName + " (" + cu.refrigerant.name + ")";
					}
					else if (cu.CUType == CuType.CO2)
					{
						retVal.Cond = cu.getValue(Params.DischAbsPressure);
						retVal.HasMaxPressureLine =
							(cu.MaxPressureAsTemp <= condMax) && (cu.MaxPressureAsTemp >= condMin);
					}
					else
					{
						retVal.HasMaxPressureLine =
							(cu.MaxPressureAsTemp <= condMax) && (cu.MaxPressureAsTemp >= condMin);
					}
				}

				var refrigerant = comp.refrigerant;
				// Converts only for a refrigerant with glide (glide not "N") under the midpoint
				// protocol, and not for unit envelopes. Evap is converted first, so its conversion
				// takes the still-midpoint Cond and the subcooling.
				if ((refrigerant != null) && (!retVal.IsUnitEnv) && refrigerant.glide.ToString() != "N" &&
				    (opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint))
				{
					retVal.Evap = refrigerant.DewTempFromMidTemp(retVal.Evap, retVal.Cond, opCons.Subcooling);
					retVal.Cond = refrigerant.DewTempFromMidTemp(retVal.Cond);
				}


				//	legend key for Max Power Line
				if (comp.data.maxPowLine != null)
				{
					// Only control codes 5 and 21 with at least one min point get the line. The
					// label joins a key with the first min point's evap to zero decimals, e.g.
					// code 5 and -10.4 give "[key.VoltageLimit_ControlCode5] -10°C".
					if ((comp.data.maxPowLine.header.control == 5) || (comp.data.maxPowLine.header.control == 21))
					{
						if (comp.data.maxPowLine.envMin.Count > 0)
						{
							retVal.HasMaxPowerLine = true;
							retVal.MaxPowerLineKey =
								$"[key.VoltageLimit_ControlCode{comp.data.maxPowLine.header.control}] {comp.data.maxPowLine.envMin[0].evap.ToString("N0")}°C";
						}
					}
				}

				// Envelope number modulo 6 picks the colour, e.g. number 7 picks index 1, Orange.
				var penColours = EnvelopePenColours();

				var envList = comp.EnvelopeList(limPowerSetting);

				foreach (var env in envList)
				{
					// Envelopes with no min or no max points are ignored entirely.
					if (!useStandardEnvelopesOnly || (!env.isOEM && !env.isForENG))
					{
						if ((env.envMin.Count > 0) && (env.envMax.Count > 0))
						{

							// A variable envelope resolves to its envelope for the required speed;
							// if that comes back null, no key is added and no inside test runs.
							Envelope speedEnv = env is VariableEnvelope ? env.getSpeedEnvelope(bm.RequiredHzSpeed) : env;

							// IsEnvForVS
							retVal.IsEnvForVS = env.isVS();

							// Any variable-speed envelope sets the maximal key. One that is not
							// maximal at the required speed also makes it dashed, and no later
							// envelope clears that.
							if (env.isVS() && (env.isMaximal(bm.RequiredHzSpeed)))
								retVal.HasMaximalKey = true;
							if (env.isVS() && (!env.isMaximal(bm.RequiredHzSpeed)))
							{
								retVal.HasMaximalKey = true;
								retVal.MaximalKeyIsDashed = true;
							}

							if (speedEnv != null)
							{
								// A key needs at least two min points, which is stricter than the
								// outer check, but the inside test below still runs.
								if ((env.envMin.Count > 1) && (env.envMax.Count > 0))
								{
									retVal.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
									{
										KeyName = speedEnv.EnvelopeName,
										KeyColour = penColours[speedEnv.number % 6],
										EnvelopeIndex = speedEnv.header.index
									});
								}

								// The test uses the full envelope env, not speedEnv; a return of 0
								// counts as inside.
								if (env.inside(retVal.Cond, retVal.Evap, refrigerant.glide) == 0)
									retVal.ConditionsInsideEnvelope = true;
							}
						}
					}
				}

				// Each of the three special envelopes below gets a fixed colour and
				// cross-hatching, and is added after the ordinary keys. It counts the point as
				// inside when inside returns 0 or isInTriangle is true, and it skips that test
				// once the point is already inside.
				if ((comp.data.MaximumSuperheatEnvelope != null) && refrigerant != null &&
				    (comp.data.MaximumSuperheatEnvelope.header.control == 7) &&
				    (comp.data.MaximumSuperheatEnvelope.envMin.Count > 0))
				{
					retVal.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
					{
						KeyName = comp.data.MaximumSuperheatEnvelope.EnvelopeName,
						KeyColour = Color.Blue,
						EnvelopeIndex = comp.data.MaximumSuperheatEnvelope.header.index,
						IsCrossHatched = true
					});

					if (!retVal.ConditionsInsideEnvelope)
					{
						if (((comp.data.MaximumSuperheatEnvelope.inside(retVal.Cond, retVal.Evap, refrigerant.glide) == 0)) ||
						    ((comp.data.MaximumSuperheatEnvelope.isInTriangle(retVal.Cond, retVal.Evap, refrigerant.glide))))
						{
							retVal.ConditionsInsideEnvelope = true;
						}
					}
				}

				if ((comp.data.ControlledDischargeEnvelope != null) && refrigerant != null)
				{
					//Controlled Discharge Envelope
					if (((comp.data.ControlledDischargeEnvelope.header.control == 27) ||
					     ((comp.data.ControlledDischargeEnvelope.header.control == 43) && (!retVal.MaximalKeyIsDashed))))
					{
						if (comp.data.ControlledDischargeEnvelope.envMin.Count > 0)
						{
							retVal.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
							{
								KeyName = comp.data.ControlledDischargeEnvelope.EnvelopeName,
								KeyColour = Color.Red,
								EnvelopeIndex = comp.data.ControlledDischargeEnvelope.header.index,
								IsCrossHatched = true
							});

							if (!retVal.ConditionsInsideEnvelope)
							{
								if ((comp.data.ControlledDischargeEnvelope.inside(retVal.Cond, retVal.Evap, refrigerant.glide) == 0) ||
								    (comp.data.ControlledDischargeEnvelope.isInTriangle(retVal.Cond, retVal.Evap, refrigerant.glide)))
								{
									retVal.ConditionsInsideEnvelope = true;
								}
							}
						}
					}
				}

				// Same pattern as the other special envelopes, for control code 17.
				if ((comp.data.WorkingLimitEnvelope != null) && refrigerant != null &&
				         (comp.data.WorkingLimitEnvelope.header.control == 17) &&
				         (comp.data.WorkingLimitEnvelope.envMin.Count > 0))
				{
					retVal.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
					{
						KeyName = comp.data.WorkingLimitEnvelope.EnvelopeName,
						KeyColour = Color.Orange,
						EnvelopeIndex = comp.data.WorkingLimitEnvelope.header.index,
						IsCrossHatched = true
					});

					if (!retVal.ConditionsInsideEnvelope)
					{
						if ((comp.data.WorkingLimitEnvelope.inside(retVal.Cond, retVal.Evap, refrigerant.glide) == 0) ||
						    (comp.data.WorkingLimitEnvelope.isInTriangle(retVal.Cond, retVal.Evap, refrigerant.glide)))
						{
							retVal.ConditionsInsideEnvelope = true;
						}
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// The order fixes the mapping from envelope number to colour, so reordering it changes
		/// existing legend colours.
		/// </summary>
		private Color[] EnvelopePenColours()
		{
			return new[]
			{
				Color.Violet, Color.Orange, Color.Brown,
				Color.LightCoral, Color.Green, Color.Aqua
			};
		}

		/// <summary>
		/// Custom families are loaded only when the project shows them; otherwise an empty list
		/// goes to the builder.
		/// </summary>
		public SelectionHeaderViewModel GetSelectionHeaderForCurrentProject(Guid userId, int selectionListSortColumn)
		{
			var model = GetCurrentProject(userId);

			if (model == null) return new SelectionHeaderViewModel();

			List<CustomFamilyModel> customFamilies;
			if (model.ShowCustomFamilies) customFamilies = GetCustomFamilyModelsForUser(userId);
			else customFamilies = new List<CustomFamilyModel>();

			return GetSelectionHeaderForProject(model, customFamilies, selectionListSortColumn);
		}

		/// <summary>
		/// Builds the header: the base model's refrigerant, voltage, Asercom preset flags, and
		/// previous/next indices taken from the current selection list.
		/// </summary>
		private SelectionHeaderViewModel GetSelectionHeaderForProject(ProjectModel project,
			List<CustomFamilyModel> customFamilies, int selectionListSortColumn)
		{
			SelectionListColumn[] columns;
			var productGroup = project.View;
			// Compressors, Components and any other view use the compressor columns; only
			// condensing units use their own.
			switch (productGroup)
			{
				case ProductGroup.Compressors:
				case ProductGroup.Components:
					columns = project.CompressorSelectionListDataColumns; break;
				case ProductGroup.CondensingUnits:
					columns = project.CondensingUnitSelectionListDataColumns; break;
				default:
					columns = project.CompressorSelectionListDataColumns; break;
			}

			// selectionListSortColumn indexes the chosen column array directly, so it must be a
			// valid position in it.
			var selectionList = _selectData.GetSelectionList(project, customFamilies, columns[selectionListSortColumn], false);

			var retVal = new SelectionHeaderViewModel();
			retVal.View = project.View;

			var oc = project.GetCurrentOperationConditions();

			BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.View);
			// The cycle is calculated with the base model's refrigerant before the Asercom
			// envelope check reads oc.
			if (bm != null) oc.calculateCycle(bm.refrigerant);
			var comp = _selectData.BaseModelCompressor(bm, project.View);
			if ((comp != null))
			{
				// Needs both the project flag and a certified compressor; the envelope check uses
				// the current load percentage.
				retVal.ValidForAsercomPreset = project.ValidForAsercomPreset && comp.isCert();

				var asercomEnvelope = comp.GetAsercomEnvelope(oc.percentLoaded);
				var condTemp = project.View == ProductGroup.CondensingUnits
					? ((CondensingUnit) bm).getValue(Params.CondTemp)
					: oc.CondensingTemperature;

				retVal.OpCondsInAsercomEnvelope = OpCondsInAsercomEnvelope(asercomEnvelope, bm, oc);
			}
			else retVal.ValidForAsercomPreset = false;

			if (bm != null)
			{
				// Asercom presets - CU always compressor ones, but no glide
				// Comps not using glide have no problem
				// Comps using glide, and midpoint in relevant locatoins, disallow asercom presets
				if (bm is CondensingUnit)
					retVal.AsercomPresetAvailable = bm.isCert() &&
					                                (comp.GetAsercomEnvelope(oc.percentLoaded) != null) &&
					                                ((comp.refrigerant.glide.ToString() == "N") ||
					                                 ((comp.refrigerant.glide.ToString() != "N") &&
					                                  (!project.UseMidPointForGlide)));
				else
					retVal.AsercomPresetAvailable = bm.isCert() && comp.isCert() &&
					                                ((comp.refrigerant.glide.ToString() == "N") ||
					                                 ((comp.refrigerant.glide.ToString() != "N") &&
					                                  (!project.UseMidPointForGlide)));

				retVal.RefrigerantName = bm.refrigerant.name;
				if (project.View != ProductGroup.Components)
					retVal.VoltageAndPhase = $"{bm.getVNom()} V / {bm.powerSupply.phases}~";

				retVal.BaseModelIndex = bm.index;
				retVal.BaseModelName = bm.modelName;

				// Error compressors are appended after the valid ones in the list selectionList
				// holds, so navigation passes through both.
				var allCompressors = selectionList.ValidCompressors;
				allCompressors.AddRange(selectionList.ErrorCompressors);

				// A base model that is not in the list leaves the position at 0.
				var positionInList = 0;
				for (var i = 0; i < allCompressors.Count; i++)
					if (allCompressors[i].Index == bm.index)
					{
						positionInList = i;
						break;
					}

				// Navigation wraps around: with three entries and position 0, previous is the last
				// entry's index and next is the second's. With one or no entries, both are set to
				// positionInList, a list position and not a model index.
				if (allCompressors.Count > 1)
				{
					retVal.PreviousIndex = positionInList == 0
						? allCompressors[allCompressors.Count - 1].Index
						: allCompressors[positionInList - 1].Index;
					retVal.NextIndex = positionInList == allCompressors.Count - 1
						? allCompressors[0].Index
						: allCompressors[positionInList + 1].Index;
				}
				else
				{
					retVal.PreviousIndex = positionInList;
					retVal.NextIndex = positionInList;
				}

				// DisplayTabId is copied only when a base model was found.
				retVal.DisplayTabId = project.DisplayTabId;
			}

			return retVal;
		}
	}
}
