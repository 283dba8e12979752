/*
 * Holds a fixed nominal fan power, which Power returns only while IsControlled is false (the
 * constructor's setting) and otherwise throws.
 */
using System;

namespace SelectBusiness.SelectObjects
{
	public class Fan
	{
        protected double _nominalFanPower;
        public bool IsControlled { get; set; }
        public Fan(double fanPower)
        {
            IsControlled = false;
            _nominalFanPower = fanPower;
        }
        public double Power()
        {
            if (IsControlled)
                throw new Exception("Fan is controlled and vary faunction of amb and load");
            return _nominalFanPower;
        }
    }
}
