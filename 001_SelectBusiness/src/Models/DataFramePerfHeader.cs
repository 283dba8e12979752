/*
 * Builds a performance data column header: a bracketed key name taken from the parameter, plus a
 * unit string for the chosen measurement system.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    public class DataFramePerfHeader
    {
        public string Name { get; set; }
        public string Unit { get; set; }

        public DataFramePerfHeader(ProductGroup view, Params param, MeasurementUnits unit)
        {
            // Compressor mass flow gets the suction mass flow key; every other case uses the enum
            // name.
            if (view == ProductGroup.Compressors && param == Params.MassFlow)
            {
                Name = "[key.SuctionMassFlow]";
            }
            else
            {
                Name = "[key." + param.ToString() + "]";
            }
            Unit = UnitConversions.GetUnitForParam(param, unit, "&#176;C");
        }
    }
}
