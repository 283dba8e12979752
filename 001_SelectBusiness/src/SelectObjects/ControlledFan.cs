/*
 * Models a fan whose relative speed comes from a FanControllerSettings object. FanAnalogOutput
 * asks the settings for a relative speed at an ambient and load and caps it at
 * MaxRelativeFanSpeed. Both Power and Speed are built on that capped value.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class ControlledFan : Fan
    {
        public double MaxSpeed { get; set; }

        /// <summary>
        /// Holds four cubic coefficients, highest power first. Power reads indexes 0 to 3, so fewer
        /// than four entries throw.
        /// </summary>
        public double[] PolynomialCoefficientsForPower { get; set; }

        public FanControllerSettings ControllerSettings { get; set; }

        public ControlledFan(double maxSpeed, double[] powerCoeff, double nominalFanPower, FanControllerSettings controllerSettings) : base(nominalFanPower)
        {
            this.MaxSpeed = maxSpeed;

            this.PolynomialCoefficientsForPower = powerCoeff;

            this.IsControlled = true;

            this.ControllerSettings = controllerSettings;
        }

        public double Power(double ambient, double load)
        {
            double fanAnalogOutput = this.FanAnalogOutput(ambient, load);

            // Evaluates a x^3 + b x^2 + c x + d at the capped output x. For example, coefficients
            // {0, 0, 2, 1} at x = 0.5 give 2.
            return PolynomialCoefficientsForPower[0] * Math.Pow(fanAnalogOutput, 3) + PolynomialCoefficientsForPower[1] * Math.Pow(fanAnalogOutput, 2) + PolynomialCoefficientsForPower[2]*fanAnalogOutput + PolynomialCoefficientsForPower[3];
        }

        /// <summary>
        /// Power at the given load multiplied by scaling (1 for a single compressor; a tandem's
        /// total over its speed-controlled maximum displacement).
        /// </summary>
        public double Power(double ambient, double load, double scaling)
        {
            return Power(ambient, load) * scaling;
        }

        public int Speed(double ambient, double load)
        {
            // Math.Round uses banker's rounding, so a product of 724.5 becomes 724.
            return (int)Math.Round(FanAnalogOutput(ambient, load) * MaxSpeed);
        }

        public double FanAnalogOutput(double ambient, double load)
        {
            double result = 0;
            if (ControllerSettings == null)
                throw new Exception("Missing data");

            var ret = this.ControllerSettings.getRelativeFanSpeed(ambient, load);

            result = ret > this.ControllerSettings.MaxRelativeFanSpeed ? this.ControllerSettings.MaxRelativeFanSpeed : ret;

            return result;
        }
    }
}
