/*
 * Get-only access to catalogue data: refrigerants, families, power supplies, envelope types,
 * products, components, motor codes, tech headers and drawings. Most of it is held in dictionaries
 * keyed by int, while component filters and day/night records are lists.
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
        /// <summary>
        /// Held apart from Compressors, though both map to Compressor.
        /// </summary>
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
