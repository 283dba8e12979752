/*
 * Models two compressors working as one: a capacity-controlled member and a fixed-speed member
 * whose share drops out while IsFixSpeedRunning is false. Before each calculate it overwrites this
 * compressor's ten capacity and ten mass-flow coefficients with a displacement-weighted blend of
 * the two members, then hands off to the base calculation. The power and current overrides sum
 * both members. CapControlledComp and FixSpeedComp must be assigned before displacement,
 * MaxDisplacement, RequiredHzSpeed or the power and current overrides are used, since only
 * calculate and IsSynchronous check them for null.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class TandemCompressor : Compressor
    {
        /// <summary>
        /// Member indices given to the constructor; the copy constructor fills them from the source
        /// compressor's id_66or50 and id_33.
        /// </summary>
        public int singleCapCtrlCompIdx;
        public int singleFixSpeedCompIdx;

        public Compressor CapControlledComp { get; set; }
        public Compressor FixSpeedComp { get; set; }
        public bool IsFixSpeedRunning { get; set; }

        /// <summary>
        /// Passes 0 to the base for the two slots that become the member indices here, and starts
        /// with the fixed-speed compressor running.
        /// </summary>
        public TandemCompressor(string aName, int uniqueID, int performanceIndex, int singleCapCtrlCompIdx, int singleFixSpeedCompIdx,
          int aNonUniqueId, int idRoc, int elecIndex, int idDrawing2d, int idDrawing3d, int idDrawingPr,
          string introTextId, double capacityFactor, double powerFactor, double currentFactor, int standardConditions,
          string pssKey, string pdoKey, int pubStatus, int systemDesign)
            : base(aName, uniqueID, performanceIndex, 0, 0, aNonUniqueId, idRoc, elecIndex, idDrawing2d,
                idDrawing3d, idDrawingPr, introTextId, capacityFactor, powerFactor, currentFactor, standardConditions,
                pssKey, pdoKey, pubStatus, systemDesign)
        {
            this.singleCapCtrlCompIdx = singleCapCtrlCompIdx;
            this.singleFixSpeedCompIdx = singleFixSpeedCompIdx;
            this.IsFixSpeedRunning = true;
        }

        /// <summary>
        /// Copies identity, drawings and component data from an existing Compressor; the member
        /// compressors are not set here.
        /// </summary>
        public TandemCompressor(Compressor comp)
            : this(comp.modelName, comp.index, comp.bks_idx, comp.id_66or50, comp.id_33,
                comp.nonUniqueId, comp.mechInd, comp.elecInd, comp.idDraw2d, comp.idDraw3d,
                comp.idDrawPr, comp.idIntroText, comp.factor_cap, comp.factor_pel,
                comp.factor_i, comp.stdCond, comp.SparePartsKey, comp.DocumentationKey, comp.publicationStatus, comp.systemDesignCode)
        {
            this.Drawing2d = comp.Drawing2d;
            this.Drawing3d = comp.Drawing3d;
            this.PhotoRealismDrawing = comp.PhotoRealismDrawing;

            //copy data in Component
            this.family = comp.family;
            this.refrigerant = comp.refrigerant;
            this.powerSupply = comp.powerSupply;
            this.appRange = comp.appRange;
            this.MotorCodes = comp.MotorCodes;
            this.nominalVoltage = comp.nominalVoltage;
            this.isHlr = comp.isHlr;
            this.data = comp.data;
        }

        public override ErrorCode calculate(OpConditions conditions, ProductClass mode, bool shouldAdjustToRequirement)
        {
            if (CapControlledComp != null && FixSpeedComp != null)
            {
                // The flag is stored first so that displacement and the power and current
                // overrides use the same running state as the blended coefficients.
                IsFixSpeedRunning = conditions.IsFixSpeedRunning;
                // Without matching, the requested SpeedHz goes through the RequiredHzSpeed setter
                // to both this compressor and the capacity-controlled member.
                if (!conditions.matchRequirement)
                {
                    this.RequiredHzSpeed = conditions.SpeedHz;
                }

                // Both displacements are multiplied by 3600, so the factor cancels in
                // computeTandemCoeff's weights.
                for (int i = 0; i < 10; i++)
                {
                    data.coeffCap[i] = computeTandemCoeff(CapControlledComp.data.coeffCap[i], FixSpeedComp.data.coeffCap[i],
                        CapControlledComp.displacement() * 3600, conditions.IsFixSpeedRunning ? FixSpeedComp.displacement() * 3600 : 0);

                    data.coeffMf[i] = computeTandemCoeff(CapControlledComp.data.coeffMf[i], FixSpeedComp.data.coeffMf[i],
                        CapControlledComp.displacement() * 3600, conditions.IsFixSpeedRunning ? FixSpeedComp.displacement() * 3600 : 0);
                }
            }
            // Also runs when a member is missing, using whatever coefficients data already holds.
            return base.calculate(conditions, mode, shouldAdjustToRequirement);
        }

        /// <summary>
        /// Fixed-speed displacement counts only while IsFixSpeedRunning is true, whereas
        /// MaxDisplacement below always adds both members.
        /// </summary>
        public override double displacement()
        {
            return CapControlledComp.displacement() + (IsFixSpeedRunning ? FixSpeedComp.displacement() : 0);
        }

        public override double MaxDisplacement
        {
            get
            {
                return CapControlledComp.MaxDisplacement + FixSpeedComp.MaxDisplacement;
            }
        }


        /// <summary>
        /// Displacement-weighted mean. With 10 for the capacity-controlled member and 30 for the
        /// fixed-speed one, the result is 0.25·coeCapCtrl + 0.75·coeFixSpeed; with the fixed-speed
        /// member stopped (0) it equals coeCapCtrl.
        /// </summary>
        private double computeTandemCoeff(double coeCapCtrl, double coeFixSpeed,
            double displCapCtrl, double displFixSpeed)
        {
            double coeffCTandem = (displFixSpeed / (displFixSpeed + displCapCtrl)) * coeFixSpeed +
                           (displCapCtrl / (displFixSpeed + displCapCtrl)) * coeCapCtrl;

            return coeffCTandem;
        }

        public override Boolean IsSynchronous()
        {
            if (CapControlledComp != null)
                return CapControlledComp.IsSynchronous();
            else
                return base.IsSynchronous();
        }

        /// <summary>
        /// Power per member comes from its own coefficients and speed ratio: RequiredRpmSpeed/3000
        /// for the capacity-controlled member, and NominalSpeed/3000 for the fixed-speed member,
        /// which counts only while running.
        /// </summary>
        protected override double computePowerForValidDataNine(double pv1, double pv2, double ip_rp)
        {
            double powerPart1 = powerEquationForValidDataNine(CapControlledComp.data.coeffPel, pv1, pv2, ip_rp, CapControlledComp.RequiredRpmSpeed / 3000);
            double powerPart2 = IsFixSpeedRunning ? powerEquationForValidDataNine(FixSpeedComp.data.coeffPel, pv1, pv2, ip_rp, FixSpeedComp.NominalSpeed / 3000) : 0;
            return powerPart1 + powerPart2;
        }

        /// <summary>
        /// Current is summed the same way, each member's current computed from its own power
        /// divided by 1000.
        /// </summary>
        protected override double computeCurrentIntensityForValidDataNine(double pv1, double pv2, double ip_rp)
        {
            double powerCompressor1 = powerEquationForValidDataNine(CapControlledComp.data.coeffPel, pv1, pv2, ip_rp, CapControlledComp.RequiredRpmSpeed / 3000);
            double powerCompressor2 = IsFixSpeedRunning ? powerEquationForValidDataNine(FixSpeedComp.data.coeffPel, pv1, pv2, ip_rp, FixSpeedComp.NominalSpeed / 3000) : 0;

            double intensityPart1 = currentEquationForValidDataNine(CapControlledComp.data.coeffI, powerCompressor1 / 1000, CapControlledComp.RequiredRpmSpeed / 3000);
            double intensityPart2 = IsFixSpeedRunning ? currentEquationForValidDataNine(FixSpeedComp.data.coeffI, powerCompressor2 / 1000, FixSpeedComp.NominalSpeed / 3000) : 0;

            return intensityPart1 + intensityPart2;
        }

        /// <summary>
        /// Setting the speed also sets it on CapControlledComp, which must therefore be assigned
        /// first; the fixed-speed member keeps its own speed.
        /// </summary>
        public override double RequiredHzSpeed
        {
            set
            {
                base.RequiredHzSpeed = value;
                CapControlledComp.RequiredHzSpeed = value;
            }
            get
            {
                return base.RequiredHzSpeed;
            }
        }
    }
}
