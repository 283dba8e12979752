/*
 * Converts a set of 20 polynomial coefficients between two unit systems by splitting the array
 * into four groups, rewriting each group as a polynomial in new variables, and putting the pieces
 * back together. convertToSI and convertToImperial run the same pipeline. They optionally reorder
 * with shiftToEnglishOrder, group with buildARICoefficients, substitute per group with convertFtoC
 * or convertCtoF, then scatter the converted terms into a 20-slot result. Each group is treated as
 * a cubic in two variables, laid out as 1, x, y, x², xy, y², x³, x²y, xy², y³. The two public
 * converters return an all-zero array of equal length for any input whose length is not 20, and
 * the class keeps no state.
 */
using System;

namespace SelectBusiness
{
    public static class CoefficientConversions
    {
        /// <summary>
        /// Converts coefficients from imperial to SI units.
        /// </summary>
        /// <param name="coefficients">Coefficients to convert.</param>
        /// <param name="isTL">A value indicating whether or not to convert in TL (true), or KF (false) format.</param>
        /// <returns>Converted coefficient array.</returns>
        public static double[] convertToSI(double[] coefficients, bool isTL, bool useEnglishOrder = true)
        {
            // The result starts zeroed and is returned as is when the length check fails. A null
            // array throws on the Length read.
            double[] convertedCoeff = new double[coefficients.Length];

            if (coefficients.Length == 20)
            {
                // The reordering happens before grouping, and the result is built in that new
                // order and not permuted back. Feeding the output into another call with
                // useEnglishOrder true therefore reorders it a second time. Reassigning the
                // parameter leaves the caller's array untouched, because shiftToEnglishOrder
                // builds a new array.
                coefficients = useEnglishOrder ? shiftToEnglishOrder(coefficients) : coefficients;

                // Each group is converted on its own with the same substitution. The degree 1–3
                // groups fill only their low slots, so their higher converted slots come back zero
                // and are not read below.
                double[] degree0coeffs = convertFtoC(buildARICoefficients(0, coefficients), isTL);
                double[] degree1coeffs = convertFtoC(buildARICoefficients(1, coefficients), isTL);
                double[] degree2coeffs = convertFtoC(buildARICoefficients(2, coefficients), isTL);
                double[] degree3coeffs = convertFtoC(buildARICoefficients(3, coefficients), isTL);

                // Output slot k receives the converted counterpart of input slot k. For example,
                // input slot 7 was copied into degree0coeffs[3], so slot 7 is read back from
                // there. Changing this map without changing buildARICoefficients misplaces terms.
                convertedCoeff[0] = degree0coeffs[0];
                convertedCoeff[1] = degree0coeffs[1];
                convertedCoeff[2] = degree0coeffs[2];
                convertedCoeff[3] = degree1coeffs[0];
                convertedCoeff[4] = degree0coeffs[4];
                convertedCoeff[5] = degree1coeffs[1];
                convertedCoeff[6] = degree1coeffs[2];
                convertedCoeff[7] = degree0coeffs[3];
                convertedCoeff[8] = degree0coeffs[5];
                convertedCoeff[9] = degree2coeffs[0];
                convertedCoeff[10] = degree1coeffs[4];
                convertedCoeff[11] = degree0coeffs[7];
                convertedCoeff[12] = degree1coeffs[3];
                convertedCoeff[13] = degree0coeffs[6];
                convertedCoeff[14] = degree0coeffs[8];
                convertedCoeff[15] = degree1coeffs[5];
                convertedCoeff[16] = degree0coeffs[9];
                convertedCoeff[17] = degree2coeffs[1];
                convertedCoeff[18] = degree2coeffs[2];
                convertedCoeff[19] = degree3coeffs[0];                
            }

            return convertedCoeff;
        }

