/*
 * Declares the system contract and an abstract base that leaves every member abstract except
 * calculatePackItemData. That method walks a list of pack items and drives each item's comp
 * through calculate or getEndSpeed, then reads capacity, power, mass flow, discharge temperature
 * and heat rejection back through getValue into the item's fields. The low-temperature side and
 * the medium-temperature/parallel sides take separate branches, and on the low side scroll and
 * non-scroll variable compressors differ. comp keeps the results of its latest call, so each
 * getValue read must come before the next calculate or getEndSpeed call on the same comp.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;


namespace R744SystemCore
{
    /// <summary>
    /// Inside namespace R744SystemCore the simple name System binds to this interface, so a
    /// namespace-qualified name such as System.String written inside this namespace would need
    /// global:: to reach the framework namespace.
    /// </summary>
    public interface System
    {
        void calculateOverAllSystem();

        void calculateSide(Side side, OpConditions conditions);

        void ignoreSide(Side side, bool value);

        bool isSideIgnored(Side side);

        void AssignSidePack(Side side, List<PackItem> pack);

        double Value(OutputParameters param, Side side);

        void AdjustPackItemToRequirement(PackItem pack, OpConditions condition, double value, ComputationBasis comp);

        ErrorCode calculatePackItemData(List<PackItem> pack, OpConditions cond, Side side);
    }

    public abstract class AbstractSystem : System
    {
 
        public abstract void calculateOverAllSystem();

        public abstract void calculateSide(Side side, OpConditions conditions);
 
        public abstract void ignoreSide(Side side, bool value);

        public abstract bool isSideIgnored(Side side);

        public abstract void AssignSidePack(Side side, List<PackItem> pack);

        public abstract double Value(OutputParameters param, Side side);


        public abstract void AdjustPackItemToRequirement(PackItem pack, OpConditions condition, double value, ComputationBasis comp);

        /// <summary>
        /// Fills capacity, speed range, mass flow, discharge temperature, heat rejection and power
        /// for each pack item on the given side. Null items are skipped, an empty list returns
        /// NoError, and items whose packType is Unknown are left unchanged. Only the error of the last
        /// failing item is returned; earlier failures can be seen only on each item's own
        /// ErrorCode.
        /// </summary>
        public ErrorCode calculatePackItemData(List<PackItem> packList, OpConditions cond, Side side)
        {
            // Each failing item overwrites retVal and a later success never resets it, so the
            // result is the last failure's code or NoError.
            var retVal = ErrorCode.NoError;
            // Side has three values and all are handled, but a value cast from outside that range
            // matches neither branch and returns NoError with no item touched.
            if (side == Side.LowTemp)
            {
                // packList must not be null, since enumerating a null list throws before anything
                // is calculated.
                foreach (var packItem in packList)
                {
                    // Null entries are skipped without affecting retVal.
                    if (packItem != null)
                    {
                        if (packItem.packType == PackType.Variable)
                        {
                            // A scroll item is calculated once at full loading, with no end-speed
                            // sweep; its minimum values are derived from that single result
                            // further down.
                            if (packItem.compType == CompressorFam.Scroll)
                            {
                                packItem.comp.requiredLoading = 100;
                                packItem.ErrorCode = packItem.comp.calculate(cond, default(ProductClass), false);
                            }
                            else
                            {
                                // getEndSpeed is called with -1 and then 1, and after each call
                                // comp's RequiredHzSpeed and getValue describe the end just
                                // computed, so the minimum values must be captured before the
                                // second call replaces them.
                                packItem.ErrorCode = packItem.comp.getEndSpeed(cond, default(ProductClass), -1);
                                if (packItem.ErrorCode < ErrorCode.FirstFatalError)
                                {
                                    // Unlike the medium-temperature branch, RequiredHzSpeed and
                                    // requiredLoading are not preset here, so comp's existing
                                    // values stand.
                                    packItem.minCapacity = packItem.comp.getValue(Params.Capacity);
                                    packItem.minSpeed = packItem.comp.RequiredHzSpeed;
                                    // The high speed end's code is kept as well, so a failure
                                    // there takes the failure branch below.
                                    packItem.ErrorCode = packItem.comp.getEndSpeed(cond, default(ProductClass), 1);
                                }
                            }

                            // Codes below FirstFatalError count as usable results; this relies on
                            // the declared order of ErrorCode values.
                            if (packItem.ErrorCode < ErrorCode.FirstFatalError)
                            {
                                if (packItem.compType == CompressorFam.Scroll)
                                {
                                    // A tenth of the full-load point just calculated, so 50 gives a
                                    // minimum of 5.
                                    packItem.minCapacity = packItem.comp.getValue(Params.Capacity) * 0.1;
                                    // The scroll speed range is fixed at 10 to 100 rather than
                                    // read from comp, with speedload at the top end.
                                    packItem.maxSpeed = 100;
                                    packItem.speedload = 100;
                                    packItem.minSpeed = 10;
                                }
                                else
                                {
                                    // After the second getEndSpeed call RequiredHzSpeed holds the
                                    // high end, so maxSpeed and speedload take that value.
                                    packItem.maxSpeed = packItem.comp.RequiredHzSpeed;
                                    packItem.speedload = packItem.maxSpeed;
                                }
                                // These read comp's latest result: the full-load calculate for
                                // scroll, otherwise the high speed end.
                                packItem.maxCapacity = packItem.comp.getValue(Params.Capacity);
                                packItem.maxPower = packItem.comp.getValue(Params.Power);
                                // Mass flow is scaled down by 1000, so 250 from comp is stored as
                                // 0.25.
                                packItem.maxMassflow = packItem.comp.getValue(Params.MassFlow) / 1000;
                                packItem.maxDischTemp = packItem.comp.getValue(Params.DischargeTemp);
                                packItem.maxHeatRejection = packItem.comp.getValue(Params.HeatRejection);

                                // Current operating values start equal to the maxima.
                                packItem.capacity = packItem.maxCapacity;
                                packItem.dischargeTemp = packItem.maxDischTemp;
                                packItem.heatRejection = packItem.maxHeatRejection;
                                packItem.massFlow = packItem.maxMassflow;
                                packItem.power = packItem.maxPower;
                            }
                            else
                            {
                                // Only maxCapacity and speedload are cleared here; minCapacity and
                                // minSpeed from a successful low-end call, and current values from
                                // earlier runs, stay as they were.
                                packItem.maxCapacity = 0;
                                packItem.speedload = 0;
                                retVal = packItem.ErrorCode;
                            }
                        }
                        else if (packItem.packType == PackType.Fixed)
                        {
                            // Fixed items get one calculate call and only their current values are
                            // filled; no min or max fields are set.
                            packItem.ErrorCode = packItem.comp.calculate(cond, default(ProductClass), false);
                            if (packItem.ErrorCode < ErrorCode.FirstFatalError)
                            {
                                packItem.capacity = packItem.comp.getValue(Params.Capacity);
                                packItem.massFlow = packItem.comp.getValue(Params.MassFlow) / 1000;
                                packItem.dischargeTemp = packItem.comp.getValue(Params.DischargeTemp);
                                packItem.heatRejection = packItem.comp.getValue(Params.HeatRejection);
                                packItem.power = packItem.comp.getValue(Params.Power);
                            }
                            else
                            {
                                // power and the max fields are left as they were on failure.
                                packItem.capacity = 0;
                                packItem.massFlow = 0;
                                packItem.dischargeTemp = 0;
                                packItem.heatRejection = 0;
                                retVal = packItem.ErrorCode;
                            }
                        }
                    }
                }
            }
            else if (side == Side.MediumTemp || side == Side.ParallelComp)
            {
                foreach (var packItem in packList)
                {
                    if (packItem != null)
                    {
                        if (packItem.packType == PackType.Variable)
                        {
                            // Speed 70 and loading 100 are preset before the low-end call;
                            // whatever RequiredHzSpeed holds after that call becomes minSpeed.
                            packItem.comp.RequiredHzSpeed = 70;
                            packItem.comp.requiredLoading = 100;
                            packItem.ErrorCode = packItem.comp.getEndSpeed(cond, default(ProductClass), -1);
                            if (packItem.ErrorCode < ErrorCode.FirstFatalError)
                            {
                                packItem.minCapacity = packItem.comp.getValue(Params.Capacity);
                                packItem.minSpeed = packItem.comp.RequiredHzSpeed;
                                // The high speed end's code is kept as well, so a failure there
                                // clears the item below.
                                packItem.ErrorCode = packItem.comp.getEndSpeed(cond, default(ProductClass), 1);
                            }
                            // This check also catches a failed low-end call, because ErrorCode
                            // then still holds the code from the -1 call.
                            if (packItem.ErrorCode < ErrorCode.FirstFatalError)
                            {
                                packItem.maxCapacity = packItem.comp.getValue(Params.Capacity);
                                packItem.maxSpeed = packItem.comp.RequiredHzSpeed;
                                packItem.maxDischTemp = packItem.comp.getValue(Params.DischargeTemp);
                                packItem.maxMassflow = packItem.comp.getValue(Params.MassFlow) / 1000;
                                packItem.maxHeatRejection = packItem.comp.getValue(Params.HeatRejection);

                                packItem.heatRejection = packItem.maxHeatRejection;
                                packItem.capacity = packItem.maxCapacity;
                                packItem.dischargeTemp = packItem.maxDischTemp;
                                // speedload equals maxSpeed here, both taken from the high end.
                                packItem.speedload = packItem.comp.RequiredHzSpeed;
                                packItem.massFlow = packItem.maxMassflow;
                                // maxPower is copied from power rather than read separately, so
                                // the two always match after success.
                                packItem.power = packItem.comp.getValue(Params.Power);
                                packItem.maxPower = packItem.power;
                            }
                            else
                            {
                                // dischargeTemp, heatRejection, maxDischTemp and maxHeatRejection
                                // are not cleared on this path.
                                packItem.capacity = 0;
                                packItem.massFlow = 0;
                                packItem.maxCapacity = 0;
                                packItem.minCapacity = 0;
                                packItem.speedload = 0;
                                packItem.maxMassflow = 0;
                                packItem.power = 0;
                                packItem.maxPower = 0;
                                retVal = packItem.ErrorCode;
                            }
                        }
                        else if (packItem.packType == PackType.Fixed)
                        {
                            // Fixed items follow the same single-calculate handling as on the
                            // low-temperature side.
                            packItem.ErrorCode = packItem.comp.calculate(cond, default(ProductClass), false);
                            if (packItem.ErrorCode < ErrorCode.FirstFatalError)
                            {
                                packItem.capacity = packItem.comp.getValue(Params.Capacity);
                                packItem.massFlow = packItem.comp.getValue(Params.MassFlow) / 1000;
                                packItem.dischargeTemp = packItem.comp.getValue(Params.DischargeTemp);
                                packItem.heatRejection = packItem.comp.getValue(Params.HeatRejection);
                                packItem.power = packItem.comp.getValue(Params.Power);
                            }
                            else
                            {
                                packItem.capacity = 0;
                                packItem.massFlow = 0;
                                packItem.dischargeTemp = 0;
                                packItem.heatRejection = 0;
                                retVal = packItem.ErrorCode;
                            }
                        }
                    }
                }
            }
            // Callers that need every failure must inspect each item's ErrorCode, since only one
            // code comes back here.
            return retVal;
        }
    }
}
