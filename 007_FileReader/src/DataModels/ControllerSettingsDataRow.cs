/*
 * One flat row: an IdUra, a maximum relative speed, and an ambient value with its relative
 * compressor and fan speeds.
 */
namespace FileReader.DataModels
{
    public class ControllerSettingsDataRow
    {
        public int IdUra { get; set; }
        public double MaxRelativeSpeed { get; set; }
        public double Ambient { get; set; }
        public double RelCompSpeed { get; set; }
        public double RelFanSpeed { get; set; }
    }
}
