/*
 * Outcome of an external query: Success (value 0), or which input was invalid.
 */
namespace SelectBusiness.Mobile
{
    public enum ExternalQueryResult
    {
        Success,
        InvalidProject,
        InvalidCompressor,
        InvalidPowerFrequency,
        InvalidCondensing,
        InvalidEvaporating,
        InvalidSuction,
        InvalidSubcoolingOrLiqTemp
    }
}
