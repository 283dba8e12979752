/*
 * Pairs a sound-data application code with its display name and an optional display speed.
 */
namespace SelectBusiness.ViewModels
{
    public class SoundDataApplicationViewModel : ViewModelBase
    {
        public int ApplicationCode { get; set; }

        public string DisplayName { get; set; }

        public string DisplaySpeed { get; set; }


        /// <summary>
        /// There is no parameterless constructor, so a code and name must always be given. This
        /// form leaves DisplaySpeed null.
        /// </summary>
        public SoundDataApplicationViewModel(int appliCode, string name)
        {
            this.ApplicationCode = appliCode;
            this.DisplayName = name;
        }

        public SoundDataApplicationViewModel(int appliCode, string name, string speed)
        {
            this.ApplicationCode = appliCode;
            this.DisplayName = name;
            this.DisplaySpeed = speed;
        }


    }
}