        /// <summary>
        /// Converts coefficients from SI to imperial units.
        /// </summary>
        /// <param name="coefficients">Coefficients to convert.</param>
        /// <param name="isTL">A value indicating whether or not to convert in TL (true), or KF (false) format.</param>
        /// <returns>Converted coefficient array.</returns>
        public static double[] convertToImperial(double[] coefficients, bool isTL, bool useEnglishOrder = true)
        {
            double[] convertedCoeff = new double[coefficients.Length];

            if (coefficients.Length == 20)
            {
                // Same pipeline as convertToSI, with convertCtoF as the per-group substitution.
                // The same ordering and slot-mapping rules apply.
                coefficients = useEnglishOrder ? shiftToEnglishOrder(coefficients) : coefficients;
                double[] degree0coeffs = convertCtoF(buildARICoefficients(0, coefficients), isTL);
                double[] degree1coeffs = convertCtoF(buildARICoefficients(1, coefficients), isTL);
                double[] degree2coeffs = convertCtoF(buildARICoefficients(2, coefficients), isTL);
                double[] degree3coeffs = convertCtoF(buildARICoefficients(3, coefficients), isTL);

                convertedCoeff[0] = degree0coeffs[0];
                convertedCoeff[1] = degree0coeffs[1];
                convertedCoeff[2] = degree0coeffs[2];
                convertedCoeff[3] = degree1coeffs[0];
                convertedCoeff[4] = degree0coeffs[4];
                convertedCoeff[5] = degree1coeffs[1];
                convertedCoeff[6] = degree1coeffs[2];
                convertedCoeff[7] = degree0coeffs[3];
                convertedCoeff[8] = degree0coeffs[5];
                convertedCoeff[9] = degree2coeffs[0];
                convertedCoeff[10] = degree1coeffs[4];
                convertedCoeff[11] = degree0coeffs[7];
                convertedCoeff[12] = degree1coeffs[3];
                convertedCoeff[13] = degree0coeffs[6];
                convertedCoeff[14] = degree0coeffs[8];
                convertedCoeff[15] = degree1coeffs[5];
                convertedCoeff[16] = degree0coeffs[9];
                convertedCoeff[17] = degree2coeffs[1];
                convertedCoeff[18] = degree2coeffs[2];
                convertedCoeff[19] = degree3coeffs[0];
            }

            return convertedCoeff;
        }

        /// <summary>
        /// Converts the given coefficient array to English selection order if it has the old array length.
        /// </summary>
        /// <param name="_coefficients">Coefficients to shift.</param>
        /// <returns>Shifted array.</returns>
        public static double[] shiftToEnglishOrder(double[] _coefficients)
        {
            // Only 20-element arrays are reordered; any other length is returned as the same
            // reference, unchanged.
            if (_coefficients.Length == 20)
            {
                //Index to shift to English order.
                int[] indexOrder = { 0, 1, 2, 10, 4, 11, 12, 3, 5, 16, 14, 7, 13, 6, 8, 15, 9, 17, 18, 19 };
                double[] convertedorder = new double[20];

                for (int i = 0; i < _coefficients.Length; i++)
                {
                    // Output slot i takes input slot indexOrder[i], e.g. result[3] = input[10] and
                    // result[7] = input[3]. indexOrder holds each of 0–19 exactly once, so no
                    // value is lost or duplicated.
                    convertedorder[i] = _coefficients[indexOrder[i]];
                }

                _coefficients = convertedorder;
            }
            return _coefficients;
        }

