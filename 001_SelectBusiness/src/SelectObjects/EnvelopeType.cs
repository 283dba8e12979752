/*
 * Holds an envelope's header: its name, index, control code, SGR flag, gas temperature and
 * subcooling. Envelope reads control to classify and name the envelope.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class EnvelopeType
    {
        public string name { get; set; }
        public Int32 index { get; set; }
        public Int32 control { get; set; }
        public Boolean SGR { get; set; }
        public double gastemp { get; set; }
        public double subcool { get; set; }
        public EnvelopeType(string aName, int anID, int aControlCode, bool isSGR, double aGasTemp, double subcooling)
        {
            this.name = aName;
            this.index = anID;
            this.control = aControlCode;
            this.SGR = isSGR;
            this.gastemp = aGasTemp;
            this.subcool = subcooling;
        }
        public static int[] FanTypes
        {
            get
            {
                // A new array is built on each call. These codes equal EnvelopeNameStringType
                // values 2, 4, 8, 9, 16 and 23, and AdditionalCoolingRequired covers all of them
                // except 23.
                int[] rv = { 2, 4, 8, 9, 16, 23 }; // cond fan/ workinglimit and fan/ lowcond evap press 
                return rv;
            }
        }
    }


}
