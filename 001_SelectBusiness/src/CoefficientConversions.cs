/*
 * Converts a 20-term coefficient set between Imperial and Metric bases by rewriting the
 * polynomials for new input units. convertToSI and convertToImperial can first reorder the array
 * with shiftToEnglishOrder. They then split it into four groups with buildARICoefficients, pass
 * each group through convertFtoC or convertCtoF, and write every converted value back to the index
 * it was gathered from. The converters read each ten-slot group as a cubic in two variables laid
 * out as [1, x, y, x², xy, y², x³, x²y, xy², y³]. They re-expand that cubic after substituting
 * scaled or shifted inputs, and isTL selects which substitution the second variable gets.
 */
using SelectBusiness.Resources;
using System;

namespace SelectBusiness
{
    public static class CoefficientConversions
    {
        /// <summary>
        /// This function will convert coefficients based on Imperial to coefficients based on Metric.
        /// </summary>
        /// <param name="coefficients"></param>
        /// <returns></returns>
        public static double[] convertToSI(double[] coefficients, bool isTL, bool useEnglishOrder = true)
        {
            // Sized to the input and left all zeros unless the length is exactly 20, so any other
            // length returns a zero array of that length rather than the input.
            double[] convertedcoeffs = new double[coefficients.Length];
            if (coefficients.Length == 20)
            {
                //Convert to engineering order if we are using legacy coefficients
                coefficients = useEnglishOrder ? shiftToEnglishOrder(coefficients) : coefficients;

                //Build the Degree Zero Coeffs (conversion factors are for degree 0)
                double[] ARI_degree_0 = convertFtoC(buildARICoefficients(0, coefficients), isTL);
                // Each group is converted as a polynomial on its own. Degree 1, 2 and 3 groups
                // fill only six, three and one slots. Their empty higher slots hold zero and still
                // come out zero, because no converted slot draws on a lower one.
                double[] ARI_degree_100 = convertFtoC(buildARICoefficients(1, coefficients), isTL);
                double[] ARI_degree_200 = convertFtoC(buildARICoefficients(2, coefficients), isTL);
                double[] ARI_degree_300 = convertFtoC(buildARICoefficients(3, coefficients), isTL);

                /*Unpack the coeffs to the given order.
                                 q=a1+a2*Tc+a3*(Tc^2)+a4*Pd+a5*Tc*Pd+a6*(Tc^2)*Pd+a7*(Pd^2)+a8*Tc*(Pd^2)+a9*(Tc^2)*(Pd^2)
                                    +a10*(Pd^3)+a11*Tc*(Pd^3)+a12*(Tc^2)*(Pd^3)
                               M=b1+b2*Pd+b3*(Pd^2)+b4*Tc+b5*Tc*Pd+b6*Tc*(Pd^2)+b7*(Tc^2)+b8*(Tc^2)*Pd+b9*(Tc^2)*(Pd^2)
                                    +b10*(Tc^3)+b11*Pd*(Tc^3)*+b12*(Tc^3)*(Pd^2)
                               P1=c1+c2*Pd+c3*(Pd^2)
                               P2=d1+d2*Pd+d3*(Pd^2)
                               Tref=e1
                 */
                convertedcoeffs[0] = ARI_degree_0[0];
                // Every value returns to the index buildARICoefficients took it from; for example
                // ARI_degree_0[3] came from index 7 and goes back to index 7. The output therefore
                // keeps the layout of the array after the optional shift, and the shift is not
                // reversed.
                convertedcoeffs[1] = ARI_degree_0[1];
                convertedcoeffs[2] = ARI_degree_0[2];
                convertedcoeffs[3] = ARI_degree_100[0];
                convertedcoeffs[4] = ARI_degree_0[4];
                convertedcoeffs[5] = ARI_degree_100[1];
                convertedcoeffs[6] = ARI_degree_100[2];
                convertedcoeffs[7] = ARI_degree_0[3];
                convertedcoeffs[8] = ARI_degree_0[5];
                convertedcoeffs[9] = ARI_degree_200[0];
                convertedcoeffs[10] = ARI_degree_100[4];
                convertedcoeffs[11] = ARI_degree_0[7];
                convertedcoeffs[12] = ARI_degree_100[3];
                convertedcoeffs[13] = ARI_degree_0[6];
                convertedcoeffs[14] = ARI_degree_0[8];
                convertedcoeffs[15] = ARI_degree_100[5];
                convertedcoeffs[16] = ARI_degree_0[9];
                convertedcoeffs[17] = ARI_degree_200[1];
                convertedcoeffs[18] = ARI_degree_200[2];
                convertedcoeffs[19] = ARI_degree_300[0];
            }
            // A new array; the caller's array is not written to, since the shift works on a copy
            // and the results go into convertedcoeffs.
            return convertedcoeffs;
        }

