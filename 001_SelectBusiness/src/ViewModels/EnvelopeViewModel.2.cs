/*
 * One envelope outline, built from min and max point lists. Its three colours default to light
 * gray and EnvelopeIndex is -1 until assigned.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SelectBusiness.ViewModels
{
    public class EnvelopeViewModel : ViewModelBase
    {
        public Color MainColour { get; set; }
        public Color ColourForTopAndBottomLines { get; set; }
        public Color EvapColour { get; set; }
        public List<PointF> EnvMin { get; set; }
        public List<PointF> EnvMax { get; set; }
        public bool DrawDashed { get; set; }
        public bool FillHatched { get; set; }
        public bool IgnoreEnvMax { get; set; }
        public int EnvelopeIndex { get; set; }

        public EnvelopeViewModel()
        {
            MainColour = Color.LightGray;
            ColourForTopAndBottomLines = Color.LightGray;
            EvapColour = Color.LightGray;
            EnvMin = new List<PointF>();
            EnvMax = new List<PointF>();
            EnvelopeIndex = -1;
        }

        /// <summary>
        /// True only with no max points and exactly three min points, meaning EnvMin alone draws a
        /// triangle.
        /// </summary>
        public bool IsFormingTriangle()
        {
            return (EnvMax.Count == 0 && EnvMin.Count == 3);
        }
    }
}
