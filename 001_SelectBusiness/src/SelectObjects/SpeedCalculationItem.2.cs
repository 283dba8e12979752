/*
 * Plain record pairing a speed in hertz with its error code and capacity.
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