        /// <summary>
        /// This function will convert coefficients based on Metric to coefficients based on Imperial.
        /// </summary>
        /// <param name="coefficients"></param>
        /// <returns></returns>
        public static double[] convertToImperial(double[] coefficients, bool isTL, bool useEnglishOrder = true)
        {
            // Gives the same all-zero result as convertToSI for any length other than 20.
            double[] convertedcoeffs = new double[coefficients.Length];
            if (coefficients.Length == 20)
            {
                //Convert to engineering order if we are using legacy coefficients
                coefficients = useEnglishOrder ? shiftToEnglishOrder(coefficients) : coefficients;

                //Build the Degree Zero Coeffs (conversion factors are for degree 0)
                double[] ARI_degree_0 = convertCtoF(buildARICoefficients(0, coefficients), isTL);
                // Mirrors convertToSI step for step but through convertCtoF, which inverts
                // convertFtoC. With useEnglishOrder false and the same isTL, this method undoes
                // convertToSI up to rounding. With useEnglishOrder true, each method reorders
                // again, so chaining them does not restore the input.
                double[] ARI_degree_100 = convertCtoF(buildARICoefficients(1, coefficients), isTL);
                double[] ARI_degree_200 = convertCtoF(buildARICoefficients(2, coefficients), isTL);
                double[] ARI_degree_300 = convertCtoF(buildARICoefficients(3, coefficients), isTL);

                /*Unpack the coeffs to the given order.
                                 q=a1+a2*Tc+a3*(Tc^2)+a4*Pd+a5*Tc*Pd+a6*(Tc^2)*Pd+a7*(Pd^2)+a8*Tc*(Pd^2)+a9*(Tc^2)*(Pd^2)
                                    +a10*(Pd^3)+a11*Tc*(Pd^3)+a12*(Tc^2)*(Pd^3)
                               M=b1+b2*Pd+b3*(Pd^2)+b4*Tc+b5*Tc*Pd+b6*Tc*(Pd^2)+b7*(Tc^2)+b8*(Tc^2)*Pd+b9*(Tc^2)*(Pd^2)
                                    +b10*(Tc^3)+b11*Pd*(Tc^3)*+b12*(Tc^3)*(Pd^2)
                               P1=c1+c2*Pd+c3*(Pd^2)
                               P2=d1+d2*Pd+d3*(Pd^2)
                               Tref=e1
                 */
                convertedcoeffs[0] = ARI_degree_0[0];
                convertedcoeffs[1] = ARI_degree_0[1];
                convertedcoeffs[2] = ARI_degree_0[2];
                convertedcoeffs[3] = ARI_degree_100[0];
                convertedcoeffs[4] = ARI_degree_0[4];
                convertedcoeffs[5] = ARI_degree_100[1];
                convertedcoeffs[6] = ARI_degree_100[2];
                convertedcoeffs[7] = ARI_degree_0[3];
                convertedcoeffs[8] = ARI_degree_0[5];
                convertedcoeffs[9] = ARI_degree_200[0];
                convertedcoeffs[10] = ARI_degree_100[4];
                convertedcoeffs[11] = ARI_degree_0[7];
                convertedcoeffs[12] = ARI_degree_100[3];
                convertedcoeffs[13] = ARI_degree_0[6];
                convertedcoeffs[14] = ARI_degree_0[8];
                convertedcoeffs[15] = ARI_degree_100[5];
                convertedcoeffs[16] = ARI_degree_0[9];
                convertedcoeffs[17] = ARI_degree_200[1];
                convertedcoeffs[18] = ARI_degree_200[2];
                convertedcoeffs[19] = ARI_degree_300[0];
            }
            // New array in the same index layout as the possibly shifted input.
            return convertedcoeffs;
        }

        /// <summary>
        /// Builds a copy in which output slot i takes input slot indexMap[i]; for example output 3
        /// takes input 10 and output 9 takes input 16. Slots 0, 1, 2, 4, 15, 17, 18 and 19 keep
        /// their place. The map is a permutation that is not its own inverse, so applying it twice
        /// moves input 14 to slot 3. Any other length returns the same instance untouched.
        /// </summary>
        public static double[] shiftToEnglishOrder(double[] _coefficients)
        {
            if (_coefficients.Length == 20)
            {
                int[] indexMap = new int[] { 0, 1, 2, 10, 4, 11, 12, 3, 5, 16, 14, 7, 13, 6, 8, 15, 9, 17, 18, 19 };
                double[] coefficients = new double[20];
                for (int i = 0; i < _coefficients.Length; i++)
                {
                    coefficients[i] = _coefficients[indexMap[i]];
                }
                _coefficients = coefficients;
            }

            return _coefficients;
        }

