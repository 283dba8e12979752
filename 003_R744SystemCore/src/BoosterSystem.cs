/*
 * Models a booster refrigeration system that can run subcritical or transcritical, with
 * low-temperature, medium-temperature and optional parallel-compression compressor packs. It
 * derives cycle state points from InputParameters through Refrigerant property calls, turns the
 * required evaporator capacities into refrigerant mass flows, sizes each side's fixed and variable
 * PackItem objects to those needs, and aggregates capacity, power, COP, gas cooler and heat
 * recovery loads for Value to report. All results live in shared fields, so call order matters:
 * calculateSide(MediumTemp) reads mtReqPackCapacity, which only computeMassFlow (run by
 * getMTConditions) sets, and computeMassFlow reads the LT packs' current capacities, so LT sizing
 * has to come first. calculateOverAllSystem sizes the parallel packs with pcConditions, which only
 * getPCConditions sets, copying from mtConditions. Pack sizing writes straight into the PackItem
 * objects held in the lists given to AssignSidePack.
 */
using SelectBusiness.SelectObjects;
using System;
using System.Collections.Generic;

namespace R744SystemCore
{
    public partial class BoosterSystem : AbstractSystem
    {
        /// <summary>
        /// Set at the end of computeTemperatures from p1_p_B at the MT evaporating temperature;
        /// nothing in this class reads it back.
        /// </summary>
        public double mtEvapPre;
        /// <summary>
        /// Copied once from the refrigerant in the constructor. isSubcritical and isTranscritical
        /// compare the gas cooler or condensing pressure against it with strict inequalities, so at
        /// exactly this pressure both return false and the code takes the non-transcritical
        /// branches.
        /// </summary>
        public double critPressure;

        /// <summary>
        /// Replacing the inputs takes effect at the next computeTemperatures call; fields already
        /// derived from the old inputs keep their values until then.
        /// </summary>
        public InputParameters ProgramInput { get => programInput; set => programInput = value; }

        /// <summary>
        /// Starts with three empty pack lists, so every pack getter returns null until
        /// AssignSidePack supplies packs. Both condition objects get their defaults here.
        /// </summary>
        public BoosterSystem(Refrigerant refrig , InputParameters param )
    {
      refrigerant = refrig;
      programInput = param;
      isValidRefrigerant = refrig.isCO2;
      critPressure = refrig.critPress;
      listLTSide = new List<PackItem>();
      listMTSide = new List<PackItem>();
      listParallelSide = new List<PackItem>();
      loadDefaultConditions();
        }

    /// <summary>
    /// restart new selection
    /// </summary>
    public void resetSelection()
    {
      // Clears the lists in place. Because AssignSidePack stores the caller's list objects, this
      // also empties the caller's lists.
      listLTSide.Clear();
      listMTSide.Clear();
      listParallelSide.Clear();
    }

    /// <summary>
    /// Fills ltConditions with default operating values. mtConditions is then built from it with
    /// the OpConditions copy constructor, so it starts from the same values and overrides only
    /// condensing-temperature use, cool gas temperature and liquid use.
    /// </summary>
    public void loadDefaultConditions()
    {
      ltConditions = new OpConditions();
      ltConditions.useEvapTemp = true;
      ltConditions.useCondTemp = true;
      ltConditions.Subcooling = 5d;
      ltConditions.EvaporatingTemperature = -10d;
      ltConditions.CondensingTemperature = 40d;
      ltConditions.Superheat = 10d;
      ltConditions.useSGR = true;
      ltConditions.useAll = true;
      ltConditions.useLiq = false;
      ltConditions.advanced = false;
      ltConditions.ambient = 32d;
      ltConditions.matchRequirement = true;
      ltConditions.percentLoaded = 100;
      ltConditions.SpeedHz = 50d;
      ltConditions.RequiredCapacity = 10d;
      mtConditions = new OpConditions(ltConditions);
      mtConditions.useCondTemp = false;
      mtConditions.CoolGasTemperature = 25d;
      mtConditions.useLiq = true;
    }

    /// <summary>
    /// Compute all temperatures
    /// </summary>
    private void computeTemperatures()
    {
      // Each state point is a temperature tN and enthalpy hN. This method derives them from the
      // inputs alone, and computeMassFlow and getLTConditions call it first so that later flow
      // math uses current inputs.
      lowPress = refrigerant.p1_p_D(programInput.LT_EvaporatingTemperature);
      medPress = refrigerant.p1_p_D(programInput.MT_EvaporatingTemperature);
      highPress = programInput.GasCoolerOrCondensingPressure;
      double receiverBubbleTemp = refrigerant.p1_t_B(programInput.ReceiverAbsPresssure);
      t4 = programInput.CoolGasOrLiquidTemperature;
            // The gas cooler or condenser outlet enthalpy comes from p1_h_V above the critical
            // pressure and from p1_h_L otherwise, including at exactly the critical pressure.
            if (isTranscritical())
                h4 = refrigerant.p1_h_V(programInput.CoolGasOrLiquidTemperature, highPress);
            else
                h4 = refrigerant.p1_h_L(programInput.CoolGasOrLiquidTemperature, highPress);
      t5 = refrigerant.p1_t_D(programInput.ReceiverAbsPresssure);
      // Both receiver enthalpies are evaluated 0.1 K above the temperature taken at receiver
      // pressure, keeping the p1_h_V call on the vapour side of that temperature.
      h5 = refrigerant.p1_h_V(t5 + 0.1, programInput.ReceiverAbsPresssure);
      h6 = refrigerant.p1_h_V(receiverBubbleTemp + 0.1, programInput.ReceiverAbsPresssure);
      t7 = refrigerant.p1_t_B(programInput.ReceiverAbsPresssure);
      h7 = refrigerant.p1_h_L(t7, programInput.ReceiverAbsPresssure);
      t8 = programInput.MT_EvaporatingTemperature;
      t6 = t8;
      // The MT evaporator outlet is the evaporating temperature plus evaporator superheat, and the
      // MT suction point adds suction superheat on top. Example: -8 + 5 = -3, then -3 + 10 = 7.
      t9 = t8 + programInput.MT_EvaporatorSuperHeat;
      h9 = refrigerant.p1_h_V(t9, medPress);
      t10 = t9 + programInput.MT_SuctionSuperHeat;
      h10 = refrigerant.p1_h_V(t10, medPress);
      // Liquid leaving the receiver is cooled by LT_HXSubCooling before it feeds the LT
      // evaporators. Its enthalpy h11 sets the LT evaporator enthalpy rise h13 - h11.
      t11 = t7 - programInput.LT_HXSubCooling;
      h11 = refrigerant.p1_h_L(t11, programInput.ReceiverAbsPresssure);
      t12 = programInput.LT_EvaporatingTemperature;
      t13 = programInput.LT_EvaporatingTemperature + programInput.LT_EvaporatorSuperHeat;
      h13 = refrigerant.p1_h_V(t13, lowPress);
      t14 = t13 + programInput.LT_SuctionSuperHeat;
      h14 = refrigerant.p1_h_V(t14, lowPress);
      // The LT suction gas picks up exactly the enthalpy the liquid lost in the subcooler, per
      // unit of the same LT flow. Example: h14 = 430, h7 = 200, h11 = 190 gives h15 = 440.
      h15 = h14 + (h7 - h11);
      // t15 is handed to the LT compressors as their suction gas return temperature in
      // getLTConditions.
      t15 = refrigerant.p1_t_vH(lowPress, h15);
      mtEvapPre = refrigerant.p1_p_B(programInput.MT_EvaporatingTemperature);
    }

