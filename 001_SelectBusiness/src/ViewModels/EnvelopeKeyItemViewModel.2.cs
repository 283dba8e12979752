/*
 * One legend entry: the envelope index it labels, its colour, its name and whether it is
 * cross-hatched.
 */
using System.Drawing;

namespace SelectBusiness.ViewModels
{
    public class EnvelopeKeyItemViewModel : ViewModelBase
    {
        public int EnvelopeIndex { get; set; }
        public Color KeyColour { get; set; }
        public string KeyName { get; set; }
        public bool IsCrossHatched { get; set; }
    }
}
