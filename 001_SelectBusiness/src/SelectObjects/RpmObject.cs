/*
 * Evaluates fitted compressor performance at a given speed and evaporating and condensing
 * temperature. The constructor splits one flat coefficient array into four blocks of ten, for
 * capacity, power, mass flow and current. Each getter then applies the same ten-term polynomial to
 * its own block, so the four results come from one shared formula and differ only in their
 * coefficients.
 */
namespace SelectBusiness.SelectObjects
{
    public class RpmObject
    {
        private double[] capacity;
        private double[] power;
        private double[] massFlow;
        private double[] current;

        public RpmObject(double[] coefficients)
        {
            this.capacity = new double[10];
            this.power = new double[10];
            this.massFlow = new double[10];
            this.current = new double[10];

            // With fewer than 40 coefficients nothing is copied, so all four arrays stay at zero
            // and every getter returns 0; any entries past index 39 are ignored.
            if (coefficients.Length > 39)
            {
                for (int i = 0; i < 10; i++)
                {
                    this.capacity[i] = coefficients[i];
                    this.power[i] = coefficients[10 + i];
                    this.massFlow[i] = coefficients[20 + i];
                    this.current[i] = coefficients[30 + i];
                }
            }
        }

        public double getCapacity(double rpm, double te, double tc)
        {
            // Expands to rpm times a quadratic in te and tc, plus rpm squared times a linear term,
            // plus c9 times rpm cubed. Example: with only c0 = 2 and c9 = 1 and rpm = 3, this
            // gives 3 * (2 + 3 * 3) = 33.
            return rpm * (this.capacity[0] + this.capacity[1] * te + this.capacity[2] * tc + this.capacity[3] * te * te + this.capacity[4] * te * tc
                + this.capacity[5] * tc * tc + rpm * (this.capacity[6] + this.capacity[7] * te + this.capacity[8] * tc + this.capacity[9] * rpm));
        }

        public double getPower(double rpm, double te, double tc)
        {
            return rpm * (this.power[0] + this.power[1] * te + this.power[2] * tc + this.power[3] * te * te + this.power[4] * te * tc
                + this.power[5] * tc * tc + rpm * (this.power[6] + this.power[7] * te + this.power[8] * tc + this.power[9] * rpm));
        }

        public double getMassflow(double rpm, double te, double tc)
        {
            return rpm * (this.massFlow[0] + this.massFlow[1] * te + this.massFlow[2] * tc + this.massFlow[3] * te * te + this.massFlow[4] * te * tc
                + this.massFlow[5] * tc * tc + rpm * (this.massFlow[6] + this.massFlow[7] * te + this.massFlow[8] * tc + this.massFlow[9] * rpm));
        }
        
        public double getCurrent(double rpm, double te, double tc)
        {
            return rpm * (this.current[0] + this.current[1] * te + this.current[2] * tc + this.current[3] * te * te + this.current[4] * te * tc
                + this.current[5] * tc * tc + rpm * (this.current[6] + this.current[7] * te + this.current[8] * tc + this.current[9] * rpm));
        }
    }
}