        /// <summary>
        /// Builds an array of coefficients for each dependent in the ARI section of the file.
        /// </summary>
        /// <param name="degree">Degree is for the given dependent vector (power law) i.e. {1, CT, CT^2, CT^3} vs. {Ctmain, iSmain, iSmain * CT, iSmain^2}.</param>
        /// <param name="_coefficients">Coefficients to build from.</param>
        /// <returns>Array of coefficients for each dependent in the ARI section.</returns>
        private static double[] buildARICoefficients(int degree, double[] _coefficients)
        {
            // Unfilled slots stay zero: degree 1 fills slots 0–5, degree 2 fills 0–2 and degree 3
            // fills only slot 0, while any other degree returns all zeros.
            double[] ARICoefficients = new double[10];

            if (degree == 0)
            {
                // Slots follow the basis the converters expand, so source index 7 lands in slot 3
                // (the x² term) and index 13 in slot 6 (the x³ term).
                ARICoefficients[0] = _coefficients[0];
                ARICoefficients[1] = _coefficients[1];
                ARICoefficients[2] = _coefficients[2];
                ARICoefficients[3] = _coefficients[7];
                ARICoefficients[4] = _coefficients[4];
                ARICoefficients[5] = _coefficients[8];
                ARICoefficients[6] = _coefficients[13];
                ARICoefficients[7] = _coefficients[11];
                ARICoefficients[8] = _coefficients[14];
                ARICoefficients[9] = _coefficients[16];
            }
            else if (degree == 1)
            {
                ARICoefficients[0] = _coefficients[3];
                ARICoefficients[1] = _coefficients[5];
                ARICoefficients[2] = _coefficients[6];
                ARICoefficients[3] = _coefficients[12];
                ARICoefficients[4] = _coefficients[10];
                ARICoefficients[5] = _coefficients[15];
            }
            else if (degree == 2)
            {
                ARICoefficients[0] = _coefficients[9];
                ARICoefficients[1] = _coefficients[17];
                ARICoefficients[2] = _coefficients[18];
            }
            else if (degree == 3)
            {
                ARICoefficients[0] = _coefficients[19];
            }
            return ARICoefficients;
        }

