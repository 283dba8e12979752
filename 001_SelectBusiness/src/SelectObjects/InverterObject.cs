/*
 * Unpacks inverter correction data from one flat coefficient array and scales compressor capacity,
 * power and current for a given speed.
 */
namespace SelectBusiness.SelectObjects
{
	public class InverterObject
	{
		private double capFactor;
		private double powerFactor;
		private double[] capacity;
		private double[] power;
		private double[] massFlow;
		private double[] current;

		public InverterObject(double[] coefficients)
		{
			capacity = new double[9];
			power = new double[9];
			massFlow = new double[9];
			current = new double[9];

			// The layout is [0] capacity factor, [1..9] capacity terms, [10] power factor,
			// [11..19] power terms, [20..28] mass flow and [30..38] current. An array shorter than
			// 40 leaves everything zero, so every adjustment then returns 0.
			if (coefficients.Length > 39)
			{
				capFactor = coefficients[0];			
				powerFactor = coefficients[10];
				
				for (int i=1; i<10; i++)
				{
					capacity[i-1] = coefficients[i];
					power[i-1] = coefficients[10+i];
				}
				
				for (int i=0; i<9; i++)
				{
					massFlow[i] = coefficients[20+i];
					current[i] = coefficients[30+i];
				}
			}
		}

		/// <summary>
		/// Multiplies by rps/50, the factor and a quadratic in rps. For example, rpm 1500 gives rps
		/// 50, so the result is cappy × capFactor × (c2·2500 + c1·50 + c0).
		/// </summary>
		public double adjustCapacity(double cappy, double rpm)
		{
			double rps = rpm/30;
			double capRatio = (capacity[2]*rps*rps) + (capacity[1]*rps) + capacity[0];
			
			cappy = cappy * (rps/50) * capFactor * capRatio;

			return cappy;
		}

		public double adjustPower(double pel, double rpm)
		{
			double rps = rpm/30;
			double pRatio = (power[2]*rps*rps) + (power[1]*rps) + power[0];
			
			pel = pel * (rps/50) * powerFactor *  pRatio;
			
			return pel;
		}

		/// <summary>
		/// The result is linear in pel, using the first two current terms.
		/// </summary>
		public double adJustCurrent(double pel, double rpm)
		{
			double rps = rpm/30;

			return (current[0] * pel) + current[1];
		}
	}
}
