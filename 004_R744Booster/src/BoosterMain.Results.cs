/*
 * Copies the results held by boosterSystem into the form. OutputSummary handles three parts in
 * order: low temperature, medium temperature and parallel compression. For each part it reads
 * output values through Value(OutputParameters, Side) and the chosen compressor models from that
 * side's manager, and stores them in the summary object. It then copies summary's Display strings
 * into the labels. The isPCChecked flag controls the parallel section, a few label overrides, and
 * which set of state-point tooltips and which temperature list get filled. The method works on
 * whatever values boosterSystem currently holds, so it shows the state left by the last
 * calculation.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SelectBusiness;
using R744SystemCore;

using SpreadsheetLight;
using iTextSharp.text.pdf;

namespace R744Booster
{
    public partial class BoosterMain : Form
    {
        #region Display output from calculations in boosterSystem to GUI

        /// <summary>
        /// Fills summary and the result labels, tooltips and temperature list from boosterSystem
        /// and the side managers. The fields must be written to summary before the Display
        /// properties are read further down. Where the form shows the parallel-compression mass
        /// flows, they are written to the labels after the summary display strings, so they replace
        /// the medium-temperature values in those labels.
        /// </summary>
        private void OutputSummary()
        {
            // These four pressures are set in the table section below. Each state-point tooltip
            // and table row uses one of them for its pressure.
            double ltSuctionPress;
            double mtSuctionPress;
            double rpress;
            double gPress;
            #region Low Temperature portion
            // A low-temperature side that boosterSystem reports as ignored skips all model
            // lookups. Its text fields are blanked and its numbers set to zero in the else branch.
            if (!boosterSystem.isSideIgnored(Side.LowTemp))
            {
                // Capacity control part
                PackItem ltVSpeed = ltSideManager.getModel(PackType.Variable);
                // getModel may return null for either pack type. Both results are null-checked
                // before use.
                PackItem ltFixed = ltSideManager.getModel(PackType.Fixed);

                // Defaults come first. If no variable or fixed model exists, the summary keeps the
                // "NoCapCtrl" and "NoFixSpeed" resource texts and an empty max-load description.
                summary.LtMaxLoadDescription = "";
                summary.LtVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                summary.LtFixedSpeedCompressors = Properties.Resources.ResourceManager.GetString("NoFixSpeed");
                if (ltVSpeed != null)
                {
                    // When the manager reports fixed models only, a variable model that is present
                    // is still shown as having no capacity control. Its speed and max-speed text
                    // are not used.
                    if (ltSideManager.isFixedModelOnly())
                    {
                        summary.LtVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                        summary.LtMaxLoadDescription = "";
                    }
                    else
                    {
                        // The low-temperature text is model name, speedload with precision 2, and
                        // variableSpeedSuffixLT. Unlike the medium-temperature and parallel sides,
                        // no 25–70 range check is made here.
                        summary.LtVariableSpeedCompressor = string.Format("{0}, {1} {2}", ltVSpeed.comp.modelName, formatNumber(ltVSpeed.speedload, 2, 0), variableSpeedSuffixLT);
                        summary.LtMaxLoadDescription = string.Format("{0} {1} {2}", Properties.Resources.ResourceManager.GetString("LtMaxLoadDescription"), formatNumber(ltVSpeed.maxSpeed, 2, 0), variableSpeedSuffixLT);
                    }
                }
                // Capacity, power and available capacity are read whether or not any compressor
                // model was found. A missing model therefore changes only the compressor texts.
                summary.LtCapacity = boosterSystem.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp);
                summary.LtPowerInput = boosterSystem.Value(OutputParameters.PowerInput, Side.LowTemp);
                summary.LtAvailableCapacity = boosterSystem.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp);
                if (ltFixed != null)
                {
                    // The text is the count and the model name, e.g. chosenNumber 3 with model "X"
                    // gives "3 x X". No check is made for a count below 1 on this side.
                    summary.LtFixedSpeedCompressors = string.Format("{0} x {1}", ltFixed.chosenNumber, ltFixed.comp.modelName);
                }
                summary.LtMassFlow = boosterSystem.Value(OutputParameters.MassFlow, Side.LowTemp);
                summary.LtTotalAvailbleMassFlow = boosterSystem.Value(OutputParameters.AvailableMassFlow, Side.LowTemp);
                summary.LtSubcoolerLoad = boosterSystem.Value(OutputParameters.SubcoolerLoad, Side.LowTemp);
                summary.LtPercentRequiredLoad = boosterSystem.Value(OutputParameters.Relative2Required, Side.LowTemp);
            }
            else
            {
                // An ignored low-temperature side shows empty compressor texts and zero for every
                // numeric field listed here.
                summary.LtVariableSpeedCompressor = "";
                summary.LtFixedSpeedCompressors = "";
                summary.LtCapacity = 0;
                summary.LtPowerInput = 0;
                summary.LtAvailableCapacity = 0;
                summary.LtMassFlow = 0;
                summary.LtPercentRequiredLoad = 0;
                summary.LtSubcoolerLoad = 0;
                summary.LtTotalAvailbleMassFlow = 0;
            }

            #endregion

            #region Medium Temperature portion

            // This block has no else branch. When the medium-temperature side is ignored, the Mt
            // fields of summary keep the values they already held.
            if (!boosterSystem.isSideIgnored(Side.MediumTemp))
            {
                // Capacity control part
                PackItem mtVSpeed = mtSideManager.getModel(PackType.Variable);
                // The required capacity, power, condensing temperature, gas cooler,
                // desuperheating, relative load and heat recovery values are read before the
                // compressor texts are worked out.
                PackItem mtFixed = mtSideManager.getModel(PackType.Fixed);
                summary.MtRequiredCapacity = boosterSystem.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);
                summary.MtPowerInput = boosterSystem.Value(OutputParameters.PowerInput, Side.MediumTemp);
                summary.CondensingTemp = boosterSystem.Value(OutputParameters.CondensingTemperature, Side.MediumTemp);
                summary.GasCooler = boosterSystem.Value(OutputParameters.GasCoolerOrCondensorCapacity, Side.MediumTemp);
                summary.MtDeSuperheatingLoad = boosterSystem.Value(OutputParameters.DesuperheatingLoad, Side.MediumTemp);
                summary.MtPercentRequiredLoad = boosterSystem.Value(OutputParameters.Relative2Required, Side.MediumTemp);
                summary.HeatRecoveryLoad = boosterSystem.Value(OutputParameters.HeatRecoveryLoad, Side.MediumTemp);
                // The same defaults as on the low-temperature side are set here. They remain if a
                // model is null or fails the checks below.
                summary.MtMaxLoadDescription = "";
                summary.MtVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                summary.MtFixedSpeedCompressors = Properties.Resources.ResourceManager.GetString("NoFixSpeed");
                summary.MtTotalAvailbleMassFlow = boosterSystem.Value(OutputParameters.AvailableMassFlow, Side.MediumTemp);

                if (mtVSpeed != null)
                {
                    // A variable model is shown only if the manager is not fixed-only and
                    // speedload lies in 25 to 70 inclusive. For example, speedload 72 or 20 falls
                    // back to "NoCapCtrl", while 25 or 70 passes. In the failing case
                    // MtMaxLoadDescription stays empty.
                    if (mtSideManager.isFixedModelOnly() || mtVSpeed.speedload < 25 || mtVSpeed.speedload > 70)
                    {
                        summary.MtVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                    }
                    else
                    {
                        // In the passing case, the max-load description uses maxSpeed with
                        // precision 2 and variableSpeedSuffixMT. The compressor text uses
                        // speedload with precision 0 and a literal " Hz" suffix instead of the
                        // side suffix.
                        summary.MtMaxLoadDescription = string.Format("{0} {1} {2}", Properties.Resources.ResourceManager.GetString("MtMaxLoadDescription"), formatNumber(mtVSpeed.maxSpeed, 2, 0), variableSpeedSuffixMT);
                        summary.MtVariableSpeedCompressor = string.Format("{0}, {1} {2}", mtVSpeed.comp.modelName, formatNumber(mtVSpeed.speedload, 0, 0), " Hz");
                    }
                }
                if (mtFixed != null)
                {
                    // Fixed compressors are shown only when at least one is chosen and the manager
                    // is not variable-only. Otherwise the "NoFixSpeed" text is kept.
                    if (mtFixed.chosenNumber < 1 || mtSideManager.isVariableModelOnly())
                    {
                        summary.MtFixedSpeedCompressors = Properties.Resources.ResourceManager.GetString("NoFixSpeed");
                    }
                    else
                    {
                        summary.MtFixedSpeedCompressors = string.Format("{0} x {1}", mtFixed.chosenNumber, mtFixed.comp.modelName);
                    }
                }
                // Delivered pack capacity, delivered evaporator capacity and available pack
                // capacity are separate outputs. MTDelivEvapQ is shown later in lb_MTEvapQ.
                summary.MtCapacity = boosterSystem.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp);
                summary.MTDelivEvapQ = boosterSystem.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.MediumTemp);
                summary.MtAvailableCapacity = boosterSystem.Value(OutputParameters.AvailablePackCapacity, Side.MediumTemp);
                summary.MassFlowMfmt = boosterSystem.Value(OutputParameters.MassFlow, Side.MediumTemp); //mass flow for total flow
                summary.MassFlowMfl = boosterSystem.Value(OutputParameters.MFL, Side.MediumTemp);//mass flow for left line
                summary.MassFlowMfv = boosterSystem.Value(OutputParameters.MFV, Side.MediumTemp);//mass flow for right line
                summary.MassFlowMfsum = boosterSystem.Value(OutputParameters.MFSUM, Side.MediumTemp);//sum of mass flow

            }
            #endregion
            #region Parallel Compression portion

            // isPCChecked gates both the summary fields for parallel compression and the direct
            // label updates below. The else branch only resets labels, so the pc fields of summary
            // keep their earlier values.
            if (isPCChecked)
            {
                PackItem pc_vSpeed = pcSideManager.getModel(PackType.Variable);
                // The parallel side uses the same lookup as the other sides, through
                // pcSideManager.
                PackItem pc_fixed = pcSideManager.getModel(PackType.Fixed);

                summary.pcVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                summary.pcFixedSpeedCompressors = Properties.Resources.ResourceManager.GetString("NoFixSpeed");
                if (pc_vSpeed != null)
                {
                    // The fixed-only case and the speedload range check give the same "NoCapCtrl"
                    // text. They are tested as separate branches, so a fixed-only manager never
                    // reaches the range test.
                    if (pcSideManager.isFixedModelOnly())
                    {
                        summary.pcVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                    }
                    else if (pc_vSpeed.speedload < 25 || pc_vSpeed.speedload > 70)
                    {
                        summary.pcVariableSpeedCompressor = Properties.Resources.ResourceManager.GetString("NoCapCtrl");
                    }
                    else
                    {
                        // The parallel text uses speedload with precision 2 and
                        // variableSpeedSuffixMT, unlike the medium-temperature text, which uses
                        // precision 0 and " Hz".
                        summary.pcVariableSpeedCompressor = string.Format("{0}, {1} {2}", pc_vSpeed.comp.modelName, formatNumber(pc_vSpeed.speedload, 2, 0), variableSpeedSuffixMT);
                    }
                }

                if (pc_fixed != null)
                {
                    // The parallel fixed count comes from chosenNumbermf, not chosenNumber. A
                    // value below 1 keeps "NoFixSpeed".
                    if (pc_fixed.chosenNumbermf < 1)
                    {
                        summary.pcFixedSpeedCompressors = Properties.Resources.ResourceManager.GetString("NoFixSpeed");
                    }
                    else
                    {
                        summary.pcFixedSpeedCompressors = string.Format("{0} x {1}", pc_fixed.chosenNumbermf, pc_fixed.comp.modelName);
                    }
                }
                // These five mass flows are read with Side.ParallelComp. Three of them are written
                // to labels further down, and two replace the medium-temperature mfv and mfsum
                // texts.
                summary.pMassFlowRatemfpc = boosterSystem.Value(OutputParameters.MassFlow, Side.ParallelComp); //mass flow for parallel compressor
                summary.pMassFlowRatemfx = boosterSystem.Value(OutputParameters.MFX, Side.ParallelComp); //mass flow for mass flow passed to HS
                summary.pMassFlowRatemfv = boosterSystem.Value(OutputParameters.MFV, Side.ParallelComp);//mass flow for right line
                summary.pMassFlowRatemfsum = boosterSystem.Value(OutputParameters.MFSUM, Side.ParallelComp);//sum of mass flow
                summary.pMassFlowRatemfsumr = boosterSystem.Value(OutputParameters.MFSUMR, Side.ParallelComp); //sum of massflow seen from the High Stage Compressor

                // The parallel compressor labels take the raw summary strings directly, not
                // through Display properties.
                lblPCVariableSpeedCompressor.Text = summary.pcVariableSpeedCompressor;
                lblPCFixedSpeedCompressors.Text = summary.pcFixedSpeedCompressors;


                // Both branches make the system COP label and label32 visible. Only the texts of
                // the parallel-related labels differ.
                lb_SystemCop.Visible = true;
                label32.Visible = true;

                // With parallel compression on, label43 gets the WithoutParallelComp text
                // appended, which separates this COP from the with-parallel COP shown in
                // lblSystemCopPC.
                label43.Text = Properties.Resources.COPwoPC + " " + Properties.Resources.WithoutParallelComp;
                lblMFRmfsumr.Visible = true;
                lblMFRmfsumrVal.Visible = true;
                // Power is formatted with two decimals plus " kW", and COP with two decimals.
                // Improvement uses one decimal plus " %", e.g. 12.345 becomes "12.3 %" (the
                // decimal mark follows the current culture).
                lblPCPowerInputVal.Text = string.Format("{0:0.00} kW", boosterSystem.Value(OutputParameters.PowerInput, Side.ParallelComp));
                lblSystemCopPC.Text = string.Format("{0:0.00}", boosterSystem.Value(OutputParameters.OverallCOPwPC, Side.ParallelComp));
                lblImprovementVal.Text = string.Format("{0:0.0} %", boosterSystem.Value(OutputParameters.ImprovementAgainstwoPC, Side.ParallelComp));
            }
            else
            {
                lb_SystemCop.Visible = true;
                label32.Visible = true;

                label43.Text = Properties.Resources.COPwoPC;
                // Without parallel compression the mfsumr row is hidden, and the parallel power,
                // COP and improvement labels are emptied so they do not show old results.
                lblMFRmfsumr.Visible = false;
                lblMFRmfsumrVal.Visible = false;
                lblPCPowerInputVal.Text = "";
                lblSystemCopPC.Text = "";
                lblImprovementVal.Text = "";
            }
            #endregion

            #region Summary portion
            // The COP values for each side are read here, after the side blocks, and are stored
            // even for an ignored side.
            summary.LtCop = boosterSystem.Value(OutputParameters.SystemCOP, Side.LowTemp);
            summary.MtCop = boosterSystem.Value(OutputParameters.SystemCOP, Side.MediumTemp);
            // The overall system COP is requested with Side.LowTemp as the side argument.
            summary.OverallSystemCop = boosterSystem.Value(OutputParameters.OverallCOPwoPC, Side.LowTemp);

            // From here on the labels take summary's Display* strings, so any number formatting
            // and units come from the summary object.
            lbTotalCapacity.Text = summary.DisplayTotalCapacity;
            lb_mtCondensingTemperature.Text = summary.DisplayCondensingTemp;
            lb_MtGasCooler.Text = summary.DisplayGasCooler;

            lb_LtVariableSpeedCompressor.Text = summary.DisplayLtVariableSpeedCompressor;
            lb_LtFixedSpeedCompressors.Text = summary.DisplayLtFixedSpeedCompressors;
            lb_LtCapacity.Text = summary.DisplayLtCapacity;
            lb_LtMassFlow.Text = summary.DisplayLtMassFlow;
            lblAvailableLTMassflowValue.Text = summary.DisplayLtTotalAvailableMassflow;
            lb_LtPowerInput.Text = summary.DisplayLtPowerInput;
            lb_LtSubcoolerLoad.Text = summary.DisplayLtSubcoolerLoad;
            lb_MaxLoadDesctiption.Text = summary.DisplayLtMaxLoadDescription;
            lb_LtAvailableCapactity.Text = summary.DisplayLtAvailableCapacity;
            lb_LtPercentRequiredLoad.Text = summary.DisplayLtPercentRequiredLoad;
            lb_LtVariableSpeedCompressor.Text = summary.DisplayLtVariableSpeedCompressor;
            lb_LtFixedSpeedCompressors.Text = summary.DisplayLtFixedSpeedCompressors;

            // The medium-temperature labels are written even when that side was ignored. They then
            // show whatever the Mt fields of summary last held.
            lb_MtRequiredCapacity.Text = summary.DisplayMtRequiredCapacity;
            lb_MtVariableSpeedCompressor.Text = summary.DisplayMtVariableSpeedCompressor;
            lb_MtFixedSpeedCompressors.Text = summary.DisplayMtFixedSpeedCompressors;
            lb_MtCapacity.Text = summary.DisplayMtCapacity;
            lb_MtPowerInput.Text = summary.DisplayMtPowerInput;
            lb_MtMassFlowMfMt.Text = summary.DisplayMassFlowMfmt;
            lb_MtMassFlowMfv.Text = summary.DisplayMassFlowMfv;
            lb_MtMassFlowMfl.Text = summary.DisplayMassFlowMfl;
            lb_MtMassFlowMfSum.Text = summary.DisplayMassFlowMfsum;
            lb_MtDeSuperheatingLoad.Text = summary.DisplayMtDeSuperheatingLoad;
            lb_MtHeatRecovery.Text = summary.DisplayHeatRecoveryLoad;
            lb_MtMaxLoadDescription.Text = summary.DisplayMtMaxLoadDescription;
            lb_MtAvailableCapactity.Text = summary.DisplayMtAvailableCapacity;
            lblAvailableMTMassflowValue.Text = summary.DisplayMtTotalAvailableMassflow;
            lb_MtPercentRequiredLoad.Text = summary.DisplayMtPercentRequiredLoad;

            // The overall system COP goes into lb_SystemCop, which both branches above made
            // visible.
            lb_LtCop.Text = summary.DisplayLtCop;
            lb_MtCop.Text = summary.DisplayMtCop;
            lb_SystemCop.Text = summary.DisplayOverallSystemCop;

            //Parallel compression
            lb_MTEvapQ.Text = summary.DisplayDeliveredEvapQ;

            // This runs after the Display assignments. In parallel mode the mfv and mfsum labels
            // are overwritten with the values read for Side.ParallelComp. Three decimals and "
            // kg/s" are used, e.g. 0.12345 becomes "0.123 kg/s".
            if (isPCChecked)
            {
                lblPCmfpcVal.Text = string.Format("{0:0.000} kg/s", summary.pMassFlowRatemfpc);
                lb_MtMassFlowMfv.Text = string.Format("{0:0.000} kg/s", summary.pMassFlowRatemfv);
                lblPCmfxVal.Text = string.Format("{0:0.000} kg/s", summary.pMassFlowRatemfx);
                lb_MtMassFlowMfSum.Text = string.Format("{0:0.000} kg/s", summary.pMassFlowRatemfsum);
                lblMFRmfsumrVal.Text = string.Format("{0:0.000} kg/s", summary.pMassFlowRatemfsumr);
            }

            // The visibility of these parallel labels simply follows isPCChecked, so turning
            // parallel compression off hides the values written in an earlier run.
            lblPCmfpcVal.Visible = isPCChecked;
            lblPCmfpc.Visible = isPCChecked;
            lblPCmfxVal.Visible = isPCChecked;
            lblPCmfx.Visible = isPCChecked;
            lblPCPowerInput.Visible = isPCChecked;
            #endregion

            #region Table
            // The low-temperature manager's operating conditions supply both pressures. Its
            // discharge pressure is used as the medium-temperature suction pressure (MP) in the
            // tooltips and tables.
            ltSuctionPress = ltSideManager.OpCond.pressSuc;
            mtSuctionPress = ltSideManager.OpCond.pressDis;
            // Receiver and gas cooler or condensing pressures come straight from the input
            // parameters, not from a calculation result.
            rpress = inputParams.ReceiverAbsPresssure;
            gPress = inputParams.GasCoolerOrCondensingPressure;
            // The two branches fill separate controls. Without parallel compression it fills
            // tip1–tip17 and lsTemp. With it, it fills the pctip controls and listTempPC. Only the
            // set for the current mode is refreshed; the other keeps its last text.
            if (isPCChecked == false)
            {
                //Points
                tt_Point1.SetToolTip(tip1, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t1_aver, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));
                // Each tooltip is "temperature °C", a newline, then "pressure bar". The
                // temperature is given with precision 1 in this branch. Points 2–4 use the gas
                // cooler pressure, 5, 7 and 11 the receiver pressure, 12–15 the low-temperature
                // suction pressure, and the rest MP.
                tt_Point1.SetToolTip(tip2, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t2, 1, 0), Environment.NewLine, formatNumber(gPress, 2, 0)));
                tt_Point1.SetToolTip(tip3, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t3, 1, 0), Environment.NewLine, formatNumber(gPress, 2, 0)));
                tt_Point1.SetToolTip(tip4, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t4, 1, 0), Environment.NewLine, formatNumber(gPress, 2, 0)));
                tt_Point1.SetToolTip(tip5, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t5, 1, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));
                tt_Point1.SetToolTip(tip6, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t6, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip7, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t7, 1, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));
                tt_Point1.SetToolTip(tip8, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t8, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip9, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t9, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip10, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t10, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip11, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t11, 1, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));
                tt_Point1.SetToolTip(tip12, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t12, 1, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip13, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t13, 1, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip14, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t14, 1, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip15, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t15, 1, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip16, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t16, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));
                tt_Point1.SetToolTip(tip17, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t17, 1, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));


                #region Table
                // The list is cleared first, so repeated calls replace the rows instead of adding
                // to them. It ends up with 21 rows: 17 temperatures, then the LP, MP, RP and HP
                // pressures.
                lsTemp.Items.Clear();
                // Row 1 shows t1_aver, the same value as tooltip 1 in this mode. The parallel
                // table shows t1 instead.
                lsTemp.Items.Add(string.Format("1  : {0} °C", formatNumber(boosterSystem.t1_aver, 1, 6)));
                lsTemp.Items.Add(string.Format("2  : {0} °C", formatNumber(boosterSystem.t2, 1, 6)));
                lsTemp.Items.Add(string.Format("3  : {0} °C", formatNumber(boosterSystem.t3, 1, 6)));
                lsTemp.Items.Add(string.Format("4  : {0} °C", formatNumber(boosterSystem.t4, 1, 6)));
                lsTemp.Items.Add(string.Format("5  : {0} °C", formatNumber(boosterSystem.t5, 1, 6)));
                lsTemp.Items.Add(string.Format("6  : {0} °C", formatNumber(boosterSystem.t6, 1, 6)));
                lsTemp.Items.Add(string.Format("7  : {0} °C", formatNumber(boosterSystem.t7, 1, 6)));
                lsTemp.Items.Add(string.Format("8  : {0} °C", formatNumber(boosterSystem.t8, 1, 6)));
                lsTemp.Items.Add(string.Format("9  : {0} °C", formatNumber(boosterSystem.t9, 1, 6)));
                lsTemp.Items.Add(string.Format("10 : {0} °C", formatNumber(boosterSystem.t10, 1, 6)));
                lsTemp.Items.Add(string.Format("11 : {0} °C", formatNumber(boosterSystem.t11, 1, 6)));
                lsTemp.Items.Add(string.Format("12 : {0} °C", formatNumber(boosterSystem.t12, 1, 6)));
                lsTemp.Items.Add(string.Format("13 : {0} °C", formatNumber(boosterSystem.t13, 1, 6)));
                lsTemp.Items.Add(string.Format("14 : {0} °C", formatNumber(boosterSystem.t14, 1, 6)));
                lsTemp.Items.Add(string.Format("15 : {0} °C", formatNumber(boosterSystem.t15, 1, 6)));
                lsTemp.Items.Add(string.Format("16 : {0} °C", formatNumber(boosterSystem.t16, 1, 6)));
                lsTemp.Items.Add(string.Format("17 : {0} °C", formatNumber(boosterSystem.t17, 1, 6)));
                // The four pressure rows use the same locals as the tooltips and are given with
                // precision 2.
                lsTemp.Items.Add(string.Format("LP : {0} bar", formatNumber(ltSuctionPress, 2, 6)));
                lsTemp.Items.Add(string.Format("MP : {0} bar", formatNumber(mtSuctionPress, 2, 6)));
                lsTemp.Items.Add(string.Format("RP : {0} bar", formatNumber(rpress, 2, 6)));
                lsTemp.Items.Add(string.Format("HP : {0} bar", formatNumber(gPress, 2, 6)));

                #endregion
            }
            else
            {
                //Points for parallel
                tt_Point1.SetToolTip(pctip1, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t1, 2, 0), Environment.NewLine, formatNumber(boosterSystem.mtEvapPre, 2, 0)));//1
                // The parallel tooltips use precision 2 for temperatures. Point 1 takes its
                // pressure from boosterSystem.mtEvapPre instead of MP, and the extra point 1p uses
                // the receiver pressure.
                tt_Point1.SetToolTip(pctip1p, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t1p, 2, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));//1p
                // Points 2, 2p, 2m and 3 read the gas cooler pressure straight from inputParams.
                // It is the same value that gPress holds.
                tt_Point1.SetToolTip(pctip2, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t2, 2, 0), Environment.NewLine, formatNumber(inputParams.GasCoolerOrCondensingPressure, 2, 0)));//2
                tt_Point1.SetToolTip(pctip2p, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t2p, 2, 0), Environment.NewLine, formatNumber(inputParams.GasCoolerOrCondensingPressure, 2, 0)));//2p
                tt_Point1.SetToolTip(pctip2m, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t2m, 2, 0), Environment.NewLine, formatNumber(inputParams.GasCoolerOrCondensingPressure, 2, 0)));//2m
                tt_Point1.SetToolTip(pctip3, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t3, 2, 0), Environment.NewLine, formatNumber(inputParams.GasCoolerOrCondensingPressure, 2, 0)));//3
                tt_Point1.SetToolTip(pctip4, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t4, 2, 0), Environment.NewLine, formatNumber(gPress, 2, 0)));//4
                tt_Point1.SetToolTip(pctip5, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t5, 2, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));//5
                tt_Point1.SetToolTip(pctip6, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t6, 2, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));//6
                tt_Point1.SetToolTip(pctip7, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t7, 2, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));//7
                tt_Point1.SetToolTip(pctip8, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t8, 2, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));//8
                tt_Point1.SetToolTip(pctip9, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t9, 2, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));//9
                tt_Point1.SetToolTip(pctip10, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t10, 2, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));//10
                tt_Point1.SetToolTip(pctip11, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t11, 2, 0), Environment.NewLine, formatNumber(rpress, 2, 0)));//11
                tt_Point1.SetToolTip(pctip12, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t12, 2, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));//12
                tt_Point1.SetToolTip(pctip13, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t13, 2, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));//13
                tt_Point1.SetToolTip(pctip14, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t14, 2, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));//14
                tt_Point1.SetToolTip(pctip15, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t15, 2, 0), Environment.NewLine, formatNumber(ltSuctionPress, 2, 0)));//15
                tt_Point1.SetToolTip(pctip16, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t16, 2, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));//16
                tt_Point1.SetToolTip(pctip17, string.Format("{0} °C {1} {2} bar", formatNumber(boosterSystem.t17, 2, 0), Environment.NewLine, formatNumber(mtSuctionPress, 2, 0)));//17

                #region Table
                // Cleared before filling, like lsTemp. It holds 24 rows: the 17 numbered points
                // plus 1p, 2p and 2m, then the four pressures.
                listTempPC.Items.Clear();
                listTempPC.Items.Add(string.Format("1  : {0} °C", formatNumber(boosterSystem.t1, 2, 6)));
                listTempPC.Items.Add(string.Format("1p : {0} °C", formatNumber(boosterSystem.t1p, 2, 6)));
                listTempPC.Items.Add(string.Format("2  : {0} °C", formatNumber(boosterSystem.t2, 2, 6)));
                listTempPC.Items.Add(string.Format("2p : {0} °C", formatNumber(boosterSystem.t2p, 2, 6)));
                listTempPC.Items.Add(string.Format("2m : {0} °C", formatNumber(boosterSystem.t2m, 2, 6)));
                listTempPC.Items.Add(string.Format("3  : {0} °C", formatNumber(boosterSystem.t3, 2, 6)));
                listTempPC.Items.Add(string.Format("4  : {0} °C", formatNumber(boosterSystem.t4, 2, 6)));
                listTempPC.Items.Add(string.Format("5  : {0} °C", formatNumber(boosterSystem.t5, 2, 6)));
                listTempPC.Items.Add(string.Format("6  : {0} °C", formatNumber(boosterSystem.t6, 2, 6)));
                listTempPC.Items.Add(string.Format("7  : {0} °C", formatNumber(boosterSystem.t7, 2, 6)));
                listTempPC.Items.Add(string.Format("8  : {0} °C", formatNumber(boosterSystem.t8, 2, 6)));
                listTempPC.Items.Add(string.Format("9  : {0} °C", formatNumber(boosterSystem.t9, 2, 6)));
                listTempPC.Items.Add(string.Format("10 : {0} °C", formatNumber(boosterSystem.t10, 2, 6)));
                listTempPC.Items.Add(string.Format("11 : {0} °C", formatNumber(boosterSystem.t11, 2, 6)));
                listTempPC.Items.Add(string.Format("12 : {0} °C", formatNumber(boosterSystem.t12, 2, 6)));
                listTempPC.Items.Add(string.Format("13 : {0} °C", formatNumber(boosterSystem.t13, 2, 6)));
                listTempPC.Items.Add(string.Format("14 : {0} °C", formatNumber(boosterSystem.t14, 2, 6)));
                listTempPC.Items.Add(string.Format("15 : {0} °C", formatNumber(boosterSystem.t15, 2, 6)));
                listTempPC.Items.Add(string.Format("16 : {0} °C", formatNumber(boosterSystem.t16, 2, 6)));
                listTempPC.Items.Add(string.Format("17 : {0} °C", formatNumber(boosterSystem.t17, 2, 6)));
                listTempPC.Items.Add(string.Format("LP : {0} bar", formatNumber(ltSuctionPress, 2, 6)));
                listTempPC.Items.Add(string.Format("MP : {0} bar", formatNumber(mtSuctionPress, 2, 6)));
                listTempPC.Items.Add(string.Format("RP : {0} bar", formatNumber(rpress, 2, 6)));
                listTempPC.Items.Add(string.Format("HP : {0} bar", formatNumber(gPress, 2, 6)));

                #endregion
            }
            #endregion

            // The condensing temperature and its caption are shown only when boosterSystem reports
            // subcritical operation. They are hidden otherwise, even though the value was still
            // written to the label above.
            lb_mtCondensingTemperature.Visible = boosterSystem.isSubcritical();
            lb_CondTempLabel.Visible = boosterSystem.isSubcritical();

        }
        #endregion
    }
}
