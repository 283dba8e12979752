/*
 * Holds one performance record as public fields: limits and settings, six coefficient arrays of
 * ten entries each, a status array, and envelope objects, with a shallow Clone.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.SelectObjects
{
    public class PerformanceData : ICloneable
    {
        public int index;
        public double disp;
        public double disp_total;
        public double maxpower;
        public double maxDisTemp;
        public double minps; // minimum suction pressure for performance data
        public double maxpr; // maximum pressure ratio for performance data
        public double minpdiff, minpd, maxpd;
        public CompressorType comp_typ;
        public CompressorSubType comp_sub_typ;
        public double rotind;
        public byte valid_data;
        public double[] coeffCap;
        public double[] coeffPel;
        public double[] coeffI;
        public double[] coeffMf;
        public double[] coeffK_VE2;
        public double[] coeffK_IE;
        public double MinimumSuperheat { get; set; }
        public double MinimumSuperheatRiskZone { get; set; }
        public int[] coeffStatus;
        public int speed;
        public int tempType;
        public double gasTemp;
        public double subcooling;
        public int frequence;
        public int status;
        public double gFactor;
        public double gFactor2;
        public double spare1;
        public CapacityControlObject CapControlData = null;
        public List<Envelope> envelopeList;
        public Envelope maxPowLine = null;
        public Envelope MaximumSuperheatEnvelope = null;
        public Envelope ControlledDischargeEnvelope = null;
        public Envelope WorkingLimitEnvelope = null;
        public int[] envHeaderIndexes;


        /// <summary>
        /// Allocates the coefficient and status arrays and an empty envelope list. The single
        /// Envelope fields and CapControlData stay null, so readers must check them before use.
        /// </summary>
        public PerformanceData()
        {
            coeffCap = new double[10];
            coeffPel = new double[10];
            coeffI = new double[10];
            coeffMf = new double[10];
            coeffK_VE2 = new double[10];
            coeffK_IE = new double[10];
            coeffStatus = new int[6];
            CapControlData = null;
            envelopeList = new List<Envelope>();
        }

        /// <summary>
        /// MemberwiseClone copies field values only, so the clone shares the coefficient arrays,
        /// the envelope list and the envelope objects with the original. An element changed through
        /// either object is seen by both.
        /// </summary>
        public object Clone() // shallow clone
        {
            return this.MemberwiseClone();
        }
    }
}
