/*
 * Narrows a list of base models to those that match the project's advanced-search settings. When
 * advanced search is off, the list comes back unchanged. Otherwise the list goes through a fixed
 * chain of filters: a case-insensitive model-name pattern, removal of unclassified entries, a rule
 * that applies only in the condensing-unit view, and then one exclusion for each include flag that
 * is switched off. Each step builds a new list from the last one, so the caller's list is never
 * modified and the survivors keep their order.
 */
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using System.Text.RegularExpressions;

namespace SelectBusiness.Concrete
{
    public class SearchFilterManager
    {
        public static List<BaseModel> FilterBaseModels(List<BaseModel> baseModels, ProjectModel project)
        {
            if (project.IsAdvanceSearchMode)
            {
                // The cleaned filter text is compiled as a regular expression, and IgnoreCase lets
                // a key typed in lower case match an upper-case model name.
                Regex modelName = new Regex(SearchFilter.CleanSearchKey(project.ModelNameFilter), RegexOptions.IgnoreCase);
                
                baseModels = baseModels.Where(m => modelName.IsMatch(m.modelName)).ToList();
                // Entries with an unknown application range or an unset technology would slip past
                // every category flag below, so they are dropped before those flags are applied.
                baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.Unknown || m.family.TechnologyType == TechnologyType.NotSet)).ToList();

                // In the condensing-unit view, the liquid-receiver flag decides the rule: when it
                // is on, only isHlr models survive; when it is off, models whose family has no
                // placement set are dropped.
                if (project.View == ProductGroup.CondensingUnits)
                {
                    if (project.IncludeLiquidReceiverFilter)
                    {
                        baseModels = baseModels.Where(m => m.isHlr).ToList();
                    }
                    else
                    {
                        baseModels = baseModels.Where(m => m.family.UnitPlacementType != UnitPlacementType.NotSet).ToList();
                    }
                }

                if (!project.IncludeACFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.AirConditioning)).ToList();
                }

                if (!project.IncludeRefLTFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.LowTemperature)).ToList();
                }

                // Medium-temperature models are kept while the liquid-receiver flag is on, even
                // when the medium-temperature flag is off.
                if (!project.IncludeRefMTFilter && !project.IncludeLiquidReceiverFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.MeduimTemperature)).ToList();
                }

                if (!project.IncludeRefLTBoosterFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.LowTempBooster)).ToList();
                }

                if (!project.IncludeHeatingFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.HeatPump)).ToList();
                }

                // A combined range is removed only when both ranges it covers are switched off;
                // with AC off and MT on, a BothAirConAndMediumTemperature model stays.
                if (!project.IncludeACFilter && !project.IncludeRefMTFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.BothAirConAndMediumTemperature)).ToList();
                }

                if (!project.IncludeRefLTFilter && !project.IncludeRefMTFilter)
                {
                    baseModels = baseModels.Where(m => !(m.ApplicationRange == BaseUnitApplicationRange.BothLowAndMediumTemperature)).ToList();
                }

                if (!project.IncludePistonsFilter)
                {
                    baseModels = baseModels.Where(m => !(m.family.TechnologyType == TechnologyType.Pistons)).ToList();
                }

                if (!project.IncludeScrollsFilter)
                {
                    baseModels = baseModels.Where(m => !(m.family.TechnologyType == TechnologyType.Scrolls)).ToList();
                }

                if (!project.IncludeOtherTechFilter)
                {
                    baseModels = baseModels.Where(m => !(m.family.TechnologyType == TechnologyType.Others)).ToList();
                }

                if (!project.IncludeIndoorFilter)
                {
                    baseModels = baseModels.Where(m => !(m.family.UnitPlacementType == UnitPlacementType.Indoor)).ToList();
                }

                if (!project.IncludeOutdoorFilter)
                {
                    baseModels = baseModels.Where(m => !(m.family.UnitPlacementType == UnitPlacementType.Outdoor)).ToList();
                }

                // With this flag off, only models with at least one of the EVI, digital,
                // variable-speed or inverter traits survive, and the three flags below can still
                // remove some of them. For example, a model that is both digital and EVI passes
                // here but is dropped at the vapour-injection step when that flag is off.
                if (!project.IncludeStandardModelFilter)
                {
                    baseModels = baseModels.Where(m => (m.isEVI() || m.isDigital() || m.isVariableSpeed() || m.isInverter())).ToList();
                }

                if (!project.IncludeDigitalFilter)
                {
                    baseModels = baseModels.Where(m => !m.isDigital()).ToList();
                }

                if (!project.IncludeVariableSpeedFilter)
                {
                    baseModels = baseModels.Where(m => !m.isVariableSpeed()).ToList();
                }

                if (!project.IncludeVapourInjectionFilter)
                {
                    baseModels = baseModels.Where(m => !m.isEVI()).ToList();
                }
            }

            // When advanced search is off this is the argument's own reference; otherwise it is a
            // fresh list.
            return baseModels;
        }
    }
}
