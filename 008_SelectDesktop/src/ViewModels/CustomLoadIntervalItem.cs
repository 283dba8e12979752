/*
 * Holds one interval of a custom load profile. Ambient, DayHours and NightHours are plain values.
 * DayLoad and NightLoadPercentage notify bindings and raise StatusUpdated after every assignment,
 * so listeners can react to edits of either load.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using System;

namespace SelectDesktop.ViewModels
{
    public class CustomLoadIntervalItem : BindableBase, ICustomLoadInterval
    {
        private decimal _dayLoad;
        private decimal _nightLoadPercentage;

        #region Properties

        public double Ambient { get; set; }

        public double DayHours { get; set; }

        public double NightHours { get; set; }

        public decimal DayLoad
        {
            get
            {
                return _dayLoad;
            }

            set
            {
                SetProperty(ref _dayLoad, value, nameof(DayLoad));
                RaiseStatusUpdated();
            }
        }

        public decimal NightLoadPercentage
        {
            get
            {
                return _nightLoadPercentage;
            }

            set
            {
                SetProperty(ref _nightLoadPercentage, value, nameof(NightLoadPercentage));
                RaiseStatusUpdated();
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Writes the backing fields directly, so building an item raises neither PropertyChanged
        /// nor StatusUpdated; only later edits do.
        /// </summary>
        public CustomLoadIntervalItem(double ambient, double dayHours, double nightHours, decimal dayLoad, decimal nightLoadPercentage)
        {
            Ambient = ambient;
            DayHours = dayHours;
            NightHours = nightHours;
            _dayLoad = dayLoad;
            _nightLoadPercentage = nightLoadPercentage;
        }

        #endregion
        #region Events

        public event EventHandler StatusUpdated;

        private void RaiseStatusUpdated()
        {
            StatusUpdated?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
