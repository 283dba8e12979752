/*
 * Holds a motor speed with its unit and formats them as one label.
 */
namespace SelectBusiness.ViewModels
{
    public class SoundDataSpeedViewModel : ViewModelBase
    {
        public int MotorSpeed { get; set; }

        public string Unit { get; set; }


        public SoundDataSpeedViewModel(int speed, string unit)
        {
            this.MotorSpeed = speed;
            this.Unit = unit;
        }

        /// <summary>
        /// Joins the two with a space; for example, speed 50 with unit Hz gives 50 Hz. A null Unit
        /// formats as empty, leaving a trailing space.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return string.Format("{0} {1}", MotorSpeed, Unit);
            }
        }
    }
}
