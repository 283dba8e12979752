using System;

namespace R744SystemCore
{
    // Type de compresseurs pris en compte
    public enum CompressorFam
    {
        /// <summary>
        /// Scroll and any other family are treated differently when variable pack limits are
        /// calculated.
        /// </summary>
        Scroll, Stream
    }

    public enum PackType
    {
        /// <summary>
        /// Unknown pack items are never calculated.
        /// </summary>
        Variable, Fixed, Unknown
    }

    // Le calcul système peut se baser sur :
    public enum ComputationBasis
    {
        /// <summary>
        /// Selects whether AdjustPackItemToRequirement matches the required value as capacity or as
        /// mass flow.
        /// </summary>
        Capacity, MassFlow
    }

    public enum OutputParameters
    {
        DeliveredEvaporatorCapacity, AvailableEvaporatorCapacity, AdjustedRequiredPackCapacity, RequiredPackCapacity, DeliveredPackCapacity, AvailablePackCapacity, HeatRecoveryLoad, GasCoolerOrCondensorCapacity,
        AvailableMassFlow, MFV, MFL, MFSUM, MFSUMR, MFX, MFHX, CondenserCapacity, CondensingTemperature, PowerInput, MassFlow,
        SubcoolerLoad,DesuperheatingLoad,SystemCOP,Relative2Required,OverallCOPwoPC,OverallCOPwPC,ImprovementAgainstwoPC,
        VariableLoadorSpeed
    }

    public enum Side
    {
        /// <summary>
        /// ParallelComp is calculated the same way as MediumTemp.
        /// </summary>
        LowTemp, MediumTemp, ParallelComp
    }

    /// <summary>
    /// Thresholds on pack item error codes: codes at or above PC_STEP_FOUND hold no usable result.
    /// </summary>
    public static class PackError
    {
        public const SelectBusiness.SelectObjects.ErrorCode PC_STEP_FOUND = SelectBusiness.SelectObjects.ErrorCode.FirstFatalError;
    }

}
