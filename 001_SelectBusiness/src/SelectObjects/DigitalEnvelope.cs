/*
 * Builds envelopes for an intermediate loading by linear interpolation between two envelope lists
 * measured at a lower and an upper loading. GetInterpolatedEnvelopes pairs the lists by index and
 * hands each pair's min and max point lists to SetEnvPoints. SetEnvPoints blends the two lists
 * point by point using the same factor.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class DigitalEnvelope
    {


        public static List<Envelope> GetInterpolatedEnvelopes(List<Envelope> lowerEnvelopes, int lowerLoading, List<Envelope> upperEnvelopes, int upperLoading, int loading)
        {
            // This is the fraction of the way from lowerLoading to upperLoading; for example, 20,
            // 100 and 60 give 0.5. The two loadings must differ.
            double interpolationFactor = (loading - lowerLoading) / (double)(upperLoading - lowerLoading);

            List<Envelope> interpolatedEnvelopes = new List<Envelope>();

            // upperEnvelopes is read at the same index, so it needs at least as many entries as
            // lowerEnvelopes. Header and number are taken from the lower envelope.
            for (int i = 0; i < lowerEnvelopes.Count; i++)
            {
                Envelope intpolEnvelope = new Envelope(lowerEnvelopes[i].header, lowerEnvelopes[i].number);
                intpolEnvelope.envMin.Clear();
                intpolEnvelope.envMax.Clear();
                SetEnvPoints(lowerEnvelopes[i].envMin, upperEnvelopes[i].envMin, intpolEnvelope.envMin, interpolationFactor, true);
                SetEnvPoints(lowerEnvelopes[i].envMax, upperEnvelopes[i].envMax, intpolEnvelope.envMax, interpolationFactor, false);
                interpolatedEnvelopes.Add(intpolEnvelope);
            }

            return interpolatedEnvelopes;
        }

        private static void SetEnvPoints(List<EnvPoint> llBelow, List<EnvPoint> llAbove, List<EnvPoint> theList, double factor, bool isMin)
        {
            theList.Clear();

            // If either list is empty, the output stays empty.
            if (llBelow.Count > 0 && llAbove.Count > 0)
            {
                int belowPt = 0;
                int abovePt = 0;

                EnvPoint aboveFirst = llAbove.First();
                EnvPoint belowFirst = llBelow.First();

                bool more = true;
                while (more)
                {
                    EnvPoint Below = llBelow[belowPt];
                    EnvPoint Above = llAbove[abovePt];

                    double newCond = factor * (Above.cond - Below.cond) + Below.cond;
                    double newEvap = factor * (Above.evap - Below.evap) + Below.evap;

                    EnvPoint newPoint = new EnvPoint(newCond, newEvap, isMin, 'N', 0, 0.0);
                    theList.Add(newPoint);
                    bool hasBelowIdx = belowPt + 1 < llBelow.Count;
                    bool hasAboveIdx = abovePt + 1 < llAbove.Count;

                    // Both indexes advance together until the shorter list runs out, after which
                    // its last point is reused. So 3 below points and 5 above points give pairs
                    // (0,0), (1,1), (2,2), (2,3), (2,4) and five output points.
                    if (hasBelowIdx && hasAboveIdx)
                    {
                        abovePt += 1;
                        belowPt += 1;
                    }
                    else if (hasBelowIdx)
                        belowPt += 1;
                    else if (hasAboveIdx)
                        abovePt += 1;
                    else
                        more = false;
                }
            }
        }

    }

}
