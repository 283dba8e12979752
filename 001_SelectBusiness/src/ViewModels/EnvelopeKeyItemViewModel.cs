/*
 * One legend entry for an envelope chart: index, colour, name and hatching.
 */
using System.Drawing;

namespace SelectBusiness.ViewModels {
  public class EnvelopeKeyItemViewModel: ViewModelBase {
    public int EnvelopeIndex { get; set; }
    public Color KeyColour { get; set; }
    public string KeyName { get; set; }

    public bool IsCrossHatched { get; set; }

  }
}
