using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Consists of temperature interval, number of hours and conditioned temperature based on the temperature interval and ambient temperature data
    /// </summary>
    public class TemperatureIntervalViewModel : ViewModelBase
    {
        /// <summary>
        /// The temperature interval
        /// </summary>
        public double TemperatureInterval { get; set; }

        /// <summary>
        /// Number of hours
        /// </summary>
        public int NumberOfHours { get; set; }

        /// <summary>
        /// Conditioned Temperature
        /// </summary>
        public double CondTemp { get; set; }

        /// <summary>
        /// Conditioned temperature for different Ambient condition
        /// </summary>
        public double ComparisonCondTemp { get; set; }
    }
}
