/*
 * Scales a compressor's base capacity, electrical power, mass flow and current for a capacity
 * control method chosen by an integer code. The constructor splits one flat coefficient array into
 * four ten-term sets and maps the code to a method. Each get method then takes the caller's base
 * value and either adds a speed polynomial (methods 1, 2, 4), multiplies by a speed factor (method
 * 3) or scales by load (method 101). Which quantities each method affects differs from getter to
 * getter.
 */
using System.Linq;

namespace SelectBusiness.SelectObjects
{
    public class CapacityControlObject
    {
        //Properties
        public CapControlMethod CapControlKind { get; set; }

        /// <summary>
        /// Each array holds ten coefficients and keeps all zeros when the constructor receives
        /// fewer than 40 values.
        /// </summary>
        public double[] capacity;
        public double[] power;
        public double[] massFlow;
        public double[] current;

        #region Constructor
        public CapacityControlObject(int kind, double[] coefficients)
        {
            capacity = new double[10];
            power = new double[10];
            massFlow = new double[10];
            current = new double[10];
            // The test is length > 39, so at least 40 values are needed; any extra values are
            // ignored, and a shorter array leaves every coefficient at zero.
            if(coefficients.Length> 10*4 - 1)
            {// set the coefficients for the  Method
                for (int i = 0; i < 10; i++)
                {
                    // The flat layout is four blocks of ten: entries 0-9 are capacity, 10-19
                    // power, 20-29 mass flow and 30-39 current, so for example coefficients[25]
                    // lands in massFlow[5].
                    capacity[i] = coefficients[i];
                    power[i] = coefficients[i + 10];
                    massFlow[i] = coefficients[i + 2 * 10];
                    current[i] = coefficients[i + 3 * 10];
                }
            }
            // Any code not listed below, such as 0 or 5, keeps noCapControl. Code 102 maps to
            // method102, which no getter handles, so the getters return their input unchanged and
            // getCurrentFromPower returns 0.
            this.CapControlKind = CapControlMethod.noCapControl;
            switch (kind)
            {
                case 1:
                    this.CapControlKind = CapControlMethod.method1;
                    break;
                case 2:
                    this.CapControlKind = CapControlMethod.method2;
                    break;
                case 3:
                    this.CapControlKind = CapControlMethod.method3;
                    break;
                case 4:
                    this.CapControlKind = CapControlMethod.method4;
                    break;
                case 101:
                    this.CapControlKind = CapControlMethod.method101;
                    break;
                case 102:
                    this.CapControlKind = CapControlMethod.method102;
                    break;
            }
        }
        #endregion //Constructor

