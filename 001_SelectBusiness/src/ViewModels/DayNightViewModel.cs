/*
 * Holds a location's temperature intervals and derives chart bounds from them. MaxHours sums the
 * hours of every interval, and gives 0 when the list is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.ViewModels {
  public class DayNightViewModel: ViewModelBase {
    public string LocationName { get; set; }

    public bool IsBins { get; set; }
    public List<TemperatureIntervalViewModel> TemperatureIntervals { get; set; }
    public int MaxHours {
      get {
        return this.TemperatureIntervals.Sum(interval => interval.NumberOfHours);
      }
    }
    public double MinTemp {
      get {
        // Uses the first interval only when it is at or below zero. A first interval of -5 gives
        // -5, a first interval of 3 gives 0, and an empty list gives 0.
        if(this.TemperatureIntervals.Count > 0 && this.TemperatureIntervals[0].TemperatureInterval <= 0)
          return this.TemperatureIntervals[0].TemperatureInterval;

        return 0;
      }
    }
    public double MaxTemp {
      get {
        // Pads the last interval by 20, so a last interval of 25 gives 45. An empty list falls
        // back to 40.
        if (this.TemperatureIntervals.Count > 0)
          return this.TemperatureIntervals[this.TemperatureIntervals.Count - 1].TemperatureInterval + 20;

        return 40;
      }
    }
    public DayNightViewModel() {
      this.TemperatureIntervals = new List<TemperatureIntervalViewModel>();
    }

  }
}
