/*
 * One compressor in a pack selection: its name, rated capacity and power, condensing pressure,
 * speed, type flags and refrigerant. TotalCapacity multiplies per-unit capacity by NumberInPack,
 * so 2 units of 10 give 20. A count of 0 gives 0 and also makes IsInPack false.
 */
namespace SelectBusiness.ViewModels
{
    public class PackCompressorViewModel : ViewModelBase
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public double Capacity { get; set; }
        public double PowerInput { get; set; }
        public double CondPressure { get; set; }
        public double SpeedHz { get; set; }
        public double SpeedRPM { get; set; }
        public int NumberInPack { get; set; }
        public int PolePairs { get; set; }

        public bool IsEvi { get; set; }
        public bool IsTranscritical { get; set; }
        public bool IsDigital { get; set; }
        public bool IsVariableSpeed { get; set; }
        public bool IsOfficialModel { get; set; }
        public bool IsSynchronous { get; set; }
        public double TotalCapacity => Capacity * NumberInPack;
        public int RestrictionCode { get; set; }
        public bool IsInPack => NumberInPack > 0;

        public RefrigerantViewModel Refrigerant { get; set; }
        public string VoltageAndPhase { get; set; }
        public int PowerSupplyIndex { get; set; }

        public PackCompressorViewModel()
        {
            Name = string.Empty;
        }

        /// <summary>
        /// True only when a refrigerant is set and CondPressure is above -1 and below the
        /// refrigerant's critical pressure. A missing refrigerant, or a CondPressure of -1 or less,
        /// gives false.
        /// </summary>
        public bool IsUsingSubcriticalCondition
        {
            get
            {
                var isSubcritical = false;
                if (Refrigerant != null && CondPressure > -1)
                {
                    isSubcritical = CondPressure < Refrigerant.CritPress;
                }
                return isSubcritical;
            }
        }
    }
}