        /// <summary>
        /// This function will convert the current coefficients to ARI coefficients for the given degree.
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="_coefficients"></param>
        /// <returns></returns>
        private static double[] buildARICoefficients(int degree, double[] _coefficients)
        {
            // Gathers one group into the ten-slot layout the converters read. Degree 0 takes ten
            // entries, degree 1 takes six, degree 2 three and degree 3 one, with unfilled slots
            // left zero. Any other degree yields all zeros. Indexes up to 19 are read, which the
            // 20-length checks in both callers guarantee.
            double[] ARI_coeffs = new double[10];
            if (degree == 0)
            {
                ARI_coeffs[0] = _coefficients[0];
                ARI_coeffs[1] = _coefficients[1];
                ARI_coeffs[2] = _coefficients[2];
                ARI_coeffs[3] = _coefficients[7];
                ARI_coeffs[4] = _coefficients[4];
                ARI_coeffs[5] = _coefficients[8];
                ARI_coeffs[6] = _coefficients[13];
                ARI_coeffs[7] = _coefficients[11];
                ARI_coeffs[8] = _coefficients[14];
                ARI_coeffs[9] = _coefficients[16];
            }
            else if (degree == 1)
            {
                ARI_coeffs[0] = _coefficients[3];
                ARI_coeffs[1] = _coefficients[5];
                ARI_coeffs[2] = _coefficients[6];
                ARI_coeffs[3] = _coefficients[12];
                ARI_coeffs[4] = _coefficients[10];
                ARI_coeffs[5] = _coefficients[15];
            }
            else if (degree == 2)
            {
                ARI_coeffs[0] = _coefficients[9];
                ARI_coeffs[1] = _coefficients[17];
                ARI_coeffs[2] = _coefficients[18];
            }
            else if (degree == 3)
            {
                ARI_coeffs[0] = _coefficients[19];
            }
            return ARI_coeffs;
        }

