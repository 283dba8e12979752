/*
 * Summarises a compressor pack: Models holds every candidate compressor with a per-model count,
 * and the read-only properties derive totals and mix checks from it on each read, with nothing
 * cached. A model with NumberInPack of zero stays in Models but is left out of nearly all checks.
 * The pack totals, the flag checks and the restriction codes all filter on that count themselves,
 * except ContainsEviModels. Models must hold a list before any derived property is read; the
 * constructor sets an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels
{
    public class PackViewModel : ViewModelBase
    {
        #region Properties
        public List<PackCompressorViewModel> Models { get; set; }
        /// <summary>
        /// Builds a new list on every read, so changes to it do not reach Models.
        /// </summary>
        public List<PackCompressorViewModel> ModelsInPack
        {
            get { return (Models.Where(m => m.NumberInPack > 0)).ToList(); }
        }
        public bool IsCustomPack { get; set; }

        public bool IsValidPack { get; set; }

        public int TotalNumberOfCompressors
        {
            // Counts compressors, not models: two of one model plus three of another gives 5,
            // while TotalNumberOfModels gives 2.
            get { return Models.Sum(model => model.NumberInPack); }
        }
        
        public int TotalNumberOfModels
        {
            get { return Models.Count(model => model.NumberInPack > 0); }
        }

        public double TotalPackageCapacity
        {
            // Each model's capacity is weighted by its count, e.g. 2 × 10.5 plus 1 × 4 gives 25;
            // PowerInput on the next total is weighted the same way.
            get { return Models.Sum(model => model.NumberInPack * model.Capacity); }
        }

        public double TotalPackagePowerInput
        {
            get { return Models.Sum(model => model.NumberInPack * model.PowerInput); }
        }

        public bool ContainsEviModels
        {
            // Looks at every entry in Models, including ones whose NumberInPack is zero.
            get { return Models.Any(model => model.IsEvi); }
        }

        public bool ContainsEviAndNonEviModels
        {
            // Both flags must end up true, so an empty pack or an all-EVI pack gives false; the
            // same pattern is used for the transcritical, variable-speed and digital mixes below.
            get
            {
                bool containsEvi = false;
                bool containsNotEvi = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsEvi) containsEvi = true;
                    else containsNotEvi = true;
                }

                return containsNotEvi && containsEvi;
            }
        }

        public bool ContainsMixedRefrigerants
        {
            get
            {
                // Gathers distinct refrigerant indexes and stops at the second one. For indexes 3,
                // 3, 5 the list becomes [3, 5] and the result is true. Every in-pack model needs a
                // non-null Refrigerant.
                List<int> refrigerantIndexList = new List<int>();

                foreach (PackCompressorViewModel model in ModelsInPack)
                {
                    if (!refrigerantIndexList.Contains(model.Refrigerant.Index))
                    {
                        refrigerantIndexList.Add(model.Refrigerant.Index);
                        if (refrigerantIndexList.Count > 1) break;
                    }
                }

                return refrigerantIndexList.Count > 1;
            }
        }

        public List<int> GetRestrictionCodesInModel
        {
            get
            {
                // Takes only positive codes from official in-pack models, drops duplicates and
                // sorts them ascending, so codes 4, 2, 4 give [2, 4]. A pack with no such codes
                // gives an empty list.
                var restrictionCodes = new List<int>();
                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsOfficialModel && model.RestrictionCode > 0 && !restrictionCodes.Contains(model.RestrictionCode))
                        restrictionCodes.Add(model.RestrictionCode);
                }
                restrictionCodes.Sort();
                return restrictionCodes;
            }
        }

        public bool ContainsRestrictions
        {
            get
            {
                bool containsRestrictions = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    // Uses the same test as GetRestrictionCodesInModel, but stops at the first
                    // match instead of collecting codes.
                    if (model.IsOfficialModel && model.RestrictionCode > 0) { containsRestrictions = true; break; }
                }

                return containsRestrictions;
            }
        }

        public bool ContainsUnofficialModel
        {
            get
            {
                bool containsUnofficial = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (!model.IsOfficialModel) { containsUnofficial = true; break; }
                }

                return containsUnofficial;
            }
        }

        public bool ContainsMixedRefrigerantsForModelsInPack
        {
            get
            {
                // Gives the same result as ContainsMixedRefrigerants, filtering Models directly
                // rather than going through ModelsInPack.
                List<int> refrigerantIndexList = new List<int>();

                foreach (PackCompressorViewModel model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (!refrigerantIndexList.Contains(model.Refrigerant.Index))
                    {
                        refrigerantIndexList.Add(model.Refrigerant.Index);
                        if (refrigerantIndexList.Count > 1) break;
                    }
                }

                return refrigerantIndexList.Count > 1;
            }
        }

        public bool ContainsTranscriticalAndNonTranscritical
        {
            get
            {
                bool containsTranscritical = false;
                bool containsNonTrancritical = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsTranscritical) containsTranscritical = true;
                    else containsNonTrancritical = true;
                }

                return containsNonTrancritical && containsTranscritical;
            }
        }

        public bool HasSupercriticalSelected
        {
            get
            {
                bool hasSubcritcalSelected = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    // True once an in-pack model is transcritical and is not using the subcritical
                    // condition; non-transcritical models never count.
                    if (model.IsTranscritical && !model.IsUsingSubcriticalCondition) { hasSubcritcalSelected = true; break; }
                }

                return hasSubcritcalSelected;
            }
        }

        public bool HasTranscriticalSelected
        {
            get
            {
                bool hasTranscriticalSelected = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsTranscritical) { hasTranscriticalSelected = true; break; }
                }

                return hasTranscriticalSelected;
            }
        }        

        public bool ContainsVariableSpeedAndNonVariableSpeed
        {
            get
            {
                bool containsVariableSpeed = false;
                bool containsNonVariableSpeed = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsVariableSpeed) containsVariableSpeed = true;
                    else containsNonVariableSpeed = true;
                }

                return containsNonVariableSpeed && containsVariableSpeed;
            }
        }

        public bool ContainsSynchronousVariableSpeed
        {
            get
            {
                bool containsSynchronous = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    // Only variable-speed models count here and in the asynchronous check that
                    // follows, so a fixed-speed model never makes either one true.
                    if (model.IsVariableSpeed && model.IsSynchronous) { containsSynchronous = true; break; }
                }

                return containsSynchronous;
            }
        }

        public bool ContainsAsynchronousVariableSpeed
        {
            get
            {
                bool containsAsynchronous = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsVariableSpeed && !model.IsSynchronous) { containsAsynchronous = true; break; }
                }

                return containsAsynchronous;
            }
        }

        public bool ContainsDigitalAndNonDigital
        {
            get
            {
                bool containsDigital= false;
                bool containsNonDigital = false;

                foreach (var model in Models.Where(model => model.NumberInPack > 0))
                {
                    if (model.IsDigital) containsDigital = true;
                    else containsNonDigital = true;
                }

                return containsNonDigital && containsDigital;
            }
        }

        public double MinimumCapacity { get; set; }

        public decimal MinimumCapacityMax { get; set; }

        public double RequiredCapacity { get; set; }

        #region UI
        public bool CanAddAdditionalCompressors
        {
            // The cap is on the compressor total: at 98 another one may be added, and at 99 none
            // may.
            get { return (TotalNumberOfCompressors < 99); }
        }

        public string CapacityUnit { get; set; }

        #endregion
        #endregion

        #region Constructor
        public PackViewModel()
        {
            Models = new List<PackCompressorViewModel>();            
        }
        #endregion
    }
}
