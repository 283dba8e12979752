using SelectConfiguration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// An envelope class for variable speed compressors that have a range of speeds.
    /// </summary>
    public class VariableEnvelope : Envelope
    {
        /// <summary>
        /// Selects which bound findSpeedForInterpolatedEnvelope searches for: the lowest speed at
        /// which the point is inside, or the highest.
        /// </summary>
        private enum SpeedForInterpolatedEnvelopeOptions
        {
            MIN_SPEED,
            MAX_SPEED
        }

        /// <summary>
        /// Scratch envelope reused by every getSpeedEnvelope call. Its points and speed are
        /// overwritten each time, so a returned reference is only valid until the next call.
        /// </summary>
        public Envelope speedEnvelope;
        /// <summary>
        /// Per-speed envelopes from odd-numbered points, kept in ascending speed order by add.
        /// getSpeedEnvelope relies on that order for First, Last and the neighbour search.
        /// </summary>
        protected List<Envelope> envelopes;

        /// <summary>
        /// A constructor for the variable speed envelope
        /// </summary>
        /// <param name="aHeader">The compressor header that contains this envelope.</param>
        /// <param name="aNumber">The envelope's number.</param>
        /// <param name="f">The speed for this envelope</param>
        public VariableEnvelope(EnvelopeType aHeader, int aNumber, int f, bool isRPM)
            : base(aHeader, aNumber)
        {
            this.speedEnvelope = new Envelope(aHeader, aNumber);
            this.envelopes = new List<Envelope>();
            // hiSpeed is the upper end of the band covered by this object's own points, and speed,
            // set in add, is the lower end. maxSpeed starts here and add only ever raises it.
            this.hiSpeed = f;
            this.maxSpeed = f;
            useRPM = isRPM;
        }

        /// <summary>
        /// The upper speed of the base envelope's speed range.
        /// </summary>
        public int hiSpeed { get; set; }
        /// <summary>
        /// The least speed for this Variable Speed envelope.
        /// </summary>
        public int minSpeed { get; set; }
        /// <summary>
        /// The greatest speed for this Variable Speed envelope.
        /// </summary>
        public int maxSpeed { get; set; }

        /// <summary>
        /// Returns true when it is a Variable Speed envelope.
        /// </summary>
        /// <returns>True.</returns>
        public override bool isVS()
        {
            return true;
        }

        /// <summary>
        /// True when f falls in the base band. With useRPM, f is taken as Hz and converted to whole
        /// rpm before comparing.
        /// </summary>
        public override bool isMaximal(double f)
        {
            f = useRPM ? UnitConversions.ConvertHzToRpm(f, 50, MotorNominalSpeedAt50Hz).ToRoundedDouble(0) : f;
            return f >= this.speed && f <= this.hiSpeed;
        }

        /// <summary>
        /// Adds an EnvPoint to this envelope.  If the number of the envelope point is odd, it gets added to the specific envelope
        /// by speed within this VariableEnvelope.  If this is even, it gets added to the fixed speed (50Hz) envelope.
        /// This is used to deal with varying envelopes read in from the legacy data tables.
        /// </summary>
        /// <param name="pt">EnvPoint to add.</param>
        public override void add(EnvPoint pt)
        {
            Envelope env = null;
            // A minSpeed of 0 means not yet set, so the first point read always sets it.
            if (pt.number % 2 != 0)
            {
                bool ptHasBeenAdded = false;
                // Insert before the first envelope with a higher speed to keep the list sorted. A
                // point with the same speed as an existing envelope joins that envelope.
                for (int k = 0; k < envelopes.Count && !ptHasBeenAdded; k++)
                {
                    env = envelopes[k];
                    if (env.speed == pt.speed)
                    {
                        env.add(pt);
                        ptHasBeenAdded = true;
                    }
                    else if (env.speed > pt.speed)
                    {
                        env = new Envelope(this.header, pt.number);
                        env.speed = pt.speed;
                        env.useRPM = useRPM;
                        env.add(pt);
                        envelopes.Insert(k, env);
                        ptHasBeenAdded = true;
                    }
                }
                // No envelope has an equal or higher speed, so append at the end.
                if (ptHasBeenAdded == false)
                {
                    env = new Envelope(this.header, pt.number);
                    env.speed = pt.speed;
                    env.useRPM = useRPM;
                    env.add(pt);
                    envelopes.Add(env);
                }
                // env is the envelope that took the point, so the overall range widens to its
                // speed.
                if (minSpeed == 0 || env.speed < minSpeed)
                {
                    minSpeed = (int)Math.Round(env.speed);
                }
                if (env.speed > this.maxSpeed)
                {
                    maxSpeed = (int)Math.Round(env.speed);
                }
            }
            else
            {
                if (pt.isMin)
                {
                    this.envMin.Add(pt);
                }
                else
                {
                    this.envMax.Add(pt);
                }
                // Every even-numbered point overwrites speed, so the last one read sets the base
                // band's lower end.
                this.speed = pt.speed;
                if (speed > this.maxSpeed)
                {
                    this.maxSpeed = (int)Math.Round(this.speed);
                }
                if (minSpeed == 0 || speed < minSpeed)
                {
                    minSpeed = (int)Math.Round(this.speed);
                }
            }
        }

        public override Envelope DisplayEnvelope
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Same as fixed speed inside but we must look to see if the speed is in our
        /// list of changed envelopes.
        /// </summary>
        public virtual ErrorCode inside(double ct, double et, char glide, double f)
        {
            // Speeds are compared in the stored unit. With useRPM the Hz input becomes whole rpm.
            double speedValue = useRPM ? Math.Round(UnitConversions.ConvertHzToRpm(f, 50, MotorNominalSpeedAt50Hz)) : f;
            if (speedValue < minSpeed)
            {
                return ErrorCode.LowSpeed;
            }
            else if (speedValue > maxSpeed)
            {
                return ErrorCode.HighSpeed;
            }
            else
            {
                // Within the base band the own points are used directly. Elsewhere an exact or
                // interpolated per-speed envelope is built.
                if (speedValue <= hiSpeed && speedValue >= speed)
                {
                    return inside(ct, et, glide);
                }
                else
                {
                    return getSpeedEnvelope(f).inside(ct, et, glide);
                }
            }
        }

        /// <summary>
        /// Returns the envelope that corresponds to the requested speed.
        /// </summary>
        /// <param name="f">The speed desired.</param>
        /// <returns>The envelope that corresponds to the exact speed requested.</returns>
        public override Envelope getSpeedEnvelope(double f)
        {
            double speedValue = useRPM ? Math.Round(UnitConversions.ConvertHzToRpm(f, 50, MotorNominalSpeedAt50Hz)) : f;
            // Same speed as the last built envelope, so it is returned unchanged.
            if (this.speedEnvelope.speed == speedValue)
            {
                return this.speedEnvelope;
            }
            // The base band is checked before minSpeed and maxSpeed, so a band touching either
            // bound uses the own points.
            if (speedValue >= this.speed && speedValue <= this.hiSpeed)
            {
                this.copyEnvelope(this);
            }
            else if (speedValue == this.minSpeed)
            {
                this.copyEnvelope(this.envelopes.First());
            }
            else if (speedValue == this.maxSpeed)
            {
                this.copyEnvelope(this.envelopes.Last());
            }
            else if (speedValue > this.minSpeed && speedValue < this.maxSpeed)
            {
                // Interpolation uses the unrounded speed so the factor is not stepped by rpm
                // rounding.
                speedValue = useRPM ? UnitConversions.ConvertHzToRpm(f, 50, MotorNominalSpeedAt50Hz) : f;
                Envelope below = null;
                Envelope above = null;
                bool loop = true;
                // below ends as the last envelope slower than the target, and above as the first
                // one at or above it.
                for (int i = 0; i < this.envelopes.Count && loop; i++)
                {
                    Envelope tempEnvelope = this.envelopes[i];
                    if (tempEnvelope.speed < speedValue)
                    {
                        below = tempEnvelope;
                    }
                    else if (tempEnvelope.speed >= speedValue)
                    {
                        above = tempEnvelope;
                        loop = false;
                    }
                }
                double llBelowSpeed = 0;
                double llAboveSpeed = 0;
                // No listed envelope is slower, so the own points stand in as the lower neighbour
                // at hiSpeed.
                if (below == null)
                {
                    llAboveSpeed = above.speed;
                    below = this;
                    llBelowSpeed = this.hiSpeed;
                }
                else if (above == null)
                {
                    // No listed envelope is as fast, so the own points stand in as the upper
                    // neighbour at speed.
                    llBelowSpeed = below.speed;
                    above = this;
                    llAboveSpeed = this.speed;
                }
                else
                {
                    llBelowSpeed = below.speed;
                    llAboveSpeed = above.speed;
                    // When the base band lies between both neighbours, it replaces the neighbour
                    // on the target's side, so the interpolation never spans the band.
                    if (llBelowSpeed < this.speed && llAboveSpeed > this.hiSpeed)
                    {
                        if (speedValue < this.speed)
                        {
                            above = this;
                            llAboveSpeed = this.speed;
                        }
                        else
                        {
                            below = this;
                            llBelowSpeed = this.hiSpeed;
                        }
                    }
                }
                // Linear position between the neighbours. For example, below 30, above 50 and
                // target 35 give (35 - 30) / (50 - 30) = 0.25.
                double factor = (speedValue - llBelowSpeed) / (llAboveSpeed - llBelowSpeed);
                this.setEnvPoints(below.envMin, above.envMin, this.speedEnvelope.envMin, speedValue, factor, true);
                this.setEnvPoints(below.envMax, above.envMax, this.speedEnvelope.envMax, speedValue, factor, false);
                this.speedEnvelope.speed = speedValue;
            }
            else
            {
                // Outside minSpeed..maxSpeed there is no envelope, and callers get null.
                return null;
            }
            return this.speedEnvelope;
        }

        /// <summary>
        /// Pairs points by index. When one list is shorter, its last point is reused, so the result
        /// has as many points as the longer list. For example, 3 and 5 points give 5. If either
        /// list is empty, the result is empty.
        /// </summary>
        private void setEnvPoints(List<EnvPoint> llBelow, List<EnvPoint> llAbove, List<EnvPoint> theList, double f, double factor, bool isMin)
        {
            theList.Clear();
            if (llBelow.Count > 0 && llAbove.Count > 0)
            {
                int il1 = 0;
                int il2 = 0;
                bool done = true;
                while (done)
                {
                    EnvPoint old = llBelow[il1];
                    EnvPoint upper = llAbove[il2];
                    // Factor 0 gives the lower point and 1 the upper. For example, cond 40 and 50
                    // at factor 0.25 give 42.5.
                    double c = factor * (upper.cond - old.cond) + old.cond;
                    double e = factor * (upper.evap - old.evap) + old.evap;
                    EnvPoint pt = new EnvPoint(c, e, isMin, 'N', 0, f);
                    theList.Add(pt);
                    bool done1 = il1 + 1 < llBelow.Count;
                    bool done2 = il2 + 1 < llAbove.Count;
                    if (done1 && done2)
                    {
                        il2++;
                        il1++;
                    }
                    else if (done1)
                    {
                        il1++;
                    }
                    else if (done2)
                    {
                        il2++;
                    }
                    else
                    {
                        done = false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the scratch envelope's points and speed with those of env.
        /// </summary>
        private void copyEnvelope(Envelope env)
        {
            this.speedEnvelope.envMin.Clear();
            this.speedEnvelope.envMax.Clear();
            foreach (EnvPoint pt in env.envMin)
            {
                this.speedEnvelope.envMin.Add(pt);
            }
            foreach (EnvPoint pt in env.envMax)
            {
                this.speedEnvelope.envMax.Add(pt);
            }
            this.speedEnvelope.speed = env.speed;
        }

        /// <summary>
        /// The out parameters hide the properties of the same name: bare minSpeed and maxSpeed are
        /// the outputs, and this.minSpeed and this.maxSpeed the overall range. If the point is
        /// outside the base envelope, both outputs stay 0. Pressure envelopes test pv2 instead of
        /// tc.
        /// </summary>
        internal ErrorCode getSpeedRange(double tc, double pv2, double t0, char glide, out double minSpeed, out double maxSpeed)
        {
            maxSpeed = 0;
            minSpeed = 0;
            ErrorCode ec = this.inside(isPressure ? pv2 : tc, t0, glide);
            if (ec == ErrorCode.NoError)
            {
                // Start from the base band and widen it with each per-speed envelope that also
                // contains the point.
                maxSpeed = hiSpeed;
                minSpeed = speed;
                // Last envelope speed at which the point was inside, starting at the overall
                // minimum. Lower-bound searches begin just above it.
                double previousSpeed = this.minSpeed;
                // Set once an envelope above hiSpeed excludes the point, so no faster one raises
                // the maximum past that gap.
                bool maxSpeedCapped = false;
                foreach (Envelope envelope in this.envelopes)
                {
                    if (envelope.inside(isPressure ? pv2 : tc, t0, glide) == ErrorCode.NoError)
                    {
                        //interpolated speed inside, does it create new min or max?
                        if ((envelope.speed <= speed) && (minSpeed > envelope.speed))
                        {
                            // Only the slowest envelope gives an exact bound. Otherwise the limit
                            // may lie between envelopes and is searched for.
                            if (envelope.speed != this.minSpeed)
                            {
                                minSpeed = findSpeedForInterpolatedEnvelope(previousSpeed, t0, tc, pv2, glide, SpeedForInterpolatedEnvelopeOptions.MIN_SPEED);
                            }
                            else
                            {
                                minSpeed = envelope.speed;
                            }
                        }
                        previousSpeed = envelope.speed;
                        if (!maxSpeedCapped && (envelope.speed >= hiSpeed) && (maxSpeed < envelope.speed))
                        {
                            // Only the fastest envelope gives an exact bound. Otherwise the limit
                            // is searched upward from this envelope.
                            if (envelope.speed != this.maxSpeed)
                            {
                                maxSpeed = findSpeedForInterpolatedEnvelope(envelope.speed, t0, tc, pv2, glide, SpeedForInterpolatedEnvelopeOptions.MAX_SPEED);
                            }
                            else
                            {
                                maxSpeed = envelope.speed;
                            }
                        }
                    }
                    else if (envelope.speed > hiSpeed)
                    {
                        //if we get out of range we can jump to the next envelope above hiSpeed
                        maxSpeed = findSpeedForInterpolatedEnvelope(hiSpeed, t0, tc, pv2, glide, SpeedForInterpolatedEnvelopeOptions.MAX_SPEED);
                        maxSpeedCapped = true;
                    }
                    else if (envelope.speed < speed)
                    {
                        // A slower envelope without the point sets the lower limit by searching up
                        // from its own speed. Envelopes are visited in ascending order, so
                        // later ones can overwrite either output.
                        minSpeed = findSpeedForInterpolatedEnvelope(envelope.speed, t0, tc, pv2, glide, SpeedForInterpolatedEnvelopeOptions.MIN_SPEED);
                    }
                }
            }
            return ec;
        }

        /// <summary>
        /// Finds the max/min speed that can be created through interpolation that can fall within this envelope.
        /// </summary>
        /// <param name="speed">The speed to search from.</param>
        /// <param name="t0">The evap to check.</param>
        /// <param name="tc">The Cond to check.</param>
        /// <param name="pv2">The PV2 check.</param>
        /// <param name="glide">The glide value.</param>
        /// <param name="option">Indicates whether to test for minimum or maximum speed.</param>
        /// <returns>The speed.</returns>
        private double findSpeedForInterpolatedEnvelope(double speed, double t0, double tc, double pv2, char glide, SpeedForInterpolatedEnvelopeOptions option)
        {
            // Step in the stored unit. For example, covering 20 Hz at 0.01 Hz probes up to 2000
            // envelopes.
            double increment = useRPM ? 1 : 0.01;
            double lastKnownSpeed = 0;
            switch (option)
            {
                case SpeedForInterpolatedEnvelopeOptions.MIN_SPEED:
                    {
                        // speed is in the stored unit, but getSpeedEnvelope takes Hz, so rpm
                        // values are converted back before each call.
                        Envelope env = this.getSpeedEnvelope(useRPM ? UnitConversions.ConvertRpmToHz(speed + increment, 50, MotorNominalSpeedAt50Hz) : (speed + increment));
                        // Walks up until the point falls inside. That speed is the lowest usable
                        // one.
                        while (env != null && env.inside(isPressure ? pv2 : tc, t0, glide) != ErrorCode.NoError)
                        {
                            env = this.getSpeedEnvelope(useRPM ? UnitConversions.ConvertRpmToHz(env.speed + increment, 50, MotorNominalSpeedAt50Hz) : (env.speed + increment));
                        }
                        lastKnownSpeed = env.speed;
                    }
                    break;
                default:
                    {
                        Envelope env = this.getSpeedEnvelope(useRPM ? UnitConversions.ConvertRpmToHz(speed + increment, 50, MotorNominalSpeedAt50Hz) : (speed + increment));
                        // Walks up while the point stays inside and stops at maxSpeed, beyond
                        // which getSpeedEnvelope returns null.
                        while (env != null && env.inside(isPressure ? pv2 : tc, t0, glide) == ErrorCode.NoError)
                        {
                            lastKnownSpeed = env.speed;
                            if (env.speed == this.maxSpeed)
                            {
                                break;
                            }
                            env = this.getSpeedEnvelope(useRPM ? UnitConversions.ConvertRpmToHz(env.speed + increment, 50, MotorNominalSpeedAt50Hz) : (env.speed + increment));
                        }
                        // Nothing above the start was inside, so the start speed itself is the
                        // limit.
                        if (lastKnownSpeed == 0)
                        {
                            lastKnownSpeed = speed;
                        }
                    }
                    break;
            }
            return lastKnownSpeed;
        }

    }
}