        //This function will convert coefficients based on Metric to coefficients based on Imperial.
        private static double[] convertCtoF(double[] coeffs_ARI, bool isTL)
        {
            // Inverse of convertFtoC: every substitution there is undone here, so passing a group
            // through both with the same isTL returns it up to rounding.
            double[] ARI_TLMA_SI = new double[10];
            if (isTL)
            {
                //Case 1 : Power of temperature = ARI_Metric , Power of pressure = ARI_Imperial
                double pmetric2imperial = 0.06894757293;
                // With isTL, the first variable (alone in slots 1, 3 and 6) becomes 5/9·x − 160/9.
                // The second variable (alone in slots 2, 5 and 9) is only multiplied by
                // pmetric2imperial, the reciprocal of pimperial2metric, and mixed slots get both.
                // Only terms in the first variable alone reach the constant: a group holding just
                // 9 in slot 1 becomes −160 in slot 0 and 5 in slot 1.
                ARI_TLMA_SI[0] = coeffs_ARI[0] - (coeffs_ARI[1] * 160.0 / 9.0) + (coeffs_ARI[3] * 256.00 / 9.0 * 100.0 / 9.0) - (coeffs_ARI[6] * Math.Pow(32, 3) * 125.0 / Math.Pow(9, 3));//zero degree coefficient of pressure
                ARI_TLMA_SI[1] = (coeffs_ARI[1] * 5.0 / 9.0) - (coeffs_ARI[3] * 64.0 * 25.0 / 81.0) + coeffs_ARI[6] * 3.0 * Math.Pow(32, 2) * 125.0 / Math.Pow(9, 3);//first degree coefficient of pressure
                ARI_TLMA_SI[2] = pmetric2imperial * (coeffs_ARI[2] - coeffs_ARI[4] * 160.0 / 9.0 + 25.0 / 81.0 * Math.Pow(32, 2) * coeffs_ARI[7]);//first degree coefficient of temperature
                ARI_TLMA_SI[3] = (coeffs_ARI[3] * 25.0 / 81.0) - coeffs_ARI[6] * 32.0 * 3.0 * 125.0 / Math.Pow(9, 3);//second degree coefficient of pressure
                ARI_TLMA_SI[4] = pmetric2imperial * (coeffs_ARI[4] * 5d / 9d - 25d / 81d * 64 * coeffs_ARI[7]); //second degree coefficient of temperature
                ARI_TLMA_SI[5] = pmetric2imperial * pmetric2imperial * (coeffs_ARI[5] - 160d / 9d * coeffs_ARI[8]);//(Tc^2)*Pd
                ARI_TLMA_SI[6] = Math.Pow(5.0 / 9.0, 3) * coeffs_ARI[6];//third degree coefficient of pressure
                ARI_TLMA_SI[7] = pmetric2imperial * coeffs_ARI[7] * 5.0 / 9.0 * 5.0 / 9.0;//third degree coefficient of temperature
                ARI_TLMA_SI[8] = coeffs_ARI[8] * 5.0 / 9.0 * Math.Pow(pmetric2imperial, 2);//Tc*(Pd^2)
                ARI_TLMA_SI[9] = coeffs_ARI[9] * Math.Pow(pmetric2imperial, 3);//(Tc^2)*(Pd^2)
            }
            else
            {
                // Without isTL both variables take the same substitution v → 0.5556·v − 17.78 (5/9
                // and 160/9), so every slot can feed the constant. The nesting is the expanded
                // cubic grouped by powers of 17.78. For example, 81 alone in slot 3 gives 25600 in
                // slot 0, −1600 in slot 1 and 25 in slot 3, which is (5x − 160)².
                ARI_TLMA_SI[0] = coeffs_ARI[0] + (17.77777777777778) * (-coeffs_ARI[1] - coeffs_ARI[2] + 17.77777777777778 * (coeffs_ARI[3] + coeffs_ARI[4] + coeffs_ARI[5] - 17.77777777777778 * (coeffs_ARI[6] + coeffs_ARI[7] + coeffs_ARI[8] + coeffs_ARI[9])));
                ARI_TLMA_SI[1] = (0.5555555555555556) * (coeffs_ARI[1] + 17.77777777777778 * (-2 * coeffs_ARI[3] - coeffs_ARI[4] + 17.77777777777778 * (3 * coeffs_ARI[6] + 2 * coeffs_ARI[7] + coeffs_ARI[8])));
                ARI_TLMA_SI[2] = (0.5555555555555556) * (coeffs_ARI[2] - 17.77777777777778 * coeffs_ARI[4] - 35.55555555555556 * coeffs_ARI[5] + 316.04938271604937 * coeffs_ARI[7] + 632.0987654320987 * coeffs_ARI[8] + 948.1481481481483 * coeffs_ARI[9]);
                ARI_TLMA_SI[3] = 0.30864197530864196 * (coeffs_ARI[3] - 53.333333333333336 * coeffs_ARI[6] - 17.77777777777778 * coeffs_ARI[7]);
                ARI_TLMA_SI[4] = 0.30864197530864196 * (coeffs_ARI[4] - 35.55555555555556 * coeffs_ARI[7] - 35.55555555555556 * coeffs_ARI[8]);
                ARI_TLMA_SI[5] = 0.30864197530864196 * (coeffs_ARI[5] - 17.77777777777778 * coeffs_ARI[8] - 53.333333333333336 * coeffs_ARI[9]);
                ARI_TLMA_SI[6] = 0.17146776406035666 * coeffs_ARI[6];
                ARI_TLMA_SI[7] = 0.17146776406035666 * coeffs_ARI[7];
                ARI_TLMA_SI[8] = 0.17146776406035666 * coeffs_ARI[8];
                ARI_TLMA_SI[9] = 0.17146776406035666 * coeffs_ARI[9];
            }

            return ARI_TLMA_SI;
        }

