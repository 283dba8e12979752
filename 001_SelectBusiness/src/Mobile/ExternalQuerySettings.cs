/*
 * Plain holder for an external query's index choices, power frequency, temperature and pressure
 * values, and four flags; nothing here links the flags to the values, and every member starts at
 * zero or false.
 */
namespace SelectBusiness.Mobile
{
    public class ExternalQuerySettings
    {
        public int BaseModelIndex { get; set; }
        public int RefrigerantIndex { get; set; }
        public int PowerSupplyIndex { get; set; }
        public int PowerFrequency { get; set; }
        public double EvaporatingTemperature { get; set; }
        public double EvaporatingPressure { get; set; }
        public double CondensingPressure { get; set; }
        public double CondensingTemperature { get; set; }
        public double SuctionGasReturnTemperature { get; set; }
        public double Superheat { get; set; }
        public double Subcooling { get; set; }
        public double LiquidTemperature { get; set; }        
        public bool useEvapTemp { get; set; }
        public bool useCondTemp { get; set; }
        public bool useSGR { get; set; }
        public bool useLiq { get; set; }        
    }
}
