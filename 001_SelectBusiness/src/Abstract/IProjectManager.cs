/*
 * Declares the operations that read and change a user's current project, with every user-keyed
 * call naming the user by Guid. Settings arrive either as a whole ProjectModel or as web or
 * desktop settings objects. A MeasurementUnits value comes alongside temperature, pressure and
 * requirement inputs. The temperature-default checks and preset validators take a ProjectModel
 * directly and work on that object rather than on one looked up by user.
 */
namespace SelectBusiness.Abstract
{
    using System;
    using System.Collections.Generic;
    using SelectBusiness.Models;
    using SelectBusiness.Mobile;
    using SelectBusiness.SelectObjects;
    using SelectBusiness.ViewModels;

    public interface IProjectManager
    {
        void UpdateCurrentProject(ProjectModel project, Guid userId);

        /// <summary>
        /// Unlike the ProjectModel overload, the two settings overloads take MeasurementUnits, so
        /// the settings values arrive paired with a unit system.
        /// </summary>
        void UpdateCurrentProject(IWebProjectSettings settings, Guid userId, MeasurementUnits units);
        
        void UpdateCurrentProject(IDesktopProjectSettings settings, Guid userId, MeasurementUnits units);

        /// <summary>
        /// The base model index is nullable, so null is a permitted argument; the next overload
        /// adds an isManualSelection flag.
        /// </summary>
        void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex);
        
        void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex, bool isManualSelection);

        int? BaseModelIndexForCurrentProject(Guid userId);

        string CurrentTabIdForCurrentProject(Guid userId);

        void SetDisplayTabForCurrentProject(Guid userId, string tabId);

        void SetManualSelectionForCurrentProject(
            Guid userId, 
            bool manualSelection);
        
        bool IsCurrentProjectCondensingUnitView(Guid userId, bool excludeHlrCompressors);

        ProductGroup CurrentProjectView(Guid userId);
        
        void SetCurrentProjectDefaultModelFilter(Guid userId, ModelFilterOptions option);

        bool UseMidPointForGlide(Guid userId);

        void SetCurrentProjectView(Guid userId, ProductGroup view);

        string GetAutoSelectModelNameForCurrentProject(Guid userId);

        /// <summary>
        /// Standard compressor, condensing unit and component families are passed as integer
        /// indexes, while SetCustomFamilies identifies custom families by Guid.
        /// </summary>
        void SetCompressorFamilies(Guid userId, List<int> familyIndexes);

        void SetCondensingUnitFamilies(Guid userId, List<int> familyIndexes);

        void SetComponentFamilies(Guid userId, List<int> familyIndexes);

        void SetConditionsSettings(Guid userId, ConditionsSettingsViewModel conditions, MeasurementUnits units);

        void SetSelectedPowerFrequency(Guid userId, PowerFrequency frequency);

        void SetSelectedPowerSupply(Guid userId, int? powerSupplyId);

        /// <summary>
        /// Takes a frequency together with a list of supply indexes, whereas SetSelectedPowerSupply
        /// sets a single nullable index.
        /// </summary>
        void SetSelectedPowerSupplies(Guid userId, PowerFrequency frequency, List<int> psIndexes);

        void SetSelectedSpeedTypeIndex(Guid userId, int speedIndex);

        void SetSelectedBaseModel(Guid userId, int? baseModelIndex);

        void SaveProjectDetails(ProjectDetailsViewModel projectDetails, Guid userId);

        ProjectDetailsViewModel GetProjectDetails(Guid userId);

        void SetSelectedCurrency(Guid userId, string currency);

        void SetSelectedCapRequirementType(Guid userId, CapacityRequirementType capRequirementType);

        int GetSelectedCapRequirementType(Guid userId);

        void SetToDefaultConditions(Guid userId, DefaultOperatingConditions defaultSet);

        void SetRequirement(Guid userId, double requirement, MeasurementUnits units);

        void SetSelectionListColumns(Guid userId, string columns);

        /// <summary>
        /// Unlike the other setters, this one returns an ExternalQueryResult for the caller to
        /// inspect.
        /// </summary>
        ExternalQueryResult SetExternalQuerySettings(Guid userId, ExternalQuerySettings settings);

        /// <summary>
        /// These checks receive the project and units as arguments, so they can test any
        /// ProjectModel passed in, not only the one stored for a user.
        /// </summary>
        bool IsLowTempDefaults(ProjectModel project, MeasurementUnits units);

        bool IsMedTempDefaults(ProjectModel project, MeasurementUnits units);

        bool IsHighTempDefaults(ProjectModel project, MeasurementUnits units);

        bool ValidForObbemexPreset(ProjectModel project, MeasurementUnits units);

        /// <summary>
        /// The ref parameter lets the implementation write preset values back into the caller's
        /// OpConditions variable; the next overload applies a preset to a user's current project
        /// instead.
        /// </summary>
        void SetOpCondsToPreset(ref OpConditions opConditions, OpCondsPreset preset, MeasurementUnits units);
        
        void SetOpCondsToPreset(
            DefaultOperatingConditions preset, 
            Guid userId, 
            MeasurementUnits units);

        /// <summary>
        /// Because of ref, the implementation may modify or replace the caller's ProjectModel
        /// variable, and the caller sees the result after the call.
        /// </summary>
        void SetToDefaultConditions(
            ref ProjectModel project, 
            DefaultOperatingConditions defaultSet, 
            MeasurementUnits units);

        bool ValidForAsercomPreset(ProjectModel project);

        void GenerateNewProjectIdForCurrentProject(Guid userId);

        void SetEvapTempAndCondTemp(Guid userId, double evapTemp, double condTemp, MeasurementUnits units);

        void SetEvapTempAndAmbient(Guid userId, double evapTemp, double ambient, MeasurementUnits units);

        void SetEvapTempCoolGasTempAndCondPressure(Guid userId, double evapTemp, double coolGasTemp, double condPressure, MeasurementUnits units);

        void SetTableColumnWidth(Guid userId, int index, int value);

        /// <summary>
        /// SetTableColumnWidth takes an absolute value, while ChangeTableColumnWidth takes a
        /// changeAmount for the column at the given index.
        /// </summary>
        void ChangeTableColumnWidth(Guid userId, int index, int changeAmount);

        void SetCustomFamilies(Guid currentUserId, List<Guid> selectedCustomFamilies);

        /// <summary>
        /// Also takes the project by ref, so any replacement or change made during validation is
        /// visible to the caller.
        /// </summary>
        void ValidateProject(ref ProjectModel project, Guid userId);

        /// <summary>
        /// Resets preferences and default OpConditions
        /// </summary>
        /// <param name="userId"></param>
        void ResetDefaults(Guid userId);

        void LoadCustomCondensingUnitsForUser(Guid userId);

        void SetOptimisedCOPModeForCurrentProject(Guid currentUserId, bool enabled);

        bool IsAdvanceSearchMode(Guid userId);

        void RemoveAdvanceSearchFilter(Guid userId);

        bool IsTranscritValveSelectedForCurrentProject(Guid userId);

        bool IsOilManagementSelectedForCurrentProject(Guid userId);

        bool IsSuctionLineFilterDrierForCurrentProject(Guid userId);

        bool IsFilterDrierForCurrentProject(Guid userId);

        bool IsSuctionAccumulatorForCurrentProject(Guid userId);

        /// <summary>
        /// The caller supplies the column list to reset to.
        /// </summary>
        void ResetObbemexSelectedColumns(Guid userId, List<SelectionListColumn> defaultColumns);
    }
}
