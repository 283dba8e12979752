/*
 * Stores one value per Params member, indexed by the member's integer value, together with an
 * error code.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class PerfData
    {
        public const int MAXPARAM = 26;
        private double[] values;

        public ErrorCode errorCode { get; set; }
        public PerfData()
        {
            // The array size is the number of Params members, so each member's integer value must
            // be below that count.
            values = new double[Enum.GetValues(typeof(Params)).Length];
        }
        public PerfData(PerfData aPerf) : this()
        {
            copyFrom(aPerf);
        }

        public double getValue(Params param)
        {
            return values[(int)param];
        }
        public void setValue(double value, Params param)
        {
            values[(int)param] = value;
        }
        public void copyFrom(PerfData aPerf)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = aPerf.values[i];
            }
            errorCode = aPerf.errorCode;
        }
    }
}
