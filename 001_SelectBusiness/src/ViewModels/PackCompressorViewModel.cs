/*
 * Describes one compressor model as a candidate for a pack. It holds its rating values, the number
 * of units of it in the pack, and feature flags. From these it derives the total capacity, display
 * strings for speed and load, and whether the condensing pressure is below the refrigerant's
 * critical pressure. PackViewModel reads these values to build pack totals and to check which
 * models may be combined.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class PackCompressorViewModel : ViewModelBase
    {
        public PackCompressorViewModel()
        {
            // Only Name is given a value here; Refrigerant, VoltageAndPhase and ValidRange start
            // null.
            Name = string.Empty;
        }

        public int Index { get; set; }
        public string Name { get; set; }
        public double Capacity { get; set; }
        public double PowerInput { get; set; }
        public double CondPressure { get; set; }
        public double SpeedHz { get; set; }
        public double SpeedRPM { get; set; }
        public int PercentLoad { get; set; }
        public int NumberInPack { get; set; }
        public int PolePairs { get; set; }

        public bool IsEvi { get; set; }

        public bool IsTranscritical { get; set; } //Version 0.5

        public bool IsDigital { get; set; } //Version 0.7

        public bool IsVariableSpeed { get; set; } //Version 1.0

        public bool IsOfficialModel { get; set; } // Version 1.0

        public bool IsSynchronous { get; set; }

        public bool IsNewCoolMT { get; set; } // new cool

        public bool IsNewCoolLT { get; set; } // new cool LT

        public bool UseRPM { get; set; } // new cool

        /// <summary>
        /// Capacity of one unit times the unit count, for example 10.5 with 3 in the pack gives
        /// 31.5. A model that is not in the pack gives 0.
        /// </summary>
        public double TotalCapacity
        {
            get
            {
                return Capacity * this.NumberInPack;
            }
        }

        public int RestrictionCode { get; set; }
        public bool IsInPack => NumberInPack > 0;
        public RefrigerantViewModel Refrigerant { get; set; }
        public string VoltageAndPhase { get; set; }
        public int PowerSupplyIndex { get; set; }
        public int FamilySection { get; set; }
        public string ValidRange { get; set; }

        /// <summary>
        /// Empty for fixed-speed models. With UseRPM set it shows the RPM value unchanged.
        /// Otherwise it passes the Hz value, the synchronous flag and the pole pairs to the unit
        /// conversion helper and shows what that returns.
        /// </summary>
        public string RequirementDisplaySpeed
        {
            get
            {
                if (IsVariableSpeed)
                {
                    return UseRPM
                        ? $"{SpeedRPM}"
                        : $"{UnitConversions.DisplayHzAsDriveFreq(SpeedHz, IsSynchronous, PolePairs)}";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike RequirementDisplaySpeed, this ignores UseRPM and picks the unit from
        /// IsSynchronous. Synchronous models show RPM and asynchronous models show Hz.
        /// </summary>
        public string DisplaySpeed
        {
            get
            {
                if (IsVariableSpeed)
                {
                    return IsSynchronous ? $"{SpeedRPM}" : $"{SpeedHz}";
                }
                return string.Empty;
            }
        }

        public string DisplayLoad => IsDigital ? $"{PercentLoad}" : string.Empty;

        /// <summary>
        /// True only when a refrigerant is set, CondPressure is above -1 and CondPressure is below
        /// the refrigerant's critical pressure. A missing refrigerant or a pressure of -1 or lower
        /// gives false, which PackViewModel.HasSupercriticalSelected then treats as supercritical.
        /// </summary>
        public bool IsUsingSubcriticalCondition
        {
            get
            {
                var _isSubcriticalCondition = false;
                if (Refrigerant != null)
                {
                    if (CondPressure > -1)
                    {
                        _isSubcriticalCondition = CondPressure < Refrigerant.CritPress;
                    }
                }

                return _isSubcriticalCondition;
            }
        }
    }
}
