/*
 * One ambient-temperature interval with day and night hours, a day load and a night load
 * percentage.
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
