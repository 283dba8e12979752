/*
 * Summarises annual running cost for a selection as a list of detail columns plus a TotalColumn.
 * From the total's day and night energy figures it derives formatted strings for cost, seasonal
 * efficiency, annual input and annual heat rejection. The two tariffs are fixed at construction,
 * and the strings are recomputed on every read.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class AnnualRunningCostViewModel : ViewModelBase
    {
        private string _decimalSeparator;
        /// <summary>
        /// No access modifier, so these are private; only the constructor sets them.
        /// </summary>
        decimal DayElectricityCost { get; set; }
        decimal NightElectricityCost { get; set; }
        public string RefrigerantName { get; set; }
        public double Load { get; set; }
        public double NightLoad { get; set; }
        public double EvapTemp { get; set; }
        public double SuctionSuperheat { get; set; }
        public double MinCondensing { get; set; }
        public string CurrencySymbol { get; set; }
        public string DecimalSeparator
        {
            // A null separator reads as ".", so formatting works before one is assigned.
            get => _decimalSeparator ?? ".";
            set => _decimalSeparator = value;
        }
        /// <summary>
        /// Day and night energy are priced at their own tariffs: 1000 kWh at 0.20 plus 500 kWh at
        /// 0.10 gives 250.00. The doubles are cast to decimal first, so the multiplication is done
        /// in decimal arithmetic.
        /// </summary>
        public string AnnualRunningCost => ((decimal)TotalColumn.DayInputKWH * DayElectricityCost + (decimal)TotalColumn.NightInputKWH * NightElectricityCost).ToRoundedString(2, DecimalSeparator);
        public string SeasonalEfficiency
        {
            get
            {
                double totalInputKWH = TotalColumn.DayInputKWH + TotalColumn.NightInputKWH;

                // Guards the division, so with no input energy the ratio is never computed.
                // Example: 3000 capacity hours over 1500 kWh gives "2.000".
                if (totalInputKWH > 0.0000)
                {
                    return ((TotalColumn.DayCapacityHours + TotalColumn.NightCapacityHours) / totalInputKWH).ToRoundedString(3,
                        DecimalSeparator);
                }

                return "0.000";
            }
        }
        public string AnnualInput => (TotalColumn.DayInputKWH + TotalColumn.NightInputKWH).ToRoundedString(0, DecimalSeparator);
        public string AnnualHeatRejection => (TotalColumn.DayHeatRejectionKWH + TotalColumn.NightHeatRejectionKWH).ToRoundedString(0, DecimalSeparator);
        public List<AnnualRunningCostDetailViewModel> Details { get; set; }
        public AnnualRunningCostDetailViewModel TotalColumn { get; set; }

        public bool IsError { get; set; }
        public string Error { get; set; }
        public string ErrorToolTip { get; set; }
        public bool IsVariableSpeed { get; set; }
        public string SpeedUnity { get; set; }
        public string Requirement { get; set; }

        /// <summary>
        /// Details starts empty and TotalColumn as a blank column, so the computed properties can
        /// be read at once; the totals are then zero.
        /// </summary>
        public AnnualRunningCostViewModel(decimal dayElectricityCost, decimal nightElectricityCost)
        {
            DayElectricityCost = dayElectricityCost;
            NightElectricityCost = nightElectricityCost;

            Details = new List<AnnualRunningCostDetailViewModel>();
            TotalColumn = new AnnualRunningCostDetailViewModel();
        }
    }
}
