/*
 * Holds the list of candidate compressor models, the selection list, for one pack. A model counts
 * as "in the pack" when its NumberInPack is above zero. Properties named SelectionList... scan
 * every model in Models, and most of the others scan only the models in the pack. Every value is
 * recomputed on each read, with nothing cached, so they always match the current counts.
 * CanAddToSelection applies rules in a fixed order and reports a SelectionErrorMessage code.
 * OversizedCapacity and UndersizedCapacity compare the pack total with RequiredCapacity for packs
 * that mix kinds of compressor.
 */
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class PackViewModel : ViewModelBase
    {
        public PackViewModel()
        {
            // Starting with an empty list lets every aggregate below return 0 or false before any
            // model is added.
            Models = new List<PackCompressorViewModel>();
        }

        public List<PackCompressorViewModel> Models { get; set; }

        /// <summary>
        /// Builds a new list on every read. CanAddToSelection relies on it to test whether a given
        /// model object is already in the pack.
        /// </summary>
        public List<PackCompressorViewModel> ModelsInPack => Models.Where(m => m.NumberInPack > 0).ToList();

        public bool IsCustomPack { get; set; }
        public bool IsValidPack { get; set; }

        /// <summary>
        /// Adds up the unit counts, so models with 2 and 3 units give 5.
        /// CanAddAdditionalCompressors compares this sum with the limit of 99.
        /// </summary>
        public int TotalNumberOfCompressors =>
            Models.Sum(model => model.NumberInPack);

        /// <summary>
        /// Counts distinct model entries rather than units, so the same 2 and 3 units give 2.
        /// </summary>
        public int TotalNumberOfModels =>
            Models.Count(model => model.NumberInPack > 0);

        /// <summary>
        /// Sums count times unit capacity, for example 2 × 10 + 1 × 15 = 35. RequiredCapacity is
        /// compared against this.
        /// </summary>
        public double TotalPackageCapacity => Models.Sum(model => model.NumberInPack * model.Capacity);

        public double TotalPackagePowerInput =>
            Models.Sum(model => model.NumberInPack * model.PowerInput);

        /// <summary>
        /// Scans all of Models, including entries with a count of zero, unlike the mixed EVI check
        /// that follows.
        /// </summary>
        public bool ContainsEviModels =>
            Models.Any(model => model.IsEvi);

        /// <summary>
        /// Looks only at models in the pack and stops once both an EVI and a non-EVI model have
        /// been seen. An empty pack gives false.
        /// </summary>
        public bool ContainsEviAndNonEviModels
        {
            get
            {
                var containEviModel = false;
                var containNonEviModel = false;

                var modelsInPack = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in modelsInPack)
                {
                    if (model.IsEvi)
                    {
                        containEviModel = true;
                    }
                    else
                    {
                        containNonEviModel = true;
                    }

                    if (containEviModel & containNonEviModel)
                    {
                        break;
                    }
                }

                return containNonEviModel & containEviModel;
            }
        }

        /// <summary>
        /// Same test for variable speed, but it checks every model in the pack without stopping
        /// early.
        /// </summary>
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

        /// <summary>
        /// Collects the distinct Refrigerant.Index values of models in the pack and stops at the
        /// second one. Each model in the pack is expected to have Refrigerant set.
        /// </summary>
        public bool ContainsMixedRefrigerants
        {
            get
            {
                var containMultipleRefrigerants = new List<int>();

                foreach (var model in ModelsInPack)
                {
                    if (containMultipleRefrigerants.Contains(model.Refrigerant.Index) == false)
                    {
                        containMultipleRefrigerants.Add(model.Refrigerant.Index);
                        if (containMultipleRefrigerants.Count > 1)
                        {
                            break;
                        }
                    }
                }

                return containMultipleRefrigerants.Count > 1;
            }
        }

        /// <summary>
        /// Gathers the distinct positive restriction codes of official models in the pack and sorts
        /// them ascending. Codes 3, 1, 3 give [1, 3]. Codes on unofficial models are ignored.
        /// </summary>
        public List<int> GetRestrictionCodesInModel
        {
            get
            {
                var restrictionCodes = new List<int>();
                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsOfficialModel && model.RestrictionCode > 0)
                    {
                        if (restrictionCodes.Contains(model.RestrictionCode) == false)
                        {
                            restrictionCodes.Add(model.RestrictionCode);
                        }
                    }
                }

                restrictionCodes.Sort();

                return restrictionCodes;
            }
        }

        /// <summary>
        /// True exactly when GetRestrictionCodesInModel would return a non-empty list.
        /// </summary>
        public bool ContainsRestrictions
        {
            get
            {
                var _isContainsRestriction = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsOfficialModel)
                    {
                        if (model.RestrictionCode > 0)
                        {
                            _isContainsRestriction = true;
                            break;
                        }
                    }
                }

                return _isContainsRestriction;
            }
        }

        public bool ContainsUnofficialModel
        {
            get
            {
                var _containUnofficialModel = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsOfficialModel == false)
                    {
                        _containUnofficialModel = true;
                        break;
                    }
                }

                return _containUnofficialModel;
            }
        }

        /// <summary>
        /// Gives the same result as ContainsMixedRefrigerants, filtering the pack inline instead of
        /// going through ModelsInPack.
        /// </summary>
        public bool ContainsMixedRefrigerantsForModelsInPack
        {
            get
            {
                var containMultipleRefrigerants = new List<int>();

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (containMultipleRefrigerants.Contains(model.Refrigerant.Index) == false)
                    {
                        containMultipleRefrigerants.Add(model.Refrigerant.Index);
                        if (containMultipleRefrigerants.Count > 1)
                        {
                            break;
                        }
                    }
                }

                return containMultipleRefrigerants.Count > 1;
            }
        }

        /// <summary>
        /// Returns as soon as both a transcritical and a non-transcritical model have been seen in
        /// the pack.
        /// </summary>
        public bool ContainsTranscriticalAndNonTranscritical //Version 0.5 Task3
        {
            get
            {
                var _containTranscritical = false;
                var _containNonTranscritical = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsTranscritical)
                    {
                        _containTranscritical = true;
                    }
                    else
                    {
                        _containNonTranscritical = true;
                    }

                    if (_containTranscritical && _containNonTranscritical)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Counts a transcritical model in the pack whose pressure is not subcritical. Because that
        /// check is false when no refrigerant is set or CondPressure is -1 or lower, such models
        /// also make this true.
        /// </summary>
        public bool HasSupercriticalSelected //Version 0.5 Task3
        {
            get
            {
                var _supercriticalSelected = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsTranscritical)
                    {
                        if (model.IsUsingSubcriticalCondition == false)
                        {
                            _supercriticalSelected = true;
                            break;
                        }
                    }
                }

                return _supercriticalSelected;
            }
        }

        public bool HasTranscriticalSelected //Version 0.5 Task3
        {
            get
            {
                var _containTranscritical = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsTranscritical)
                    {
                        _containTranscritical = true;
                        break;
                    }
                }

                return _containTranscritical;
            }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public SpeedType DisplaySpeedType { get; set; }

        /// <summary>
        /// Gives the same result as ContainsVariableSpeedAndNonVariableSpeed, but returns as soon
        /// as both kinds appear.
        /// </summary>
        public bool ContainsVarSpeedAndFixedSpeed //Version 1.0 Task3
        {
            get
            {
                var _containVarSpeed = false;
                var _containFixedSpeed = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsVariableSpeed)
                    {
                        _containVarSpeed = true;
                    }
                    else
                    {
                        _containFixedSpeed = true;
                    }

                    if (_containVarSpeed && _containFixedSpeed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool ContainsVarSpeed //Version 1.0
        {
            get
            {
                var _containVarSpeed = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsVariableSpeed)
                    {
                        _containVarSpeed = true;
                        break;
                    }
                }

                return _containVarSpeed;
            }
        }

        public bool ContainsDigital //Version 0.7 Digital Modulation
        {
            get
            {
                var _containDigital = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsDigital)
                    {
                        _containDigital = true;
                        break;
                    }
                }

                return _containDigital;
            }
        }

        /// <summary>
        /// True when every model in the pack is variable speed but they are not all new cool
        /// models. For example, one new cool MT variable-speed model and one other variable-speed
        /// model give true. An empty pack gives false.
        /// </summary>
        public bool ContainsNormalVarSpeedOnly //new cool
        {
            get
            {
                if (ModelsInPack.Count > 0)
                {
                    if (ModelsInPack.All(m => m.IsVariableSpeed))
                    {
                        return !ContainsNewCoolVarSpeedOnly;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The count check matters because All on an empty pack would give true.
        /// </summary>
        public bool ContainsNewCoolVarSpeedOnly //new cool
        {
            get
            {
                if (ModelsInPack.Count > 0)
                {
                    return ModelsInPack.All(m => m.IsVariableSpeed && (m.IsNewCoolLT || m.IsNewCoolMT));
                }

                return false;
            }
        }

        /// <summary>
        /// Scans every model in the list and returns false as soon as any model is neither new cool
        /// MT nor new cool LT. It is true only when the list holds both a variable-speed and a
        /// fixed-speed new cool model.
        /// </summary>
        public bool SelectionListContainsNewCoolVarSpeedAndFixedSpeedOnly
        {
            get
            {
                var _containVarSpeedNew = false;
                var _containFixedSpeedNew = false;

                foreach (var model in Models)
                {
                    if (model.IsNewCoolMT || model.IsNewCoolLT)
                    {
                        if (model.IsVariableSpeed)
                        {
                            _containVarSpeedNew = true;
                        }
                        else
                        {
                            _containFixedSpeedNew = true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                if (_containVarSpeedNew && _containFixedSpeedNew)
                {
                    return true;
                }

                return false;
            }
        }

        public bool SelectionListContainsVarSpeedAndFixedSpeed //Version 1.0
        {
            get
            {
                var _containVarSpeed = false;
                var _containFixedSpeed = false;

                foreach (var model in Models)
                {
                    if (model.IsVariableSpeed)
                    {
                        _containVarSpeed = true;
                    }
                    else
                    {
                        _containFixedSpeed = true;
                    }

                    if (_containVarSpeed && _containFixedSpeed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The count check stops an empty list from reading as "variable speed only", since All on
        /// an empty list gives true.
        /// </summary>
        public bool SelectionListContainsVarSpeedOnly //Version 1.0
        {
            get
            {
                if (Models.Count > 0)
                {
                    return Models.All(m => m.IsVariableSpeed);
                }

                return false;
            }
        }

        public bool SelectionListContainsVarSpeed //Version 1.0
        {
            get
            {
                if (Models.Count > 0)
                {
                    return Models.Exists(m => m.IsVariableSpeed);
                }

                return false;
            }
        }

        /// <summary>
        /// The else-if means a model flagged both MT and LT counts only as MT.
        /// </summary>
        public bool SelectionListContainsLTandMTNewCool //Version 1.0
        {
            get
            {
                var _containMTNew = false;
                var _containLTNew = false;

                foreach (var model in Models)
                {
                    if (model.IsNewCoolMT)
                    {
                        _containMTNew = true;
                    }
                    else if (model.IsNewCoolLT)
                    {
                        _containLTNew = true;
                    }

                    if (_containMTNew & _containLTNew)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Both flags feed a single OR, so this returns true at the first variable-speed model that
        /// is new cool MT or LT.
        /// </summary>
        public bool SelectionListContainsLTorMTNewCoolVarSpeed //Version 1.0
        {
            get
            {
                var _containMTNewCoolVar = false;
                var _containLTNewCoolVar = false;

                foreach (var model in Models)
                {
                    if (model.IsNewCoolMT && model.IsVariableSpeed)
                    {
                        _containMTNewCoolVar = true;
                    }
                    else if (model.IsNewCoolLT && model.IsVariableSpeed)
                    {
                        _containLTNewCoolVar = true;
                    }

                    if (_containMTNewCoolVar || _containLTNewCoolVar)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Compares the stored int with the enum values cast to int. Models in any other family set
        /// neither flag.
        /// </summary>
        public bool SelectionListContainsScrollAndSemis //Version 1.0
        {
            get
            {
                var _containScroll = false;
                var _containSemis = false;

                foreach (var model in Models)
                {
                    if (model.FamilySection == (int)FamilySection.ScrollCompressors)
                    {
                        _containScroll = true;
                    }
                    else if (model.FamilySection == (int)FamilySection.SemiHermeticCompressors)
                    {
                        _containSemis = true;
                    }

                    if (_containScroll && _containSemis)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Only semi-hermetic models are considered, and true needs both a digital one and a
        /// non-digital one.
        /// </summary>
        public bool SelectionListContainsSemisStandardAndDigital //Version 1.0
        {
            get
            {
                var _containSemisStandard = false;
                var _containSemisDigital = false;

                foreach (var model in Models)
                {
                    if (model.FamilySection == (int)FamilySection.SemiHermeticCompressors && model.IsDigital == false)
                    {
                        _containSemisStandard = true;
                    }
                    else if (model.FamilySection == (int)FamilySection.SemiHermeticCompressors && model.IsDigital)
                    {
                        _containSemisDigital = true;
                    }

                    if (_containSemisStandard && _containSemisDigital)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool SelectionListContainsDigitalAndNonDigital //Version 1.0
        {
            get
            {
                var _containDigital = false;
                var _containNonDigital = false;

                foreach (var model in Models)
                {
                    if (model.IsDigital)
                    {
                        _containDigital = true;
                    }
                    else
                    {
                        _containNonDigital = true;
                    }

                    if (_containDigital && _containNonDigital)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool SelectionListContainsDigital //Version 1.0
        {
            get
            {
                if (Models.Count > 0)
                {
                    return Models.Exists(m => m.IsDigital);
                }

                return false;
            }
        }

        /// <summary>
        /// As with the variable-speed-only check, the count test stops an empty list from giving
        /// true.
        /// </summary>
        public bool SelectionListContainsDigitalOnly //Version 1.0
        {
            get
            {
                if (Models.Count > 0)
                {
                    return Models.All(m => m.IsDigital);
                }

                return false;
            }
        }

        /// <summary>
        /// Compares the given int with each pack model's FamilySection. Callers pass a
        /// FamilySection enum value cast to int.
        /// </summary>
        public bool ModelsInPackContainFamily(int famSection)
        {
            var _containFamily = false;

            var modelsInPack = Models.Where(model => model.NumberInPack > 0);
            foreach (var model in modelsInPack)
            {
                if (model.FamilySection == famSection)
                {
                    _containFamily = true;
                    break;
                }
            }

            return _containFamily;
        }

        /// <summary>
        /// An LT candidate is tested only against MT models in the pack, and an MT candidate only
        /// against LT models. A candidate that is neither gives false.
        /// </summary>
        public bool ModelsInPackContainsOppositeNewCool(PackCompressorViewModel targetModel)
        {
            if (targetModel.IsNewCoolLT)
            {
                return ModelsInPack.Any(m => m.IsNewCoolMT == true);
            }
            else if (targetModel.IsNewCoolMT)
            {
                return ModelsInPack.Any(m => m.IsNewCoolLT == true);
            }

            return false; //not New COOL
        }

        public bool ContainsSynchronousVariableSpeed //Version 1.0
        {
            get
            {
                var _containSynchronous = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsVariableSpeed && model.IsSynchronous)
                    {
                        _containSynchronous = true;
                        break;
                    }
                }

                return _containSynchronous;
            }
        }

        public bool ContainsAsynchronousVariableSpeed //Version 1.0
        {
            get
            {
                var _containAsynchronous = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsVariableSpeed && !model.IsSynchronous)
                    {
                        _containAsynchronous = true;
                        break;
                    }
                }

                return _containAsynchronous;
            }
        }

        /// <summary>
        /// Pack-only version of SelectionListContainsDigitalAndNonDigital. Together with
        /// ContainsVarSpeedAndFixedSpeed it decides whether the capacity checks apply.
        /// </summary>
        public bool ContainsDigitalAndNonDigital //Version 1.0
        {
            get
            {
                var _containDigital = false;
                var _containNonDigital = false;

                var packModels = Models.Where(model => model.NumberInPack > 0);
                foreach (var model in packModels)
                {
                    if (model.IsDigital)
                    {
                        _containDigital = true;
                    }
                    else
                    {
                        _containNonDigital = true;
                    }

                    if (_containDigital && _containNonDigital)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public double MinimumCapacity { get; set; }
        public decimal MinimumCapacityMax { get; set; }
        /// <summary>
        /// Read by OversizedCapacity and UndersizedCapacity. Any value of 0 or less turns both off.
        /// </summary>
        public double RequiredCapacity { get; set; }

        /// <summary>
        /// CanAddToSelection returns these values cast to int, in order: None 0,
        /// StandardModelUnavailable 1, ExcessiveVariableSpeedModel 2, ExcessiveDigitalModel 3,
        /// MixedScrollAndSemis 4, MixedNewCoolLTandMT 5, NoCapacityAvailable 6,
        /// MixedVariableSpeedAndDigital 7. Reordering the values changes the codes callers receive.
        /// </summary>
        public enum SelectionErrorMessage
        {
            None,
            StandardModelUnavailable,
            ExcessiveVariableSpeedModel,
            ExcessiveDigitalModel,
            MixedScrollAndSemis,
            MixedNewCoolLTandMT,
            NoCapacityAvailable,
            MixedVariableSpeedAndDigital
        };

        /// <summary>
        /// Needs all three conditions. First, fewer than 99 units in total, so 98 passes and 99
        /// fails. Second, a selection list that is not all variable speed, unless some model is a
        /// new cool variable-speed model. Third, a selection list that is not all digital.
        /// </summary>
        public bool CanAddAdditionalCompressors => TotalNumberOfCompressors < 99
            && (SelectionListContainsVarSpeedOnly == false || SelectionListContainsLTorMTNewCoolVarSpeed)
            && SelectionListContainsDigitalOnly == false; //new cool

        public string CapacityUnit { get; set; }

        /// <summary>
        /// The pack unit count is read once, before any rule runs. A fixed-speed, non-digital
        /// candidate skips straight to the family and new cool checks, so it may start an empty
        /// pack.
        /// </summary>
        public bool CanAddToSelection(PackCompressorViewModel packModel, out int errorCode)
        {
            var numberOfCompressors = TotalNumberOfCompressors;

            if (packModel.IsVariableSpeed)
            {
                // With an empty pack, a variable-speed candidate may lead only if it is a new cool
                // MT model or a new cool LT scroll. Any other variable-speed model gets code 1.
                if (numberOfCompressors == 0)
                {
                    if (!(packModel.IsNewCoolLT && packModel.FamilySection == (int)FamilySection.ScrollCompressors)) //NEW COOL LT will allow to select leading scroll
                    {
                        if (!packModel.IsNewCoolMT)
                        {
                            errorCode = (int)SelectionErrorMessage.StandardModelUnavailable;
                            return false;
                        }
                    }
                }

                if (ModelsInPack.Exists(m => m.IsDigital))
                {
                    errorCode = (int)SelectionErrorMessage.MixedVariableSpeedAndDigital;
                    return false;
                }

                // Only one variable-speed model may be in the pack. The exception is a new cool
                // candidate that is already in ModelsInPack by reference. That case returns
                // success at once and skips the family checks below.
                if (ModelsInPack.Exists(m => m.IsVariableSpeed))
                {
                    if (packModel.IsNewCoolLT || packModel.IsNewCoolMT)
                    {
                        if (ModelsInPack.Contains(packModel))
                        {
                            errorCode = (int)SelectionErrorMessage.None;
                            return true;
                        }
                    }

                    errorCode = (int)SelectionErrorMessage.ExcessiveVariableSpeedModel;
                    return false;
                }

                if (ModelsInPackContainsOppositeNewCool(packModel))
                {
                    errorCode = (int)SelectionErrorMessage.MixedNewCoolLTandMT;
                    return false;
                }

                // A variable-speed candidate with capacity 0 or less is rejected with code 6,
                // after the mixing checks have passed.
                if (packModel.Capacity <= 0)
                {
                    errorCode = (int)SelectionErrorMessage.NoCapacityAvailable;
                    return false;
                }
            }
            else if (packModel.IsDigital) // not var speed, can be digital, 
            {
                // A digital candidate cannot lead, cannot join a pack that has a variable-speed
                // model, and cannot join a pack that already has a digital model. These give codes
                // 1, 7 and 3.
                if (numberOfCompressors == 0)
                {
                    errorCode = (int)SelectionErrorMessage.StandardModelUnavailable;
                    return false;
                }

                if (ModelsInPack.Exists(m => m.IsVariableSpeed))
                {
                    errorCode = (int)SelectionErrorMessage.MixedVariableSpeedAndDigital;
                    return false;
                }

                if (ModelsInPack.Exists(m => m.IsDigital))
                {
                    errorCode = (int)SelectionErrorMessage.ExcessiveDigitalModel;
                    return false;
                }
            }

            // Scroll and semi-hermetic models cannot share a pack. For example, a pack holding one
            // scroll model rejects a semi-hermetic candidate with code 4.
            if (packModel.FamilySection == (int)FamilySection.SemiHermeticCompressors && ModelsInPackContainFamily((int)FamilySection.ScrollCompressors) ||
                packModel.FamilySection == (int)FamilySection.ScrollCompressors && ModelsInPackContainFamily((int)FamilySection.SemiHermeticCompressors))
            {
                errorCode = (int)SelectionErrorMessage.MixedScrollAndSemis;
                return false;
            }

            if (ModelsInPackContainsOppositeNewCool(packModel))
            {
                errorCode = (int)SelectionErrorMessage.MixedNewCoolLTandMT;
                return false;
            }

            errorCode = (int)SelectionErrorMessage.None;
            return true;
        }

        /// <summary>
        /// Applies only when RequiredCapacity is positive and the pack mixes variable and fixed
        /// speed or digital and non-digital. The excess is a percentage of the requirement.
        /// Required 100 with total 110 gives 10. Total 104 gives 4, which is within the 5 percent
        /// margin, so it returns 0.
        /// </summary>
        public double OversizedCapacity
        {
            get
            {
                if (RequiredCapacity > 0)
                {
                    if (ContainsVarSpeedAndFixedSpeed || ContainsDigitalAndNonDigital)
                    {
                        if (TotalPackageCapacity > RequiredCapacity)
                        {
                            var _capacityDifferenceToRequirement = ((TotalPackageCapacity - RequiredCapacity) / RequiredCapacity) * 100;
                            if (_capacityDifferenceToRequirement > 5)
                            {
                                return _capacityDifferenceToRequirement;
                            }
                        }
                    }

                }

                return 0;
            }
        }

        /// <summary>
        /// The shortfall is a percentage of the pack total, not of the requirement. Required 100
        /// with total 80 gives 20 / 80 × 100 = 25. Total 96 gives about 4.2, so it returns 0.
        /// </summary>
        private double UndersizedCapacity
        {
            get
            {
                if (RequiredCapacity > 0)
                {
                    if (ContainsVarSpeedAndFixedSpeed || ContainsDigitalAndNonDigital)
                    {
                        if (TotalPackageCapacity < RequiredCapacity)
                        {
                            var _capacityDifferenceToRequirement = ((RequiredCapacity - TotalPackageCapacity) / TotalPackageCapacity) * 100;
                            if (_capacityDifferenceToRequirement > 5)
                            {
                                return _capacityDifferenceToRequirement;
                            }
                        }
                    }
                }

                return 0;
            }
        }

        public bool IsTotalCapacityOversized => OversizedCapacity > 0;
        public bool IsTotalCapacityUndersized => UndersizedCapacity > 0;
    }
}
