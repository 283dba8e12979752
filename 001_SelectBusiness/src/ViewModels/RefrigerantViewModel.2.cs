/*
 * Describes one refrigerant: name, index, glide and CO2 flags, critical point, classification,
 * GWP, sort order and version text. The constructor sets an empty name and index -1, and leaves
 * Classification and VersionInfo null.
 */
namespace SelectBusiness.ViewModels
{
    public class RefrigerantViewModel : ViewModelBase
    {
        #region Properties
        public string Name { get; set; }
        public int Index { get; set; }
        public bool IsGlide { get; set; }
        public bool IsCO2 { get; set; }
        public bool UseDewForGlide { get; set; }
        public double CritTemp { get; set; }
        public double CritPress { get; set; }
        public string Classification { get; set; }
        public int GWP { get; set; }
        public int SortOrder { get; set; }
        public string VersionInfo { get; set; }
        #endregion

        #region Constructors
        public RefrigerantViewModel()
        {
            Name = string.Empty;
            Index = -1;
        }
        #endregion
    }
}
