
/*
 * Plain holder pairing a speed in Hz with its calculation error code and capacity.
 */
namespace SelectBusiness.SelectObjects
{
    public class SpeedCalculationItem
    {
        public double SpeedHz { get; set; }
        public ErrorCode Result { get; set; }
        public double Capacity { get; set; }
    }
}
