/*
 * One liquid-temperature row of a correction table; ColumnCount counts every entry above zero
 * wherever it sits, so {1.1, 0, 0.9} gives 2.
 */
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class ObbemexCorrectionRow
    {
        public double LiqTemp { get; set; }

        public double[] Data { get; set; }

        public int ColumnCount { get; private set; }

        public ObbemexCorrectionRow(double liqTemp, double[] data)
        {
            LiqTemp = liqTemp;
            Data = data;
            ColumnCount = data.Count(d => d > 0.0);
        }
    }
}
