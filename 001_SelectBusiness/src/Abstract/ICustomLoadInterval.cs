/*
 * Describes one load interval: ambient, day and night hours (doubles), and a day load and
 * night-load percentage (decimals).
 */
namespace SelectBusiness.Abstract
{
    public interface ICustomLoadInterval
    {
        double Ambient { get; set; }

        double DayHours { get; set; }

        double NightHours { get; set; }

        decimal DayLoad { get; set; }

        decimal NightLoadPercentage { get; set; }
    }
}
