/*
 * Checks that CoefficientConversions turns a 20-term polynomial from imperial to SI so that both
 * forms give the same value at matching points. The test then checks that converting back restores
 * the coefficients, and that the legacy-order flag equals shifting the order first.
 */
using System;
using SelectBusiness;
using Xunit;

namespace Select.Tests {
	public class CoefficientConversionTests {
		// Exponents of (evaporating T, condensing T or discharge pressure, third variable) for each
		// of the 20 coefficients in engineering order.
		static readonly int[,] Powers = {
			{0,0,0}, {1,0,0}, {0,1,0}, {0,0,1}, {1,1,0}, {1,0,1}, {0,1,1}, {2,0,0}, {0,2,0}, {0,0,2},
			{1,1,1}, {2,1,0}, {2,0,1}, {3,0,0}, {1,2,0}, {0,2,1}, {0,3,0}, {1,0,2}, {0,1,2}, {0,0,3} };

		/// <summary>
		/// Sums each coefficient times its variables raised to the exponents in Powers, in
		/// engineering order.
		/// </summary>
		static double Eval(double[] c, double s, double d, double x) {
			double sum = 0;
			for (int i = 0; i < 20; i++)
				sum += c[i] * Math.Pow(s, Powers[i, 0]) * Math.Pow(d, Powers[i, 1]) * Math.Pow(x, Powers[i, 2]);
			return sum;
		}

		/// <summary>
		/// Combines a relative and an absolute tolerance of 1e-9, so values near zero are still
		/// compared.
		/// </summary>
		static void Close(double expected, double actual) {
			Assert.True(Math.Abs(expected - actual) <= 1e-9 * Math.Abs(expected) + 1e-9, $"{expected} != {actual}");
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ConvertedPolynomialGivesTheSameValueAtTheSamePoint(bool isTL) {
			var imperial = new double[20];
			for (int i = 0; i < 20; i++)
				imperial[i] = (i % 3 == 0 ? -1 : 1) * (i + 1) * Math.Pow(10, -Powers[i, 0] - Powers[i, 1]);
			var si = CoefficientConversions.convertToSI(imperial, isTL, false);
			// -10 °C = 14 °F; 40 °C = 104 °F (subcritical); 90 bar = 1305.34 psi (transcritical)
			double s = -10, d = isTL ? 90 : 40, x = 1.7;
			double dImperial = isTL ? d * 14.503773773 : d * 1.8 + 32;
			Close(Eval(imperial, 14, dImperial, x), Eval(si, s, d, x));
			// With x = 0, only the terms that do not use the third variable are compared.
			Close(Eval(imperial, 14, dImperial, 0), Eval(si, s, d, 0));
			var back = CoefficientConversions.convertToImperial(si, isTL, false);
			for (int i = 0; i < 20; i++)
				Close(imperial[i], back[i]);
			// legacy order is put into engineering order first
			Assert.Equal(CoefficientConversions.convertToSI(CoefficientConversions.shiftToEnglishOrder(imperial), isTL, false),
				CoefficientConversions.convertToSI(imperial, isTL, true));
		}
	}
}
