/*
 * Holds one column of the annual running cost table: an operating point (ambient and condensing
 * temperature, capacity, power, heat rejection, speed) plus separate day and night figures for
 * hours, load, run time, capacity hours and energy. AnnualRunningCostViewModel keeps one as
 * TotalColumn and derives its annual results from that instance's day and night totals.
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

		public int DayHours { get; set; }
		public double DayLoad { get; set; }
		public double DayRunTimePercentage { get; set; }
		public double DayCapacityHours { get; set; }
		public double DayInputKWH { get; set; }
		public double DayHeatRejectionKWH { get; set; }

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
