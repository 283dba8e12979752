/*
 * Represents an operating envelope as two point lists, envMin and envMax, in cond and evap
 * coordinates. Their first points close the low-cond side and their last points close the
 * high-cond side. inside and getMinEvap walk the lists from index 0 and stop at the first point
 * whose cond is not below the query, so the lists are read as ascending in cond. inside classifies
 * a point, isInTriangle tests a polygon of envMin points, and the getters interpolate boundary
 * values. header supplies the control code behind the classification properties and the display
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class Envelope
    {
        /// <summary>
        /// This tolerance is used by inside and getMinEvap when comparing against boundary values.
        /// It matches the three-decimal truncation that inside applies first.
        /// </summary>
        private const double epsilon = 0.001;

        public List<EnvPoint> envMin;
        public List<EnvPoint> envMax;
        /// <summary>
        /// header is null until set by the two-argument constructor or by assignment. isOEM,
        /// isForENG and AdditionalCoolingRequired read header.control without a null check, while
        /// IsAsercomEnvelope and EnvelopeName handle null.
        /// </summary>
        public EnvelopeType header;
        /// <summary>
        /// Values are matched against header.control by cast. A code with no named member, such as
        /// 14, falls to the default case or to false in every switch below.
        /// </summary>
        public enum EnvelopeNameStringType
        {
            Ok = 1, // OK
            OKwithfan = 2, // "OK (limited by fan in early & late winter)";
            Engineeringonly = 3, // "Engineering only";
            Engineeringwithfan = 4, // "Engineering only (limited by fan in early & late winter)";
            Maximumpowerlimit = 5, // "Maximum power limit";
            Liquidinjection = 6, // "Liquid injection minimum speed between 15 and 35 Hz";
            Limitedsuperheat = 7, // "Limited superheat";
            Liquidinjwithaddcoolingandfan = 8, // "Liquid injection with additional cooling and fan";
            Liquidinjectionwithaddcooling = 9, // "Liquid injection with additional cooling";
            OemEnvelope = 10, // "OEM Envelope";
            VariablespeedenvelopeMaximal = 11, // "Variable speed envelope maximal";
            Variablespeedenvelope = 12, // "Variable speed envelope"
            Voltagelimit = 13, // "Voltage limit"
            Pressureenvelope = 15,
            Pressureenvelopewithfan = 16,
            WorkinglimitEnvLimitinsubcool = 17,
            OemWetInjec = 18,
            PressureenvelopeVsMaxLimit = 19,
            PressureenvelopeVsCutOff = 20,
            MaxEvapLimit = 21,
            Asercom = 22,
            AsercomWithFan = 23,
            VapourInjection = 24,
            AsercomPressure = 26,
            ControlledDischarge = 27,
            VariablespeedenvelopeMaximalENG = 28,
            VariablespeedenvelopeENG = 29,
            WetInject = 30,
            WetInjectENG = 31,
            VSEnvelopeMaxEng = 32,
            VSEnvelopeEng = 33,
            OEMVSMaxLimit = 34,
            OEMVSCutOff = 35,
            OEMPressVSMaxLimit = 36,
            OEMPressVSCutOff = 37,
            VSControlledDischarge = 43            
        };
        public MeasurementUnits units { get; set; }
        public double speed;
        public int number;
        public Envelope()
        {
            envMin = new List<EnvPoint>();
            envMax = new List<EnvPoint>();
            speed = 0.0;
            isPressure = false;
            useRPM = false;
        }
        public Envelope(EnvelopeType aHeader, int aNumber)
            : this()
        {
            header = aHeader;
            number = aNumber;
        }

        /// <summary>
        /// Base versions of DisplayEnvelope, isVS, isDigital, getSpeedEnvelope and isMaximal return
        /// this, false, false, this and true respectively. Being virtual, they can be replaced by a
        /// derived envelope.
        /// </summary>
        public virtual Envelope DisplayEnvelope
        {
            get { return this; }
        }
        public virtual Boolean isVS()
        {
            return false;
        }
        public virtual Boolean isDigital()
        {
            return false;
        }
        public bool isPressure { get; set; }
        public bool isOEM
        {
            get
            {
                bool result = false;
                switch ((EnvelopeNameStringType)header.control)
                {
                    case EnvelopeNameStringType.OemEnvelope:        // OEM Envelope
                    case EnvelopeNameStringType.OemWetInjec:        // OEM Wet Injection
                    case EnvelopeNameStringType.OEMVSMaxLimit:      // OEM Variable speed limit
                    case EnvelopeNameStringType.OEMVSCutOff:        // OEM Variable speed cut off
                    case EnvelopeNameStringType.OEMPressVSMaxLimit: // OEM VS wokring range with upper limit (Pressure type)
                    case EnvelopeNameStringType.OEMPressVSCutOff:   // OEM VS wokring range with upper cut-off (Pressure type)
                        result = true;
                        break;
                }
                return result;
            }
        }

        public bool isForENG
        {
            get
            {
                bool result = false;
                switch ((EnvelopeNameStringType)header.control)
                {
                    case EnvelopeNameStringType.Engineeringonly:    // Engineering only
                    case EnvelopeNameStringType.VariablespeedenvelopeENG:  // Variable speed envelope-ENG
                    case EnvelopeNameStringType.VariablespeedenvelopeMaximalENG: // Variable speed envelope maximal - ENG
                    case EnvelopeNameStringType.VSEnvelopeEng:  // Variable Speed Envelope ENG
                    case EnvelopeNameStringType.VSEnvelopeMaxEng:  // Variable Speed Envelope Max ENG
                    case EnvelopeNameStringType.WetInjectENG:       // ENG Wet Injection
                        result = true;
                        break;
                }
                return result;
            }
        }
        /// <summary>
        /// Each point is routed by its isMin flag and insertion order is kept. Points must
        /// therefore arrive in ascending cond for the walks in inside and getMinEvap.
        /// </summary>
        public virtual void add(EnvPoint pt)
        {
            if (pt.isMin)
                envMin.Add(pt);
            else
                envMax.Add(pt);
        }
        /// <summary>
        /// Returns true only for control codes 2, 4, 8, 9 and 16.
        /// </summary>
        public Boolean AdditionalCoolingRequired
        {
            get
            {
                bool result = false;

                switch ((EnvelopeNameStringType)header.control)
                {
                    case EnvelopeNameStringType.OKwithfan:
                    case EnvelopeNameStringType.Engineeringwithfan:
                    case EnvelopeNameStringType.Liquidinjwithaddcoolingandfan:
                    case EnvelopeNameStringType.Liquidinjectionwithaddcooling:
                    case EnvelopeNameStringType.Pressureenvelopewithfan:
                        result = true;
                        break;
                }
                return result;

            }
        }
        /// <summary>
        /// Unlike the switches above, a null header gives false here instead of an exception.
        /// </summary>
        public Boolean IsAsercomEnvelope
        {
            get
            {
                bool result = false;
                if (header != null && (header.control == (int)EnvelopeNameStringType.Asercom
                    || header.control == (int)EnvelopeNameStringType.AsercomWithFan
                    || header.control == (int)EnvelopeNameStringType.AsercomPressure))
                    result = true;
                return result;
            }
        }
        public string EnvelopeName
        {
            get
            {
                if (header != null)
                {
                    // Non-whole gas temperatures are shown to one decimal, so 5.46 becomes "5.5"
                    // and 10.0 stays "10". ToString follows the current culture.
                    double value = header.gastemp;
                    if (Math.Round(value) != value)
                    {
                        value = Math.Round(value, 1);
                    }
                    string name = value.ToString();
                    string rv;
                    switch ((EnvelopeNameStringType)header.control)
                    {
                        case EnvelopeNameStringType.Limitedsuperheat:
                            rv = String.Format("{1} {0} K", name, header.name);
                            break;
                        case EnvelopeNameStringType.ControlledDischarge:
                        case EnvelopeNameStringType.VSControlledDischarge:
                            // Controlled-discharge envelopes show only the header name, or an
                            // empty string when it is null.
                            rv = header.name ?? "";
                            break;
                        case EnvelopeNameStringType.WorkinglimitEnvLimitinsubcool:
                            // header.name becomes part of the format string. The output starts
                            // with the gas temperature text ({1}), and any {0} inside header.name
                            // receives the subcool value. Braces that are not valid placeholders
                            // throw FormatException.
                            rv = String.Format("{1} " + header.name, header.subcool, name);
                            break;
                        default:
                            rv = name + " " + header.name;
                            break;
                    }
                    return rv;
                }
                else
                    return "** HEADER DATA MISSING **";
            }
        }
        /// <summary>
        /// Checks a (ct, et) point in a fixed order and returns the first failure: LowCond at the
        /// low-cond closing line, HighCond at the high-cond one, LowEvap under envMin, HighEvap
        /// over envMax, and otherwise NoError. glide picks primary or alternate coordinates of
        /// every point, as in EnvPoint.
        /// </summary>
        public ErrorCode inside(double ct, double et, char glide)
        {
            // This return happens before First() is called, which would throw on an empty list.
            if (this.envMin.Count == 0 || this.envMax.Count == 0)
                return ErrorCode.NoEnvelope;

            // ensure that we are comparing like with like
            ct = (int)(ct * 1000.0) / 1000.0;
            // Truncation is toward zero at three decimals, so 45.12345 becomes 45.123 and -10.0009
            // becomes -10.0.
            et = (int)(et * 1000.0) / 1000.0;

            double c1, c2, e1, e2, ce;
            EnvPoint env1;


            env1 = envMin.First();
            c1 = env1.getCond(glide);
            e1 = env1.getEvap(glide);

            env1 = envMax.First();
            c2 = env1.getCond(glide);
            e2 = env1.getEvap(glide);


            // A point below both closing-line endpoints by more than epsilon is rejected before
            // the line itself is evaluated.
            if (ct + epsilon < c1 && ct + epsilon < c2)
                return ErrorCode.LowCond;

            // ce is the cond where the low-cond closing line, from the first envMin point to the
            // first envMax point, reaches et. With (20, -30) and (30, 10), et -10 gives ce 25, so
            // ct 24 is LowCond. A flat line takes the smaller cond.
            if (e1 != e2)
                ce = c1 - (et - e1) * (c1 - c2) / (e2 - e1);
            else
                if (c1 < c2)
                ce = c1;
            else
                ce = c2;

            if (ct + epsilon < ce)
                return ErrorCode.LowCond;

            env1 = this.envMin.Last();
            c1 = env1.getCond(glide);
            e1 = env1.getEvap(glide);

            env1 = this.envMax.Last();
            c2 = env1.getCond(glide);
            e2 = env1.getEvap(glide);


            if (ct - epsilon > c1 && ct - epsilon > c2)
                return ErrorCode.HighCond;

            // Applies the same test at the high-cond end using the last points, where a flat line
            // takes the larger cond.
            if (e1 != e2)
                ce = c1 - (et - e1) * (c1 - c2) / (e2 - e1);
            else
                if (c1 > c2)
                ce = c1;
            else
                ce = c2;

            if (ct - epsilon > ce)
                return ErrorCode.HighCond;


            // min line


            env1 = this.envMin.First();
            c1 = env1.getCond(glide);
            e1 = env1.getEvap(glide);

            int iLine = 1;
            bool envFound = false;

            // Finds the first envMin segment whose end cond is at least ct and interpolates its
            // evap at ct. Segment (20, -30) to (40, -20) at ct 30 gives ce -25, so et -26 is
            // LowEvap.
            while ((iLine < envMin.Count) && !envFound)
            {
                EnvPoint ptLine = this.envMin[iLine];
                c2 = ptLine.getCond(glide);
                e2 = ptLine.getEvap(glide);

                if (ct > c2)
                {
                    // onto next pair of points.
                    iLine++;
                    c1 = c2;
                    e1 = e2;
                    continue;
                }
                else
                {
                    envFound = true;
                    if (ct == c2)
                        ce = e2;
                    else
                        if (ct < c2)
                        ce = e2 + (c2 - ct) * (e1 - e2) / (c2 - c1);

                    if (et + epsilon < ce)
                        return ErrorCode.LowEvap;
                }
            }
            // After a full walk without a match, e2 holds the last envMin point's evap, which
            // becomes the bound.
            if (!envFound)
            {
                if (et + epsilon < e2)
                    return ErrorCode.LowEvap;
            }

            // max line

            env1 = this.envMax.First();
            c1 = env1.getCond(glide);
            e1 = env1.getEvap(glide);

            iLine = 1;
            envFound = false;

            // Mirrors the min-line walk along envMax, rejecting et more than epsilon above the
            // interpolated evap.
            while ((iLine < envMax.Count) && !envFound)
            {
                EnvPoint ptLine = this.envMax[iLine];
                c2 = ptLine.getCond(glide);
                e2 = ptLine.getEvap(glide);

                if (ct > c2)
                {
                    // onto next pair of points.
                    iLine++;
                    c1 = c2;
                    e1 = e2;
                    continue;
                }
                else
                {
                    envFound = true;
                    if (ct == c2)
                        ce = e2;
                    else
                        if (ct < c2)
                        ce = e2 + (c2 - ct) * (e1 - e2) / (c2 - c1);

                    if (et - epsilon > ce)
                        return ErrorCode.HighEvap;
                }
            }
            if (!envFound)
            {
                if (et - epsilon > e2)
                    return ErrorCode.HighEvap;
            }
            return ErrorCode.NoError;


        }

        /// <summary>
        /// Tests (ct, et) against a polygon made of envMin points alone. After a bounding-box
        /// check, the chord between the lowest-cond and highest-cond points splits the polygon. The
        /// point passes if it lies on the chord, or between the chord and the boundary formed by
        /// the nearest same-side points to its left and right in cond. Fewer than three points
        /// always give false.
        /// </summary>
        public bool isInTriangle(double ct, double et, char glide)
        {
            bool retVal = false;

            // first make sure there are enough points.
            if (envMin.Count < 3)
                return retVal;

            EnvPoint envini = this.envMin.First();
            // find the limits
            EnvPoint envMaxCond = envini;
            EnvPoint envMinCond = envini;
            EnvPoint envMinEvap = envini;
            EnvPoint envMaxEvap = envini;
            // envini is reused to track the highest-cond point. Because of the else-if, a point
            // that raises the cond maximum is not also tested as a minimum in that step, and
            // likewise for evap.
            for (int i = 1; i < this.envMin.Count; i++)
            {
                EnvPoint env = this.envMin[i];
                if (envini.getCond(glide) < env.getCond(glide))
                    envini = env;
                else if (envMinCond.getCond(glide) > env.getCond(glide))
                    envMinCond = env;

                if (env.getEvap(glide) < envMinEvap.getEvap(glide))
                    envMinEvap = env;
                else if (env.getEvap(glide) > envMaxEvap.getEvap(glide))
                    envMaxEvap = env;
            }
            // first check to ensure the point is within the outer limits.

            if (ct > envini.getCond(glide) || ct < envMinCond.getCond(glide)
                || et < envMinEvap.getEvap(glide) || et > envMaxEvap.getEvap(glide))
                return retVal;
            // we are inside the okay region
            // check if the point lies on the outer limits line

            double line = envMinCond.getEvap(glide) - (ct - envMinCond.getCond(glide)) / (envini.getCond(glide) - envMinCond.getCond(glide)) * (envMinCond.getEvap(glide) - envini.getEvap(glide));

            // line is the chord's evap at ct, between the lowest-cond and highest-cond points, and
            // a point exactly on it counts as inside.
            if (et == line)
            {
                retVal = true;
                return retVal;
            }


            // Both references are cleared and reused to hold the nearest vertex above and below ct
            // in cond. They are taken only from vertices on the same side of the chord as et.
            envini = null;
            envMinCond = null;
            // search for the lines in which the oasis is in between.

            for (int i = 0; i < this.envMin.Count; i++)
            {
                EnvPoint  env = this.envMin[i];

                if ((et < line && env.getEvap(glide) < line)
                     || (et > line && env.getEvap(glide) > line))
                {
                    if (env.getCond(glide) > ct)
                    {
                        if (envini == null)
                            envini = env;
                        else
                            if (env.getCond(glide) < envini.getCond(glide))
                            envini = env;
                    }
                    else if (env.getCond(glide) < ct)
                    {
                        if (envMinCond == null)
                            envMinCond = env;
                        else
                            if (env.getCond(glide) > envMinCond.getCond(glide))
                            envMinCond = env;
                    }
                    else
                    {
                        // A vertex at exactly ct decides at once: the result is true if et lies
                        // between the chord and that vertex's evap.
                        if ((et < line && et >= env.getEvap(glide))
                         || (et > line && et <= env.getEvap(glide)))
                            retVal = true;
                        return retVal;
                    }

                }
            }
            if (envMinCond == null || envini == null)
                return retVal;

            // line2 interpolates the boundary between the two nearest vertices, and the point is
            // inside when et sits strictly between line and line2.
            double line2 = envMinCond.getEvap(glide) - (ct - envMinCond.getCond(glide)) / (envini.getCond(glide) - envMinCond.getCond(glide)) * (envMinCond.getEvap(glide) - envini.getEvap(glide));

            if ((et < line && et > line2) || (et > line && et < line2))
                retVal = true;

            return retVal;
        }

        private Boolean isValid()
        {
            return envMax.Count > 0 && envMin.Count > 0;
        }
        public bool useRPM { get; set; }
        /// <summary>
        /// Motor speed in rpm at 50 Hz, used to turn Hz into rpm for envelopes stored in rpm; the
        /// data reader sets it for each envelope of a model.
        /// </summary>
        public int MotorNominalSpeedAt50Hz { get; set; } = 2900;
        /// <summary>
        /// Fills the bounding values from raw cond and evap, ignoring glide. minCond and maxCond
        /// come only from the two first and two last points, while minEvap scans all of envMin and
        /// maxEvap scans all of envMax. Returns false with all four values set to 0 when either
        /// list is empty.
        /// </summary>
        public Boolean getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            Boolean retVal = false;

            if (this.envMin.Count > 0 && this.envMax.Count > 0)
            {

                retVal = true;

                var env = this.envMin.First();

                minEvap = env.evap;
                minCond = env.cond;

                env = this.envMax.First();

                if (env.cond < minCond)
                    minCond = env.cond;

                maxEvap = env.evap;
                maxCond = this.envMin.Last().cond;

                if (this.envMax.Last().cond > maxCond)
                    maxCond = this.envMax.Last().cond;

                foreach (EnvPoint env1 in this.envMin)
                {
                    if (env1.evap < minEvap)
                        minEvap = env1.evap;
                }
                foreach (EnvPoint env1 in this.envMax)
                {
                    if (env1.evap > maxEvap)
                        maxEvap = env1.evap;
                }



            }
            else
            {
                minEvap = 0.0;
                maxEvap = 0.0;
                minCond = 0.0;
                maxCond = 0.0;
            }
            return retVal;
        }
        /// <summary>
        /// Returns the lowest allowed evap at cond, or -999 when the lists are empty or cond is
        /// below both first points by more than epsilon. Between the first envMin and first envMax
        /// points it reads the closing line. Otherwise it interpolates the envMin segment
        /// containing cond, and extrapolates the last segment past the end.
        /// </summary>
        public virtual double getMinEvap(double cond, char glide)
        {
            double retVal = -999.0;

            if (this.envMin.Count > 0 && this.envMax.Count > 0)
            {
                EnvPoint env = this.envMin.First();
                double c1 = env.getCond(glide);
                double e1 = env.getEvap(glide);
                env = this.envMax.First();
                double c2 = env.getCond(glide);
                double e2 = env.getEvap(glide);

                if (cond + epsilon < c1 && cond + epsilon < c2)
                    return retVal;

                if (cond + epsilon < c1)
                {
                    // Uses the same linear form as below: with c1 20, e1 -30 and c2 10, e2 0, cond
                    // 15 gives -30 + 30 * 5 / 10 = -15.
                    retVal = e1 + (e2 - e1) * (c1 - cond) / (c1 - c2);
                    return retVal;
                }

                for (int i = 1; i < this.envMin.Count; i++)
                {
                    env = this.envMin[i];
                    c2 = env.getCond(glide);
                    e2 = env.getEvap(glide);
                    if (cond < c2)
                    {
                        retVal = e1 + (e2 - e1) * (c1 - cond) / (c1 - c2);
                        return retVal;
                    }
                    e1 = e2;
                    c1 = c2;

                }
                // Reloads the second-to-last point so the extrapolation below uses the final
                // segment.
                if (this.envMin.Count > 1)
                {
                    env = this.envMin[this.envMin.Count - 2];
                    c1 = env.getCond(glide);
                    e1 = env.getEvap(glide);
                }
                env = this.envMin.Last();
                c2 = env.getCond(glide);
                e2 = env.getEvap(glide);

                if (cond - epsilon > c2)
                {
                    retVal = e1 + (e2 - e1) * (c1 - cond) / (c1 - c2);
                    return retVal;
                }


            }
            return retVal;
        }
        /// <summary>
        /// Finds the lowest cond allowed at evap, writing 999 and returning false when no segment
        /// brackets it. An evap between the first envMin and first envMax points reads the low-cond
        /// closing line. Below that range it walks envMin to the first point with smaller evap, and
        /// above it walks envMax to the first point with larger evap, interpolating on the segment
        /// reached.
        /// </summary>
        public Boolean getMinCond(double evap, char glide, out double minCond)
        {
            minCond = 999.0;
            if (this.envMin.Count > 0 && this.envMax.Count > 0)
            {
                EnvPoint env = this.envMin.First();
                double c1 = env.getCond(glide);
                double e1 = env.getEvap(glide);
                env = this.envMax.First();
                double c2 = env.getCond(glide);
                double e2 = env.getEvap(glide);
                if (evap >= e1 && evap <= e2)
                {
                    // A flat closing line takes the smaller cond. Otherwise, (20, -30) to (30, 10)
                    // at evap -10 gives 20 + 10 * (-20) / (-40) = 25, matching the low-cond test
                    // in inside.
                    if (e1 == e2)
                        if (c1 < c2)
                            minCond = c1;
                        else
                            minCond = c2;
                    else
                        minCond = c1 + (c2 - c1) * (e1 - evap) / (e1 - e2);

                    return true;
                }
                if (evap < e1)
                {
                    // The first pass compares the first envMin point with itself, so it only
                    // advances c1 and e1.
                    foreach (EnvPoint env1 in this.envMin)
                    {
                        c2 = env1.getCond(glide);
                        e2 = env1.getEvap(glide);
                        if (evap == e2)
                        {
                            minCond = c2;
                            return true;
                        }

                        if (evap > e2)
                        {
                            if (e1 == e2)
                                if (c1 < c2)
                                    minCond = c1;
                                else
                                    minCond = c2;
                            else
                                minCond = c1 + (c2 - c1) * (e1 - evap) / (e1 - e2);

                            return true;
                        }
                        c1 = c2;
                        e1 = e2;

                    }
                }
                else
                {
                    foreach (EnvPoint env1 in this.envMax)
                    {
                        c2 = env1.getCond(glide);
                        e2 = env1.getEvap(glide);
                        if (evap == e2)
                        {
                            minCond = c2;
                            return true;
                        }

                        if (evap < e2)
                        {
                            if (e1 == e2)
                                if (c1 < c2)
                                    minCond = c1;
                                else
                                    minCond = c2;
                            else
                                minCond = c1 + (c2 - c1) * (e1 - evap) / (e1 - e2);

                            return true;
                        }
                        c1 = c2;
                        e1 = e2;
                    }

                }

            }

            return false;
        }
        /// <summary>
        /// Mirrors getMinCond at the high-cond end. It starts from the last envMin and last envMax
        /// points and writes -999 and returns false when nothing brackets evap. It walks backward
        /// from the second-to-last point of the list chosen by evap, and flat segments take the
        /// larger cond.
        /// </summary>
        public Boolean getMaxCond(double evap, char glide, out double maxCond)
        {
            maxCond = -999.0;

            if (this.envMin.Count > 0 && this.envMax.Count > 0)
            {
                EnvPoint env = this.envMin.Last();
                double c1 = env.getCond(glide);
                double e1 = env.getEvap(glide);
                env = this.envMax.Last();
                double c2 = env.getCond(glide);
                double e2 = env.getEvap(glide);
                if (evap >= e1 && evap <= e2)
                {
                    if (e1 == e2)
                        if (c1 > c2)
                            maxCond = c1;
                        else
                            maxCond = c2;
                    else
                        maxCond = c1 + (c2 - c1) * (e1 - evap) / (e1 - e2);

                    return true;
                }
                if (evap < e1)
                {
                    for (int i = this.envMin.Count - 2; i >= 0; i--)
                    {
                        EnvPoint env1 = this.envMin[i];
                        c2 = env1.getCond(glide);
                        e2 = env1.getEvap(glide);
                        if (evap == e2)
                        {
                            maxCond = c2;
                            return true;
                        }

                        if (evap > e2)
                        {
                            if (e1 == e2)
                                if (c1 > c2)
                                    maxCond = c1;
                                else
                                    maxCond = c2;
                            else
                                maxCond = c1 + (c2 - c1) * (e1 - evap) / (e1 - e2);

                            return true;
                        }
                        c1 = c2;
                        e1 = e2;

                    }
                }
                else
                {
                    for (int i = this.envMax.Count - 2; i >= 0; i--)
                    {
                        EnvPoint env1 = this.envMax[i];
                        c2 = env1.getCond(glide);
                        e2 = env1.getEvap(glide);
                        if (evap == e2)
                        {
                            maxCond = c2;
                            return true;
                        }

                        if (evap < e2)
                        {
                            if (e1 == e2)
                                if (c1 > c2)
                                    maxCond = c1;
                                else
                                    maxCond = c2;
                            else
                                maxCond = c1 + (c2 - c1) * (e1 - evap) / (e1 - e2);

                            return true;
                        }
                        c1 = c2;
                        e1 = e2;


                    }
                }
            }
            return false;
        }

        public virtual Envelope getSpeedEnvelope(double spd)
        {
            // only VS will do something with this.
            return this;
        }
        public virtual Boolean isMaximal(double spd)
        {
            return true;
        }

        /// <summary>
        /// Static negation of the private isValid check: true when either list is empty. env must
        /// not be null.
        /// </summary>
        public static Boolean isInvalid(Envelope env)
        {
            return !env.isValid();
        }
    }
}
