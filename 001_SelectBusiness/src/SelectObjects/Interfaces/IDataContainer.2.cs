/*
 * Contract for reading loaded catalogue data: version info, int-keyed lookups for refrigerants,
 * families, supplies, envelopes, visible and hidden compressors, units, components, motor codes,
 * tech headers and drawings, plus two lists. Properties only have getters, but the returned
 * Dictionary and List objects can still be changed.
 */
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects.Interfaces
{
    public interface IDataContainer
    {
        DataVersionInfo VersionInfo { get; }

        Dictionary<int, Refrigerant> Refrigerants { get; }

        Dictionary<int, Family> Families { get; }

        Dictionary<int, PowerSupply> PowerSupplies { get; }

        Dictionary<int, EnvelopeType> EnvelopeTypes { get; }

        Dictionary<int, Compressor> Compressors { get; }

        Dictionary<int, Compressor> HiddenCompressors { get; }

        Dictionary<int, CondensingUnit> CondensingUnits { get; }

        Dictionary<int, Component> Components { get; }

        Dictionary<int, MotorCode> MotorCodes { get; }

        Dictionary<int, TechHeader> TechHeaders { get; }

        List<ComponentFilter> ComponentFilters { get; }

        Dictionary<int, DrawingData> Drawings { get; }

        List<DayNightRecord> DayNightRecords { get; }
    }
}