    /// <summary>
    /// Perform all mass-flow computations for a booster system that starts with the low-temperature side, then the compressor and finishes with the medium temperature part.
    /// </summary>
    private void computeMassFlow()
    {
      // Reads the packs' current capacity and flow values, so the LT packs have to be adjusted
      // before this runs. Otherwise mflt reflects stale pack data.
      PackItem packItem1 = getLTVariablePack();
      PackItem packItem2 = getLTFixedPack();
      PackItem packItem3 = getMTVariablePack();
      PackItem packItem4 = getMTFixedPack();
      double ltPackCapacity = 0.0;
      mflt = 0.0;
      mfltTotalAvailable = 0.0;
      // Evaluated before the state points are refreshed, but it depends only on the ignore flag,
      // the PC list and the ratio input.
      double parallelRatio = determineRatio4ParallelCompression();
      computeTemperatures();
      double hFixedLtDischarge = 0.0;
      double hVariableLtDischarge = 0.0;
      double mfVariableLt = 0.0;
      double ltPackMaxPower = 0.0;
      double ltPackMaxCapacity = 0.0;
      // LT capacity counts the fixed pack by quantity plus the variable pack at its current
      // running capacity. Available flow uses the variable pack's maximum flow instead.
      if (!isSideIgnored(Side.LowTemp))
      {
        if (packItem2 != null)
        {
          ltPackCapacity = packItem2.getCapacityByQuantity();
          mfltTotalAvailable = packItem2.getMassFlowByQuantity();
          hFixedLtDischarge = refrigerant.p1_h_V(packItem2.dischargeTemp, medPress);
          ltPackMaxPower = packItem2.getPowerByQuantity();
          ltPackMaxCapacity = ltPackCapacity;
        }
        if (packItem1 != null)
        {
          ltPackCapacity += packItem1.capacity;
          mfltTotalAvailable += packItem1.maxMassflow;
          hVariableLtDischarge = refrigerant.p1_h_V(packItem1.dischargeTemp, medPress);
          mfVariableLt = packItem1.massFlow;
          ltPackMaxPower += packItem1.maxPower;
          ltPackMaxCapacity += packItem1.maxCapacity;
        }
        // The LT packs may hold more capacity than required. The delivered capacity is scaled down
        // by the required/installed ratio, capped at 1, so surplus packs do not inflate the flow.
        double reducedCyclingFactor = computeCyclingFactor(programInput.LT_RequiredEvapCapacity, ltPackCapacity);
        double ltDeliveredCapacity = ltPackCapacity * reducedCyclingFactor;
        // Example: 10 delivered over h13 - h11 = 430 - 190 = 240 gives mflt of about 0.0417.
        mflt = ltDeliveredCapacity / (h13 - h11);
        // The LT discharge enthalpy is a mass-weighted mix: the variable pack's own massFlow at
        // its discharge enthalpy, and the rest of mflt at the fixed pack's discharge enthalpy.
        // Example: mflt 0.05, variable 0.02 at 470, fixed at 460 gives (9.4 + 13.8) / 0.05 = 464.
        h16 = (mfVariableLt * hVariableLtDischarge + (mflt - mfVariableLt) * hFixedLtDischarge) / mflt;
        t16 = refrigerant.p1_dfentha(medPress, 0.0, h16);
      }
      else
      {
        // With the LT side ignored, h16 and t16 keep whatever values a previous run left.
        mflt = 0.0;
        mfltTotalAvailable = 0.0;
      }
      // Subcooler duty is the liquid enthalpy drop from h7 to h11 times the LT flow.
      hx_load = (h7 - h11) * mflt;
      // With no fixed MT pack the MT load is the raw requirement. With one, it is the requirement
      // capped at the installed MT capacity.
      if (packItem4 == null)
      {
        med_load = programInput.MT_RequiredEvapCapacity;
      }
      else
      {
        // mtQ is a field but is rebuilt here on every pass through this branch: fixed capacity by
        // quantity plus the variable pack's current capacity.
        if (packItem4 != null)
          mtQ = packItem4.getCapacityByQuantity();
        if (packItem3 != null)
          mtQ += packItem3.capacity;
        // The fallback avoids dividing by zero below. With a zero requirement, mtQ becomes 1 and
        // the load factor becomes 0, so med_load ends up 0.
        if (mtQ <= 0.0)
          mtQ = programInput.MT_RequiredEvapCapacity == 0.0 ? 1.0 : programInput.MT_RequiredEvapCapacity;
        // Example: requirement 30 and mtQ 40 give factor 0.75 and med_load 30. Requirement 50 and
        // mtQ 40 cap the factor at 1, giving med_load 40.
        double mtLoadFactor = programInput.MT_RequiredEvapCapacity / mtQ;
        if (mtLoadFactor > 1.0)
          mtLoadFactor = 1.0;
        med_load = mtQ * mtLoadFactor;
      }
      // MT evaporator flow takes receiver liquid at h7 up to the MT evaporator outlet h9.
      mfmt = med_load / (h9 - h7);
      // mfl is all the liquid drawn from the receiver, feeding both the MT and LT evaporators.
      mfl = mfmt + mflt;
      mfv = 0.0;
      // Receiver energy balance (mfl + mfv)·h4 = mfl·h7 + mfv·h5 gives the flash vapour. When h4
      // is not above h7 the inflow is already liquid enough and no flash gas forms. Example: mfl
      // 1, h4 280, h7 200, h5 430 gives 80 / 150 = 0.533.
      if (h4 > h7)
        mfv = mfl * (h4 - h7) / (h5 - h4);
      mfSum = mfv + mfl;
      t10 = t9 + programInput.MT_SuctionSuperHeat;
      h10 = refrigerant.p1_h_V(t10, medPress);
      // Desuperheating lowers the mixed LT discharge temperature t16 by DeSuperHeating kelvin
      // before it joins the MT suction.
      t17 = t16 - programInput.DeSuperHeating;
      h17 = refrigerant.p1_h_V(t17, medPress);
      // t18 is what Value reports as the condensing temperature.
      t18 = refrigerant.p1_t_D(programInput.GasCoolerOrCondensingPressure);
      h6 = refrigerant.p1_h_V(t7 + 0.1, programInput.ReceiverAbsPresssure);
      // When the LT side runs, the MT suction mix and the required MT pack capacity use the LT
      // packs' full available flow rather than the demanded flow. The demanded-flow version goes
      // into h1_aver below.
      if (!isSideIgnored(Side.LowTemp) && mfltTotalAvailable > 0.0)
      {
        // Heat removed by the desuperheater on the demanded LT flow.
        desup_load = (h16 - h17) * mflt;
        // Suction line gains are the suction superheat enthalpy rises on both sides, each times
        // its own flow.
        suctLineLosses = (h14 - h13) * mflt + (h10 - h9) * mfmt;
        double mflAvailable = mfmt + mfltTotalAvailable;
        double mfvAvailable = 0.0;
        // Same receiver balance as for mfv, applied to the available liquid flow.
        if (h4 > h7)
          mfvAvailable = mflAvailable * (h4 - h7) / (h5 - h4);
        double mfSumAvailable = mfvAvailable + mflAvailable;
        // The denominator reduces to mflAvailable + mfvAvailable*parallelRatio minus the parallel
        // share: mfSumAvailable - mfvAvailable*parallelRatio = mflAvailable + mfvAvailable*(1 -
        // parallelRatio). So only the flash vapour left over after parallel compression mixes into
        // the MT suction. Example: mflAvailable=1, mfvAvailable=0.4, parallelRatio=0.25 gives 1.3.
        h1 = (mfmt * h10 + mfltTotalAvailable * h17 + (mfvAvailable - mfvAvailable * parallelRatio) * h6) / (mfSumAvailable - (mfvAvailable - (mfvAvailable - mfvAvailable * parallelRatio)));
        // The required MT pack capacity is the flow that reaches the MT packs (everything except
        // the parallel share of flash vapour) times the enthalpy rise from the gas cooler outlet
        // h4 to the pack inlet h1.
        mtReqPackCapacity = (mfSumAvailable - (mfvAvailable - (mfvAvailable - mfvAvailable * parallelRatio))) * (h1 - h4);
      }
      else
      {
        // Used when the LT side is ignored or the LT packs offer no flow. Flash vapour then enters
        // the MT suction at h5 instead of h6, and only the MT suction line adds losses.
        desup_load = 0.0;
        suctLineLosses = (h10 - h9) * mfmt;
        h1 = (mfmt * h10 + mfv * h5) / (mfSum - (mfv - (mfv - mfv * parallelRatio)));
        mtReqPackCapacity = (mfSum - (mfv - (mfv - mfv * parallelRatio))) * (h1 - h4);
      }
      // The averaged inlet state uses demanded rather than available LT flow.
      // computeAverageMTPackCapacity and hasReachedAvgSuperheatLowerLimit consume t1_aver.
      h1_aver = computeAverageEnthalpyAtMTPackInlet();
      t1 = refrigerant.p1_dfentha(medPress, 0.0, h1);
      t1_aver = refrigerant.p1_dfentha(medPress, 0.0, h1_aver);
    }

    /// <summary>
    /// Returns the parallel share of flash vapour as a fraction: ParallelCompressionRatio 25 gives
    /// 0.25. It is 0 whenever the PC side is ignored (its default) or has no packs.
    /// </summary>
    private double determineRatio4ParallelCompression()
    {
      double ratio = 0.0;
      if (!isSideIgnored(Side.ParallelComp) && listParallelSide.Count > 0)
        ratio = programInput.ParallelCompressionRatio / 100.0;
      return ratio;
    }

    /// <summary>
    /// Gets the low temperature condition.
    /// </summary>
    /// <returns></returns>
    public OpConditions getLTConditions()
    {
      // Refreshes the state points and then reconfigures the shared ltConditions for the LT
      // compressors. Their condensing temperature is the MT evaporating temperature, their liquid
      // is the subcooled liquid t11, and their suction is t15. The returned object is the field
      // itself, so later calls overwrite what callers hold.
      computeTemperatures();
      ltConditions.SuctionGasReturnTemperature = t15;
      ltConditions.EvaporatingTemperature = programInput.LT_EvaporatingTemperature;
      ltConditions.CondensingTemperature = programInput.MT_EvaporatingTemperature;
      ltConditions.useLiq = true;
      ltConditions.LiquidTemperature = t11;
      ltConditions.Subcooling = 0.0;
      ltConditions.UsefulSuperheat = programInput.LT_EvaporatorSuperHeat;
      ltConditions.useAll = false;
      ltConditions.advanced = true;
      ltConditions.percentLoaded = 100;
      ltConditions.SpeedHz = 50.0;
      ltConditions.calculateCycle(refrigerant);
      return ltConditions;
    }

    /// <summary>
    /// Gets the medium temperature condition.
    /// </summary>
    /// <returns></returns>
    public OpConditions getMTConditions()
    {
      // Runs the full mass-flow balance, which also sets mtReqPackCapacity for
      // calculateSide(MediumTemp). The LT packs have to be adjusted before this call.
      computeMassFlow();
      mtConditions.CondensingPressure = programInput.GasCoolerOrCondensingPressure;
      mtConditions.EvaporatingTemperature = t8;
      // Cool gas and liquid temperatures are zeroed so that only the one matching the pressure
      // regime carries t4 into calculateCycle.
      mtConditions.CoolGasTemperature = 0.0;
      mtConditions.LiquidTemperature = 0.0;
      mtConditions.satDis = 0.0;
      mtConditions.satSub = 0.0;
      mtConditions.satSuc = 0.0;
            if (isTranscritical())
                mtConditions.CoolGasTemperature = t4;
            else
                mtConditions.LiquidTemperature = t4;
            // The MT compressors' suction return temperature is t1, the mixed inlet state built
            // from the available flows.
            mtConditions.SuctionGasReturnTemperature = t1;
      mtConditions.useSGR = true;
      mtConditions.useAll = true;
      mtConditions.calculateCycle(refrigerant);
      return mtConditions;
    }

