/*
 * Holds a drawing's display name and file name, both starting empty, plus a 3D drawing name that
 * starts null.
 */
namespace SelectBusiness.ViewModels
{
    public class DrawingViewModel : ViewModelBase
    {
        public string DisplayName { get; set; }
        public string FileName { get; set; }
        public string Drawing3dName { get; set; }

        public DrawingViewModel()
        {
            DisplayName = string.Empty;
            FileName = string.Empty;
            Drawing3dName = null;
        }
    }
}