        /// <summary>
        /// Converts an array of coefficients (for a given dependent in ARI) from SI to imperial units.
        /// </summary>
        /// <param name="coeffs_ARI">Coefficients to convert.</param>
        /// <param name="isTL">A value indicating whether or not to convert in TL (true), or KF (false) format.</param>
        /// <returns>Converted coefficient array.</returns>
        private static double[] convertCtoF(double[] coeffs_ARI, bool isTL)
        {
            double[] convert_coeffs = new double[10];

            // TL substitutes t = (5/9)·x − 160/9 for the first variable and p = 0.06894757293·y
            // for the second, then expands the cubic; 0.06894757293 is the reciprocal of
            // convertFtoC's 14.503773773375084. Example: only [1] = 1 gives [0] = −160/9 ≈ −17.78
            // and [1] = 5/9.
            if (isTL)
            {
                double conversionFactor = 0.06894757293;
                // The constant collects the shift from every pure-x power: (−160/9)² = 25600/81
                // and (−160/9)³ = −32768·125/729.
                convert_coeffs[0] = coeffs_ARI[0] - (coeffs_ARI[1] * 160d / 9d) + (coeffs_ARI[3] * 25600d / 81d) - (coeffs_ARI[6] * 32d * 32d * 32d * 125d / 729d);
                convert_coeffs[1] = (coeffs_ARI[1] * 5d / 9d) - (coeffs_ARI[3] * 64d * 25d / 81d) + (coeffs_ARI[6] * 3d * 32d * 32d * 125 / 729d);
                convert_coeffs[2] = conversionFactor * (coeffs_ARI[2] - (coeffs_ARI[4] * 160d / 9d) + (coeffs_ARI[7] * 32d * 32d * 25d / 81d));
                convert_coeffs[3] = (coeffs_ARI[3] * 25d / 81d) - (coeffs_ARI[6] * 96d * 125d / 729d);
                convert_coeffs[4] = conversionFactor * ((coeffs_ARI[4] * 5d / 9d) - (coeffs_ARI[7] * 64d * 25d / 81d));
                convert_coeffs[5] = (conversionFactor * conversionFactor) * (coeffs_ARI[5] - (coeffs_ARI[8] * 160d / 9d));
                convert_coeffs[6] = coeffs_ARI[6] * 5d / 9d * 5d / 9d * 5d / 9d;
                convert_coeffs[7] = conversionFactor * coeffs_ARI[7] * 5d / 9d * 5d / 9d;
                convert_coeffs[8] = coeffs_ARI[8] * 5d / 9d * (conversionFactor * conversionFactor);
                convert_coeffs[9] = coeffs_ARI[9] * (conversionFactor * conversionFactor * conversionFactor);
            }
            else
            {
                // KF gives both variables the same map, (5/9)(x − 32), using 17.777… = 160/9,
                // 0.5555… = 5/9, 0.3086… = 25/81 and 0.1714… = 125/729. The nesting expands to a0
                // − (160/9)(a1+a2) + (160/9)²(a3+a4+a5) − (160/9)³(a6+…+a9).
                convert_coeffs[0] = (coeffs_ARI[0] + 17.777777777777777778d * (-1 * coeffs_ARI[1] -1 * coeffs_ARI[2] + 17.777777777777777778d * (coeffs_ARI[3] + coeffs_ARI[4] + coeffs_ARI[5] - 17.777777777777777778d*(coeffs_ARI[6] + coeffs_ARI[7] + coeffs_ARI[8] + coeffs_ARI[9]))));
                // The x term gathers the linear share of each higher power; for example, a6
                // contributes 3·(160/9)²·(5/9).
                convert_coeffs[1] = 0.5555555555555555556d * (coeffs_ARI[1] + 17.777777777777777778d * (-2d * coeffs_ARI[3] - 1 * coeffs_ARI[4] + 17.777777777777777778d * (3d * coeffs_ARI[6] + 2d * coeffs_ARI[7] + coeffs_ARI[8])));
                convert_coeffs[2] = 0.5555555555555555556d * (coeffs_ARI[2] - 17.777777777777777778d * coeffs_ARI[4] - 35.5555555555555555556d * coeffs_ARI[5] + 316.04938271604938272d*coeffs_ARI[7] + 632.09876543209876543d*coeffs_ARI[8] + 948.1481481481483d*coeffs_ARI[9]);
                convert_coeffs[3] = (0.3086419753086419753086d * (coeffs_ARI[3] - 53.333333333333333333d * coeffs_ARI[6] - 17.777777777777777777777d * coeffs_ARI[7]));
                convert_coeffs[4] = (0.3086419753086419753086d * (coeffs_ARI[4] - 35.555555555555555556d * coeffs_ARI[7] - 35.555555555555555556d * coeffs_ARI[8]));
                convert_coeffs[5] = (0.3086419753086419753086d * (coeffs_ARI[5] - 17.777777777777777778d * coeffs_ARI[8] - 53.3333333333333333333d * coeffs_ARI[9]));
                // Cubic terms only scale by (5/9)³, since no lower power feeds them.
                convert_coeffs[6] = (0.171467764060356652949d * coeffs_ARI[6]);
                convert_coeffs[7] = (0.171467764060356652949d * coeffs_ARI[7]);
                convert_coeffs[8] = (0.171467764060356652949d * coeffs_ARI[8]);
                convert_coeffs[9] = (0.171467764060356652949d * coeffs_ARI[9]);
            }

            return convert_coeffs;
        }

