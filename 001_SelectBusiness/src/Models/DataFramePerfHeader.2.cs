using SelectBusiness.SelectObjects;

namespace SelectBusiness.Models
{
    /// <summary>
    /// These will be sent as part of the categories section of the dataframe.
    /// </summary>
    public class DataFramePerfHeader
    {
        public string Name { get; set; }
        public string Unit { get; set; }

        public DataFramePerfHeader(ProductGroup view, Params param, MeasurementUnits unit)
        {
            //Setup variable name.  Have to manually do the tx suction because of the outside params
            if (view == ProductGroup.Compressors && param == Params.MassFlow)
            {
                Name = "[key.SuctionMassFlow]";
            }
            else
            {
                // The enum name is placed inside the brackets, so a Params value named X gives
                // "[key.X]".
                Name = "[key." + param + "]";
            }

            // The degree sign is passed as an HTML entity, so the unit text is meant to be shown
            // as markup.
            Unit = UnitConversions.GetUnitForParam(param, unit, "&#176;C");
        }
    }
}
