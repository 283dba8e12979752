/*
 * Holds one column of an annual running-cost breakdown: the ambient and condensing temperatures of
 * an operating point, its capacity, power, heat rejection and speed, the day and night hours,
 * load, run time and energy figures, and error text.
 */
namespace SelectBusiness.ViewModels
{
    public class AnnualRunningCostDetailViewModel : ViewModelBase
    {

        public string Header { get; set; }

        public double AmbientTemperature { get; set; }
        public double CondensingTemperature { get; set; }

        public double Capacity { get; set; }
        public double Power { get; set; }
        public double HeatRejection { get; set; }

        public bool IsVariableSpeed { get; set; }

        public double SpeedHz { get; set; }

        // Day
        public int DayHours { get; set; }
        public double DayLoad { get; set; }

        public double DayRunTimePercentage { get; set; }
        public double DayCapacityHours { get; set; }

        /// <summary>
        /// AnnualRunningCostViewModel reads the day and night input, capacity-hour and
        /// heat-rejection fields of its TotalColumn instance to compute cost, seasonal efficiency
        /// and the annual totals.
        /// </summary>
        public double DayInputKWH { get; set; }
        public double DayHeatRejectionKWH { get; set; }

        // Night
        public int NightHours { get; set; }
        public double NightLoad { get; set; }

        public double NightRunTimePercentage { get; set; }
        public double NightCapacityHours { get; set; }

        public double NightInputKWH { get; set; }
        public double NightHeatRejectionKWH { get; set; }
        public bool IsError { get; set; }
        public string Error { get; set; }
        public string ErrorToolTip { get; set; }
    }

}
