/*
 * Holds the in-memory data set exposed through IDataContainer: version info plus int-keyed
 * dictionaries and lists of business objects. The constructor creates every collection empty, so
 * no property starts out null. The collection setters are private, so callers fill the existing
 * instances instead of replacing them. Only VersionInfo can be swapped from outside.
 */
using SelectBusiness.SelectObjects;
using SelectBusiness.SelectObjects.Interfaces;
using System.Collections.Generic;

namespace FileReader.Concrete
{
    public sealed class DataStore : IDataContainer
    {
        public DataVersionInfo VersionInfo { get; set; }
        public Dictionary<int, Refrigerant> Refrigerants { get; private set; }
        public Dictionary<int, Family> Families { get; private set; }
        public Dictionary<int, PowerSupply> PowerSupplies { get; private set; }
        public Dictionary<int, EnvelopeType> EnvelopeTypes { get; private set; }
        public Dictionary<int, Compressor> Compressors { get; private set; }
        /// <summary>
        /// Kept apart from Compressors, so a lookup by key in one dictionary never finds entries
        /// held in the other.
        /// </summary>
        public Dictionary<int, Compressor> HiddenCompressors { get; private set; }
        public Dictionary<int, CondensingUnit> CondensingUnits { get; private set; }
        public Dictionary<int, Component> Components { get; private set; }
        public Dictionary<int, MotorCode> MotorCodes { get; private set; }
        public Dictionary<int, TechHeader> TechHeaders { get; private set; }
        /// <summary>
        /// Unlike the keyed collections, this one and DayNightRecords are lists, so they allow
        /// duplicates and are searched by scanning rather than by key.
        /// </summary>
        public List<ComponentFilter> ComponentFilters { get; private set; }
        public Dictionary<int, DrawingData> Drawings { get; private set; }
        public List<DayNightRecord> DayNightRecords { get; private set; }

        public DataStore()
        {
            VersionInfo = new DataVersionInfo();
            Refrigerants = new Dictionary<int, Refrigerant>();
            Families = new Dictionary<int, Family>();
            PowerSupplies = new Dictionary<int, PowerSupply>();
            EnvelopeTypes = new Dictionary<int, EnvelopeType>();
            Compressors = new Dictionary<int, Compressor>();
            HiddenCompressors = new Dictionary<int, Compressor>();
            CondensingUnits = new Dictionary<int, CondensingUnit>();
            Components = new Dictionary<int, Component>();
            MotorCodes = new Dictionary<int, MotorCode>();
            TechHeaders = new Dictionary<int, TechHeader>();
            Drawings = new Dictionary<int, DrawingData>();
            DayNightRecords = new List<DayNightRecord>();
            ComponentFilters = new List<ComponentFilter>();
        }
    }
}