    /// <summary>
    /// Gets the parallel compression condition.
    /// </summary>
    /// <returns></returns>
    public OpConditions getPCConditions()
    {
      // A fresh copy of mtConditions on each call, so it reflects the last getMTConditions. The
      // parallel compressors draw from the receiver, so their evaporating temperature is taken at
      // receiver pressure with the PC suction superheat.
      pcConditions = new OpConditions(mtConditions);
      pcConditions.useSGR = false;
      pcConditions.CoolGasTemperature = programInput.CoolGasOrLiquidTemperature;
      pcConditions.CondensingPressure = programInput.GasCoolerOrCondensingPressure;
      pcConditions.EvaporatingTemperature = refrigerant.p1_t_B(programInput.ReceiverAbsPresssure);
      pcConditions.Superheat = programInput.PC_SuctionSuperHeat;
      pcConditions.calculateCycle(refrigerant);
      return pcConditions;
    }

    private void resetValues()
    {
      ltCapacity = 0.0;
      ltPackPower = 0.0;
      ltCOP = 0.0;
      ltAvailableCapacity = 0.0;
      ltPercentRequired = 0.0;
      hx_load = 0.0;
      mflt = 0.0;
      desup_load = 0.0;
      suctLineLosses = 0.0;
      overallCOP = 0.0;
    }

    /// <summary>
    /// Gets a low temperature fixed pack item if exists.
    /// </summary>
    /// <returns></returns>
    public PackItem getLTFixedPack()
    {
      // Returns the first non-null fixed pack in the LT list, or null. Any further fixed packs in
      // the list are ignored by every calculation that uses this getter.
      PackItem packItem = null;
      foreach (PackItem packItem1 in listLTSide)
      {
        if (packItem1 != null && packItem1.packType == PackType.Fixed)
        {
          packItem = packItem1;
          break;
        }
      }
      return packItem;
    }

    /// <summary>
    /// Gets a low temperature variable pack item if exists
    /// </summary>
    /// <returns></returns>
    public PackItem getLTVariablePack()
    {
      // First non-null variable LT pack or null. The other getters below follow the same
      // first-match rule on their own lists.
      PackItem packItem = null;
      foreach (PackItem packItem1 in listLTSide)
      {
        if (packItem1 != null && packItem1.packType == PackType.Variable)
        {
          packItem = packItem1;
          break;
        }
      }
      return packItem;
    }

    /// <summary>
    /// Gets a medium temperature fixed pack item if exists
    /// </summary>
    /// <returns></returns>
    public PackItem getMTFixedPack()
    {
      PackItem packItem = null;
      foreach (PackItem packItem1 in listMTSide)
      {
        if (packItem1 != null && packItem1.packType == PackType.Fixed)
        {
          packItem = packItem1;
          break;
        }
      }
      return packItem;
    }

    /// <summary>
    /// Gets a medium temperature variable pack item if exists
    /// </summary>
    /// <returns></returns>
    public PackItem getMTVariablePack()
    {
      PackItem packItem = null;
      foreach (PackItem packItem1 in listMTSide)
      {
        if (packItem1 != null && packItem1.packType == PackType.Variable)
        {
          packItem = packItem1;
          break;
        }
      }
      return packItem;
    }

    /// <summary>
    /// Gets the parallel compression fixed pack
    /// </summary>
    /// <returns></returns>
    public PackItem getPCFixedPack()
    {
      PackItem packItem = null;
      foreach (PackItem packItem1 in listParallelSide)
      {
        if (packItem1 != null && packItem1.packType == PackType.Fixed)
        {
          packItem = packItem1;
          break;
        }
      }
      return packItem;
    }

    /// <summary>
    /// Gets the parallel compression variable pack
    /// </summary>
    /// <returns></returns>
    public PackItem getPCVariablePack()
    {
      PackItem packItem = null;
      foreach (PackItem packItem1 in listParallelSide)
      {
        if (packItem1 != null && packItem1.packType == PackType.Variable)
        {
          packItem = packItem1;
          break;
        }
      }
      return packItem;
    }

    /// <summary>
    /// Standard method to calculate either the low temperature or the medium temperature system side
    /// </summary>
    /// <param name="side">defined side</param>
    /// <param name="conditions">Thermo conditions required for calculation</param>
    public override void calculateSide(Side side, OpConditions conditions)
    {
      // Each side returns early when ignored. The MT case can also run calculateOverAllSystem and
      // resize the MT packs by mass flow.
      switch (side)
      {
        case Side.LowTemp:
          if (isSideIgnored(side))
            return;
          // LT packs are balanced on capacity against the LT required evaporator capacity.
          balanceLTPackItems(getLTVariablePack(), getLTFixedPack(), conditions, programInput.LT_RequiredEvapCapacity);
          break;

        case Side.MediumTemp:
          if (isSideIgnored(side))
            return;
          // mtReqPackCapacity comes from the last computeMassFlow and includes the full available
          // LT flow.
          double requirement = mtReqPackCapacity;
          balanceMTPackItems(getMTVariablePack(), getMTFixedPack(), conditions, requirement);
          // calculateOverAllSystem runs here when transcritical or when parallel compression is
          // active, so pMfSumR is current before the mass-flow resizing below.
          if (isTranscritical() || !isSideIgnored(Side.ParallelComp))
            calculateOverAllSystem();
          if (!isSideIgnored(Side.ParallelComp))
          {
            // With parallel compression, the MT packs are resized on the flow they must carry,
            // pMfSumR. The fixed pack is sized against that flow minus the variable pack's
            // maximum, and the variable pack takes what the fixed units leave. Example: pMfSumR
            // 1.0 and variable max 0.3 give a fixed target of 0.7. Units of 0.25 give ceil(0.679 /
            // 0.25) = 3 units and 0.75, so the variable pack gets 0.25.
            double requirements = pMfSumR;
            if (getMTVariablePack() != null)
              requirements = requirements - getMTVariablePack().maxMassflow;
            if (getMTFixedPack() != null)
            {
              AdjustToRequirement(getMTFixedPack(), conditions, requirements, ComputationBasis.MassFlow);
              requirements = pMfSumR - getMTFixedPack().massFlow * getMTFixedPack().chosenNumbermf;
            }
            if (getMTVariablePack() != null)
              AdjustToRequirement(getMTVariablePack(), conditions, requirements, ComputationBasis.MassFlow, Side.MediumTemp);
            break;
          }
          break;

        case Side.ParallelComp:
          if (isSideIgnored(side))
            break;
          // The PC packs are balanced against mfpc from the last calculateOverAllSystem.
          balancePCPackItems(getPCVariablePack(), getPCFixedPack(), conditions);
          break;
      }
    }

        /// <summary>
        /// Returns p1/p2 capped at 1, with no lower bound. Example: 8 over 10 gives 0.8, and 12
        /// over 10 gives 1.
        /// </summary>
        private double computeCyclingFactor(double p1 , double p2)
        {
            double factor = p1 / p2;
            if (factor > 1.0) factor = 1.00;

            return factor;
        }
    /// <summary>
    /// Assign list of pack to a booster side system.
    /// </summary>
    /// <param name="side">LTSide if low temperature side, MTSide for medium temperature side, ParallelSide for medium temperature for the parallel compressor</param>
    /// <param name="pack">List of PackItem</param>
    public override void AssignSidePack(Side side, List<PackItem> pack)
    {
      // Stores the caller's list object itself. Later pack adjustments write into the PackItem
      // objects in it, and resetSelection clears it.
      switch (side)
      {
        case Side.LowTemp:
          listLTSide = pack;
          break;
        case Side.MediumTemp:
          listMTSide = pack;
          break;
        case Side.ParallelComp:
          listParallelSide = pack;
          break;
      }
    }

