/*
 * Holds one motor code's descriptive fields and its factor, and compares that factor with another
 * motor's to scale current.
 */
namespace SelectBusiness.SelectObjects
{
	public class MotorCode
	{
		public int index { get; set; }

		public string name { get; set; }

		public string description { get; set; }
		
		public string value { get; set; }

		public string connect { get; set; }

		public string online { get; set; }

		public double mocFactor { get; set; }

		public int polePairs { get; set; }

		public bool isSync { get; set; }

		public MotorCode(int anID, string aName, string desc, 
						 string aValue, string aConnect, string anOnline, 
						 double aMocFactor, int apolePairs, bool aIsSync)
		{
			index = anID;
			name = aName;
			description = desc;
			value = aValue;
			connect = aConnect;
			online = anOnline;
			mocFactor = aMocFactor;
			polePairs = apolePairs;
			isSync = aIsSync;
		} 

		/// <summary>
		/// Returns this motor's factor divided by the native one, for example 1.2 / 1.0 = 1.2. A
		/// null native motor or a zero native factor gives 1 instead of dividing by zero.
		/// </summary>
		public double currentFactor(MotorCode nativeMotor)
		{
			if (nativeMotor != null && nativeMotor.mocFactor != 0)
				return mocFactor/nativeMotor.mocFactor;
			return 1;
		}
	}
}
