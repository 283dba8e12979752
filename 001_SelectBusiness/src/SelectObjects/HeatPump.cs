/*
 * Models a heat pump around one compressor by searching for the evaporating temperature at which
 * the compressor gives the heating capacity asked for. setDeltaT defines a straight line of
 * cooling capacity against delta, the drop from ambient to evaporating temperature. calculate
 * walks delta upward, asking the compressor at each step for the speed that delivers that cooling
 * capacity. The best point below the required heating capacity and the first point reaching it
 * bracket the answer, which is interpolated linearly. willRun does the same walk but stops at the
 * first workable point.
 */
using System;

namespace SelectBusiness.SelectObjects
{
	public class HeatPump : BaseModel
	{
		private double deltaA = 0;
		private double deltaB = 0;
		private double capA = 0;
		private double capB = 0;
                                	
		private double deltaStep;
		private double condTD = 0;
		private double capRed = 0;
		private double powRed = 0;
		private double below;
		private double above = 0;
		private double speedStep;

		Compressor comp;


		/// <summary>
		/// The compressor must be non-null; refrigerant and power supply are copied from it once
		/// here.
		/// </summary>
		public HeatPump(string name, int ID, Compressor aComp) 
		{
			modelName = name;
			index = ID;
			comp = aComp;
			refrigerant = comp.refrigerant;
			powerSupply = comp.powerSupply;
		}

		/// <summary>
		/// These values fix the ends of the line used by coolingCap. If deltaB is below deltaA the
		/// sweep never runs and calculate returns NoApplication.
		/// </summary>
		public void setDeltaT(double deltaAtA, double deltaAtB, double capacityAtA, double capacityAtB, double condensingTD)
		{
			deltaA = deltaAtA;
			deltaB = deltaAtB;
			capA = capacityAtA;
			capB = capacityAtB;
			condTD = condensingTD;
		}

		public void setDefrost(double capacityReduction, double powerReduction, double belowEvap, double aboveAirOn)
		{
			capRed = capacityReduction;
			powRed = powerReduction;
			below = belowEvap;
			above = aboveAirOn;
		}

		public void setIncrements(double stepForSpeed, double stepForDelta)
		{
			speedStep = stepForSpeed;
			deltaStep = stepForDelta;
		}