        //This function will convert coefficients based on Imperial to coefficients based on Metric.
        private static double[] convertFtoC(double[] coeffs_ARI, bool isTL)
        {
            // Expands a ten-slot group after substituting new inputs and returns a new array,
            // leaving coeffs_ARI unchanged.
            double[] ARI_TLMA_IP = new double[10];
            if (isTL)
            {
                // With isTL only the first variable takes the substitution 1.8·x + 32, while the
                // second is just multiplied by this factor at each power. A group holding just 5
                // in slot 1 gives 160 in slot 0 and 9 in slot 1, the reverse of the convertCtoF
                // example.
                double pimperial2metric = 14.503773773375084;
                //Case 1 : Power of temperature = ARI_Metric , Power of pressure = ARI_Imperial
                ARI_TLMA_IP[0] = coeffs_ARI[0] + (coeffs_ARI[1] * 32.0) + (coeffs_ARI[3] * Math.Pow(32, 2)) + (coeffs_ARI[6] * Math.Pow(32, 3));//zero degree coefficient of pressure
                ARI_TLMA_IP[1] = (coeffs_ARI[1] * 9.0 / 5.0) + (coeffs_ARI[3] * 2.0 * 9.0 / 5.0 * 32.0) + (coeffs_ARI[6] * 9.0 / 5.0 * 3.0 * Math.Pow(32, 2));//first degree coefficient of pressure
                ARI_TLMA_IP[2] = (coeffs_ARI[2] * pimperial2metric) + (coeffs_ARI[4] * 32.0 * pimperial2metric) + (coeffs_ARI[7] * 32.0 * 32.0 * pimperial2metric);//first degree coefficient of temperature
                ARI_TLMA_IP[3] = (coeffs_ARI[3] * 9.0 / 5.0 * 9.0 / 5.0) + (coeffs_ARI[6] * 3.0 * 32.0 * 9.0 / 5.0 * 9.0 / 5.0);//second degree coefficient of pressure
                ARI_TLMA_IP[4] = coeffs_ARI[4] * 9.0 / 5.0 * pimperial2metric + (coeffs_ARI[7] * 2.0 * 9.0 / 5.0 * 32.0 * pimperial2metric); //second degree coefficient of temperature
                ARI_TLMA_IP[5] = (coeffs_ARI[5] * Math.Pow(pimperial2metric, 2)) + (coeffs_ARI[8] * Math.Pow(pimperial2metric, 2) * 32.0);//(Tc^2)*Pd
                ARI_TLMA_IP[6] = Math.Pow(9.0 / 5.0, 3) * coeffs_ARI[6];//third degree coefficient of pressure
                ARI_TLMA_IP[7] = coeffs_ARI[7] * 9.0 / 5.0 * 9.0 / 5.0 * pimperial2metric;//third degree coefficient of temperature
                ARI_TLMA_IP[8] = coeffs_ARI[8] * 9.0 / 5.0 * pimperial2metric * pimperial2metric;//Tc*(Pd^2)
                ARI_TLMA_IP[9] = coeffs_ARI[9] * Math.Pow(pimperial2metric, 3);//(Tc^2)*(Pd^2)
            }
            else
            {
                // Without isTL both variables take 1.8·v + 32, so all nine non-constant slots feed
                // slot 0 through powers of 32. For example, 25 alone in slot 3 becomes 25600 in
                // slot 0, 2880 in slot 1 and 81 in slot 3, which is 25·(1.8x + 32)².
                ARI_TLMA_IP[0] = coeffs_ARI[0] + 32 * (coeffs_ARI[1] + coeffs_ARI[2]) + Math.Pow(32, 2) * (coeffs_ARI[3] + coeffs_ARI[4] + coeffs_ARI[5]) + Math.Pow(32, 2) * (coeffs_ARI[6] + coeffs_ARI[7] + coeffs_ARI[8] + coeffs_ARI[9]) * 32;
                ARI_TLMA_IP[1] = 1.8 * (coeffs_ARI[1] + 64.00 * coeffs_ARI[3] + 32 * coeffs_ARI[4] + 32 * 32 * 3 * coeffs_ARI[6] + 2 * 1024 * coeffs_ARI[7] + 1024 * coeffs_ARI[8]);
                ARI_TLMA_IP[2] = 1.8 * (coeffs_ARI[2] + 32 * coeffs_ARI[4] + 64.00 * coeffs_ARI[5] + 1024 * coeffs_ARI[7] + 2 * 1024 * coeffs_ARI[8] + 32 * 32 * 3 * coeffs_ARI[9]);
                ARI_TLMA_IP[3] = 1.8 * 1.8 * (coeffs_ARI[3] + 32 * 3 * coeffs_ARI[6] + 32 * coeffs_ARI[7]);
                ARI_TLMA_IP[4] = 1.8 * 1.8 * (coeffs_ARI[4] + 2.00 * 32 * coeffs_ARI[7] + 64.0 * coeffs_ARI[8]);
                ARI_TLMA_IP[5] = 1.8 * 1.8 * (coeffs_ARI[5] + 32 * coeffs_ARI[8] + 32 * 3 * coeffs_ARI[9]);
                ARI_TLMA_IP[6] = 1.8 * 1.8 * 1.8 * coeffs_ARI[6];
                ARI_TLMA_IP[7] = 1.8 * 1.8 * 1.8 * coeffs_ARI[7];
                ARI_TLMA_IP[8] = 1.8 * 1.8 * 1.8 * coeffs_ARI[8];
                ARI_TLMA_IP[9] = 1.8 * 1.8 * 1.8 * coeffs_ARI[9];
            }
            return ARI_TLMA_IP;
        }

    }
}
