using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class CustomLoadsViewModel : ViewModelBase
	{
		#region Properties

		public Guid ID { get; set; }

		public Guid UserId { get; set; }

		public string Location { get; set; }

		public List<CustomLoadIntervalViewModel> Intervals { get; set; }

		#endregion Properties

		#region Constructor

		public CustomLoadsViewModel()
		{
			this.Intervals = new List<CustomLoadIntervalViewModel>();
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Method to get the load interval.
		/// This method calculates the minimum capacity relative to the minimum load during the selected period.
		/// </summary>
		/// <param name="timePeriod">Time period for which the capacity is calculated.</param>
		/// <returns>Minimum capacity for the time period.</returns>
		public double GetMinCapacity(RunningCostPeriod timePeriod)
		{
			// Starting at MaxValue lets an empty Intervals list be detected after the loop.
			double minCap = double.MaxValue;
			foreach (CustomLoadIntervalViewModel interval in Intervals)
			{
				if (timePeriod == RunningCostPeriod.Day)
				{
					if ((Double)interval.DayLoad < minCap)
					{
						minCap = (Double)interval.DayLoad;
					}
				}
				else
				{
					// Night load is DayLoad scaled by the percentage, e.g. 50 at 40 % gives 20.
					double tempMinCap = (Double)(interval.DayLoad * (interval.NightLoadPercentage / 100));
					if (tempMinCap < minCap)
					{
						minCap = tempMinCap;
					}
				}
			}

			// Floored at 10 so the result is never negative. An empty list or a lowest load under
			// 10 gives 0, and a lowest load of 35 gives 25.
			if (minCap == double.MaxValue || minCap < 10)
				minCap = 10;
			return minCap - 10;
		}

		/// <summary>
		/// Method to get the load interval.
		/// This method calculates the maximum capacity relative to the maximum load during the selected period.
		/// </summary>
		/// <param name="timePeriod">Time period for which the capacity is calculated.</param>
		/// <returns>Maximum capacity for the time period.</returns>
		public double GetMaxCapacity(RunningCostPeriod timePeriod)
		{
			// Starting at MinValue means an empty list ends below zero and is clamped to 0, giving
			// 10.
			double maxCap = double.MinValue;
			foreach (CustomLoadIntervalViewModel interval in Intervals)
			{
				if (timePeriod == RunningCostPeriod.Day)
				{
					if ((Double)interval.DayLoad > maxCap)
					{
						maxCap = (Double)interval.DayLoad;
					}
				}
				else
				{
					double nightLoad = (Double)(interval.DayLoad * (interval.NightLoadPercentage / 100));
					if (nightLoad > maxCap)
					{
						maxCap = nightLoad;
					}
				}
			}
			if (maxCap < 0)
				maxCap = 0;

			// Sits 10 above the highest load, matching the 10 subtracted in GetMinCapacity, e.g.
			// 80 gives 90.
			return maxCap + 10;
		}

		/// <summary>
		/// Calculates max number of hours during the selected period
		/// </summary>
		/// <param name="timePeriod">Time period for which we want max hours.</param>
		/// <returns>Max hours for the selected period.</returns>
		public double MaxHours(RunningCostPeriod timePeriod)
		{
			// Sums the hours over all intervals rather than taking a maximum. An empty list gives
			// 0.
			double hours = 0;
			foreach (CustomLoadIntervalViewModel interval in Intervals)
			{
				if (timePeriod == RunningCostPeriod.Day)
				{
					hours += interval.DayHours;
				}
				else
				{
					hours += interval.NightHours;
				}
			}
			return hours;
		}

		#endregion Methods
	}
}