    /// <summary>
    /// Retrieve requested values from input
    /// </summary>
    /// <param name="param">Requested parameter</param>
    /// <param name="side">Side in context.</param>
    /// <returns>double</returns>
    public override double Value(OutputParameters param, Side side)
    {
      // Reports values left by the last computeMassFlow and calculateOverAllSystem runs. Any
      // parameter and side pair not handled below returns 0.
      double result = 0.0;
      switch (param)
      {
        case OutputParameters.DeliveredEvaporatorCapacity:
          // ltCapacity has already been scaled by the LT cycling factor in calculateOverAllSystem.
          if (side == Side.LowTemp)
          {
            result = ltCapacity;
            break;
          }
          if (side == Side.MediumTemp)
          {
            result = mtCapacity;
            break;
          }
          break;

        case OutputParameters.PowerInput:
          if (side == Side.LowTemp)
          {
            result = ltPackPower;
            break;
          }
          if (side == Side.MediumTemp)
          {
            result = mtTotalPower;
            break;
          }
          if (side == Side.ParallelComp)
        {
            result = pcTotalPower;
            break;
          }
          break;

        case OutputParameters.MassFlow:
          if (side == Side.LowTemp)
          {
            result = mflt;
            break;
          }
          if (side == Side.MediumTemp)
          {
            // The delivered MT flow comes from the receiver balance on the reduced total flow, not
            // the demanded mfmt.
            result = mfmtDelivered;
            break;
          }
          if (side == Side.ParallelComp)
          {
            result = mfpc;
            break;
          }
          break;

        case OutputParameters.SubcoolerLoad:
          result = hx_load;
          break;

        case OutputParameters.DesuperheatingLoad:
          result = desup_load;
          break;

        case OutputParameters.SystemCOP:
          if (side == Side.LowTemp)
          {
            result = ltCOP;
            break;
          }
          if (side == Side.MediumTemp)
          {
            result = mtCOP;
            break;
          }
          break;

        case OutputParameters.AvailableEvaporatorCapacity:
          if (side == Side.LowTemp)
          {
            result = ltAvailableCapacity;
            break;
          }
          break;

        case OutputParameters.RequiredPackCapacity:
          if (side == Side.MediumTemp)
          {
            result = mtReqPackCapacity;
            break;
          }
          break;

        case OutputParameters.AdjustedRequiredPackCapacity:
          if (side == Side.MediumTemp)
          {
            result = mtReqPackCapacityForDeliveredMF;
            break;
          }
          break;

        case OutputParameters.Relative2Required:
          if (side == Side.LowTemp)
          {
            result = ltPercentRequired;
            break;
          }
          if (side == Side.MediumTemp)
          {
            result = mtPercentRequired;
            break;
          }
          break;

        case OutputParameters.DeliveredPackCapacity:
          if (side == Side.MediumTemp)
          {
            result = mtDeliveredPackCapacity;
            break;
          }
          break;

        case OutputParameters.CondensingTemperature:
          // t18 is set in computeMassFlow from the gas cooler or condensing pressure.
          result = t18;
          break;

        case OutputParameters.AvailableMassFlow:
          if (side == Side.LowTemp)
          {
            result = mfltTotalAvailable;
            break;
          }
          if (side == Side.MediumTemp)
          {
            result = mfmtTotalAvailable;
            break;
          }
          break;

        case OutputParameters.HeatRecoveryLoad:
          result = mtRecoveryLoad;
          break;

        case OutputParameters.MFV:
          result = mfvDelivered;
          break;

        case OutputParameters.MFL:
          result = mflDelivered;
          break;

        case OutputParameters.MFSUM:
          // For the MT side, MFSUM and MFSUMR both return mfSumRed. They differ only for the PC
          // side: pMfSum is the whole reduced flow, and pMfSumR is that flow minus the parallel
          // share.
          if (side == Side.MediumTemp)
          {
            result = mfSumRed;
            break;
          }
          if (side == Side.ParallelComp)
          {
            result = pMfSum;
            break;
          }
          break;

        case OutputParameters.MFSUMR:
          if (side == Side.MediumTemp)
          {
            result = mfSumRed;
            break;
          }
          if (side == Side.ParallelComp)
          {
            result = pMfSumR;
            break;
          }
          break;

        case OutputParameters.MFX:
          result = mfx;
          break;

        case OutputParameters.GasCoolerOrCondensorCapacity:
          result = mtGascooler;
          break;

        case OutputParameters.OverallCOPwoPC:
          // overallCOP is set only on a run with the PC side ignored, or equals mtCOP when the LT
          // side is ignored.
          result = overallCOP;
            break;

        case OutputParameters.OverallCOPwPC:
            result = overallCOPwPC;
            break;

        case OutputParameters.ImprovementAgainstwoPC:
            result = withPCImprovement;
          break;

        case OutputParameters.AvailablePackCapacity:
          if (side == Side.MediumTemp)
          {
            result = mtAvailableCapacity;
            break;
          }
          break;
      }
      return result;
    }

    /// <summary>
    /// Set the value to either true (ignorey) or false (do not ignore) the specific system side.
    /// </summary>
    /// <param name="side">Targeted side</param>
    /// <param name="value">True, false</param>
    public override void ignoreSide(Side side, bool value)
    {
      // The PC flag starts true from its field initializer, so parallel compression stays off
      // until this sets it false.
      switch (side)
      {
        case Side.LowTemp:
          ignoreLTside = value;
          break;
        case Side.MediumTemp:
          ignoreMTside = value;
          break;
        case Side.ParallelComp:
          ignorePCside = value;
          break;
      }
    }

    /// <summary>
    /// Find out if the defined system side is ignored.
    /// </summary>
    /// <param name="side">Defined system side</param>
    /// <returns>true means ignore and false means use the computed value</returns>
    public override bool isSideIgnored(Side side)
    {
      bool ignored = false;
      switch (side)
      {
        case Side.LowTemp:
          ignored = ignoreLTside;
          break;

        case Side.MediumTemp:
          ignored = ignoreMTside;
          break;

        case Side.ParallelComp:
          ignored = ignorePCside;
          break;
      }
      return ignored;
    }

    /// <summary>
    /// Reduce / increase number of pack items to satisfy the requirement of one side of a booster system based on capacity.
    /// </summary>
    /// <param name="variablePack">Variable packitem</param>
    /// <param name="fixedPack">Fixed continuous packitem</param>
    /// <param name="cond">Thermo conditions required to support calculation</param>
    /// <param name="requirement">Capacity requirement</param>
    public void balanceLTPackItems(PackItem variablePack, PackItem fixedPack, OpConditions cond, double requirement)
    {
      // With both packs, the variable pack first runs against the full requirement and the
      // leftover sizes the fixed pack. The variable pack is then re-run on what the fixed units
      // leave. Example: requirement 100, variable max 30 leaves 70, and fixed units of 25 give
      // ceil(67.9 / 25) = 3, which is 75. The variable pack then runs at 25.
      if (variablePack != null && fixedPack != null)
      {
        double requirement1 = requirement;
        double requirements = AdjustToRequirement(variablePack, cond, requirement1, ComputationBasis.Capacity, Side.LowTemp);
        AdjustPackItemToRequirement(fixedPack, cond, requirements, ComputationBasis.Capacity);
        // When the fixed units overshoot, requirement2 goes to zero or below and
        // AdjustToRequirement switches the variable pack off.
        double requirement2 = requirement - fixedPack.chosenNumber * fixedPack.capacity;
        AdjustPackItemToRequirement(variablePack, cond, requirement2, ComputationBasis.Capacity);
      }
      else if (variablePack != null)
        AdjustPackItemToRequirement(variablePack, cond, requirement, ComputationBasis.Capacity);
      else
      {
        if (fixedPack == null)
          return;
        AdjustPackItemToRequirement(fixedPack, cond, requirement, ComputationBasis.Capacity);
      }
    }

    /// <summary>
    /// Reduce / increase number of pack items to satisfy the requirement of the medium temperature side of a booster system.
    /// </summary>
    /// <param name="variablePack">Variable packitem</param>
    /// <param name="fixedPack">Fixed continuous packitem</param>
    /// <param name="cond">Thermo conditions required to support calculation</param>
    /// <param name="requirement">Capacity requirement</param>
    public void balanceMTPackItems(PackItem variablePack, PackItem fixedPack, OpConditions cond, double requirement)
    {
      // Same three steps as the LT version, except that both variable-pack calls take the
      // MediumTemp path of AdjustToRequirement, which sets speed through calculateSpeed.
      if (variablePack != null && fixedPack != null)
      {
        double requirement1 = requirement;
        double requirements = AdjustToRequirement(variablePack, cond, requirement1, ComputationBasis.Capacity, Side.MediumTemp);
        AdjustPackItemToRequirement(fixedPack, cond, requirements, ComputationBasis.Capacity);
        double requirement2 = requirement - fixedPack.chosenNumber * fixedPack.capacity;
        AdjustToRequirement(variablePack, cond, requirement2, ComputationBasis.Capacity, Side.MediumTemp);
      }
      else if (variablePack != null)
        AdjustPackItemToRequirement(variablePack, cond, requirement, ComputationBasis.Capacity);
      else
      {
        if (fixedPack == null)
          return;
        AdjustPackItemToRequirement(fixedPack, cond, requirement, ComputationBasis.Capacity);
      }
    }

    /// <summary>
    /// Reduce / increase number of pack items to satisfy the requirement of the parallel compression side of a booster system.
    /// </summary>
    /// <param name="variablePack">Variable packitem</param>
    /// <param name="fixedPack">Fixed continuous packitem</param>
    /// <param name="cond">Thermo conditions required to support calculation</param>
    public void balancePCPackItems(PackItem variablePack, PackItem fixedPack, OpConditions cond)
    {
      // Balances the parallel packs on mfpc, the flash vapour share taken by parallel compression,
      // from the last calculateOverAllSystem.
      double massFlowrequirement = mfpc;
      if (variablePack != null && fixedPack != null)
      {
        // With both packs, the fixed pack first gets chosenNumber from the MT required capacity
        // minus the variable pack's maximum, and then chosenNumbermf from the flow.
        double capReq = mtReqPackCapacity - variablePack.maxCapacity;
        // On mass flow, the LowTemp side leaves a variable pack unchanged, so this only subtracts
        // the variable pack's current massFlow from mfpc to give the fixed pack's target.
        massFlowrequirement = AdjustToRequirement(variablePack, cond, massFlowrequirement, ComputationBasis.MassFlow, Side.LowTemp);
        AdjustToRequirement(fixedPack, cond, capReq, ComputationBasis.Capacity);
        AdjustToRequirement(fixedPack, cond, massFlowrequirement, ComputationBasis.MassFlow);
        // The variable pack is then run on the MediumTemp path against what the fixed units do not
        // carry.
        massFlowrequirement = mfpc - fixedPack.massFlow * fixedPack.chosenNumbermf;
        AdjustToRequirement(variablePack, cond, massFlowrequirement, ComputationBasis.MassFlow, Side.MediumTemp);
      }
      else if (variablePack != null)
        AdjustToRequirement(variablePack, cond, massFlowrequirement, ComputationBasis.MassFlow, Side.MediumTemp);
      else if (fixedPack != null)
      {
        // A fixed-only PC side gets both counts: chosenNumber from the MT required capacity and
        // chosenNumbermf from mfpc.
        double requirements = mtReqPackCapacity;
        AdjustToRequirement(fixedPack, cond, requirements, ComputationBasis.Capacity);
        AdjustToRequirement(fixedPack, cond, massFlowrequirement, ComputationBasis.MassFlow);
      }
    }

