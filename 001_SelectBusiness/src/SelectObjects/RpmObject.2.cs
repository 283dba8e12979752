/*
 * Holds four sets of ten polynomial coefficients and evaluates capacity, power, mass flow and
 * current from speed rpm and temperatures te and tc. Each getter returns rpm·(c0 + c1·te + c2·tc +
 * c3·te² + c4·te·tc + c5·tc² + rpm·(c6 + c7·te + c8·tc + c9·rpm)).
 */
namespace SelectBusiness.SelectObjects {
    public class RpmObject {

        private double[] capacity;
        private double[] power;
        private double[] massFlow;
        private double[] current;

        public RpmObject(double[] coefficients) {
            capacity = new double[10];
            power = new double[10];
            massFlow = new double[10];
            current = new double[10];

            // Only arrays of 40 or more values are copied, as four blocks of ten in the order
            // capacity, power, mass flow, current; shorter input leaves every coefficient 0, so
            // all getters return 0.
            if (coefficients.Length > 39) {
                for (int i = 0; i < 10; i++) {
                    capacity[i] = coefficients[i];
                    power[i] = coefficients[10 + i];
                    massFlow[i] = coefficients[20 + i];
                    current[i] = coefficients[30 + i];
                }
            }
        }

        /// <summary>
        /// Example: rpm 0 gives 0 for any te and tc; with only capacity[0] = 2 set, rpm 50 gives
        /// 100.
        /// </summary>
        public double getCapacity(double rpm, double te, double tc) {
            return rpm * 
                (capacity[0] + capacity[1] * te + capacity[2] * tc + capacity[3] * te * te + capacity[4] * te * tc + 
                    capacity[5] * tc * tc + rpm * 
                        (capacity[6] + capacity[7] * te + capacity[8] * tc + capacity[9] * rpm));
        }

        public double getPower(double rpm, double te, double tc)
        {
            return rpm *
                (power[0] + power[1] * te + power[2] * tc + power[3] * te * te + power[4] * te * tc +
                    power[5] * tc * tc + rpm *
                        (power[6] + power[7] * te + power[8] * tc + power[9] * rpm));
        }

        public double getMassflow(double rpm, double te, double tc)
        {
            return rpm *
                (massFlow[0] + massFlow[1] * te + massFlow[2] * tc + massFlow[3] * te * te + massFlow[4] * te * tc +
                    massFlow[5] * tc * tc + rpm *
                        (massFlow[6] + massFlow[7] * te + massFlow[8] * tc + massFlow[9] * rpm));
        }

         public double getCurrent(double rpm, double te, double tc)
        {
            return rpm *
                (current[0] + current[1] * te + current[2] * tc + current[3] * te * te + current[4] * te * tc +
                    current[5] * tc * tc + rpm *
                        (current[6] + current[7] * te + current[8] * tc + current[9] * rpm));
        }


    }
}
