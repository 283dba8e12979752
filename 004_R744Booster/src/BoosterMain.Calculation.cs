/*
 * Runs the booster selection calculation and draws its result grids. Each input-change handler
 * refreshes inputParams from the form, adjusts the LT greying or the MT pressure diagram, and then
 * calls computeBooster. computeBooster drives boosterSystem one side at a time: LT first, then MT,
 * then PC when it is checked, then MT again with PC merged in, and finally the whole system. The
 * three side managers carry each side's operating conditions, selected models and error codes
 * between these steps. The CellPainting handlers then draw the LT and MT grids from the pack
 * lists, marking selected models, the greyed LT side and failed packs.
 */
using R744SystemCore;
using R744Booster.Utilities;
using SelectBusiness.SelectObjects;
using static SelectBusiness.SelectObjects.ErrorCode;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace R744Booster
{
    /// <summary>
    /// Select Booster Starting point in the program. 
    /// </summary>
    public partial class BoosterMain : Form
    {
        /// <summary>
        /// Calculate a different set of temperatures for the three lower labels on the left.
        /// Can be changed now when the diagram has changed.
        /// </summary>
        private void setLTdiagramLabels()
        {
            // The labels are cumulative: evaporation, then evaporation plus superheat, then that
            // plus suction gain. For example -30, 10 and 5 give -30.0, -20.0 and -15.0 °C.
            double evap = (double)edLTevap.Value;    // Evaporation temperature, °C
            double            superheat = (double)edLTsuperheat.Value;    // Superheat temperature, °C 
            double            gain = (double)edLTgain.Value;       // Suction gain, °C

            // formatNumber with one decimal turns -30 into "-30.0". Only this label puts a space
            // before the degree sign.
            lbl12.Text = formatNumber(evap, 1, 0) + " " + this.degree + "C";
            lbl13.Text = formatNumber(evap + superheat, 1, 0) + this.degree + "C";
            lbl14.Text = formatNumber(evap + superheat + gain, 1, 0) + this.degree + "C";
        }

        /// <summary>
        /// Return a string with "dps" decimals.
        /// </summary>
        /// <param name="z">The number given as input.</param>
        /// <param name="dps">How many decimals.</param>
        /// <param name="pad">Some padding (if needed) in the front.</param>
        /// <returns>A string with a number with "dps" decimals. In front padding if applicaple</returns>
        private static string formatNumber(double z, int dps = 2, int pad = 0)
        {
            // The format string is built by appending one "0" per decimal, so dps 2 gives
            // "{0:####0.00}". The single 0 before the point keeps at least one integer digit, so
            // 0.5 shows as 0.50 rather than .50.
            string fms = "{0:####0.";
            for (int i = 0; i < dps; i++) fms += "0";
            fms += "}";
            // string.Format uses the current culture, so the decimal separator can be a comma.
            // PadLeft(pad) adds leading spaces up to pad characters, so the default 0 leaves the
            // text unchanged.
            return string.Format(fms, z).PadLeft(pad);
        }

        /// <summary>
        ///This calculates everything in the program.  Temp.
        /// </summary>
        private void computeBooster()
        {
            // Update the system with new inputparameters and controls defaults.
            boosterSystem.ProgramInput = inputParams;
            // Defaults are loaded only after ProgramInput is replaced, so they are derived from
            // the inputs just read from the form.
            boosterSystem.loadDefaultConditions();

            // We hide all the fields before computing where it only show them when data values is not an error value.
            outputGroup.Visible = false;

            // We assumes that the PC-side will calculated if needed
            boosterSystem.ignoreSide(Side.ParallelComp, true);

            // This calculates the values in the "free" fields
            //---------------------
            // LTside
            //---------------------
            // Set manager opconditions that shows in the optable.
            if (!isPCChecked)
            {
                // This whole LT block is skipped when PC is checked. ltSideManager then keeps the
                // conditions and models from the previous computation, and those are what the MT
                // gate below tests.
                ltSideManager.OpCond = boosterSystem.getLTConditions();
                // Errors are cleared before the pack lists are recalculated, so any code left
                // afterwards comes from this run.
                ltSideManager.ClearError();

                // Calculate the default values for each packItem and its operating conditions
                setDefaultPackItemData(listLTvariable, ltSideManager.OpCond, Side.LowTemp);
                // setDefaultPackItemData sets or clears the LT error from its own result. The
                // fixed list's outcome therefore replaces the variable list's outcome.
                setDefaultPackItemData(listLTfixed, ltSideManager.OpCond, Side.LowTemp);

                // Check model speed and show error if
                ltSideManager.setErrorFromModels();

                // Adjust the selected variable for the needed capacity
                if (ltVariableHasBeenClicked)
                {
                    // The fixed packs only have to cover what the chosen variable model cannot.
                    // For example, 50 kW required minus a 20 kW variable maxCapacity leaves 30 kW.
                    // With no variable model the full 50 kW is passed on. Every fixed pack is
                    // adjusted against that same figure.
                    double remainingCapacity = inputParams.LT_RequiredEvapCapacity;
                    if (ltSideManager.getModel(PackType.Variable) != null)
                    {
                        remainingCapacity -= ltSideManager.getModel(PackType.Variable).maxCapacity;
                    }
                    foreach (PackItem lt in listLTfixed)
                    {
                        // This adjustment runs only after the user has clicked the LT variable
                        // grid, so the first computation leaves the fixed packs at their default
                        // data.
                        boosterSystem.AdjustPackItemToRequirement(lt, ltSideManager.OpCond, remainingCapacity, ComputationBasis.Capacity, R744SystemCore.Side.LowTemp);
                    }
                }
            }
            //---------------------
            // MTside
            //---------------------
            // First compute the LTside with that "default" PP temperature, then re-compute the MT-side

            // Only allow the MTSide calculations if there is an successfull selection LT side
            if (ltSideManager.hasCompleteSelection() || boosterSystem.isSideIgnored(Side.LowTemp))
            {
                // Both branches calculate the LT side with the manager's conditions. An ignored LT
                // side gets an empty pack list, so the calculation runs without LT compressors.
                if (!boosterSystem.isSideIgnored(Side.LowTemp))
                {
                    // The selected LT models must be assigned before calculateSide, which works on
                    // the assigned pack.
                    boosterSystem.AssignSidePack(Side.LowTemp, ltSideManager.getModels());
                    boosterSystem.calculateSide(Side.LowTemp, ltSideManager.OpCond);
                }
                else
                {
                    boosterSystem.AssignSidePack(Side.LowTemp, new List<PackItem>());
                    boosterSystem.calculateSide(Side.LowTemp, ltSideManager.OpCond);
                }

                // MT items are cleared, and MT conditions are read, only after the LT side has
                // been calculated in this pass.
                clearMTPackItems(); //Clearing the MT data set and the port valves if any
                // clearMTPackItems must run before the MT conditions are set here.
                mtSideManager.OpCond = boosterSystem.getMTConditions();
                mtSideManager.ClearError();

                // Calculate the default values for each packItem and its operating conditions
                this.setDefaultPackItemData(listMTvariable, mtSideManager.OpCond, Side.MediumTemp);
                // The fixed call's result decides the MT error that is left, just as on the LT
                // side.
                this.setDefaultPackItemData(listMTfixed, mtSideManager.OpCond, Side.MediumTemp);

                // Check model speed and show error if
                mtSideManager.setErrorFromModels();

                // Adjust the selected variable for the needed capacity
                if (mtVariableHasBeenClicked)
                {
                    // Unlike the LT side, the MT requirement is taken from the system output
                    // rather than from the input. Example: 80 kW required with a 30 kW variable
                    // model leaves 50 kW for each fixed pack.
                    double remainingCapacity = boosterSystem.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);
                    if (mtSideManager.getModel(PackType.Variable) != null)
                    {
                        remainingCapacity -= mtSideManager.getModel(PackType.Variable).maxCapacity;
                    }

                    foreach (PackItem mt in listMTfixed)
                    {
                        boosterSystem.AdjustPackItemToRequirement(mt, mtSideManager.OpCond, remainingCapacity, ComputationBasis.Capacity, R744SystemCore.Side.MediumTemp);
                    }
                }

                // We can now re-calculated the end condition
                // Only allow the PCside calculations if there is an successfull selection MT side
                if (mtSideManager.hasCompleteSelection() && !mtSideManager.hasNoModelSelected())
                {
                    //----------------------
                    // Only calculated the first time PC side
                    //----------------------
                    if (isPCChecked)
                    {
                        //--------------------------------
                        // PCside is in use
                        //--------------------------------
                        // The system without PC is calculated first, while the PC side is still
                        // ignored: its COP is what the improvement with PC is measured against.
                        boosterSystem.AssignSidePack(Side.MediumTemp, mtSideManager.getModels());
                        // calculateSide runs while the PC side is still ignored.
                        boosterSystem.calculateSide(Side.MediumTemp, mtSideManager.OpCond);
                        // calculateOverAllSystem follows calculateSide, giving an overall result
                        // for the system without PC before the PC conditions are read.
                        boosterSystem.calculateOverAllSystem();

                        // The PC conditions are read after that overall calculation and handed to
                        // the PC manager for the pack-list defaults below.
                        pcSideManager.OpCond = boosterSystem.getPCConditions();
                        pcSideManager.ClearError();

                        // Calculate the default values for each packItem and its operating conditions
                        setDefaultPackItemData(listPCVariable, pcSideManager.OpCond, Side.ParallelComp);
                        // As on the other sides, the fixed list's result replaces the variable
                        // list's PC error.
                        setDefaultPackItemData(listPCFixed, pcSideManager.OpCond, Side.ParallelComp);

                        // Check model speed and show error if
                        pcSideManager.setErrorFromModels();
                    }

                    // The PC side takes part only when it is checked, has a complete selection
                    // with at least one model, and its ratio is above zero. Otherwise it stays
                    // ignored, as set at the top of computeBooster.
                    if (isPCChecked && pcSideManager.hasCompleteSelection() && !pcSideManager.hasNoModelSelected() && boosterSystem.ProgramInput.ParallelCompressionRatio > 0)
                    {
                        //--------------------------------                    
                        // Calculate the PC side again 
                        //--------------------------------
                        boosterSystem.ignoreSide(Side.ParallelComp, false);
                        // The PC side is un-ignored first, so this assignment and calculation
                        // count in the system.
                        boosterSystem.AssignSidePack(Side.ParallelComp, pcSideManager.getModels());
                        boosterSystem.calculateSide(Side.ParallelComp, pcSideManager.OpCond);

                        // The MT conditions are re-read after the PC calculation. When this block
                        // is skipped, the merged MT calculation below uses the conditions read
                        // earlier.
                        mtSideManager.OpCond = boosterSystem.getMTConditions();
                    }

                    //--------------------------------
                    // Calculate the MT side again as merged MT-PC side
                    //--------------------------------
                    boosterSystem.AssignSidePack(Side.MediumTemp, mtSideManager.getModels());
                    // This is the only MT side calculation when PC is unchecked. With PC it
                    // recalculates MT using the PC-adjusted conditions.
                    boosterSystem.calculateSide(Side.MediumTemp, mtSideManager.OpCond);

                    // Adjust the selected variable for the needed capacity
                    if (isPCChecked)
                    {
                        //--------------------------------
                        // MT side already calculated
                        //--------------------------------

                        double remainingmf = boosterSystem.Value(OutputParameters.MFSUMR, Side.ParallelComp);
                        // With PC the MT fixed packs are sized by mass flow. The target is the PC
                        // side's MFSUMR output minus the variable model's maxMassflow, for example
                        // 0.50 - 0.20 = 0.30.
                        if (mtSideManager.getModel(PackType.Variable) != null)
                        {
                            remainingmf -= mtSideManager.getModel(PackType.Variable).maxMassflow;
                        }
                        foreach (PackItem mt in listMTfixed)
                        {
                            // No side argument is passed here, unlike the capacity adjustments
                            // earlier.
                            boosterSystem.AdjustPackItemToRequirement(mt, mtSideManager.OpCond, remainingmf, ComputationBasis.MassFlow);
                        }

                        //--------------------------------
                        // Change the pcSide to reflect total MT  
                        //--------------------------------

                        // So the PC show the whole MT capacity
                        double remainingCapacity = boosterSystem.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp);

                        // But take away the variable, as it will cause it to exeed the 100% speed load.
                        double remainingMassflow = boosterSystem.Value(OutputParameters.MassFlow, Side.ParallelComp);
                        // The PC mass-flow target loses the variable model's maxMassflow, so the
                        // fixed packs only cover the rest.
                        if (pcSideManager.getModel(PackType.Variable) != null)
                        {
                            remainingMassflow -= pcSideManager.getModel(PackType.Variable).maxMassflow;
                        }

                        foreach (PackItem pc in listPCFixed)
                        {
                            // Each fixed PC pack is adjusted twice, first against the whole MT
                            // capacity and then against the remaining mass flow. The mass-flow
                            // call comes second.
                            boosterSystem.AdjustPackItemToRequirement(pc, pcSideManager.OpCond, remainingCapacity, ComputationBasis.Capacity);
                            boosterSystem.AdjustPackItemToRequirement(pc, pcSideManager.OpCond, remainingMassflow, ComputationBasis.MassFlow);
                        }
                    }

                    // Now calculate the overall system
                    boosterSystem.calculateOverAllSystem();

                    // Extra check - LT overcapacity
                    if (!boosterSystem.isSideIgnored(Side.LowTemp) && ((boosterSystem.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp) / inputParams.LT_RequiredEvapCapacity - 1) * 100 >= 30))
                        ltSideManager.ErrorCode = ErrorCode.ExtraErrorCodeOversized;
                    // Extra check - To check MT side double compressor overcapacity
                    if (((boosterSystem.Value(OutputParameters.AvailablePackCapacity, Side.MediumTemp) / boosterSystem.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp)) - 1) * 100 >= 30)
                    {
                        // Oversizing is (available / required - 1) × 100 ≥ 30. For example 65 kW
                        // available against 50 kW required gives 30% and sets the oversized code.
                        // The LT check is skipped for an ignored LT side, whose required capacity
                        // is zero or below.
                        mtSideManager.ErrorCode = ErrorCode.ExtraErrorCodeOversized;
                    }
                    // Extra check - To report "Low AVGsuperheat",if enough capacity and the  model is variable(ignores PC)
                    if (boosterSystem.hasReachedAvgSuperheatLowerLimit()) {
                        // This replaces any MT code set just above, including the oversized one.
                        // The message box appears on every computation in which the lower limit is
                        // reached.
                        mtSideManager.ErrorCode = LowSuperheat;
                        MessageBox.Show(Properties.Resources.ResourceManager.GetString("MTLowAvgSuperheat1") + "\r\n" +
                                        Properties.Resources.ResourceManager.GetString("MTLowAvgSuperheat2") + "\r\n" +
                                        Properties.Resources.ResourceManager.GetString("MTLowAvgSuperheat3") + "\r\n" +
                                        Properties.Resources.ResourceManager.GetString("MTLowAvgSuperheat4"));
                        
                    }

                    // The tooltip, the two temperature buttons and the output group are all
                    // enabled only when IsErrorCondition is false.
                    tt_Point1.Active = !IsErrorCondition;
                    btnShowTemp.Enabled = !IsErrorCondition;
                    btnShowTempPC.Enabled = !IsErrorCondition;

                    // This reverses the hiding done at the start of computeBooster only for a run
                    // without errors.
                    outputGroup.Visible = !IsErrorCondition;

                    // Show or hide the PC compressor secion.
                    grpPCCalcData.Visible = isPCChecked && pcSideManager.hasCompleteSelection() && pcSideManager.hasAtleastOneSelected();

                    // Only one temperature panel is expanded: the PC panel when the PC group is
                    // shown, otherwise the plain one.
                    if (!IsErrorCondition)
                    {
                        // Show the corresponding temperature calc data
                        if (grpPCCalcData.Visible)
                        {
                            // The other panel is collapsed first, so both are never open together.
                            showParametersPanel(tempPanel, btnShowTemp, false);
                            showParametersPanel(tempPanelPC, btnShowTempPC, true);
                        }
                        else
                        {
                            showParametersPanel(tempPanelPC, btnShowTempPC, false);
                            showParametersPanel(tempPanel, btnShowTemp, true);
                        }

                        // Fill the labels.
                        OutputSummary();
                        // After a successful run the PC checkbox can be switched either way.
                        chkIncludePC.Enabled = true;
                    }
                    else
                    {
                        // On error the checkbox stays enabled only if it is already checked, so PC
                        // can be turned off but not turned on.
                        chkIncludePC.Enabled = chkIncludePC.Checked;
                        grpPCCalcData.Visible = false;
                    }
                }
            }
            else
            {
                //Delete MTSide Valves
                clearMTPackItems();
            }


            //-----------------------------------------
            // Show all messages to the user in the end.
            //-----------------------------------------
            ltSideManager.ShowError();
            // All three managers show their errors here, also when the MT block above was skipped
            // because the LT selection was incomplete.
            mtSideManager.ShowError();
            pcSideManager.ShowError();

            // Try to collapse if visible
            if (IsErrorCondition)
            {
                // On error the open temperature panel is collapsed, checking the plain panel
                // first.
                if (tempPanel.Visible)
                {
                    showParametersPanel(tempPanel, btnShowTemp, false);
                }
                else if (tempPanelPC.Visible)
                {
                    showParametersPanel(tempPanelPC, btnShowTempPC, false);
                }
            }


            //Generates Repaint event
            boxLTvariable.Refresh();
            // Refresh forces a repaint, which runs the CellPainting handlers so the grids show the
            // new pack data and selections.
            boxLTfixed.Refresh();
            boxMTvariable.Refresh();
            boxMTfixed.Refresh();
            boxPCVar.Refresh();
            boxPCFixed.Refresh();
        }

        /// <summary>
        /// Calculates the complete pack data based on current operating condition
        /// for a given side. 
        /// </summary>
        /// <param name="packList">A list of packs available for the current side</param>
        /// <param name="cond">The current operating conditions for that side.</param>
        /// <param name="side">That side itself.</param>
        private void setDefaultPackItemData(List<PackItem> packList, OpConditions cond, Side side)
        {
            // The return code always comes from calculatePackItemData on the next line.
            ErrorCode returnCode = ErrorCode.NoError;
            returnCode = boosterSystem.calculatePackItemData(packList, cond, side);

            // The code is routed to the manager of the given side: NoError clears it and anything
            // else is stored.
            if (side == Side.LowTemp)
            {
                if (returnCode == ErrorCode.NoError)
                    ltSideManager.ClearError();
                else
                    ltSideManager.ErrorCode = returnCode;
            }
            else
            {
                // For a side other than these three, the packs are still calculated but the code
                // is not stored anywhere.
                if (side == Side.MediumTemp || side == Side.ParallelComp)
                {
                    if (returnCode == ErrorCode.NoError)
                    {
                        if (side == Side.MediumTemp)
                        {
                            mtSideManager.ClearError();
                        }
                        else if (side == Side.ParallelComp)
                        {
                            pcSideManager.ClearError();
                        }
                    }
                    else
                    {
                        if (side == Side.MediumTemp)
                        {
                            mtSideManager.ErrorCode = returnCode;
                        }
                        else if (side == Side.ParallelComp)
                        {
                            pcSideManager.ErrorCode = returnCode;
                        }
                    }
                }
            }

        }

        #region Event handlers
        /// <summary>
        /// Called whenever LT value changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LTInputDataChanged(object sender, EventArgs e)
        {
            // The wait cursor covers the whole recomputation and is reset when computeBooster
            // returns normally.
            _cursorManager.Set(this, Cursors.WaitCursor);

            updateInputParameters();
            // The LT side is ignored when the required evaporator capacity is zero or below. That
            // flag greys the LT grids here and makes computeBooster use an empty LT pack list.
            boosterSystem.ignoreSide(Side.LowTemp, (inputParams.LT_RequiredEvapCapacity <= 0));
            lb_NoLT.Visible = boosterSystem.isSideIgnored(Side.LowTemp);
            // lb_NoLT is shown exactly when the LT side is ignored.
            if (boosterSystem.isSideIgnored(Side.LowTemp))
            {
                boxLTvariable.ForeColor = Color.Gray;
                boxLTvariable.ColumnHeadersDefaultCellStyle.ForeColor = Color.Gray;
                // WinForms applies the header ForeColor only when EnableHeadersVisualStyles is
                // false, so this is switched off to get grey headers.
                boxLTvariable.EnableHeadersVisualStyles = false;
                boxLTvariable.Enabled = false;

                boxLTfixed.ForeColor = Color.Gray;
                boxLTfixed.ColumnHeadersDefaultCellStyle.ForeColor = Color.Gray;
                boxLTfixed.EnableHeadersVisualStyles = false;
                boxLTfixed.Enabled = false;
            }
            else
            {
                boxLTvariable.ForeColor = Color.Black;
                boxLTvariable.ColumnHeadersDefaultCellStyle.ForeColor = Color.Black;
                // Visual styles are restored so the headers return to their normal look.
                boxLTvariable.EnableHeadersVisualStyles = true;
                boxLTvariable.Enabled = true;

                boxLTfixed.ForeColor = Color.Black;
                boxLTfixed.ColumnHeadersDefaultCellStyle.ForeColor = Color.Black;
                boxLTfixed.EnableHeadersVisualStyles = true;
                boxLTfixed.Enabled = true;
            }
            // All three sides' errors are cleared because a change in the LT inputs affects the MT
            // and PC results too.
            ltSideManager.ClearError();
            mtSideManager.ClearError();
            pcSideManager.ClearError();

            // computeBooster rereads the LT ignore flag set above.
            computeBooster();

            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Called whenever MT value changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MTInputDataChanged(object sender, EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor); //cursor loading tempo
            updateInputParameters();

            // The pressure–enthalpy picture and the condensing labels depend on whether the system
            // reports subcritical operation.
            if (boosterSystem.isSubcritical())
            {
                picPH.Image = Properties.Resources.BoosterDiagramGraphLessthanbar;
                // The value returned by refrigerant.p1_t_D for the gas-cooler or condensing
                // pressure is shown as the condensing temperature with two decimals.
                double tcondens = refrigerant.p1_t_D(inputParams.GasCoolerOrCondensingPressure);
                lblCondTemp.Visible = true;
                lblT18.Visible = true;
                lblCondTemp.Text = formatNumber(tcondens, 2, 0);
                // A liquid temperature above that value marks the input field red, for example 30
                // against 28.5. An equal value stays white.
                if (inputParams.CoolGasOrLiquidTemperature > tcondens)
                    edCoolgas.BackColor = Color.Red;
                else
                    edCoolgas.BackColor = Color.White;
            }
            else
            {
                // Above the limit the other diagram is used, the red marking is reset and the
                // condensing labels are hidden.
                picPH.Image = Properties.Resources.BoosterDiagramGraphAbovethanbar;
                edCoolgas.BackColor = Color.White;

                lblCondTemp.Visible = false;
                lblT18.Visible = false;
            }

            // The MT change is recomputed whichever diagram is shown.
            computeBooster();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Called whenever PC value changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PCValueChanged(object sender, EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);
            updateInputParameters();
            computeBooster();
            // Focus moves to panel1 after the recompute, away from the control that raised the
            // event.
            panel1.Focus();
            _cursorManager.Set(this, Cursors.Default);
        }
        #endregion

        #region Datagridview painters
        /// <summary>
        /// Called everytime the row needs repainting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void boxLTvariable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Rows 0 to Count-1 are pack items, and row Count is the extra "none" row. Any other
            // index, such as a header row, is left to the grid's own painting because Handled
            // stays false.
            if (e.RowIndex >= 0 && e.RowIndex < listLTvariable.Count)
            {
                Rectangle rect = e.CellBounds;
                PackItem lt = listLTvariable[e.RowIndex];
                // Selection is tested by reference against the manager's variable model, so only
                // that exact PackItem instance is highlighted.
                bool isModelSelected = (lt == ltSideManager.getModel(PackType.Variable));
                Brush brushForeColor = Brushes.Black;
                Brush brushBackColor = Brushes.White;

                // Select,fixed and failed pack will look like this
                if (isModelSelected)
                {
                    brushForeColor = Brushes.Yellow;
                    brushBackColor = Brushes.DarkBlue;
                }

                // update the color scheme if the LT-side should be "greyed"
                if (boosterSystem.isSideIgnored(Side.LowTemp))
                {
                    // Grey is applied after the selection colours, so an ignored LT side hides the
                    // highlight.
                    brushForeColor = Brushes.Gray;
                    brushBackColor = Brushes.Gainsboro;
                }

                // This relies on error codes being ordered, so every code from
                // FirstFatalError upward shows in red. Red is applied after the grey step,
                // so it wins even when the side is ignored.
                if (lt.ErrorCode >= FirstFatalError)
                {
                    brushForeColor = Brushes.Red;
                }

                // The cell is filled before the text is drawn, so earlier content does not show
                // through.
                e.Graphics.FillRectangle(brushBackColor, e.CellBounds);

                //  DataGridViewTextBoxColumns 
                if (e.ColumnIndex == 0)
                {
                    // Handled = true stops the grid from painting its default content over the
                    // drawn text. The return skips the checks for the other columns.
                    e.Graphics.DrawString(lt.comp.modelName, boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }

                //  DataGridViewTextBoxColumns  Speed%
                if (e.ColumnIndex == 1)
                {
                    // The selected model shows its actual speed load, and every other model shows
                    // its maximum speed.
                    double speed = lt.maxSpeed;
                    if (isModelSelected)
                    {
                        speed = lt.speedload;
                    }

                    // A speed of zero or below leaves the cell empty apart from its background.
                    if (speed > 0)
                    {
                        // Show variable speed in % and the const. in Hz
                        string speedUnit = " %";
                        // The unit follows isVariableSpeed: true gives " Hz" and false gives " %".
                        if (lt.comp.isVariableSpeed())
                            speedUnit = " Hz";
                        e.Graphics.DrawString($"{formatNumber(speed, 0, 0)}{speedUnit}", boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    }
                    e.Handled = true;
                    return;
                }

                // DataGridViewTextBoxColumns Capacity
                if (e.ColumnIndex == 2)
                {
                    // Capacity is the actual value for the selected model and maxCapacity for the
                    // others. Column 4 always shows maxCapacity.
                    double cap = 0;
                    if (isModelSelected)
                    {
                        cap = lt.capacity;
                    }
                    else
                    {
                        cap = lt.maxCapacity;
                    }

                    e.Graphics.DrawString(formatNumber(cap, 2, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }

                // DataGridViewTextBoxColumns Power
                if (e.ColumnIndex == 3)
                {
                    // Power follows the same rule: actual power for the selected model, maxPower
                    // for the others.
                    double pow = 0;
                    if (isModelSelected)
                    {
                        pow = lt.power;
                    }
                    else
                    {
                        pow = lt.maxPower;
                    }
                    e.Graphics.DrawString(formatNumber(pow, 2, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }

                //  DataGridViewTextBoxColumns Capacity max
                if (e.ColumnIndex == 4)
                {
                    // Columns past 4 get the background fill but no Handled flag, so the grid then
                    // paints them itself.
                    e.Graphics.DrawString(formatNumber(lt.maxCapacity, 2, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }

            }
            else if (e.RowIndex == listLTvariable.Count)
            {
                Rectangle rect = e.CellBounds;
                // The "none" row counts as selected when no variable model is chosen. It is
                // highlighted only after the user has clicked this grid, so the initial empty
                // state is not shown as a choice.
                bool isModelSelected = (ltSideManager.getModel(PackType.Variable) == null);
                Brush brushForeColor = Brushes.Black;
                Brush brushBackColor = Brushes.White;
                if (isModelSelected && ltVariableHasBeenClicked)
                {
                    brushForeColor = Brushes.Yellow;
                    brushBackColor = Brushes.DarkBlue;
                }

                // update the color scheme if the LT-side should be "greyed"
                if (boosterSystem.isSideIgnored(Side.LowTemp))
                {
                    brushForeColor = Brushes.Gray;
                    brushBackColor = Brushes.Gainsboro;
                }

                e.Graphics.FillRectangle(brushBackColor, e.CellBounds);

                //  DataGridViewTextBoxColumns Description
                if (e.ColumnIndex == 0)
                {
                    // Only column 0 gets text. Every column of this row is marked handled, so the
                    // others show just the background.
                    e.Graphics.DrawString(Properties.Resources.ResourceManager.GetString("ItemNone"), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                }
                e.Handled = true;

            }
        }

        /// <summary>
        /// Paints the LT fixed grid with the same colour order as the variable grid: selected, then
        /// grey, then red for fatal codes. Its columns are model, unit capacity, unit power,
        /// quantity and total capacity. The text is drawn with the variable grid's font.
        /// </summary>
        private void boxLTfixed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < listLTfixed.Count)
            {
                Rectangle rect = e.CellBounds;
                PackItem lt = listLTfixed[e.RowIndex];
                // Highlighting compares the row's item by reference with the manager's fixed
                // model.
                bool isModelSelected = (lt == ltSideManager.getModel(PackType.Fixed));
                Brush brushForeColor = Brushes.Black;
                Brush brushBackColor = Brushes.White;

                // Select,fixed and failed pack will look like this
                if (isModelSelected)
                {
                    brushForeColor = Brushes.Yellow;
                    brushBackColor = Brushes.DarkBlue;
                }

                // update the color scheme if the LT-side should be "greyed"
                if (boosterSystem.isSideIgnored(Side.LowTemp))
                {
                    brushForeColor = Brushes.Gray;
                    brushBackColor = Brushes.Gainsboro;
                }

                // Red is applied after grey, so a failed pack shows red text even on an ignored
                // side.
                if (lt.ErrorCode >= FirstFatalError)
                {
                    brushForeColor = Brushes.Red;
                }
                e.Graphics.FillRectangle(brushBackColor, e.CellBounds);

                //cmbLT.TypePack_Name 
                if (e.ColumnIndex == 0)
                {
                    e.Graphics.DrawString(lt.comp.modelName, boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }
                //cmbLTCapacity
                if (e.ColumnIndex == 1)
                {
                    // Capacity
                    e.Graphics.DrawString(formatNumber(lt.capacity, 2, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }
                //cmbLTPowerinput
                if (e.ColumnIndex == 2)
                {
                    // Power
                    e.Graphics.DrawString(formatNumber(lt.power, 2, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }
                //cmbLTQuantity
                if (e.ColumnIndex == 3)
                {
                    // A quantity of zero leaves the cell blank instead of showing 0.
                    if (lt.chosenNumber > 0)
                    {
                        e.Graphics.DrawString(formatNumber(lt.chosenNumber, 0, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    }

                    e.Handled = true;
                    return;
                }
                //cmbLTTotCapacity  Quantity* Capacity
                if (e.ColumnIndex == 4)
                {
                    // The total is unit capacity times quantity, for example 12.5 × 3 = 37.50. A
                    // quantity of zero shows 0.00.
                    e.Graphics.DrawString(formatNumber(lt.capacity * lt.chosenNumber, 2, 0), boxLTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                    e.Handled = true;
                    return;
                }


            }
            else if (e.RowIndex == listLTfixed.Count)
            {
                Rectangle rect = e.CellBounds;
                // The "none" row is highlighted only when there is no fixed model and the fixed
                // grid has been clicked.
                bool isModelSelected = (ltSideManager.getModel(PackType.Fixed) == null);
                Brush brushForeColor = Brushes.Black;
                Brush brushBackColor = Brushes.White;
                if (isModelSelected && ltFixedHasBeenClicked)
                {
                    brushForeColor = Brushes.Yellow;
                    brushBackColor = Brushes.DarkBlue;
                }

                // update the color scheme if the LT-side should be "greyed"
                if (boosterSystem.isSideIgnored(Side.LowTemp))
                {
                    brushForeColor = Brushes.Gray;
                    brushBackColor = Brushes.Gainsboro;
                }

                e.Graphics.FillRectangle(brushBackColor, e.CellBounds);
                if (e.ColumnIndex == 0)
                {
                    // As in the variable grid, only column 0 gets the "ItemNone" resource text.
                    e.Graphics.DrawString(Properties.Resources.ResourceManager.GetString("ItemNone"), boxLTfixed.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                }
                e.Handled = true;
            }
            else return;
        }

        /// <summary>
        /// Paints the MT variable grid, whose columns and headers change with the PC mode. The
        /// default background is painted first. Unlike the LT grids, there is no grey step here.
        /// </summary>
        private void boxMTvariable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.PaintBackground(e.ClipBounds, false);
            if (e.RowIndex >= 0 && e.RowIndex < listMTvariable.Count)
            {
                // A ComponentResourceManager for the form is created for each painted item row. It
                // is used to look up the header texts that the PC branches switch between.
                ComponentResourceManager resources = new ComponentResourceManager(this.GetType());

                Rectangle rect = e.CellBounds;
                PackItem mt = listMTvariable[e.RowIndex];
                // The selected variable model is found by reference, as on the LT side.
                bool isModelSelected = (mt == mtSideManager.getModel(PackType.Variable));
                Brush brushForeColor = Brushes.Black;
                Brush brushBackColor = Brushes.White;

                // Select,fixed and failed pack will look like this
                if (isModelSelected)
                {
                    brushForeColor = Brushes.Yellow;
                    brushBackColor = Brushes.DarkBlue;
                }

                // The fatal-code red is set before the background fill, and the PC speed check
                // below can also set red.
                if (mt.ErrorCode >= FirstFatalError)
                {
                    brushForeColor = Brushes.Red;
                }

                e.Graphics.FillRectangle(brushBackColor, e.CellBounds);

                // With PC
                if (this.isPCChecked)
                { 
                    // Check Variable speed ! Speed not in  25-70% , display name in red
                    if (isModelSelected && (mt.speedload < 25 || mt.speedload > 70))
                    {
                        // Only the text colour changes. The background was already filled above.
                        brushForeColor = Brushes.Red;
                    }

                    if (e.ColumnIndex == 0)
                    {
                        e.Graphics.DrawString(mt.comp.modelName, boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        e.Handled = true;
                        return;
                    }

                    // Speed
                    if (e.ColumnIndex == 1)
                    {
                        double speed = 0;
                        // With PC
                        if (isModelSelected)
                        {
                            speed = mt.speedload;
                        }
                        else
                        {
                            speed = mt.maxSpeed;
                        }
                        // Speed is drawn only when it is strictly between 24 and 71. For example
                        // 80 leaves the cell blank. No unit is appended here.
                        if (speed > 24 && speed < 71)
                        {
                            e.Graphics.DrawString($"{formatNumber(speed, 0, 0)}", boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        }
                        e.Handled = true;
                        return;
                    }
                    // With PC
                    if (e.ColumnIndex == 2)
                    {
                        double mf = 0;
                        // With PC
                        if (isModelSelected)
                        {
                            mf = mt.massFlow;
                        }
                        else
                        {
                            mf = mt.maxMassflow;
                        }
                        // With PC, column 2 shows mass flow to three decimals, actual for the
                        // selected model and maximum for the others. A value of zero or below
                        // leaves it blank.
                        if (mf > 0)
                        {
                            e.Graphics.DrawString($"{formatNumber(mf, 3, 0)}", boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        }
                        e.Handled = true;
                        // The header of column 2 is replaced from a form resource key that differs
                        // from the one used without PC. Headers therefore change while cells are
                        // being painted.
                        boxMTvariable.Columns[2].HeaderText = resources.GetString("dataGridViewTextBoxColumn6.HeaderText");
                        return;
                    }

                    // Power
                    if (e.ColumnIndex == 3)
                    {
                        e.Graphics.DrawString(formatNumber(mt.power, 2, 0), boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        e.Handled = true;
                        return;
                    }
                    // Capactiy max
                    if (e.ColumnIndex == 4)
                    {
                        // With PC, column 4 is drawn empty and its header is cleared.
                        e.Graphics.DrawString("", boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        e.Handled = true;
                        boxMTvariable.Columns[4].HeaderText = "";
                        return;
                    }

                }
                // Without PC
                else
                {
                    // DataGridViewTextBoxColumns Description
                    if (e.ColumnIndex == 0)
                    {
                        e.Graphics.DrawString(mt.comp.modelName, boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        e.Handled = true;
                        return;
                    }

                    //  DataGridViewTextBoxColumns Speed%
                    if (e.ColumnIndex == 1)
                    {
                        // Without PC the speed is shown for any positive value, with no upper
                        // cut-off.
                        double speed = 0;
                        // No PC
                        if (isModelSelected)
                        {
                            speed = mt.speedload;
                        }
                        else
                        {
                            speed = mt.maxSpeed;
                        }
                        if (speed > 0)
                        {
                            e.Graphics.DrawString($"{formatNumber(speed, 0, 0)}", boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        }
                        e.Handled = true;
                        return;
                    }

                    // DataGridViewTextBoxColumns Capacity
                    if (e.ColumnIndex == 2)
                    {
                        double cap = 0;
                        // No PC
                        if (isModelSelected)
                        {
                            cap = mt.capacity;
                        }
                        else
                        {
                            cap = mt.maxCapacity;
                        }
                        // A capacity of zero or below leaves the cell blank.
                        if (cap > 0)
                        {
                            e.Graphics.DrawString(formatNumber(cap, 2, 0), boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        }
                        e.Handled = true;
                        // Column 2's header is set back to its capacity resource text when PC is
                        // off.
                        boxMTvariable.Columns[2].HeaderText = resources.GetString("dataGridViewTextBoxColumn2.HeaderText");
                        return;
                    }

                    // DataGridViewTextBoxColumns Power
                    if (e.ColumnIndex == 3)
                    {
                        // Power always shows the model's power, selected or not, in both modes.
                        e.Graphics.DrawString(formatNumber(mt.power, 2, 0), boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        e.Handled = true;
                        return;
                    }

                    //  DataGridViewTextBoxColumns Capacity max
                    if (e.ColumnIndex == 4)
                    {
                        e.Graphics.DrawString(formatNumber(mt.maxCapacity, 2, 0), boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                        e.Handled = true;
                        // Column 4's header is restored from its resource after having been
                        // cleared in PC mode.
                        boxMTvariable.Columns[4].HeaderText = resources.GetString("colMTmax.HeaderText");
                        return;
                    }
                }

              

            }
            else if (e.RowIndex == listMTvariable.Count)
            {
                Rectangle rect = e.CellBounds;
                // The MT "none" row is highlighted when no variable model is chosen and the grid
                // has been clicked.
                bool isModelSelected = (mtSideManager.getModel(PackType.Variable) == null);
                Brush brushForeColor = Brushes.Black;
                Brush brushBackColor = Brushes.White;
                if (isModelSelected && mtVariableHasBeenClicked)
                {
                    brushForeColor = Brushes.Yellow;
                    brushBackColor = Brushes.DarkBlue;
                }
                e.Graphics.FillRectangle(brushBackColor, e.CellBounds);
                //  DataGridViewTextBoxColumns Description
                if (e.ColumnIndex == 0)
                {
                    // Only column 0 gets text, and every column of this row is marked handled.
                    e.Graphics.DrawString(Properties.Resources.ResourceManager.GetString("ItemNone"), boxMTvariable.Font, brushForeColor, rect.Left + 2, rect.Top + 2);
                }
                e.Handled = true;
            }
        }
        #endregion
    }
}