		override public ErrorCode calculate(OpConditions opConditions, ProductClass mode)
		{
			ErrorCode result = ErrorCode.NoError;

			// Outputs are cleared first, so a run that finds no point leaves zeros rather than the
			// previous result.
			setValue(Params.Capacity,0);
			setValue(Params.Power,0);

			setValue(Params.HeatingCapacity,0);
			setValue(Params.HeatRejection,0);
			setValue(Params.HeatingCOP,0);

			setValue(Params.MassFlow,0);
			setValue(Params.COP,0);
			setValue(Params.Current,0);
			setValue(Params.VolEfficiency,0);
			setValue(Params.IsenEfficiency,0);

			// A step below 0.01 is replaced by a default, and the default is stored in the field,
			// so later calls also use it.
			if (deltaStep < 0.01)
				deltaStep = 0.1;
			if (speedStep < 0.01)
				speedStep = 0.01;
			
			// Depends only on water flow temperature, so it is set once before the sweep. The
			// caller's opConditions is changed in place throughout.
			opConditions.CondensingTemperature = opConditions.waterFlowTemp + condTD;

			double delta = deltaA;

			double atLowDelta = 0;
			double atHighDelta = 0;							
			double lowDeltaCapacity = 0;
			double highDeltaCapacity = 0;
            double lowDeltaAbsorbedPower = 0;
			double highDeltaAbsorbedPower = 0;
			double lowDeltaSpeed = 0;
			double highDeltaSpeed = 0;

			double lowDeltaCurrent = 0;
			double highDeltaCurrent = 0;

			double lowCoolingCapacity = 0;
			double highCooligCapacity = 0;

			// Read before the loop because each step overwrites opConditions.RequiredCapacity with
			// the compressor's cooling target.
			double requiredCapacity = opConditions.RequiredCapacity;
	
			int i = 0;
			bool keepgoing = true;

			while (delta <= deltaB & keepgoing)
			{
				i++;
				double atEvaporating = opConditions.ambient - delta;
				double coolingCapacity = coolingCap(delta);

				opConditions.EvaporatingTemperature = atEvaporating;
				opConditions.SpeedHz = 50;					
				opConditions.calculateCycle(refrigerant);

				opConditions.matchRequirement = true;
				opConditions.RequiredCapacity = coolingCapacity;
				ErrorCode errcode = comp.calculateSpeed(opConditions, ProductClass.Compressor, coolingCapacity, speedStep);
				// Accepts codes numerically no higher than LowSpeed, so ErrorCode's ordering
				// matters here.
				if (errcode <= ErrorCode.LowSpeed)
				{
					//found operation point, can run at lcl a load step

					double compheatingcapacity = comp.getValue(Params.HeatingCapacity);

					// A point counts only if the compressor's cooling capacity is within 0.5 of
					// the target; a speed result that misses is ignored.
					if (Math.Abs(comp.getValue(Params.Capacity) - coolingCapacity) < 0.5)
					{
						if (compheatingcapacity < requiredCapacity)
						{
							if (lowDeltaCapacity < compheatingcapacity)
							{
								atLowDelta = delta;
								lowDeltaCapacity = compheatingcapacity;
								lowDeltaSpeed = comp.RequiredHzSpeed;
								lowDeltaAbsorbedPower = comp.getValue(Params.Power);
								lowDeltaCurrent = comp.getValue(Params.Current);
								lowCoolingCapacity = comp.getValue(Params.Capacity);
							}
						}
						else if (highDeltaCapacity == 0 ||
							highDeltaCapacity > compheatingcapacity)
						{
							// The first point reaching the requirement becomes the upper bracket
							// and stops the sweep, so larger deltas are never tried.
							atHighDelta = delta;
							highDeltaCapacity = compheatingcapacity;
							highDeltaSpeed = comp.RequiredHzSpeed;
							highDeltaAbsorbedPower = comp.getValue(Params.Power);
							highDeltaCurrent = comp.getValue(Params.Current);
							highCooligCapacity = comp.getValue(Params.Capacity);

							//exit delta sweep 
							keepgoing = false;
						}
					}
				}
				delta = delta + deltaStep;
			}

			// A delta of zero marks a bracket as not found. With only an upper point the result is
			// LowSpeed, with only a lower point HighSpeed, and each reports that point as is.
			if (atLowDelta == 0 && atHighDelta == 0)
			{
                performanceValues.setValue(0, Params.HeatingCapacity);
                performanceValues.setValue(0, Params.Power);
                performanceValues.setValue(0, Params.Current);
                performanceValues.setValue(0, Params.Capacity);
                result = ErrorCode.NoApplication;
			}
			else if (atLowDelta == 0)
			{
                performanceValues.setValue(highDeltaCapacity, Params.HeatingCapacity);
                performanceValues.setValue(highDeltaAbsorbedPower, Params.Power);
                performanceValues.setValue(highDeltaCurrent, Params.Current);
                performanceValues.setValue(highCooligCapacity, Params.Capacity);
                RequiredHzSpeed = (int) Math.Round(highDeltaSpeed);
				result = ErrorCode.LowSpeed;
			}
			else if (atHighDelta == 0)
			{
                performanceValues.setValue(lowDeltaCapacity, Params.HeatingCapacity);
                performanceValues.setValue(lowDeltaAbsorbedPower, Params.Power);
                performanceValues.setValue(lowDeltaCurrent, Params.Current);
                performanceValues.setValue(lowCoolingCapacity, Params.Capacity);
                RequiredHzSpeed = (int) Math.Round(lowDeltaSpeed);
				result = ErrorCode.HighSpeed;
			}
			else if (highDeltaCapacity != lowDeltaCapacity) 
			{								
				// Example: required 10 between 8 and 12 gives fx = 0.5. Power, current, cooling
				// capacity and speed are then taken halfway between the two points, and heating
				// capacity is reported as exactly 10.
				double fx = (requiredCapacity - lowDeltaCapacity) / (highDeltaCapacity - lowDeltaCapacity);
                performanceValues.setValue(requiredCapacity, Params.HeatingCapacity);
                performanceValues.setValue(lowDeltaAbsorbedPower + (fx * (highDeltaAbsorbedPower - lowDeltaAbsorbedPower)), Params.Power);
                performanceValues.setValue(lowDeltaCurrent +       (fx * (highDeltaCurrent -       lowDeltaCurrent)), Params.Current);				
                performanceValues.setValue(lowCoolingCapacity +       (fx * (highCooligCapacity -       lowCoolingCapacity)), Params.Capacity);
                RequiredHzSpeed = (int) Math.Round( lowDeltaSpeed + (fx * (highDeltaSpeed - lowDeltaSpeed)));
			}
			else
			{
                // Equal capacities would make fx divide by zero, so the upper point is used
                // unchanged.
                performanceValues.setValue(highDeltaCapacity, Params.HeatingCapacity);
                performanceValues.setValue(highDeltaAbsorbedPower, Params.Power);
                performanceValues.setValue(highDeltaCurrent, Params.Current);
				performanceValues.setValue(highCooligCapacity, Params.Capacity);
				RequiredHzSpeed = (int) Math.Round(highDeltaSpeed);
			}

		
			// Guards both divisions; with zero power the COPs stay at the zeros set at the start.
			if (getValue(Params.Power) != 0)
			{
				setValue(Params.HeatingCOP, getValue(Params.HeatingCapacity)/getValue(Params.Power));
				setValue(Params.COP, getValue(Params.Capacity)/getValue(Params.Power));

			}
			return result;
		} // calculate