        #region Public Methods
        public double getCapacity(double cappy, double speed, double load, double te, double tc)
        {
            // Only method1 converts, so a speed of 50 becomes 3000 before it reaches the
            // polynomial; methods 2 and 4 use speed as passed.
            if(CapControlKind == CapControlMethod.method1){// speed in rps!!!
            // convert to rpm;
            speed = 60.0 * speed;}
            if (this.CapControlKind == CapControlMethod.method1 || this.CapControlKind == CapControlMethod.method2|| this.CapControlKind == CapControlMethod.method4)
            {
                // The result is speed times a quadratic in te and tc, plus speed squared times (c6
                // + c7·te + c8·tc), plus c9·speed cubed. The result is added to cappy as a
                // correction. With only capacity[0] = 0.01 set and speed 3000, temp is 30.
                double temp = speed*(capacity[0] + capacity[1] * te + capacity[2] * tc + capacity[3] * te * te + capacity[4] * te * tc + capacity[5] * tc * tc + speed *(capacity[6] + capacity[7] * te + capacity[8] * tc  + capacity[9] * speed)
                    );
                cappy = cappy + temp;
            }
            else if (this.CapControlKind == CapControlMethod.method3)
            {// function of the compressor speed only -> other parameter not useful
                double temp = (capacity[3] * speed * speed + capacity[2] * speed + capacity[1]);
                // Here the base value is multiplied rather than added to. At speed 50 the factor
                // speed/50 is 1; at 25 it halves, and the quadratic in speed scales it further.
                cappy = cappy *(speed / 50) * capacity[0] * temp;
            }
            else if (this.CapControlKind == CapControlMethod.method101)
            {// on-off machines -> linear relationship from 10-100% 
                // Load is read as a percentage: 50 gives half of cappy, while 5 or 120 give zero.
                if(load>=10 && load <= 100)
                {
                cappy = cappy * load / 100;
                }
                else
                {
                    cappy = 0;
                }

            }
            return cappy;
        }
        public double getPower(double pel, double speed, double load, double te, double tc)
        {
            if (CapControlKind == CapControlMethod.method1) {// speed in rps!!!
                // convert to rpm;
                speed = 60.0 * speed;
            }
            if (this.CapControlKind == CapControlMethod.method1 ||  this.CapControlKind == CapControlMethod.method2 || this.CapControlKind == CapControlMethod.method4)
            {
                // This uses the same cubic-in-speed form as the capacity polynomial, with power
                // coefficients, and the result is added to pel.
                double temp = speed * (power[0] + power[1] * te + power[2] * tc + power[3] * te * te + power[4] * te * tc + power[5] * tc * tc + speed * (power[6] + power[7] * te + power[8] * tc + power[9] * speed ));
                pel = temp + pel;
            }
            else if (this.CapControlKind == CapControlMethod.method3)
            {// function of the compressor speed only -> other parameter not useful
                double temp = ( power[3] * speed * speed + power[2] * speed + power[1]);
                pel = pel * (speed / 50) * power[0] * temp;
            }
            else if (this.CapControlKind == CapControlMethod.method101)
            {// 1 stage machine - on off with single speed
                // This is a linear factor in load: with power[0] = 0.8, power[1] = 0.2 and load
                // 50, f is 0.6. Unlike capacity, there is no 10-100 range check, so any load is
                // applied.
                double f = power[0]* load/100 + power[1];
                pel = pel * f;

            }
            return pel;
        }
        public double getMassFlow(double mFlow, double speed, double load, double te, double tc)
        {
            if (CapControlKind == CapControlMethod.method1) {// speed in rps!!!
                // convert to rpm;
                speed = 60.0 * speed;
            }
            // Methods 3 and 101 have no mass flow branch, so they return mFlow unchanged.
            if (this.CapControlKind == CapControlMethod.method1 || this.CapControlKind == CapControlMethod.method2|| this.CapControlKind == CapControlMethod.method4)
            {
                double temp = speed * (massFlow[0] + massFlow[1] * te + massFlow[2] * tc + massFlow[3] * te * te + massFlow[4] * te * tc + massFlow[5] * tc * tc + speed * (massFlow[6] + massFlow[7] * te + massFlow[8] * tc + massFlow[9] * speed));
                mFlow = mFlow + temp;
            }
            return mFlow;
        }
        public double getCurrent(double cur, double speed, double load, double te, double tc)
        {
            if (CapControlKind == CapControlMethod.method1) {// speed in rps!!!
                // convert to rpm;
                speed = 60.0 * speed;
            }
            // Only methods 1 and 2 adjust current here. Method 4's current comes from
            // getCurrentFromPower instead.
            if (this.CapControlKind == CapControlMethod.method1 || this.CapControlKind == CapControlMethod.method2)
            {
                double temp = speed*( current[0] + current[1] * te + current[2] * tc + current[3] * te * te + current[4] * te * tc + current[5] * tc * tc + speed * (current[6] + current[7] * te + current[8] * tc + current[9] * speed));
                cur = cur + temp;
            }
            return cur;
        }
        public double getTLMassFlow(double mf, double speed, double te, double pc)
        {// transcritical CO2 extra - requires extra look-up tables!!
            // This uses the same polynomial form as getMassFlow, but with pc in place of tc. The
            // rps-to-rpm conversion happens inside this branch because only these two methods use
            // speed.
            if (this.CapControlKind == CapControlMethod.method1 || this.CapControlKind == CapControlMethod.method2)
            {
                if (this.CapControlKind == CapControlMethod.method1)
                {// speed in rps!!!
                    // convert to rpm;
                    speed = 60.0 * speed;
                }
                return mf + speed * (massFlow[0] + massFlow[1] * te + massFlow[2] * pc + massFlow[3] * te * te + massFlow[4] * te * pc + massFlow[5] * pc * pc + speed * (massFlow[6] + massFlow[7] * te + massFlow[8] * pc + massFlow[9] * speed));

            }
            else
            {
                return mf;
            }


        }
        public double getTLPower(double pel, double speed, double te, double pc)
        {// transcritical CO2 extra - requires extra look-up tables!!
            if (this.CapControlKind == CapControlMethod.method1 || this.CapControlKind == CapControlMethod.method2)
            {
                if (this.CapControlKind == CapControlMethod.method1)
                {// speed in rps!!!
                    // convert to rpm;
                    speed = 60.0 * speed;
                }
                return pel + speed * (power[0] + power[1] * te + power[2] * pc + power[3] * te * te + power[4] * te * pc + power[5] * pc * pc + speed * (power[6] + power[7] * te + power[8] * pc + power[9] * speed));
            }
            else
            {// else- just return the normal pel;
                return pel;
            }
        }
        public double getCurrentFromPower(double pel)
        {
            // Method 3 maps power to current linearly. Method 4 uses Horner form for c0·p³ + c1·p²
            // + c2·p + c3. Every other kind returns 0 rather than a value derived from pel.
            if (this.CapControlKind == CapControlMethod.method3)
            {
                return current[0] * pel + current[1];
            }
            else if (this.CapControlKind == CapControlMethod.method4)
            {
                return (( current[0]*pel + current[1])* pel + current[2]) * pel + current[3];
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }
}
