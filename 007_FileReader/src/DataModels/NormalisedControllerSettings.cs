/*
 * Pairs an IdUra and its MaxRelativeSpeed with a ControllerSettingsTable. Table stays null until
 * it is assigned.
 */
using SelectBusiness.SelectObjects;

namespace FileReader.DataModels
{
    public class NormalisedControllerSettings
    {
        public int IdUra { get; set; }
        public double MaxRelativeSpeed { get; set; }
        public ControllerSettingsTable Table { get; set; }
    }
}