    /// <summary>
    /// Adjust the pack item to the requirement.
    /// </summary>
    /// <param name="pack">Target pack item to be adjusted</param>
    /// <param name="cond">input thermals conditions</param>
    /// <param name="requirements">input requirement</param>
    /// <param name="basis">basis of calculation</param>
    public override void AdjustPackItemToRequirement(PackItem pack, OpConditions cond, double requirements, ComputationBasis basis)
    {
      // The base-class entry point. It uses the default LowTemp side of AdjustToRequirement, which
      // matters only for variable packs.
      AdjustToRequirement(pack, cond, requirements, basis);
    }

    /// <summary>
    /// Adjust the pack item to the requirement.
    /// </summary>
    /// <param name="pack">Target pack item to be adjusted</param>
    /// <param name="cond">input thermals conditions</param>
    /// <param name="requirements">input requirement</param>
    /// <param name="basis">basis of calculation</param>
    public void AdjustPackItemToRequirement(PackItem pack, OpConditions cond, double requirements, ComputationBasis basis, Side side)
    {
      AdjustToRequirement(pack, cond, requirements, basis, side);
    }

    /// <summary>
    /// Adjust the pack item to the requirement.
    /// </summary>
    /// <param name="pack">Target pack item to be adjusted</param>
    /// <param name="cond">input thermals conditions</param>
    /// <param name="requirements">input requirement</param>
    /// <param name="basis">basis of calculation</param>
    /// <param name="side">Side is mediumTemp or LowTemp</param>
    /// <returns></returns>
    private double AdjustToRequirement(PackItem pack, OpConditions cond, double requirements, ComputationBasis basis, Side side = Side.LowTemp)
    {
      // Sets a pack's count or running point for one requirement and returns what is left of it.
      // Callers chain the leftover into the next pack. Fixed packs get a unit count, and variable
      // packs get a running capacity, flow, power and speed.
      switch (basis)
      {
        case ComputationBasis.Capacity:
          switch (pack.packType)
          {
            case PackType.Fixed:
                            // The count is the ceiling of 97% of the requirement over one unit, so
                            // a shortfall of up to 3% does not add a unit. Example: requirement
                            // 100 and units of 32.4 give ceil(2.99) = 3 units and 97.2. Zero or
                            // negative inputs give 0 units.
                            if (requirements > 0.0 && pack.capacity > 0.0)
                                pack.chosenNumber = (int)Math.Ceiling(requirements * 0.97 / pack.capacity);
                            else
                                pack.chosenNumber = 0;
              // The leftover goes negative when the units overshoot, and the next pack in the
              // chain then sees a non-positive requirement.
              requirements -= pack.capacity * pack.chosenNumber;
              break;

            case PackType.Variable:
              if (requirements > 0.0 && pack.maxCapacity > 0.0)
              {
                if (side == Side.LowTemp)
                {
                  if (requirements <= pack.maxCapacity)
                  {
                    if (pack.comp.isVariableSpeed())
                    {
                      // Writes the requirement into the shared cond object before asking the
                      // compressor to match it. The compressor reports mass flow 1000 times larger
                      // than the pack fields, hence the division.
                      cond.RequiredCapacity = requirements;
                      pack.comp.adjustToRequirement(cond, ProductClass.Compressor);
                      pack.capacity = pack.comp.getValue(Params.Capacity);
                      pack.speedload = pack.comp.RequiredHzSpeed;
                      pack.dischargeTemp = pack.comp.getValue(Params.DischargeTemp);
                      pack.heatRejection = pack.comp.getValue(Params.HeatRejection);
                      pack.massFlow = pack.comp.getValue(Params.MassFlow) / 1000.0;
                      pack.power = pack.comp.getValue(Params.Power);
                    }
                    else
                    {
                      // Fixed-speed compressors are scaled linearly down to a floor of 10% of
                      // maximum capacity. Example: max 20 and requirement 8 give factor 0.4, speed
                      // load 40. A requirement of 1.5 is raised to 2, giving factor 0.1. Discharge
                      // temperature and heat rejection keep their previous values on this path.
                      double capacity = pack.maxCapacity * 0.1;
                      if (capacity < requirements)
                        capacity = requirements;
                      double speedReductionFactor = capacity / pack.maxCapacity;
                      pack.capacity = capacity;
                      pack.massFlow = pack.maxMassflow * speedReductionFactor;
                      pack.power = pack.maxPower * speedReductionFactor;
                      pack.speedload = 100.0 * speedReductionFactor;
                    }
                  }
                  else
                  {
                    // Above the maximum the pack runs flat out. Speed load is maxSpeed for
                    // variable-speed compressors and 100 otherwise.
                    pack.capacity = pack.maxCapacity;
                    pack.power = pack.maxPower;
                    pack.speedload = pack.comp.isVariableSpeed() ? pack.maxSpeed : 100.0;
                    pack.massFlow = pack.maxMassflow;
                    pack.dischargeTemp = pack.maxDischTemp;
                  }
                }
                else if (side == Side.MediumTemp)
                {
                  // On the MT path only a requirement strictly below the maximum sets a partial
                  // speed. An exact match runs at the full maximum values.
                  if (requirements < pack.maxCapacity)
                  {
                    pack.comp.calculateSpeed(cond, ProductClass.Compressor, requirements, 1.0);
                    pack.capacity = pack.comp.getValue(Params.Capacity);
                    pack.speedload = pack.comp.RequiredHzSpeed;
                    pack.dischargeTemp = pack.comp.getValue(Params.DischargeTemp);
                    pack.heatRejection = pack.comp.getValue(Params.HeatRejection);
                    pack.massFlow = pack.comp.getValue(Params.MassFlow) / 1000.0;
                    pack.power = pack.comp.getValue(Params.Power);
                  }
                  else
                  {
                    pack.capacity = pack.maxCapacity;
                    pack.speedload = pack.maxSpeed;
                    pack.dischargeTemp = pack.maxDischTemp;
                    pack.massFlow = pack.maxMassflow;
                    pack.power = pack.maxPower;
                    pack.heatRejection = pack.maxHeatRejection;
                  }
                }
              }
              else
              {
                // A non-positive requirement or zero maximum stops the pack. Discharge temperature
                // and heat rejection keep their previous values.
                pack.capacity = 0.0;
                pack.speedload = 0.0;
                pack.massFlow = 0.0;
                pack.power = 0.0;
              }
              // For a variable pack on any side other than LowTemp or MediumTemp, nothing above
              // changes the pack, and its existing capacity is still subtracted.
              requirements -= pack.capacity;
              break;
          }
          break;

        case ComputationBasis.MassFlow:
          switch (pack.packType)
          {
            case PackType.Fixed:
                            // Same 97% ceiling rule as the capacity count, written to
                            // chosenNumbermf so the capacity-based chosenNumber stays separate.
                            if (requirements > 0.0 && pack.massFlow > 0.0)
                                pack.chosenNumbermf = (int)Math.Ceiling(requirements * 0.97 / pack.massFlow);
                            else
                                pack.chosenNumbermf = 0;
              requirements -= pack.massFlow * pack.chosenNumbermf;
              break;

            case PackType.Variable:
              if (side == Side.MediumTemp)
              {
                if (requirements > 0.0)
                {
                  if (requirements < pack.maxMassflow)
                  {
                    // The requirement is scaled by 1000 into the compressor's mass-flow unit, and
                    // the results are scaled back by 1000.
                    pack.comp.calculateSpeed(cond, ProductClass.Compressor, requirements * 1000.0, 1.0, Params.MassFlow);
                    pack.capacity = pack.comp.getValue(Params.Capacity);
                    pack.speedload = pack.comp.RequiredHzSpeed;
                    pack.dischargeTemp = pack.comp.getValue(Params.DischargeTemp);
                    pack.heatRejection = pack.comp.getValue(Params.HeatRejection);
                    pack.massFlow = pack.comp.getValue(Params.MassFlow) / 1000.0;
                    pack.power = pack.comp.getValue(Params.Power);
                    break;
                  }
                  pack.capacity = pack.maxCapacity;
                  pack.speedload = pack.maxSpeed;
                  pack.dischargeTemp = pack.maxDischTemp;
                  pack.massFlow = pack.maxMassflow;
                  pack.power = pack.maxPower;
                  pack.heatRejection = pack.maxHeatRejection;
                  break;
                }
                else
                {
                  pack.capacity = 0.0;
                  pack.speedload = 0.0;
                  pack.massFlow = 0.0;
                  break;
                }
              }
              else
                break;

          }
          // Runs after both pack-type branches. For variable packs the leftover is the requirement
          // minus the massFlow set above or, off the MediumTemp path, the massFlow left from
          // earlier.
          requirements -= pack.massFlow;
          break;
      }
      return requirements;
    }


