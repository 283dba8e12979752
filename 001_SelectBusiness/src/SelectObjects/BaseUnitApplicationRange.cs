/*
 * Application ranges with gapped numbers (1 to 4, 6, then 8 to 11); 0, the default, names no
 * member.
 */
namespace SelectBusiness.SelectObjects
{
    public enum BaseUnitApplicationRange
    {
        LowTemperature = 1,
        MeduimTemperature,
        BothLowAndMediumTemperature,
        AirConditioning,
        BothAirConAndMediumTemperature = 6,
        HeatPump = 8,
        Unknown,
        LowTempBooster,
        CoolerCondensingUnit
    }
}