        /// <summary>
        /// Converts an array of coefficients (for a given dependent in ARI) from imperial to SI units.
        /// </summary>
        /// <param name="coeffs_ARI">Coefficients to convert.</param>
        /// <param name="isTL">A value indicating whether or not to convert in TL (true), or KF (false) format.</param>
        /// <returns>Converted coefficient array.</returns>
        private static double[] convertFtoC(double[] coeffs_ARI, bool isTL)
        {
            double[] convert_coeffs = new double[10];

            // TL substitutes x = 1.8·t + 32 for the first variable and y = k·p, with k =
            // 14.503773773375084, for the second. Example: only [1] = 1 gives [0] = 32 and [1] =
            // 1.8; only [2] = 1 gives [2] = k.
            if (isTL)
            {
                double conversionFactor = 14.503773773375084;
                // The constant is each pure-x power evaluated at the +32 shift: 32, 32² and 32³.
                convert_coeffs[0] = coeffs_ARI[0] + coeffs_ARI[1] * 32d + coeffs_ARI[3] * 32d * 32d + coeffs_ARI[6] * 32d * 32d * 32d;
                convert_coeffs[1] = coeffs_ARI[1] * 9d / 5d + coeffs_ARI[3] * 2d * 9d / 5d * 32d + coeffs_ARI[6] * 9d / 5d * 3d * 32d * 32d;
                convert_coeffs[2] = coeffs_ARI[2] * conversionFactor + coeffs_ARI[4] * 32d * conversionFactor + coeffs_ARI[7] * 32d * 32d * conversionFactor;
                convert_coeffs[3] = coeffs_ARI[3] * 9d / 5d * 9d / 5d + coeffs_ARI[6] * 3d * 32d * 9d / 5d * 9d / 5d;
                convert_coeffs[4] = coeffs_ARI[4] * 9d / 5d * conversionFactor + coeffs_ARI[7] * 2d * 9d / 5d * 32d * conversionFactor;
                // a5 scales by k², and the xy² term a8 adds k²·32 from the shift in its x factor.
                convert_coeffs[5] = coeffs_ARI[5] * conversionFactor * conversionFactor + coeffs_ARI[8] * conversionFactor * conversionFactor * 32d;
                convert_coeffs[6] = coeffs_ARI[6] * 9d / 5d * 9d / 5d * 9d / 5d;
                convert_coeffs[7] = coeffs_ARI[7] * 9d / 5d * 9d / 5d * conversionFactor;
                convert_coeffs[8] = coeffs_ARI[8] * 9d / 5d * conversionFactor * conversionFactor;
                convert_coeffs[9] = coeffs_ARI[9] * conversionFactor * conversionFactor * conversionFactor;
            }
            else
            {
                // KF applies 1.8·t + 32 to both variables, so 1024 = 32², 1024·32 = 32³, 3.24 =
                // 1.8² and 5.832… = 1.8³. Example: only [3] = 1 (x²) gives [0] = 1024, [1] =
                // 1.8·64 = 115.2 and [3] = 3.24.
                convert_coeffs[0] = coeffs_ARI[0] + 32d * (coeffs_ARI[1] + coeffs_ARI[2]) + 1024d * (coeffs_ARI[3] + coeffs_ARI[4] + coeffs_ARI[5]) + 1024d * (coeffs_ARI[6] + coeffs_ARI[7] + coeffs_ARI[8] + coeffs_ARI[9]) * 32d;
                convert_coeffs[1] = 1.8d * (coeffs_ARI[1] + 64d * coeffs_ARI[3] + 32d * coeffs_ARI[4] + 3072d * coeffs_ARI[6] + 2048d * coeffs_ARI[7] + 1024d * coeffs_ARI[8]);
                convert_coeffs[2] = 1.8d * (coeffs_ARI[2] + 32d * coeffs_ARI[4] + 64d * coeffs_ARI[5] + 1024d * coeffs_ARI[7] + 2048d * coeffs_ARI[8] + 3072d * coeffs_ARI[9]);
                convert_coeffs[3] = 3.24d * (coeffs_ARI[3] + 96d * coeffs_ARI[6] + 32d * coeffs_ARI[7]);
                convert_coeffs[4] = 3.24d * (coeffs_ARI[4] + 64d * coeffs_ARI[7] + 64d * coeffs_ARI[8]);
                convert_coeffs[5] = 3.24d * (coeffs_ARI[5] + 32d * coeffs_ARI[8] + 96d * coeffs_ARI[9]);
                convert_coeffs[6] = 5.832000000000001d * coeffs_ARI[6];
                convert_coeffs[7] = 5.832000000000001d * coeffs_ARI[7];
                convert_coeffs[8] = 5.832000000000001d * coeffs_ARI[8];
                convert_coeffs[9] = 5.832000000000001d * coeffs_ARI[9];
            }            

            return convert_coeffs;
        }
    }
}