    /// <summary>
    /// Find out if system is considered subcritical.
    /// </summary>
    /// <returns></returns>
    public bool isSubcritical()
    {
      // Strictly below the critical pressure; see isTranscritical for the equal case.
      return programInput.GasCoolerOrCondensingPressure < critPressure;
    }

    /// <summary>
    /// If-system is considered transcritical.
    /// </summary>
    /// <returns></returns>
    public bool isTranscritical()
    {
      // Strictly above the critical pressure. At exactly the critical pressure the liquid-side
      // enthalpy p1_h_L is used for the outlet state.
      return programInput.GasCoolerOrCondensingPressure > critPressure;
    }
    /// <summary>
    /// Calculate the overall system.
    /// </summary>
    public override void calculateOverAllSystem()
    {
      // Aggregates the current pack states into delivered capacities, powers, flows, COPs and gas
      // cooler loads. It depends on the flows and state points from computeMassFlow and the MT
      // suction state h1_aver.
      double mtPackCapacity = 0.0;
      double mtPackMassFlow = 0.0;
      double ltTotalPower = 0.0;
      double cyclingFactor = 1.0;
      double mtPackMaxCapacity = 0.0;
      double ltWorkFraction = 0.0;
      double mtWorkFraction = 0.0;
      determineRatio4ParallelCompression();
      PackItem packItem1 = getLTVariablePack();
      PackItem packItem2 = getLTFixedPack();
      PackItem packItem3 = getMTVariablePack();
      PackItem packItem4 = getMTFixedPack();
      PackItem packItem5 = getPCVariablePack();
      PackItem packItem6 = getPCFixedPack();
      MTCapacityReqHasBeenChanged = false;
      // Outputs are zeroed first, so a side with no packs reports 0 rather than values from an
      // earlier run.
      mtAvailableCapacity = 0.0;
      ltCapacity = 0.0;
      ltPackPower = 0.0;
      ltAvailableCapacity = 0.0;
      ltPercentRequired = 0.0;
      ltCOP = 0.0;
      mtTotalPower = 0.0;
      mtAvailableCapacity = 0.0;
      mtRecoveryLoad = 0.0;
      mfSumRed = 0.0;
      mtCOP = 0.0;

      if (packItem2 != null)
      {
        // Capacity and power use the fixed pack's quantity totals plus the variable pack's running
        // values. Available capacity counts the variable pack at its maximum.
        ltCapacity = packItem2.getCapacityByQuantity();
        ltPackPower = packItem2.getPowerByQuantity();
        ltAvailableCapacity = packItem2.getCapacityByQuantity();
      }
      if (packItem1 != null)
      {
        ltCapacity += packItem1.capacity;
        ltPackPower += packItem1.power;
        ltAvailableCapacity += packItem1.maxCapacity;
      }
      if (programInput.LT_RequiredEvapCapacity != 0.0)
        ltPercentRequired = (double)((decimal)ltAvailableCapacity / (decimal)programInput.LT_RequiredEvapCapacity * 100.0M);
      if (ltCapacity > 0.0)
        cyclingFactor = computeCyclingFactor(programInput.LT_RequiredEvapCapacity, ltCapacity);
      ltTotalPower = ltPackPower;
      // Required MT pack capacity under the averaged inlet enthalpy h1_aver, using demanded rather
      // than available LT flow.
      double requirement1 = computeAverageMTReqPackCapacity();
      if (packItem4 != null)
      {
        mtTotalPower = packItem4.power * packItem4.chosenNumber;
        mtPackCapacity = packItem4.capacity * packItem4.chosenNumber;
        mtPackMassFlow = packItem4.massFlow * packItem4.chosenNumber;
        double multiplyChosenNumber = (double)packItem4.chosenNumber;
        // With parallel compression, the fixed MT pack's available and maximum capacity count
        // chosenNumbermf, the count set by mass-flow sizing, instead of chosenNumber.
        if (!isSideIgnored(Side.ParallelComp))
          multiplyChosenNumber = (double)packItem4.chosenNumbermf;
        mtAvailableCapacity = packItem4.capacity * multiplyChosenNumber;
        mtPackMaxCapacity = packItem4.capacity * multiplyChosenNumber;
      }
      if (packItem3 != null)
      {
        mtTotalPower += packItem3.power;
        mtPackCapacity += packItem3.capacity;
        mtPackMassFlow += packItem3.massFlow;
        mtPackMaxCapacity += packItem3.maxCapacity;
        // The variable MT pack's maximum counts as available only when its speed load is between
        // 25 and 70 inclusive. Example: 50 counts and 80 does not.
        if (packItem3.speedload >= 25.0 && packItem3.speedload <= 70.0)
          mtAvailableCapacity += packItem3.maxCapacity;
      }
      if (requirement1 > 0.0 && mtPackMassFlow > 0.0)
      {
                // MT power, capacity and flow are scaled by the averaged requirement over the
                // capacity the packs hold in averaged conditions, capped at 1. Example:
                // requirement 30 and capacity held 40 give 0.75.
                double capHeld = computeAverageMTPackCapacity(packItem3, packItem4, requirement1);
                double factorCapHeld = computeCyclingFactor(requirement1, capHeld);
        this.mtTotalPower = this.mtTotalPower * factorCapHeld;
        mtPackCapacity *= factorCapHeld;
        mtPackMassFlow *= factorCapHeld;
      }
      if (this.mtTotalPower < 0.0)
        this.mtTotalPower = 0.0;
      // With both MT packs, the discharge enthalpy is the variable pack's flow at its discharge
      // enthalpy mixed with the rest of mfSum at the fixed pack's discharge enthalpy, all at high
      // pressure.
      if (packItem4 != null && packItem3 != null)
      {
        double h = refrigerant.p1_h_V(packItem3.dischargeTemp, highPress);
        double hFixed = refrigerant.p1_h_V(packItem4.dischargeTemp, highPress);
        h2 = (packItem3.massFlow * h + (mfSum - packItem3.massFlow) * hFixed) / mfSum;
        t2 = refrigerant.p1_t_vH(highPress, h2);
      }
      else if (packItem4 != null)
      {
        t2 = packItem4.dischargeTemp;
        h2 = refrigerant.p1_h_V(packItem4.dischargeTemp, highPress);
      }
      else if (packItem3 != null)
      {
        t2 = packItem3.dischargeTemp;
        h2 = refrigerant.p1_h_V(packItem3.dischargeTemp, highPress);
      }
      // t3 is the gas cooler inlet temperature. It equals the discharge temperature unless heat
      // recovery takes some of it.
      t3 = t2;
      double hGasCoolerInlet = h2;
      double outletEnthalpy = computeEnthalpyBasedOnTemperatureAndPressure(t4, highPress);
      // Without parallel compression, heat recovery lowers the gas cooler inlet by HeatRecovery
      // kelvin, and both loads use mfSum. With parallel compression they are computed later from
      // the mixed discharge.
      if (isSideIgnored(Side.ParallelComp))
      {
        if (programInput.HeatRecovery > 0.0)
        {
          t3 = t2 - programInput.HeatRecovery;
          hGasCoolerInlet = refrigerant.p1_h_V(t3, highPress);
          mtRecoveryLoad = (h2 - hGasCoolerInlet) * mfSum;
        }
        mtGascooler = (hGasCoolerInlet - outletEnthalpy) * mfSum;
      }

            // The total flow is reduced by the MT capacity held over the required capacity, capped
            // at 1. Example: 27 held against 30 gives 0.9·mfSum.
            mfSumRed = computeCyclingFactor(mtPackCapacity, requirement1) * mfSum;
      // Receiver mass balance: the liquid fraction of the delivered flow is (h5 - hout)/(h5 - h7),
      // and the LT liquid is removed from it. Example: h5 430, hout 280, h7 200 give 0.652. With
      // mfSumRed 1 and mflt 0.1, MT gets 0.552 and vapour 0.348.
      mfmtDelivered = mfSumRed * (h5 - outletEnthalpy) / (h5 - h7) - mflt;
      mfvDelivered = mfSumRed - mfmtDelivered - mflt;
      mflDelivered = mfmtDelivered + mflt;
      // MT power scales by the same reduced share of the total flow.
      mtTotalPower = mfSumRed / mfSum * this.mtTotalPower;
            // With parallel compression, MT capacity uses the demanded MT flow instead of the
            // receiver-balance flow.
            double mfmt_w = isSideIgnored(Side.ParallelComp) ? mfmtDelivered : mfmt;
      mtCapacity = mfmt_w * (h9 - h7);
      double mtEvapLoad = mfmt * (h9 - h7);
      // requirement1 is rebuilt here as the heat the MT packs must carry: cycled LT capacity, MT
      // evaporator load, 0.95 times cycled LT pack power and suction line gains, minus
      // desuperheating.
      requirement1 = ltCapacity * cyclingFactor + mtEvapLoad + 0.95 * ltPackPower * cyclingFactor + suctLineLosses - desup_load;
      double mtPowerShare = 0.0;
      double ltPowerShare = 0.0;
      if (this.mtTotalPower > 0.0 && mtCapacity > 0.0)
        mtCOP = mtCapacity / this.mtTotalPower;
      if (!isSideIgnored(Side.LowTemp))
      {
        // The receiver inlet vapour quality splits flash gas per unit liquid as x/(1 - x).
        // Example: x 0.348 gives 0.534, so an LT flow of 0.1 brings 0.0534 of flash vapour. mfv,
        // mfl and mfSum are overwritten with these values.
        vapourQuality = (outletEnthalpy - h7) / (h5 - h7);
        mfv4LT = vapourQuality / (1.0 - vapourQuality) * mflt;
        mfv4MT = vapourQuality / (1.0 - vapourQuality) * mfmt;
        mfv = mfv4MT + mfv4LT;
        mfl = mfmt + mflt;
        mfSum = mfv + mfl;
        // Example: mflt 0.1, mfmt 0.5, mfv4LT 0.0534, mfv4MT 0.267 give ltWorkFraction 0.1534 /
        // 0.867 = 0.177.
        ltWorkFraction = (mflt + mfv4LT) / (mfl + mfv4MT);
        mtWorkFraction = 1.0 - ltWorkFraction;
        double totalFlow = mfSumRed;
        double currentPower = this.mtTotalPower;
        // Each side's share of MT pack power is its liquid share of the delivered flow plus its
        // share of the flash vapour, weighted by its liquid share of mfl. The LT side also carries
        // its own cycled pack power.
        double ratio = mfmt / mfl * mfv / totalFlow;
        double mtLiquidRatio = mfmt / totalFlow;
        double mtVapourPower = currentPower * ratio;
        double mtLiquidPower = currentPower * mtLiquidRatio;
        double ratioLT = mflt / mfl * mfv / totalFlow;
        double ltLiquidRatio = mflt / totalFlow;
        double ltVapourPower = currentPower * ratioLT;
        double ltLiquidPower = currentPower * ltLiquidRatio;
        mtPowerShare = mtVapourPower + mtLiquidPower;
        ltPowerShare = ltVapourPower + ltLiquidPower + ltPackPower * cyclingFactor;
        if (ltCapacity > 0.0)
        {
          ltTotalPower = ltPackPower * cyclingFactor + this.mtTotalPower * ltWorkFraction;
        }
        // When a share comes out as zero, it falls back to the whole corresponding power so the
        // COPs below have a denominator.
        if (ltPowerShare == 0.0)
          ltPowerShare = ltTotalPower;
        if (mtPowerShare == 0.0)
          mtPowerShare = this.mtTotalPower;
        // LT COP uses the required LT capacity, not the delivered one, over the LT power share.
        if (ltTotalPower > 0.0)
          ltCOP = programInput.LT_RequiredEvapCapacity / ltPowerShare;
        if (mtCapacity > 0.0 && this.mtTotalPower * mtWorkFraction > 0.0)
          mtCOP = mtCapacity / mtPowerShare;
        // The COP without parallel compression is computed only on runs with the PC side ignored.
        // Its value is then kept for the improvement figure on a later run with parallel
        // compression.
        if (ltTotalPower + this.mtTotalPower * mtWorkFraction > 0.0 && isSideIgnored(Side.ParallelComp))
          overallCOP = (mtCapacity + programInput.LT_RequiredEvapCapacity) / (ltPackPower * cyclingFactor + this.mtTotalPower);
      }
      else
        overallCOP = mtCOP;
      if (requirement1 > 0.0)
      {
        // Example: MT maximum 36 against a requirement of 30 gives 120%, and the available MT flow
        // becomes 1.2·mfSumRed.
        mtPercentRequired = mtPackMaxCapacity / requirement1 * 100.0;
        mfmtTotalAvailable = mfSumRed * (mtPackMaxCapacity / requirement1);
      }
      // The parallel compressors take ratio × mfv of the flash vapour, mfx is the vapour left for
      // the MT packs, and pMfSumR is the flow left for the MT packs. Example: mfv 0.4, ratio 0.25,
      // mfSumRed 1.5 give mfpc 0.1, mfx 0.3, pMfSumR 1.4.
      mfpc = determineRatio4ParallelCompression() * mfv;
      pMfSum = mfSumRed;
      mfx = mfv - mfpc;
      pMfSumR = pMfSum - mfpc;

      // From here on, LT capacity and power are the cycled values, which Value reports and which
      // the COP with parallel compression uses.
      ltCapacity *= cyclingFactor;
      ltPackPower *= cyclingFactor;
      double requirement2 = 0.0;
      if (!isSideIgnored(Side.ParallelComp))
      {
        // Sizes the parallel packs under pcConditions, which getPCConditions has to have set.
        balancePCPackItems(packItem5, packItem6, pcConditions);
        double pcCyclingFactor = 1.0;
        pcTotalPower = 0.0;
                if (packItem6 != null)
                {
                    pcTotalPower = packItem6.chosenNumbermf * packItem6.power;
                    double massFlow = packItem6.chosenNumbermf * packItem6.massFlow;
                    // The fixed PC units' power is scaled by mfpc over their combined flow, capped
                    // at 1. Example: mfpc 0.1 against 2 × 0.06 = 0.12 gives 0.833, applied to the
                    // total PC power below.
                    pcCyclingFactor = computeCyclingFactor(mfpc, massFlow);
                }
        if (packItem5 != null)
          pcTotalPower += packItem5.power;
        pcTotalPower *= pcCyclingFactor;
        overallCOPwPC = (mtCapacity + programInput.LT_RequiredEvapCapacity) / (ltPackPower + this.mtTotalPower + pcTotalPower);
        // Percentage gain over the COP without parallel compression. overallCOP is set only when
        // the PC side is ignored, so this uses the value of an earlier call; BoosterMain's
        // computeBooster makes that call, with the same packs, before each run with PC.
        withPCImprovement = (overallCOPwPC / overallCOP - 1.0) * 100.0;
        double receiverBubbleTemp = refrigerant.p1_t_B(programInput.ReceiverAbsPresssure);

        // The parallel compressor suction state is at receiver pressure, PC suction superheat
        // above the bubble temperature.
        h1p = refrigerant.p1_h_V(receiverBubbleTemp + programInput.PC_SuctionSuperHeat, programInput.ReceiverAbsPresssure);
        // MT discharge enthalpy is rebuilt from suction h1 plus 0.95 of MT power per unit of MT
        // pack flow.
        h2 = h1 + this.mtTotalPower * 0.95 / pMfSumR;
        // Same rebuild for the parallel compressor; mfpc is zero when the ratio is zero or there
        // is no flash vapour, and the suction state is then kept.
        h2p = mfpc > 0.0 ? h1p + pcTotalPower * 0.95 / mfpc : h1p;
        // The two discharges mix by flow. pMfSum equals pMfSumR + mfpc, so the weights add to 1.
        // Example: mfpc 0.1 at 480 and 1.4 at 470 give about 470.7.
        h2m = (mfpc * h2p + pMfSumR * h2) / pMfSum;

        t1p = receiverBubbleTemp + programInput.PC_SuctionSuperHeat;
        t2 = refrigerant.p1_t_vH(programInput.GasCoolerOrCondensingPressure, h1 + 0.95 * this.mtTotalPower / pMfSumR);
        t2p = mfpc > 0.0 ? refrigerant.p1_t_vH(programInput.GasCoolerOrCondensingPressure, h1p + 0.95 * pcTotalPower / mfpc) : t1p;
        t2m = refrigerant.p1_t_vH(programInput.GasCoolerOrCondensingPressure, h2m);
        // HeatRecovery is subtracted from the mixed discharge temperature even when it is 0, in
        // which case h3 is simply the discharge state.
        t3 = t2m - programInput.HeatRecovery;
        h3 = refrigerant.p1_h_V(t3, programInput.GasCoolerOrCondensingPressure);
        if (programInput.HeatRecovery > 0.0)
          mtRecoveryLoad = (h2m - h3) * mfSum;
        mtGascooler = (h3 - outletEnthalpy) * mfSumRed;
        // requirement2 is the flash-vapour heat the parallel compressors remove. It is taken off
        // both the required and delivered MT pack capacity.
        requirement2 = mfpc * (h1p - outletEnthalpy);
      }
      mtReqPackCapacityForDeliveredMF = requirement1 - requirement2;
      mtDeliveredPackCapacity = ltCapacity + mtCapacity + 0.95 * ltPackPower + suctLineLosses - desup_load;
      mtDeliveredPackCapacity -= requirement2;
    }