		override public double getVSpeed()
		{
			return comp.getVSpeed();
		}

		/// <summary>
		/// Walks delta like calculate but stops at the first point where the compressor meets the
		/// cooling target. The comparison is strict, so deltaB itself is never tried. opConditions
		/// is changed in place.
		/// </summary>
		public bool willRun(OpConditions opConditions)
		{
			if (deltaStep < 0.01)
				deltaStep = 0.1;

			double delta = deltaA;

			bool conditionOK = false;
			while (delta < deltaB & conditionOK == false)
			{
				opConditions.EvaporatingTemperature = opConditions.ambient - delta;
				opConditions.CondensingTemperature = opConditions.waterFlowTemp + condTD;

				double coolingCapacity = coolingCap(delta);

				opConditions.calculateCycle(refrigerant);
				opConditions.matchRequirement = true;
				opConditions.RequiredCapacity = coolingCapacity;
				

				ErrorCode errcode = comp.calculateSpeed(opConditions, ProductClass.Compressor, coolingCapacity, speedStep);
				if (errcode <= ErrorCode.LowSpeed &&
					Math.Abs(comp.getValue(Params.Capacity) - coolingCapacity) < 0.5)
				{
					conditionOK = true;
				}
				delta += deltaStep;
			}

			return conditionOK;
		}
			
		/// <summary>
		/// Linear between (deltaA, capA) and (deltaB, capB): with 5→10 and 10→20, delta 7 gives 10
		/// + 2 × 10 / 5 = 14. Outside that range it returns 0.
		/// </summary>
		private double coolingCap(double delta)
		{
			if (delta >= deltaA && delta <= deltaB)
				return capA + (delta - deltaA) * (capB - capA) / (deltaB - deltaA);
			return 0;
		}
	}
}
