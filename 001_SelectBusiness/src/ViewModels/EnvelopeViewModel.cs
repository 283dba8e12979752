/*
 * Describes one envelope outline as lists of lower and upper points, with colours and drawing
 * style. Every colour starts light gray, and EnvelopeIndex starts at -1 until it is set.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SelectBusiness.ViewModels {
  public class EnvelopeViewModel: ViewModelBase {
    public Color MainColour { get; set; }
    public Color ColourForTopAndBottomLines { get; set; }
    public Color EvapColour { get; set; }
    public List<PointF> EnvMin { get; set; }
    public List<PointF> EnvMax { get; set; }
    public bool DrawDashed { get; set; }
    public bool FillHatched { get; set; }
    public bool IgnoreEnvMax { get; set; }
    public int EnvelopeIndex { get; set; }

    public EnvelopeViewModel(): base() {
      this.MainColour = Color.LightGray;
      this.ColourForTopAndBottomLines = Color.LightGray;
      this.EvapColour = Color.LightGray;

      this.EnvMin = new List<PointF>();
      this.EnvMax = new List<PointF>();

      this.EnvelopeIndex = -1;
    }

    /// <summary>
    /// Returns true only when there are no upper points and exactly three lower points. Any other
    /// count, including three points split across both lists, gives false.
    /// </summary>
    public bool IsFormingTriangle() {
      return EnvMax.Count == 0 && EnvMin.Count == 3;
    }
  }
}