    /// <summary>
    /// Gives the gas cooler or condenser outlet enthalpy at t4 and highPress, from p1_h_L unless
    /// transcritical, so also at exactly the critical pressure.
    /// </summary>
    private double computeEnthalpyBasedOnTemperatureAndPressure(
      double temperature,
      double pressure)
    {
      double enthalpy;
            if (!isTranscritical())
                enthalpy = refrigerant.p1_h_L(t4, highPress);
            else
              enthalpy = refrigerant.p1_h_V(t4, highPress);
      return enthalpy;
    }

    /// <summary>
    /// Find out if the average MT superheat is inferior to 5K
    /// </summary>
    /// <returns></returns>
    public bool hasReachedAvgSuperheatLowerLimit()
    {
      // Works on a copy of mtConditions with the averaged suction temperature t1_aver and tests
      // the resulting superheat against 5 K. getMTConditions has to have run so both inputs are
      // current.
      OpConditions opConditions = new OpConditions(mtConditions);
      opConditions.SuctionGasReturnTemperature = t1_aver;
      opConditions.calculateCycle(refrigerant);
      return opConditions.Superheat < 5.0;
    }

    /// <summary>
    /// Estimates the MT capacity held under averaged suction conditions. It builds new PackItem
    /// objects from the given packs and runs calculatePackItemData and balanceMTPackItems on those
    /// objects.
    /// </summary>
    private double computeAverageMTPackCapacity(
      PackItem pVarpack,
      PackItem pFixpack,
      double requirement)
    {
      double capacity = 0.0;
      List<PackItem> sideLists = new List<PackItem>();
      PackItem pack1 = null;
      PackItem pack2 = null;
      OpConditions cond = new OpConditions(mtConditions);
      cond.SuctionGasReturnTemperature = t1_aver;
      cond.calculateCycle(refrigerant);
      if (pFixpack != null)
      {
        pack1 = new PackItem(pFixpack);
        sideLists.Add(pack1);
      }
      if (pVarpack != null)
      {
        pack2 = new PackItem(pVarpack);
        sideLists.Add(pack2);
      }
      calculatePackItemData(sideLists, cond, Side.MediumTemp);
      if (pack1 != null)
        capacity = pack1.capacity * pack1.chosenNumber;
      if (pack2 != null)
      {
        // The variable copy is balanced against the requirement together with the fixed copy, and
        // its resulting running capacity is added to the fixed units' capacity read above.
        balanceMTPackItems(pack2, pack1, cond, requirement);
        capacity += pack2.capacity;
      }
      return capacity;
    }

