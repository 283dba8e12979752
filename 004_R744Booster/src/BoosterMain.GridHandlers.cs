/*
 * Draws the compressor grids by hand and reacts to clicks on them, handles the PC and
 * compressor-type options, switches the UI language and runs the file and report menu commands.
 * Each painted grid shows one row per entry of its compressor list plus one trailing row for
 * "none". The row that is highlighted is the model that the matching side manager (ltSideManager,
 * mtSideManager or pcSideManager) currently holds. Click handlers write the clicked model, or null
 * for the trailing row, into that manager, repaint the paired grids and then call computeBooster.
 * Boolean flags such as the "HasBeenClicked" fields, ltCompressorTypeHasBeenChanged and
 * isPCChecked carry state from one handler to the next and change what a later click or paint
 * does. A language change resets the thread's UI culture, re-reads every control's resources and
 * then restores the captions that depend on run-time state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using R744SystemCore;
using R744Booster.Properties;

namespace R744Booster
{
    public partial class BoosterMain : Form
    {

        /// <summary>
        /// Rows 0 to Count-1 draw entries of listMTfixed, and row Count is the "none" row. Any
        /// other row, including the column header row (-1), keeps default painting because Handled
        /// stays false. Columns 1 and 4 show different quantities depending on isPCChecked. Their
        /// header texts are rewritten here while cells paint, so the headers follow the mode once a
        /// cell of that column has been drawn.
        /// </summary>
        private void boxMTfixed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < listMTfixed.Count && e.RowIndex >= 0)
            {
                // A resource manager for the form type is created for every painted cell. It is
                // only used to fetch the header texts for columns 1 and 4.
                var res = new System.ComponentModel.ComponentResourceManager(GetType());
                var crect = e.CellBounds;

                var current = listMTfixed[e.RowIndex];
                // This is a reference comparison, so only the exact object held by mtSideManager
                // counts as the selected row.
                var isCurrent = (current == mtSideManager.getModel(R744SystemCore.PackType.Fixed));

                var forecolor = Brushes.Black;
                var backgroundcolor = Brushes.White;
                // Colour precedence works like this: a selected row gets yellow on dark blue. An
                // error code at or past PC_STEP_FOUND in the enum order then turns the text red
                // but keeps the background.
                if (isCurrent)
                {
                    forecolor = Brushes.Yellow;
                    backgroundcolor = Brushes.DarkBlue;
                }
                if (current.ErrorCode >= R744SystemCore.PackError.PC_STEP_FOUND)
                {
                    forecolor = Brushes.Red;
                }
                // The fill covers the whole cell. Columns 3 and 4 set Handled even when they draw
                // nothing, so a zero count leaves only the fill colour.
                e.Graphics.FillRectangle(backgroundcolor, e.CellBounds);

                if (isPCChecked)
                {
                    // In PC mode a row whose chosenNumbermf is 0 or less is drawn in red, even
                    // when it is the selected row.
                    if (current.chosenNumbermf < 1)
                    {
                        forecolor = Brushes.Red;
                    }

                    switch (e.ColumnIndex)
                    {
                        case 0:
                            // Text is drawn with boxMTvariable's font, offset 2 pixels right and
                            // down inside the cell.
                            e.Graphics.DrawString(current.comp.modelName, boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            break;
                        case 1:
                            e.Graphics.DrawString(formatNumber(current.massFlow, 3, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            // In PC mode column 1 holds per-unit mass flow, so its header is
                            // switched to the matching resource text.
                            boxMTfixed.Columns[1].HeaderText = res.GetString("dataGridViewTextBoxColumn6.HeaderText");
                            break;
                        case 2:
                            e.Graphics.DrawString(formatNumber(current.power, 2, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            break;
                        case 3:
                            if (current.chosenNumbermf > 0)
                            {
                                e.Graphics.DrawString(formatNumber(current.chosenNumbermf, 0, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            }
                            e.Handled = true;
                            break;
                        case 4:
                            if (current.chosenNumbermf > 0)
                            {
                                // The row total is the per-unit massFlow times chosenNumbermf. For
                                // example, 0.125 × 3 gives 0.375, drawn with the same formatNumber
                                // arguments as column 1.
                                e.Graphics.DrawString(formatNumber(current.massFlow * current.chosenNumbermf, 3, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            }
                            e.Handled = true;
                            // Column 4 gets its PC-mode header. The non-PC branch below sets a
                            // different key for the same column.
                            boxMTfixed.Columns[4].HeaderText = res.GetString("Column1.HeaderText");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // MT Non-parallel
                    switch (e.ColumnIndex)
                    {
                        case 0:
                            e.Graphics.DrawString(current.comp.modelName, boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            break;
                        case 1:
                            // Outside PC mode column 1 shows capacity instead of mass flow, and
                            // its header changes to match.
                            e.Graphics.DrawString(formatNumber(current.capacity,2,0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            boxMTfixed.Columns[1].HeaderText = res.GetString("colMTcappy.HeaderText");
                            break;
                        case 2:
                            e.Graphics.DrawString(formatNumber(current.power, 2, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            break;
                        case 3:
                            // Outside PC mode the count comes from chosenNumber rather than
                            // chosenNumbermf.
                            if (current.chosenNumber > 0)
                            {
                                e.Graphics.DrawString(formatNumber(current.chosenNumber, 0, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            }
                            e.Handled = true;
                            break;
                        case 4:
                            // Unlike column 3, this total is drawn even when chosenNumber is 0. A
                            // capacity of 12.5 with count 0 therefore shows a formatted zero
                            // instead of a blank cell.
                            e.Graphics.DrawString(formatNumber(current.capacity * current.chosenNumber, 2, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            e.Handled = true;
                            boxMTfixed.Columns[4].HeaderText = res.GetString("dataGridViewTextBoxColumn4.HeaderText");
                            break;
                        default:
                            break;
                    }
                }
            }
            else
                if (e.RowIndex == listMTfixed.Count)
                {
                    var crect = e.CellBounds;

                    // The "none" row counts as current when no fixed model is set. It is
                    // highlighted only after mtFixedHasBeenClicked is true, so on a fresh form
                    // with nothing chosen it stays plain.
                    var isCurrent = (mtSideManager.getModel(R744SystemCore.PackType.Fixed) == null);

                    var forecolor = Brushes.Black;
                    var backgroundcolor = Brushes.White;
                    if (isCurrent && mtFixedHasBeenClicked)
                    {
                        forecolor = Brushes.Yellow;
                        backgroundcolor = Brushes.DarkBlue;
                    }
                    e.Graphics.FillRectangle(backgroundcolor, e.CellBounds);

                    switch (e.ColumnIndex)
                    {
                        case 0:
                            // The caption comes from the "ItemNone" resource, looked up in the
                            // current UI culture.
                            e.Graphics.DrawString(Resources.ResourceManager.GetString("ItemNone"), boxMTfixed.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            break;
                    }
                    // Handled is set for every column of this row, so columns other than 0 show
                    // only the fill.
                    e.Handled = true;
                }
        }

        /// <summary>
        /// Selects or clears the LT variable compressor, applies the side's reset rules and then
        /// recalculates.
        /// </summary>
        private void boxLTvariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The wait cursor covers the whole recalculation and is restored on the last line.
            _cursorManager.Set(this, Cursors.WaitCursor);

            // After a compressor-type radio switch this flag stays true until the LT fixed grid is
            // clicked. Until then, every LT variable click first removes all LT models.
            if (ltCompressorTypeHasBeenChanged)
                ltSideManager.removeModels();

            ltVariableHasBeenClicked = true;
            panel1.Focus();

            if (e.RowIndex < listLTvariable.Count && e.RowIndex >= 0)
            {
                var newitem = listLTvariable[e.RowIndex];
                var chosenItem = ltSideManager.getModel(R744SystemCore.PackType.Variable);
                // Clicking the row that is already selected leaves the manager unchanged and skips
                // the repaint. computeBooster still runs below.
                if (newitem != chosenItem)
                {
                    ltSideManager.setModel(R744SystemCore.PackType.Variable, newitem);
                    boxLTvariable.Refresh();
                    boxLTfixed.Refresh();
                }
            }
            else
            {
                // Any row outside the list lands here and clears the variable slot. That includes
                // both the "none" row and the header row (-1).
                ltSideManager.setModel(R744SystemCore.PackType.Variable, null);
                // When the manager reports a complete selection with no model selected, there are
                // two outcomes. If the LT fixed grid was never clicked, all LT models are removed
                // and the variable slot is nulled again. Otherwise the low-temperature side is
                // forced to be ignored.
                if (ltSideManager.hasCompleteSelection() && ltSideManager.hasNoModelSelected() == true)
                {
                    if (ltFixedHasBeenClicked == false)
                    {
                        ltSideManager.removeModels();
                        ltSideManager.setModel(R744SystemCore.PackType.Variable, null);
                    }
                    else
                    {
                        forceIgnoreSide(R744SystemCore.Side.LowTemp);
                    }
                }

                boxLTvariable.Refresh();
                boxLTfixed.Refresh();
            }
            computeBooster();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Selects or clears the LT fixed compressor. It also ends the state in which LT variable
        /// clicks wipe all LT models.
        /// </summary>
        private void boxLTfixed_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            ltFixedHasBeenClicked = true;
            // Clearing this flag stops later LT variable clicks from calling removeModels first.
            ltCompressorTypeHasBeenChanged = false;
            panel1.Focus();

            if (e.RowIndex < listLTfixed.Count && e.RowIndex >= 0)
            {
                var newitem = listLTfixed[e.RowIndex];
                var chosenItem = ltSideManager.getModel(R744SystemCore.PackType.Fixed);
                if (newitem != chosenItem)
                {
                    ltSideManager.setModel(R744SystemCore.PackType.Fixed, newitem);
                    boxLTfixed.Refresh();
                    boxLTvariable.Refresh();

                }
            }
            else
                if (e.RowIndex == listLTfixed.Count)
                {
                    ltSideManager.setModel(R744SystemCore.PackType.Fixed, null);

                    // The low-temperature side is ignored only if the LT variable grid has also
                    // been clicked at some point. Otherwise, choosing "none" here just leaves the
                    // fixed slot empty.
                    if (ltVariableHasBeenClicked &&
                        ltSideManager.hasCompleteSelection() &&
                        ltSideManager.hasNoModelSelected() == true)
                    {
                        forceIgnoreSide(R744SystemCore.Side.LowTemp);
                    }
                    boxLTvariable.Refresh();
                    boxLTfixed.Refresh();
                }
            computeBooster();

            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Selects or clears the MT variable compressor, recalculates, and can switch PC mode off
        /// afterwards.
        /// </summary>
        private void boxMTvariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            mtVariableHasBeenClicked = true;
            panel1.Focus();

            if (e.RowIndex < listMTvariable.Count && e.RowIndex >= 0)
            {
                var newitem = listMTvariable[e.RowIndex];
                var chosenItem = mtSideManager.getModel(R744SystemCore.PackType.Variable);
                if (newitem != chosenItem)
                {
                    mtSideManager.setModel(R744SystemCore.PackType.Variable, newitem);
                    boxMTvariable.Refresh();
                    boxMTfixed.Refresh();
                }
            }
            else
                if (e.RowIndex == listMTvariable.Count)
                {
                    mtSideManager.setModel(R744SystemCore.PackType.Variable, null);

                    // Outside PC mode, choosing "none" with a complete selection but no model
                    // resets all MT models. In PC mode the models stay, and the check after
                    // computeBooster handles that state.
                    if (isPCChecked == false &&
                         mtSideManager.hasCompleteSelection() &&
                         mtSideManager.hasNoModelSelected() == true)
                    {
                        mtSideManager.removeModels();
                        mtSideManager.setModel(R744SystemCore.PackType.Variable, null);
                    }

                    boxMTvariable.Refresh();
                    boxMTfixed.Refresh();
                }
            computeBooster();

            // After recalculation, PC mode with a complete MT selection but no model disables and
            // unchecks the PC option and hides grpPCCalcData. Setting Checked to false raises
            // CheckedChanged, which runs chkIncludePC_CheckedChanged with PC off and recalculates
            // again.
            if (isPCChecked == true &&
                mtSideManager.hasCompleteSelection() &&
                mtSideManager.hasNoModelSelected() == true)
            {
                chkIncludePC.Enabled = false;
                chkIncludePC.Checked = false;
                grpPCCalcData.Visible = false;
            }

            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Selects or clears the MT fixed compressor. Unlike the variable grid, it has no reset
        /// logic for the "none" row; it shares the same PC switch-off check after recalculation.
        /// </summary>
        private void boxMTfixed_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            _cursorManager.Set(this, Cursors.WaitCursor);

            mtFixedHasBeenClicked = true;
            panel1.Focus();

            if (e.RowIndex < listMTfixed.Count && e.RowIndex >= 0)
            {
                var newitem = listMTfixed[e.RowIndex];
                var chosenItem = mtSideManager.getModel(R744SystemCore.PackType.Fixed);
                if (newitem != chosenItem)
                {
                    mtSideManager.setModel(R744SystemCore.PackType.Fixed, newitem);
                    boxMTfixed.Refresh();
                    boxMTvariable.Refresh();
                }
            }
            else
                if (e.RowIndex == listMTfixed.Count)
                {
                    mtSideManager.setModel(R744SystemCore.PackType.Fixed, null);
                }

            computeBooster();
            // This is the same PC switch-off check as in the MT variable handler. Unchecking
            // re-enters chkIncludePC_CheckedChanged and triggers a second computeBooster.
            if (isPCChecked == true &&
                mtSideManager.hasCompleteSelection() &&
                mtSideManager.hasNoModelSelected() == true)
            {
                chkIncludePC.Enabled = false;
                chkIncludePC.Checked = false;
                grpPCCalcData.Visible = false;
            }
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Switches between PC and non-PC layouts, then recalculates.
        /// </summary>
        private void chkIncludePC_CheckedChanged(object sender, EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            // Sender is cast to CheckBox, so this handler only works when wired to a check box. An
            // Indeterminate state counts as off.
            isPCChecked = ((CheckBox)sender).CheckState == CheckState.Checked;
            grpPCInputdata.Visible = isPCChecked;

            // MT Row
            panel3.Visible = isPCChecked;
            lblMFRmfsumr.Visible = isPCChecked;
            lblMFRmfsumrVal.Visible = isPCChecked;

            // enable or disable the Input parameters based on mode: either PC or non-PC
            enableDisableLTInputParameters(!isPCChecked);
            enableDisableMTInputParameters(!isPCChecked);
            pnlPC.Visible = isPCChecked;
            pnl_Circuit.Visible = !isPCChecked;

            if (isPCChecked)
            {
                // The diagram image is chosen by pressure. The test is strictly less-than, so a
                // pressure of exactly 73.77 selects the "Above" image. The non-PC branch compares
                // against critPressure instead.
                if (inputParams.GasCoolerOrCondensingPressure < 73.77)
                {
                    picPH.Image = Resources.ParallelDiagramGraphLessthanbar;
                }
                else
                {
                    picPH.Image = Resources.ParallelDiagramGraphAbovethanbar;
                }
                // Both branches keep RowCount at list length plus one, so the trailing "none" row
                // exists. The refresh repaints with the mode-dependent columns and headers.
                boxMTfixed.RowCount = listMTfixed.Count + 1;
                boxMTfixed.Refresh();
            }
            else
            {
                boxMTfixed.RowCount = listMTfixed.Count + 1;
                boxMTfixed.Refresh();
                if (inputParams.GasCoolerOrCondensingPressure < critPressure)
                {
                    picPH.Image = Resources.BoosterDiagramGraphLessthanbar;
                }
                else
                {
                    picPH.Image = Resources.BoosterDiagramGraphAbovethanbar;
                }
            }

            // Recalculation runs after the layout switch, so results match the new isPCChecked
            // value.
            computeBooster();
            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Selects or clears the PC variable compressor. There is no reset or ignore logic for the
        /// PC side here.
        /// </summary>
        private void boxPCVar_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            pcVariableHasBeenClicked = true;
            panel1.Focus();

            if (e.RowIndex < listPCVariable.Count && e.RowIndex >= 0)
            {
                var newitem = listPCVariable[e.RowIndex];
                var chosenItem = pcSideManager.getModel(R744SystemCore.PackType.Variable);
                if (newitem != chosenItem)
                {
                    pcSideManager.setModel(R744SystemCore.PackType.Variable, newitem);
                    boxPCVar.Refresh();
                    boxPCFixed.Refresh();
                    
                }
            }
            else
                if (e.RowIndex == listPCVariable.Count)
                {
                    // The "none" row empties the PC variable slot and repaints both PC grids. This
                    // also changes how boxPCFixed colours its counts.
                    pcSideManager.setModel(R744SystemCore.PackType.Variable, null);
                    boxPCVar.Refresh();
                    boxPCFixed.Refresh();
                }
            computeBooster();

            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// Draws the PC variable grid by hand. For the selected row it shows actual operating
        /// values; for every other row it shows maximum values.
        /// </summary>
        private void boxPCVar_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The background is painted for every cell first, including header cells and rows past
            // the list. Those cells then keep default painting because Handled stays false.
            e.PaintBackground(e.ClipBounds, false);
            if (e.RowIndex < listPCVariable.Count && e.RowIndex >= 0)
            {
                var crect = e.CellBounds;

                var current = listPCVariable[e.RowIndex];
                var isCurrent = (current == pcSideManager.getModel(R744SystemCore.PackType.Variable));

                var forecolor = Brushes.Black;
                var backgroundcolor = Brushes.White;
                if (isCurrent)
                {
                    forecolor = Brushes.Yellow;
                    backgroundcolor = Brushes.DarkBlue;
                    // A selected row turns red when speedload lies outside 25 to 70. For example,
                    // 24.0 or 72.0 is red, while 50.0 stays yellow.
                    if (current.speedload < 25.0 || current.speedload > 70.0)
                    {
                        forecolor = Brushes.Red;
                    }
                }
                // The error check comes after the speed check and overrides the text colour for
                // selected and unselected rows alike.
                if (current.ErrorCode >= R744SystemCore.PackError.PC_STEP_FOUND)
                {
                    forecolor = Brushes.Red;
                }
                e.Graphics.FillRectangle(backgroundcolor, e.CellBounds);

                switch (e.ColumnIndex)
                {
                    case 0:
                        e.Graphics.DrawString(current.comp.modelName, boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        e.Handled = true;
                        break;
                    case 1:
                        // The selected row shows speedload and other rows show maxSpeed. The value
                        // is drawn only when strictly between 24 and 71: 24.0 leaves the cell
                        // blank, while 24.5 is drawn, in red if the row is selected.
                        double maxspd = 0.0;
                        if (isCurrent)      // Used for displaying speed load in case of having selection
                        {
                            maxspd = current.speedload;
                        }
                        else                // Used for displaying maxspeed in all other cases
                        {
                            maxspd = current.maxSpeed;
                        }
                        if (maxspd > 24.0 && maxspd < 71.0)
                        {
                            e.Graphics.DrawString(formatNumber(maxspd, 0, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        }
                        e.Handled = true;
                        break;
                    case 2:
                        // Mass flow works the same way: the selected row shows massFlow, other
                        // rows maxMassflow, and a value of 0 or below leaves the cell blank.
                        double mas = 0.0;
                        if (isCurrent)
                        {
                            mas = current.massFlow;
                        }
                        else
                        {
                            mas = current.maxMassflow;
                        }
                        if (mas > 0.0)
                        {
                            e.Graphics.DrawString(formatNumber(mas, 3, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        }
                        e.Handled = true;
                        break;
                    case 3:
                        e.Graphics.DrawString(formatNumber(current.power, 2, 0), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            else
                if (e.RowIndex == listPCVariable.Count)
                {
                    var crect = e.CellBounds;

                    // The "none" row is current when pcSideManager has no variable model. It is
                    // highlighted only after pcVariableHasBeenClicked is set.
                    var isCurrent = (pcSideManager.getModel(R744SystemCore.PackType.Variable) == null);

                    var forecolor = Brushes.Black;
                    var backgroundcolor = Brushes.White;
                    if (isCurrent && pcVariableHasBeenClicked)
                    {
                        forecolor = Brushes.Yellow;
                        backgroundcolor = Brushes.DarkBlue;
                    }
                    e.Graphics.FillRectangle(backgroundcolor, e.CellBounds);

                    switch (e.ColumnIndex)
                    {
                        case 0:
                            e.Graphics.DrawString(Resources.ResourceManager.GetString("ItemNone"), boxMTvariable.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            break;
                        default:
                            break;
                    }
                    e.Handled = true;
                }
        }

        /// <summary>
        /// Draws the PC fixed grid by hand using boxPCVar's font. The colour rules and count
        /// columns mirror the PC-mode rows of the MT fixed grid.
        /// </summary>
        private void boxPCFixed_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < listPCFixed.Count && e.RowIndex >= 0)
            {
                var crect = e.CellBounds;

                var current = listPCFixed[e.RowIndex];
                var isCurrent = (current == pcSideManager.getModel(R744SystemCore.PackType.Fixed));

                var forecolor = Brushes.Black;
                var backgroundcolor = Brushes.White;
                if (isCurrent)
                {
                    forecolor = Brushes.Yellow;
                    backgroundcolor = Brushes.DarkBlue;

                }

                if (current.ErrorCode >= R744SystemCore.PackError.PC_STEP_FOUND)
                {
                    forecolor = Brushes.Red;
                }

                // A count below 1 is flagged red only while a PC variable model is chosen. Without
                // one, fixed rows are not flagged for their count.
                if (current.chosenNumbermf < 1 && pcSideManager.getModel(R744SystemCore.PackType.Variable) != null)
                {
                    forecolor = Brushes.Red;
                }

                e.Graphics.FillRectangle(backgroundcolor, e.CellBounds);

                switch (e.ColumnIndex)
                {
                    case 0:
                        e.Graphics.DrawString(current.comp.modelName, boxPCVar.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        e.Handled = true;
                        break;
                    case 1:
                        e.Graphics.DrawString(formatNumber(current.massFlow, 3, 0), boxPCVar.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        e.Handled = true;
                        break;
                    case 2:
                        e.Graphics.DrawString(formatNumber(current.power, 2, 0), boxPCVar.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        e.Handled = true;
                        break;
                    case 3:
                        if (current.chosenNumbermf > 0)
                        {
                            e.Graphics.DrawString(formatNumber(current.chosenNumbermf, 0, 0), boxPCVar.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        }
                        e.Handled = true;
                        break;
                    case 4:
                        if (current.chosenNumbermf > 0)
                        {
                            // The row total is massFlow × chosenNumbermf, for example 0.2 × 2 =
                            // 0.4. It is left blank when the count is 0.
                            e.Graphics.DrawString(formatNumber(current.massFlow * current.chosenNumbermf, 3, 0), boxPCVar.Font, forecolor, crect.Left + 2, crect.Top + 2);
                        }
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
            else
                if (e.RowIndex == listPCFixed.Count)
                {
                    var crect = e.CellBounds;

                    var isCurrent = (pcSideManager.getModel(R744SystemCore.PackType.Fixed) == null);

                    var forecolor = Brushes.Black;
                    var backgroundcolor = Brushes.White;
                    // The "none" row gets the highlight only after pcFixedHasBeenClicked is set,
                    // even if no fixed model was ever chosen.
                    if (isCurrent && pcFixedHasBeenClicked)
                    {
                        forecolor = Brushes.Yellow;
                        backgroundcolor = Brushes.DarkBlue;
                    }
                    e.Graphics.FillRectangle(backgroundcolor, e.CellBounds);

                    switch (e.ColumnIndex)
                    {
                        case 0:
                            e.Graphics.DrawString(Resources.ResourceManager.GetString("ItemNone"), boxPCVar.Font, forecolor, crect.Left + 2, crect.Top + 2);
                            break;
                        default:
                            break;
                    }
                    e.Handled = true;
                }
        }

        /// <summary>
        /// Selects or clears the PC fixed compressor, repaints both PC grids and recalculates.
        /// </summary>
        private void boxPCFixed_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);

            pcFixedHasBeenClicked = true;
            panel1.Focus();

            if (e.RowIndex < listPCFixed.Count && e.RowIndex >= 0)
            {
                var newitem = listPCFixed[e.RowIndex];
                var chosenItem = pcSideManager.getModel(R744SystemCore.PackType.Fixed);
                if (newitem != chosenItem)
                {
                    pcSideManager.setModel(R744SystemCore.PackType.Fixed, newitem);
                    boxPCVar.Refresh();
                    boxPCFixed.Refresh();
                }
            }
            else
                if (e.RowIndex == listPCFixed.Count)
                {
                    pcSideManager.setModel(R744SystemCore.PackType.Fixed, null);
                    boxPCVar.Refresh();
                    boxPCFixed.Refresh();
                }
            computeBooster();

            _cursorManager.Set(this, Cursors.Default);
        }

        /// <summary>
        /// CheckedChanged fires for both radio buttons when the choice moves. The Checked guard
        /// makes only the newly selected button act.
        /// </summary>
        private void radScrollLT_CheckedChanged(object sender, EventArgs e)
        {
            if (radScrollLT.Checked)
            {
                // Setting this flag makes LT variable clicks clear all LT models until the LT
                // fixed grid is clicked.
                ltCompressorTypeHasBeenChanged = true;
                outputGroup.Visible = false; //hide until user lets methods sort it again
                _cursorManager.Set(this, Cursors.WaitCursor);
                // Old LT models are removed and the variable slot nulled before setLTbox runs, so
                // the grid is rebuilt without a stale selection.
                ltSideManager.removeModels();
                ltSideManager.setModel(R744SystemCore.PackType.Variable, null);
                setLTbox();
                // This type uses "%" as the speed suffix, while the stream type uses "Hz".
                variableSpeedSuffixLT = "%";
                _cursorManager.Set(this, Cursors.Default);
            }
        }

        private void radStreamLT_CheckedChanged(object sender, EventArgs e)
        {
            if (radStreamLT.Checked)
            {
                ltCompressorTypeHasBeenChanged = true;
                outputGroup.Visible = false; //hide until user lets methods sort it again
                _cursorManager.Set(this, Cursors.WaitCursor);
                ltSideManager.removeModels();
                ltSideManager.setModel(R744SystemCore.PackType.Variable, null);
                setLTbox();
                variableSpeedSuffixLT = "Hz";
                _cursorManager.Set(this, Cursors.Default);
            }
        }

        /// <summary>
        /// Mirrors the MT evaporation value into lblT8 with two decimals in the current culture,
        /// for example 5.5 becomes "5.50" under en-US and "5,50" under de-DE. It then forwards the
        /// same sender and args to LTInputDataChanged.
        /// </summary>
        private void edMTevap_ValueChanged(object sender, EventArgs e)
        {
            lblT8.Text = edMTevap.Value.ToString("0.00");
            edMTevap.Value = (decimal)edMTevap.Value;
            LTInputDataChanged(sender, e);
        }

        private void btnShowTemp_Click(object sender, EventArgs e)
        {
            toggleDisplayOfParametersPanel(tempPanel, btnShowTemp);
        }

        /// <summary>
        /// Flips the panel's visibility and updates the button caption to match.
        /// </summary>
        private void toggleDisplayOfParametersPanel(Panel pnl2Toggle, Button btn2Edit)
        {
            if (pnl2Toggle.Visible == true)
                showParametersPanel(pnl2Toggle, btn2Edit, false);
            else
                showParametersPanel(pnl2Toggle, btn2Edit, true);
        }

        private void showParametersPanel(System.Windows.Forms.Panel pnl, System.Windows.Forms.Button btn2Edit, bool display)
        {
            pnl.Visible = display;
            // The caption names the action still available: a visible panel shows the "hide" text
            // and a hidden one the "show" text.
            btn2Edit.Text = display ? Resources.HideTemperatureLbl : Resources.ShowTemperatureLbl;
        }

        /// <summary>
        /// Marking the wheel event handled stops the numeric control from stepping its value while
        /// the wheel scrolls over it. The cast relies on WinForms raising MouseWheel with
        /// HandledMouseEventArgs.
        /// </summary>
        private void numericField_MouseWheel(object sender, MouseEventArgs e)
        {
            ((HandledMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// Every branch ends in refreshPage. Only a dirty session prompts, and the wording depends
        /// on whether a document is loaded. Answering Yes runs savedataToolStripMenu_Click first,
        /// and refreshPage follows once it returns, whether or not a file was actually written.
        /// </summary>
        private void openDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _cursorManager.Set(this, Cursors.WaitCursor);
            if (this.hasDocumentLoaded == true)
            {
                if (_isDirty)
                {
                    DialogResult result = MessageBox.Show(Resources.SaveChangesMsg, Resources.SaveMsgTitle, MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        savedataToolStripMenu_Click(sender, e);
                        refreshPage();
                    }
                    else
                    {
                        refreshPage();
                    }
                }
                else
                {
                    refreshPage();
                }
            }
            else
            {
                if (_isDirty)
                {
                    DialogResult result = MessageBox.Show(Resources.SaveCurrentSessionMsg, Resources.SaveMsgTitle, MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        savedataToolStripMenu_Click(sender, e);
                        refreshPage();
                    }
                    else
                    {
                        refreshPage();
                    }
                }
                else
                {
                    refreshPage();
                }
            }
            

            _cursorManager.Set(this, Cursors.Default);
        }

        private void label10_Click(object sender, EventArgs e)
        {

        }

        private void printPDFReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A PDF needs project details. The OK-only message box is followed by the
            // ProjectDetails dialog, and the report is created only if that dialog returns OK.
            if (cpd.currentProjectName == null)
            {
                if (MessageBox.Show(Resources.ReportProjectDetailsNeededBeforeExport) == DialogResult.OK)
                {
                    // cpd and CurrentLanguage are passed by ref, so the dialog can replace the
                    // form's project details object directly.
                    if (new ProjectDetails(ref cpd, ref CurrentLanguage).ShowDialog() == DialogResult.OK)
                    {
                        createPDFReporting();
                    }
                }
            }
            else
            {
                createPDFReporting();
            }
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetUICulture("en");
        }

        private void germanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetUICulture("de");
        }

        private void frenchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetUICulture("fr");
        }

        /// <summary>
        /// Applies a language by short code and re-localizes the form.
        /// </summary>
        private void SetUICulture(string language)
        {
            // CurrentLanguage stores the code as given, even when it is not recognised. The
            // culture itself falls back to en-US, so "it" leaves CurrentLanguage as "it" with
            // en-US resources.
            CurrentLanguage = language;
            string culturestring;

            switch (language)
            {
                case "fr": culturestring = "fr-FR"; break;
                case "de": culturestring = "de-DE"; break;
                case "en": culturestring = "en-US"; break;
                default: culturestring = "en-US"; break;
            }

            // Only the current thread changes culture. Later Resources lookups without an explicit
            // culture follow it.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(culturestring);
            var res = new System.ComponentModel.ComponentResourceManager(GetType());
            
            // Reapplying resources overwrites run-time texts with designer values. That is why
            // lblT8 and the show/hide captions are set again afterwards.
            ApplyResourceToControl(res, this);

            lblT8.Text = edMTevap.Value.ToString("0.00");
            // the show/hide captions follow their panels, as set at run time
            updateLabelShowTempButton();
            btnShowTempPC.Text = tempPanelPC.Visible ? Resources.HideTemperatureLbl : Resources.ShowTemperatureLbl;

            // The error labels and the output summary are rebuilt so their texts come from the new
            // culture.
            refreshErrorMsg();
            refreshOutput();
        }

        private void refreshErrorMsg()
        {
            // The PC error label changes only in PC mode. Outside it, the label keeps its previous
            // text.
            if (this.isPCChecked == true)
            {
                lb_pcError.Text = Resources.ResourceManager.GetString(R744Booster.OutputSummary.GetErrorMessage(pcSideManager.ErrorCode));
            }

            // The MT error code is mapped to a resource name, then to localized text, which is
            // used as a format string with the single argument 30. A missing resource becomes an
            // empty string instead of a null format.
            lb_mtError.Text = String.Format(Resources.ResourceManager.GetString(R744Booster.OutputSummary.GetErrorMessage(mtSideManager.ErrorCode)) ?? string.Empty, 
                30);
            
            // The LT error label follows the same lookup and format steps, using ltSideManager's
            // error code.
            lb_error.Text = String.Format(Resources.ResourceManager.GetString(R744Booster.OutputSummary.GetErrorMessage(ltSideManager.ErrorCode)) ?? string.Empty, 
                30);
        }

        private void refreshOutput()
        {
            OutputSummary();
        }

        /// <summary>
        /// Recursively localize all properties of a control and its child controls;
        /// Make sure every control has a name attribute and the form has the same name as the resource file!.
        /// </summary>
        private static void ApplyResourceToControl(System.ComponentModel.ComponentResourceManager res, Control control)
        {
            // BaseType equals Form only for a class deriving directly from Form, such as this
            // form, whose caption comes from "$this.Text".
            if (control.GetType().BaseType == typeof(Form))
            {
                control.Text = res.GetString("$this.Text");
            }

            // Each child is localized depth-first before its own properties are set. Items that
            // are not in Controls, such as grid columns and menu items, are handled explicitly
            // below.
            foreach (Control subcontrol in control.Controls)
            {
                ApplyResourceToControl(res, subcontrol);

                Type controlType = subcontrol.GetType();

                // apply standard
                string resstr = res.GetString(String.Format("{0}.Text", subcontrol.Name));
                // When no "<Name>.Text" resource exists, the control keeps its current text.
                subcontrol.Text = resstr ?? subcontrol.Text;

                // The type checks here use exact equality, so subclasses of DataGridView, Label,
                // Button, CheckBox or MenuStrip are not matched. Grid columns get every localized
                // property, including header text, through ApplyResources keyed by column Name.
                if (subcontrol.GetType() == typeof(DataGridView))
                {
                    foreach (DataGridViewColumn dgvcolumn in (subcontrol as DataGridView).Columns)
                    {
                        res.ApplyResources(dgvcolumn, dgvcolumn.Name);
                    }
                }

                if (subcontrol.GetType() == typeof(Label))
                {
                    Label sublabel = (Label)subcontrol;
                    // Labels tagged "label-label" have their text resource read a second time.
                    if ((String)sublabel.Tag == "label-label")
                    {
                        resstr = res.GetString(String.Format("{0}.Text", sublabel.Name));
                        sublabel.Text = resstr ?? control.Text;
                    }
                }
                
                if (subcontrol.GetType() == typeof(Button))
                {
                    Button subBtn = (Button)subcontrol;

                    resstr = res.GetString(String.Format("{0}.Text", subBtn.Name));
                    subBtn.Text = resstr ?? control.Text;
                }
                

                if (subcontrol.GetType() == typeof(System.Windows.Forms.CheckBox))
                {
                    // a localized label already exists, but if we wish to do it in one go:
                    var typedControl = (System.Windows.Forms.CheckBox)subcontrol;

                    resstr = res.GetString(String.Format("{0}.Text", typedControl.Name));
                    typedControl.Text = resstr ?? control.Text;
                }

                // Menu items are localized three levels deep: top items, their drop-down items,
                // and one further level of sub-items.
                if (subcontrol.GetType() == typeof(System.Windows.Forms.MenuStrip))
                {
                    // do this for all Tool strip items
                    foreach (ToolStripMenuItem mi in (subcontrol as MenuStrip).Items)
                    {
                        res.ApplyResources(mi, mi.Name);

                        foreach (ToolStripMenuItem smi in mi.DropDownItems)
                        {
                            res.ApplyResources(smi, smi.Name);

                            if (smi.HasDropDownItems)
                            {
                                foreach(ToolStripMenuItem ssmi in smi.DropDownItems)
                                {
                                    res.ApplyResources(ssmi, ssmi.Name);
                                }
                            }
                        }
                    }
                }
            }         
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void currentProjectDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog result is ignored. Any change the dialog makes through the ref parameters
            // stays in place.
            ProjectDetails pd = new ProjectDetails(ref cpd, ref CurrentLanguage);
            pd.ShowDialog();
        }

        private void userDetailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the user details dialog with the form's user details and language passed by
            // ref; the result is ignored.
            UserDetails ud = new UserDetails(ref cud, ref CurrentLanguage);
            ud.ShowDialog();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(cud.currentUserName);
        }

        /// <summary>
        /// Save As requires a project name first. The file itself is written by the FileOk handler
        /// when a file is accepted in saveFileDialog1.
        /// </summary>
        private void saveDataAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (cpd.currentProjectName == null)
            {
                if (MessageBox.Show(Resources.SaveProjectDetailsFirst) == DialogResult.OK)
                {
                    if (new ProjectDetails(ref cpd, ref CurrentLanguage).ShowDialog() == DialogResult.OK)
                    {
                        saveFileDialog1.ShowDialog();
                    }
                }
            }
            else
            {
                saveFileDialog1.ShowDialog();
            }
        }

        private void savedataToolStripMenu_Click(object sender, EventArgs e)
        {
            // If data has been loaded from some document, then overwrite it
            if (hasDocumentLoaded == true)
            {
                // A loaded document is overwritten in place. The path goes into the dialog's
                // FileName and the FileOk handler is called directly with a new CancelEventArgs,
                // so no dialog is shown.
                saveFileDialog1.FileName = currentDocument;
                saveFileDialog1_FileOk(sender, new System.ComponentModel.CancelEventArgs());
                return;
            }

            // Else look for project details and then use save as
            if (cpd.currentProjectName == null)
            {
                if (MessageBox.Show(Resources.SaveProjectDetailsFirst) == DialogResult.OK)
                {
                    if (new ProjectDetails(ref cpd, ref CurrentLanguage).ShowDialog() == DialogResult.OK)
                    {
                        saveFileDialog1.ShowDialog();
                    }
                }
            } 
            else
            {
                saveFileDialog1.ShowDialog();
            }
        }

        private void BoosterMain_Load(object sender, EventArgs e)
        {
            // User details are loaded before handlers are attached across the control tree.
            loadUserDetails();
            AssignHandlersForControlCollection(this.Controls);
        }
    }
}
