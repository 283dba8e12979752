using SelectBusiness.Abstract;

namespace SelectBusiness.ViewModels
{
	/// <summary>
	/// One row of a custom load profile. Night load is a percentage of DayLoad, and
	/// CustomLoadsViewModel multiplies the two.
	/// </summary>
	public class CustomLoadIntervalViewModel : ViewModelBase, ICustomLoadInterval
	{
		public double Ambient { get; set; }

		public double DayHours { get; set; }

		public double NightHours { get; set; }

		public decimal DayLoad { get; set; }

		public decimal NightLoadPercentage { get; set; }

		/// <summary>
		/// Format Ambient as string to display using correct decimal separator
		/// </summary>
		public string FormattedAmbient
		{
			// Ambient and hours are shown as whole numbers, while the loads keep two decimals.
			get { return Ambient.ToRoundedString(0); }
		}

		/// <summary>
		/// Format Day Hours as string to display using correct decimal separator
		/// </summary>
		public string FormattedDayHours
		{
			get { return DayHours.ToRoundedString(0); }
		}

		/// <summary>
		/// Format Night Hours as string to display using correct decimal separator
		/// </summary>
		public string FormattedNightHours
		{
			get { return NightHours.ToRoundedString(0); }
		}

		/// <summary>
		/// Format DayLoad as string to display using correct decimal separator
		/// </summary>
		public string FormattedDayLoad
		{
			get { return DayLoad.ToRoundedString(2); }
		}

		/// <summary>
		/// Format NightLoadPercentage as string to display using correct decimal separator
		/// </summary>
		public string FormattedNightLoadPercentage
		{
			get { return NightLoadPercentage.ToRoundedString(2); }
		}
	}
}