    /// <summary>
    /// Returns the flow reaching the MT packs times the rise from h4 to the averaged inlet
    /// enthalpy.
    /// </summary>
    private double computeAverageMTReqPackCapacity()
    {
      double hInletAverage = 0.0;
      double parallelRatio = determineRatio4ParallelCompression();
      hInletAverage = computeAverageEnthalpyAtMTPackInlet();
      // The flow term simplifies to mfSum - mfv·ratio. Example: mfSum 1.4, mfv 0.4, ratio 0.25
      // give 1.3.
      return (mfSum - (mfv - (mfv - mfv * parallelRatio))) * (hInletAverage - h4);
    }

    /// <summary>
    /// Mixes MT suction gas, the demanded LT flow after desuperheating, and the flash vapour not
    /// taken by parallel compression. The flash vapour enters at h6 when the LT side runs and at h5
    /// when it is ignored.
    /// </summary>
    private double computeAverageEnthalpyAtMTPackInlet()
    {
      double hInletAverage = 0.0;
      double parallelRatio = determineRatio4ParallelCompression();
      if (!isSideIgnored(Side.LowTemp))
        hInletAverage = (mfmt * h10 + mflt * h17 + (mfv - mfv * parallelRatio) * h6) / (mfSum - (mfv - (mfv - mfv * parallelRatio)));
      else
        hInletAverage = (mfmt * h10 + mfv * h5) / (mfSum - (mfv - (mfv - mfv * parallelRatio)));
      return hInletAverage;
    }

        /// <summary>
        /// Plain settable inputs. computeTemperatures, computeMassFlow and calculateOverAllSystem
        /// read them each time they run.
        /// </summary>
        public class InputParameters
        {
            public double LT_RequiredEvapCapacity { get; set; }

            public double LT_EvaporatingTemperature { get; set; }

            public double LT_EvaporatorSuperHeat { get; set; }

            public double LT_SuctionSuperHeat { get; set; }

            public double LT_HXSubCooling { get; set; }

            public CompressorType LTCompressorType { get; set; }

            /// <summary>
            /// Sets the receiver states h5, h6, h7 and the parallel compressor evaporating
            /// temperature.
            /// </summary>
            public double ReceiverAbsPresssure { get; set; }

            /// <summary>
            /// Subtracted in kelvin from the mixed LT discharge temperature t16 to give t17.
            /// </summary>
            public double DeSuperHeating { get; set; }

            public double MT_RequiredEvapCapacity { get; set; }

            public double MT_EvaporatingTemperature { get; set; }

            public double MT_EvaporatorSuperHeat { get; set; }

            public double MT_SuctionSuperHeat { get; set; }

            /// <summary>
            /// Compared with the critical pressure to pick transcritical or liquid-side enthalpies,
            /// and used as the high pressure for discharge and gas cooler states.
            /// </summary>
            public double GasCoolerOrCondensingPressure { get; set; }

            public double CoolGasOrLiquidTemperature { get; set; }

            /// <summary>
            /// Kelvin removed from the MT discharge temperature before the gas cooler. It produces
            /// a recovery load only when positive.
            /// </summary>
            public double HeatRecovery { get; set; }

            /// <summary>
            /// A percentage of the flash vapour taken by parallel compression; 25 becomes a
            /// fraction of 0.25.
            /// </summary>
            public double ParallelCompressionRatio { get; set; }

            public double PC_SuctionSuperHeat { get; set; }
        }

        /// <summary>
        /// Read through isSideIgnored. An ignored side skips its sizing in calculateSide and
        /// changes the branches taken in the mass-flow and overall calculations.
        /// </summary>
        private bool ignoreLTside;
        private bool ignoreMTside;
        /// <summary>
        /// Parallel compression starts off.
        /// </summary>
        private bool ignorePCside = true;
        private Refrigerant refrigerant;
        /// <summary>
        /// Hold the lists passed to AssignSidePack. Only the first fixed and first variable pack in
        /// each list take part in the calculations.
        /// </summary>
        private List<PackItem> listLTSide;
        private List<PackItem> listMTSide;
        private List<PackItem> listParallelSide;
        /// <summary>
        /// Returned and overwritten in place by getLTConditions; getMTConditions does the same with
        /// mtConditions.
        /// </summary>
        private OpConditions ltConditions;
        private OpConditions mtConditions;
        /// <summary>
        /// Set only by getPCConditions and used by calculateOverAllSystem to size the parallel
        /// packs.
        /// </summary>
        private OpConditions pcConditions;
        private bool isValidRefrigerant;
        /// <summary>
        /// Cycle state points. For example, 4 is the gas cooler or condenser outlet, 7 the receiver
        /// liquid, 11 the subcooled LT liquid, 13 and 14 the LT evaporator outlet and suction, 9
        /// and 10 the MT evaporator outlet and suction, 1 the MT pack inlet and 2 the discharge.
        /// </summary>
        public double t1;
        public double t1_aver;
        public double t2;
        public double t3;
        public double t4;
        public double t5;
        public double t6;
        public double t7;
        public double t8;
        public double t9;
        public double t10;
        public double t11;
        public double t12;
        public double t13;
        public double t14;
        public double t15;
        public double t16;
        public double t17;
        public double t18;
        public double t19;
        public double h1;
        public double h1_aver;
        public double h2;
        public double h3;
        public double h4;
        public double h5;
        public double h6;
        public double h7;
        public double h8;
        public double h9;
        public double h10;
        public double h11;
        public double h12;
        public double h13;
        public double h14;
        public double h15;
        public double h16;
        public double h17;
        public double h18;
        public double h19;
        /// <summary>
        /// Parallel compressor suction (1p) and discharge (2p), and the mixed discharge (2m) of the
        /// MT and parallel flows.
        /// </summary>
        public double t1p;
        public double t2p;
        public double t2m;
        public double h1p;
        public double h2p;
        public double h2m;
        /// <summary>
        /// lowPress and medPress are taken at the LT and MT evaporating temperatures. highPress is
        /// the gas cooler or condensing pressure.
        /// </summary>
        private double lowPress;
        private double medPress;
        private double highPress;
        private double hx_load;
        private double med_load;
        private double desup_load;
        private double suctLineLosses;
        private double overallCOP;
        private double overallCOPwPC;
        private double withPCImprovement;
        private double ltCapacity;
        private double ltPackPower;
        private double ltAvailableCapacity;
        private double ltCOP;
        private double ltPercentRequired;
        private double mtGascooler;
        private double mtRecoveryLoad;
        private double mtCapacity;
        private double mtDeliveredPackCapacity;
        private double mtTotalPower;
        private double mtAvailableCapacity;
        private double mtCOP;
        private double mtPercentRequired;
        /// <summary>
        /// Set by computeMassFlow from the available LT flow. calculateSide(MediumTemp) and the
        /// parallel pack sizing read it.
        /// </summary>
        private double mtReqPackCapacity;
        private double mtQ;
        /// <summary>
        /// Mass flows: liquid (mfl), flash vapour (mfv) and their sum. mfSumRed is the sum reduced
        /// by the MT capacity held, and the LT/MT pairs are demanded and available flows.
        /// </summary>
        private double mfl;
        private double mfv;
        private double mfSum;
        private double mfSumRed;
        private double mflt;
        private double mfltTotalAvailable;
        private double mfmtTotalAvailable;
        private double mfmt;
        /// <summary>
        /// Parallel compression flows set at the end of calculateOverAllSystem: mfpc is the flash
        /// vapour taken by the parallel compressors, mfx the vapour left, and pMfSum and pMfSumR
        /// the reduced total with and without that share.
        /// </summary>
        private double mfpc;
        private double mfx;
        private double pMfSumR;
        private double pMfSum;
        /// <summary>
        /// Receiver-balance split of mfSumRed into MT liquid, vapour and total liquid, which Value
        /// reports.
        /// </summary>
        private double mfmtDelivered;
        private double mfvDelivered;
        private double mflDelivered;
        private double pcTotalPower;
        private bool MTCapacityReqHasBeenChanged;
        private double mtReqPackCapacityForDeliveredMF;
        private InputParameters programInput;
        private double mfv4LT;
        private double vapourQuality;
        private double mfv4MT;
    }
}
