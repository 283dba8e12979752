/*
 * Models an operating envelope that varies with speed. The object's own envMin and envMax points,
 * added with even numbers, cover the base range from speed to hiSpeed, while odd-numbered points
 * build separate per-speed envelopes kept sorted in envelopes. getSpeedEnvelope answers for any
 * speed by copying the base or an end envelope, or by interpolating the two that bracket it. It
 * writes the answer into the single shared speedEnvelope, so each call overwrites what earlier
 * callers received. When useRPM is set, stored speeds are the caller's speed times 60.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class VariableEnvelope : Envelope
    {
        // Local Data
        public Envelope speedEnvelope;

        /// <summary>
        /// Per-speed envelopes in ascending speed order, one for each distinct speed; add keeps the
        /// order by inserting before the first faster entry.
        /// </summary>
        protected List<Envelope> envelopes;

        /// <summary>
        /// Top of the base speed range; speed, inherited from Envelope, is its bottom and is set by
        /// even-numbered points.
        /// </summary>
        public int hiSpeed { get; set; }

        /// <summary>
        /// Lowest speed seen in any point, rounded to int; 0 means unset, so the first point always
        /// replaces it.
        /// </summary>
        public int minSpeed { get; set; }

        /// <summary>
        /// Highest speed seen, rounded; it starts at the constructor's speed, so it never falls
        /// below that value.
        /// </summary>
        public int maxSpeed { get; set; }

        /// <summary>
        /// Starts with no per-speed envelopes and a scratch speedEnvelope built from the same
        /// header and number; minSpeed stays 0 until a point arrives.
        /// </summary>
        public VariableEnvelope(EnvelopeType aHeader, int aNumber, int spd, bool isRPM)
           : base(aHeader, aNumber)
        {
            speedEnvelope = new Envelope(aHeader, aNumber);
            envelopes = new List<Envelope>();
            hiSpeed = spd;
            maxSpeed = spd;
            useRPM = isRPM;
        }

        public override bool isVS() => true;

        /// <summary>
        /// True when the speed lies inside the base range; with useRPM, 50 becomes 3000 before the
        /// comparison.
        /// </summary>
        public override bool isMaximal(double spd)
        {
            if (useRPM)
            {
                spd = (spd * 60.0).ToRoundedDouble(0);
            }

            return spd >= speed && spd <= hiSpeed;
        }

        /// <summary>
        /// An odd pt.number sends the point to the per-speed envelope of equal speed, creating one
        /// in sorted position if none exists. An even number adds the point to this object's own
        /// min or max boundary and sets the base speed. Either way minSpeed and maxSpeed widen to
        /// include the point's speed.
        /// </summary>
        public override void add(EnvPoint pt)
        {
            Envelope theEnv = null;
            if (pt.number % 2 != 0)
            {
                var flag = true;
                var num = 0;
                // Example: with envelopes at 1500 and 3000 and a point at 2000, the loop passes
                // 1500, meets 3000 and inserts the new envelope at index 1.
                while (num < envelopes.Count & flag)
                {
                    theEnv = envelopes[num];
                    if (theEnv.speed == pt.speed)
                    {
                        theEnv.add(pt);
                        flag = false;
                    }
                    else if (theEnv.speed > pt.speed)
                    {
                        theEnv = new Envelope(header, pt.number)
                        {
                            speed = pt.speed,
                            useRPM = useRPM
                        };
                        theEnv.add(pt);
                        envelopes.Insert(num, theEnv);
                        flag = false;
                    }
                    else
                    {
                        num++;
                    }
                }

                if (flag)
                {
                    theEnv = new Envelope(header, pt.number)
                    {
                        speed = pt.speed,
                        useRPM = useRPM
                    };
                    theEnv.add(pt);
                    envelopes.Add(theEnv);
                }

                if (minSpeed == 0 || theEnv.speed < minSpeed)
                {
                    minSpeed = (int) Math.Round(theEnv.speed);
                }

                if (theEnv.speed > maxSpeed)
                {
                    maxSpeed = (int) Math.Round(theEnv.speed);
                }
            }
            else
            {
                if (pt.isMin)
                {
                    envMin.Add(pt);
                }
                else
                {
                    envMax.Add(pt);
                }

                // Each even point overwrites speed, so the base range starts at the speed of the
                // last even point added.
                speed = pt.speed;
                if (speed > maxSpeed)
                {
                    maxSpeed = (int) Math.Round(speed);
                }

                if (minSpeed == 0 || speed < minSpeed)
                {
                    minSpeed = (int) Math.Round(speed);
                }
            }
        }

        public override Envelope DisplayEnvelope => this;

        /// <summary>
        /// Speeds outside minSpeed to maxSpeed fail as LowSpeed or HighSpeed before any envelope
        /// test. The base range uses this object's own boundary, and every other speed uses the
        /// interpolated envelope.
        /// </summary>
        public virtual ErrorCode inside(double ct, double et, char glide, double spd)
        {
            var value = spd;
            if (useRPM)
            {
                value = Math.Round(spd * 60.0);
            }

            if (value < minSpeed)
            {
                return ErrorCode.LowSpeed;
            }

            if (value > maxSpeed)
            {
                return ErrorCode.HighSpeed;
            }

            if (value <= hiSpeed && value >= speed)
            {
                return inside(ct, et, glide);
            }

            return getSpeedEnvelope(spd).inside(ct, et, glide);
        }

        /// <summary>
        /// Returns null outside minSpeed to maxSpeed. A repeat request for the speed last built
        /// returns speedEnvelope unchanged. Otherwise the base envelope or the first or last
        /// per-speed envelope is copied in, or the two neighbours are interpolated.
        /// </summary>
        public override Envelope getSpeedEnvelope(double spd)
        {
            var num = spd;
            if (useRPM)
            {
                num = Math.Round(spd * 60.0);
            }

            if (speedEnvelope.speed == num)
            {
                return speedEnvelope;
            }

            if (num >= speed && num <= hiSpeed)
            {
                copyEnvelope(this);
            }

            else if (num == minSpeed)
            {
                copyEnvelope(envelopes.First());
            }

            else if (num == maxSpeed)
            {
                copyEnvelope(envelopes.Last());
            }

            else if (num > minSpeed && num < maxSpeed)
            {
                if (useRPM)
                {
                    num = spd * 60.0;
                }

                Envelope envelope = null;
                Envelope envelope2 = null;
                var flag = true;
                // Finds the bracketing pair: envelope ends as the last one slower than num, and
                // envelope2 as the first one at or above it.
                for (int i = 0; i < envelopes.Count & flag; i++)
                {
                    var theEnv = envelopes[i];
                    if (theEnv.speed < num)
                    {
                        envelope = theEnv;
                    }
                    else if (theEnv.speed >= num)
                    {
                        envelope2 = theEnv;
                        flag = false;
                    }
                }

                double num2 = 0;
                double speed = 0;
                // With no slower per-speed envelope, the lower end is this object's boundary taken
                // at hiSpeed. With no faster one, the upper end is this boundary taken at its base
                // speed.
                if (envelope == null)
                {
                    speed = envelope2.speed;
                    envelope = this;
                    num2 = hiSpeed;
                }
                else if (envelope2 == null)
                {
                    num2 = envelope.speed;
                    envelope2 = this;
                    speed = this.speed;
                }
                else
                {
                    num2 = envelope.speed;
                    speed = envelope2.speed;
                    // When the neighbours straddle the whole base range, the base boundary
                    // replaces the neighbour on num's side: below the range it becomes the upper
                    // end at speed, above the range the lower end at hiSpeed.
                    if (num2 < this.speed && speed > hiSpeed)
                    {
                        if (num < this.speed)
                        {
                            envelope2 = this;
                            speed = this.speed;
                        }
                        else
                        {
                            envelope = this;
                            num2 = hiSpeed;
                        }
                    }
                }

                // Interpolation fraction; neighbours at 2000 and 3000 with num 2400 give 0.4.
                var num3 = (num - num2) / (speed - num2);
                setEnvPoints(envelope.envMin, envelope2.envMin, speedEnvelope.envMin, num, num3, true);
                setEnvPoints(envelope.envMax, envelope2.envMax, speedEnvelope.envMax, num, num3, false);
                speedEnvelope.speed = num;
            }
            else
            {
                return null;
            }

            return speedEnvelope;
        }

        /// <summary>
        /// Interpolates two point lists index by index into theList, moving each cond and evap the
        /// factor's share of the way from below to above. When one list is shorter its last point
        /// is reused: 3 points below and 5 above pair as (0,0), (1,1), (2,2), (2,3), (2,4), giving
        /// 5 points. If either list is empty, theList stays empty.
        /// </summary>
        private void setEnvPoints(List<EnvPoint> llBelow, List<EnvPoint> llAbove, List<EnvPoint> theList, double spd, double factor, bool isMin)
        {
            theList.Clear();
            if (llBelow.Count > 0 && llAbove.Count > 0)
            {
                int num = 0;
                int num2 = 0;
                var flag = true;
                while (flag)
                {
                    var envPoint = llBelow[num];
                    var envPoint2 = llAbove[num2];
                    var cond = factor * (envPoint2.cond - envPoint.cond) + envPoint.cond;
                    var evap = factor * (envPoint2.evap - envPoint.evap) + envPoint.evap;
                    var item = new EnvPoint(cond, evap, isMin, 'N', 0, spd);
                    theList.Add(item);
                    var flag2 = num + 1 < llBelow.Count;
                    var flag3 = num2 + 1 < llAbove.Count;
                    if (flag2 & flag3)
                    {
                        num2++;
                        num++;
                    }
                    else if (flag2)
                    {
                        num++;
                    }
                    else if (flag3)
                    {
                        num2++;
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces speedEnvelope's points and speed with env's, so the next cache check compares
        /// against env's speed.
        /// </summary>
        private void copyEnvelope(Envelope env)
        {
            speedEnvelope.envMin.Clear();
            speedEnvelope.envMax.Clear();
            foreach (var envPoint in env.envMin)
            {
                speedEnvelope.envMin.Add(envPoint);
            }

            foreach (var envPoint2 in env.envMax)
            {
                speedEnvelope.envMax.Add(envPoint2);
            }

            speedEnvelope.speed = env.speed;
        }

        /// <summary>
        /// Selects the search rule in findSpeedForInterpolatedEnvelope: the first speed inside, or
        /// the last speed still inside.
        /// </summary>
        private enum SpeedForInterpolatedEnvelopeOptions
        {
            MIN_SPEED,
            MAX_SPEED
        }

        /// <summary>
        /// Finds the speed range over which a condition point stays inside. If the point lies
        /// outside the base boundary, both outputs stay 0 and that error is returned. Otherwise the
        /// range starts as the base range and widens through the ascending per-speed envelopes. An
        /// envelope containing the point extends the limit to its own speed when it is the
        /// outermost one; otherwise a stepped search finds the edge. isPressure chooses pv2 over
        /// tc, and the out parameters hide the properties, which are therefore read through this.
        /// </summary>
        internal ErrorCode getSpeedRange(double tc, double pv2, double t0, char glide, out double minSpeed, out double maxSpeed)
        {
            maxSpeed = 0.0d;
            minSpeed = 0.0d;
            var errorcode = inside(isPressure ? pv2 : tc, t0, glide);
            if (errorcode == ErrorCode.NoError)
            {
                maxSpeed = hiSpeed;
                minSpeed = speed;
                // previousSpeed trails the loop by one envelope, so a minimum search starts from
                // the slower neighbour.
                double previousSpeed = this.minSpeed;
                foreach (var e in envelopes)
                {
                    if (e.inside(isPressure ? pv2 : tc, t0, glide) == ErrorCode.NoError)
                    {
                        if (e.speed <= speed && minSpeed > e.speed)
                        {
                            if (e.speed != this.minSpeed)
                            {
                                minSpeed = findSpeedForInterpolatedEnvelope(
                                    previousSpeed,
                                    t0,
                                    tc,
                                    pv2,
                                    glide,
                                    SpeedForInterpolatedEnvelopeOptions.MIN_SPEED);
                            }
                            else
                            {
                                minSpeed = e.speed;
                            }
                        }

                        previousSpeed = e.speed;
                        if (e.speed >= hiSpeed && maxSpeed < e.speed)
                        {
                            if (e.speed != this.maxSpeed)
                            {
                                maxSpeed = findSpeedForInterpolatedEnvelope(
                                    e.speed,
                                    t0,
                                    tc,
                                    pv2,
                                    glide,
                                    SpeedForInterpolatedEnvelopeOptions.MAX_SPEED);
                            }
                            else
                            {
                                maxSpeed = e.speed;
                            }
                        }
                    }
                    else if (e.speed > hiSpeed)
                    {
                        // A faster envelope that excludes the point puts the upper edge between
                        // hiSpeed and that envelope, so the search runs upward from hiSpeed.
                        maxSpeed = findSpeedForInterpolatedEnvelope(
                            hiSpeed,
                            t0,
                            tc,
                            pv2,
                            glide,
                            SpeedForInterpolatedEnvelopeOptions.MAX_SPEED);
                    }
                    else if (e.speed < speed)
                    {
                        // A slower envelope that excludes the point puts the lower edge above it,
                        // so the search starts from the previous envelope's speed.
                        minSpeed = findSpeedForInterpolatedEnvelope(
                            previousSpeed,
                            t0,
                            tc,
                            pv2,
                            glide,
                            SpeedForInterpolatedEnvelopeOptions.MIN_SPEED);
                    }
                }
            }
            return errorcode;
        }

        /// <summary>
        /// Steps upward from speed one unit at a time through interpolated envelopes. MIN_SPEED
        /// returns the first stepped speed whose envelope contains the point. MAX_SPEED returns the
        /// last speed still inside, stopping at maxSpeed or at the first miss, and falls back to
        /// the starting speed when the first step already misses.
        /// </summary>
        private double findSpeedForInterpolatedEnvelope(double speed, double t0, double tc, double pv2, char glide, SpeedForInterpolatedEnvelopeOptions option)
        {
            // Stored speeds are in RPM when useRPM is set, but getSpeedEnvelope takes the caller's
            // unit and multiplies by 60, so each step divides back: 1800 RPM becomes (1800 +
            // 1)/60, which getSpeedEnvelope turns into 1801. Without useRPM the step is 0.01, for
            // example 30.00 to 30.01.
            var speedDivider = useRPM ? 1.0 : 0.01;
            var speedMultiplier = useRPM ? 60 : 1;
            double ret = 0;

            if (option == SpeedForInterpolatedEnvelopeOptions.MIN_SPEED)
            {
                var minEvelope = getSpeedEnvelope((speed + speedDivider) / speedMultiplier);
                while (minEvelope != null && minEvelope.inside(isPressure ? pv2 : tc, t0, glide) != ErrorCode.NoError)
                {
                    minEvelope = getSpeedEnvelope((minEvelope.speed + speedDivider) / speedMultiplier);
                }

                ret = minEvelope.speed;
            }
            else
            {
                var maxEvelope = getSpeedEnvelope((speed + speedDivider) / speedMultiplier);
                while (maxEvelope != null && maxEvelope.inside(isPressure ? pv2 : tc, t0, glide) == ErrorCode.NoError)
                {
                    ret = maxEvelope.speed;
                    if (maxEvelope.speed == maxSpeed)
                    {
                        break;
                    }
                    maxEvelope = getSpeedEnvelope((maxEvelope.speed + speedDivider) / speedMultiplier);
                }

                if (ret == 0)
                {
                    ret = speed;
                }
            }
            return ret;
        }
    }
}
