/*
 * Builds a one-sheet Excel workbook with SpreadsheetLight that reports a booster system's inputs
 * and calculated results, read from the `bsys` and `summary` members of `ExportManager`. The
 * layout puts low-temperature figures in columns 1–3 and medium-temperature figures in columns
 * 5–7, each row as label, value and unit. When the parallel-compression side is not ignored, one
 * extra mass-flow row is inserted. That moves every row below it down by one through the `offset`
 * variable, and a further input-and-results block is added at the bottom. Styles are created first
 * and applied to ranges at the end, so the order of those styling calls decides which number
 * format a cell keeps.
 */
using System;
using R744SystemCore;
using SpreadsheetLight;

namespace R744Booster
{
    /// <summary>
    /// Export
    /// </summary>
    partial class ExportManager
    {
        /// <summary>
        /// Returns the filled workbook without saving it, or null when `bsys` or `summary` is not
        /// set, so callers must check for null before saving or streaming it.
        /// </summary>
        public SLDocument exportBooster2Excel(string header, string subheader)
        {
            // Both members are read on almost every later line, so the method stops here rather
            // than producing a partial sheet.
            if (bsys == null || summary == null)
            {
                return null;
            }

            // A new document starts with one default sheet, which is renamed instead of adding a
            // second sheet.
            SLDocument sl = new SLDocument();
            sl.RenameWorksheet(SLDocument.DefaultFirstSheetName, "export");

            // `style` is both bold and formatted "0.00", so headings given this style would also
            // show two decimals if they held numbers.
            SLStyle style = sl.CreateStyle();
            style.Font.Bold = true;
            style.FormatCode = "0.00";

            SLStyle styleUnderline = sl.CreateStyle();
            styleUnderline.Font.Underline = DocumentFormat.OpenXml.Spreadsheet.UnderlineValues.Single;

            SLStyle styleValues = sl.CreateStyle();
            styleValues.Font.FontColor = System.Drawing.Color.Black;

            SLStyle styleValues0_00 = sl.CreateStyle();
            styleValues0_00.FormatCode = "0.00";

            SLStyle styleValues0_000 = sl.CreateStyle();
            styleValues0_000.FormatCode = "0.000";

            SLStyle styleValues0_0 = sl.CreateStyle();
            styleValues0_0.FormatCode = "0.0";

            // A solid light-gray fill; it is created but not applied to any cell in this method.
            SLStyle styleGray = sl.CreateStyle();
            styleGray.Fill.SetPattern(DocumentFormat.OpenXml.Spreadsheet.PatternValues.Solid, System.Drawing.Color.FromArgb(216, 216, 216), System.Drawing.Color.FromArgb(216, 216, 216));

            // These four thick-border styles each set one edge, and they are combined later to
            // draw boxes around the output sections.
            SLStyle styleBottom = sl.CreateStyle();
            styleBottom.Border.BottomBorder.BorderStyle = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thick;

            SLStyle styleTop = sl.CreateStyle();
            styleTop.Border.TopBorder.BorderStyle = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thick;

            SLStyle styleLeft = sl.CreateStyle();
            styleLeft.Border.LeftBorder.BorderStyle = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thick;

            SLStyle styleRight = sl.CreateStyle();
            styleRight.Border.RightBorder.BorderStyle = DocumentFormat.OpenXml.Spreadsheet.BorderStyleValues.Thick;

            // The header goes in row 1 and the subheader in row 3, with no style on the subheader.
            sl.SetCellValue(1, 1, header);
            sl.SetCellStyle(1, 1, style);

            sl.SetCellValue(3, 1, subheader);

            sl.SetCellValue(5, 1, Properties.Resources.ReportInputData);
            sl.SetCellStyle(5, 1, style);
            sl.SetCellStyle(5, 1, styleUnderline);

            // Row 7 holds the two column captions; the bold range spans columns 1 to 5, so the
            // cells between them are styled too.
            sl.SetCellValue(7, 1, Properties.Resources.ReportLowTemp + ":");
            sl.SetCellValue(7, 5, Properties.Resources.ReportMedTemp + ":");
            sl.SetCellStyle(7, 1, 7, 5, style);

            // Low-temperature inputs fill rows 9–16 in columns 1–3. The appended tags such as
            // "t13-t12" name the state points each temperature difference is measured between.
            sl.SetCellValue(9, 1, Properties.Resources.LTRequiredEvaporatorQ);
            sl.SetCellValue(9, 2, bsys.ProgramInput.LT_RequiredEvapCapacity);
            sl.SetCellValue(9, 3, "kW");

            sl.SetCellValue(10, 1, Properties.Resources.LTEvaporatingTemp + ", t12");
            sl.SetCellValue(10, 2, bsys.ProgramInput.LT_EvaporatingTemperature);
            sl.SetCellValue(10, 3, "°C");

            sl.SetCellValue(11, 1, Properties.Resources.LTEvaporatorSuperHeat + ", t13-t12");
            sl.SetCellValue(11, 2, bsys.ProgramInput.LT_EvaporatorSuperHeat);
            sl.SetCellValue(11, 3, "K");

            sl.SetCellValue(12, 1, Properties.Resources.LTSuctionLineSuperheat + ", t14-t13");
            sl.SetCellValue(12, 2, bsys.ProgramInput.LT_SuctionSuperHeat);
            sl.SetCellValue(12, 3, "K");

            sl.SetCellValue(13, 1, Properties.Resources.HXSubcooling + ", t7-t11");
            sl.SetCellValue(13, 2, bsys.ProgramInput.LT_HXSubCooling);
            sl.SetCellValue(13, 3, "K");

            // The medium-temperature evaporating temperature is listed here in the left column and
            // again at row 10 in the right column.
            sl.SetCellValue(14, 1, Properties.Resources.MTEvaporatingTemp + ", t8");
            sl.SetCellValue(14, 2, bsys.ProgramInput.MT_EvaporatingTemperature);
            sl.SetCellValue(14, 3, "°C");

            sl.SetCellValue(15, 1, Properties.Resources.ReceiverAbsPressure);
            sl.SetCellValue(15, 2, bsys.ProgramInput.ReceiverAbsPresssure);
            sl.SetCellValue(15, 3, "bar");

            sl.SetCellValue(16, 1, Properties.Resources.Desuperheating + ", t16-t17");
            sl.SetCellValue(16, 2, bsys.ProgramInput.DeSuperHeating);
            sl.SetCellValue(16, 3, "K");

            // Medium-temperature inputs fill rows 9–15 in columns 5–7, beside the matching
            // low-temperature rows.
            sl.SetCellValue(9, 5, Properties.Resources.MTRequiredEvaporatorQ);
            sl.SetCellValue(9, 6, bsys.ProgramInput.MT_RequiredEvapCapacity);
            sl.SetCellValue(9, 7, "kW");

            sl.SetCellValue(10, 5, Properties.Resources.MTEvaporatingTemp + ", t8");
            sl.SetCellValue(10, 6, bsys.ProgramInput.MT_EvaporatingTemperature);
            sl.SetCellValue(10, 7, "°C");

            sl.SetCellValue(11, 5, Properties.Resources.MTEvaporatorSuperHeat + ", t9-t8 ");
            sl.SetCellValue(11, 6, bsys.ProgramInput.MT_EvaporatorSuperHeat);
            sl.SetCellValue(11, 7, "K");

            sl.SetCellValue(12, 5, Properties.Resources.MTSuctionLineSuperHeat + ", t10-t9 ");
            sl.SetCellValue(12, 6, bsys.ProgramInput.MT_SuctionSuperHeat);
            sl.SetCellValue(12, 7, "K");

            sl.SetCellValue(13, 5, Properties.Resources.GasCoolerOrCondensingAbs);
            sl.SetCellValue(13, 6, bsys.ProgramInput.GasCoolerOrCondensingPressure);
            sl.SetCellValue(13, 7, "bar");

            sl.SetCellValue(14, 5, Properties.Resources.CoolGasOrLiquidTemperature + ", t4 ");
            sl.SetCellValue(14, 6, bsys.ProgramInput.CoolGasOrLiquidTemperature);
            sl.SetCellValue(14, 7, "°C");

            sl.SetCellValue(15, 5, Properties.Resources.HeatRecovery + ", t2-t3 ");
            sl.SetCellValue(15, 6, bsys.ProgramInput.HeatRecovery);
            sl.SetCellValue(15, 7, "K");

            // Output section: its title is in row 18, the pack captions are in row 20, and row 22
            // holds the compressor descriptions.
            sl.SetCellValue(18, 1, Properties.Resources.ReportOutputData);

            sl.SetCellValue(20, 1, Properties.Resources.ReportLowTempPack + ":");
            sl.SetCellValue(20, 5, Properties.Resources.ReportMediumTempPack + ":");
            sl.SetCellStyle(18, 1, style);
            sl.SetCellStyle(18, 1, styleUnderline);
            sl.SetCellStyle(20, 1, 20, 5, style);

            // The localized joining word is used to combine a variable-speed and a fixed-speed
            // compressor description into one cell.
            string and = Properties.Resources.ReportAnd;

            // The description depends on which low-temperature packs exist. Both packs gives
            // "variable and fixed", one pack gives just its own text, and neither gives the
            // no-circuit message.
            if (bsys.getLTVariablePack() != null && bsys.getLTFixedPack() != null)
            {
                sl.SetCellValue(22, 1, summary.LtVariableSpeedCompressor + " " + and + " " + summary.LtFixedSpeedCompressors);
            }
            else if (bsys.getLTFixedPack() != null)
            {
                sl.SetCellValue(22, 1, summary.LtFixedSpeedCompressors);
            }
            else if (bsys.getLTVariablePack() != null)
            {
                sl.SetCellValue(22, 1, summary.LtVariableSpeedCompressor);
            }
            else
            {
                sl.SetCellValue(22, 1, Properties.Resources.ReportNoLTCircuit);
            }

            // On the medium-temperature side there is no fallback branch, so cell (22, 5) stays
            // empty when neither pack exists.
            if (bsys.getMTVariablePack() != null && bsys.getMTFixedPack() != null)
            {
                sl.SetCellValue(22, 5, summary.MtVariableSpeedCompressor + " " + and + " " + summary.MtFixedSpeedCompressors);
            }
            else if (bsys.getMTFixedPack() != null)
            {
                sl.SetCellValue(22, 5, summary.MtFixedSpeedCompressors);
            }
            else if (bsys.getMTVariablePack() != null)
            {
                sl.SetCellValue(22, 5, summary.MtVariableSpeedCompressor);
            }

            sl.SetCellValue(24, 1, Properties.Resources.ReportLTCompressorSuctionTemp);
            // The suction temperature is formatted with the invariant culture, so the decimal
            // separator is always '.'. For example, -31.456 becomes "-31.46", which is then
            // written as a numeric cell rounded to two decimals.
            sl.SetCellValueNumeric(24, 2, bsys.t15.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            sl.SetCellValue(24, 3, "°C");

            sl.SetCellValue(25, 1, Properties.Resources.LTDeliveredEvaporatorQ);
            // `bsys.Value` takes an output parameter and a side; low-temperature results fill rows
            // 24–33 in column 2.
            sl.SetCellValue(25, 2, bsys.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp));
            sl.SetCellValue(25, 3, "kW");

            sl.SetCellValue(26, 1, Properties.Resources.PowerInput);
            sl.SetCellValue(26, 2, bsys.Value(OutputParameters.PowerInput, Side.LowTemp));
            sl.SetCellValue(26, 3, "kW");

            sl.SetCellValue(27, 1, Properties.Resources.MassFlowRate + ", mflt");
            sl.SetCellValue(27, 2, bsys.Value(OutputParameters.MassFlow, Side.LowTemp));
            sl.SetCellValue(27, 3, "kg/s");

            sl.SetCellValue(28, 1, Properties.Resources.SubcoolerLoad);
            sl.SetCellValue(28, 2, bsys.Value(OutputParameters.SubcoolerLoad, Side.LowTemp));
            sl.SetCellValue(28, 3, "kW");

            sl.SetCellValue(29, 1, Properties.Resources.DesuperheatingLoad);
            // This row sits in the low-temperature column, but its value is read from the
            // medium-temperature side.
            sl.SetCellValue(29, 2, bsys.Value(OutputParameters.DesuperheatingLoad, Side.MediumTemp));
            sl.SetCellValue(29, 3, "kW");

            // Row 30 carries a text description from `summary`, and rows 31–33 give the available
            // capacity, available mass flow and percentage of required for the low-temperature
            // side.
            sl.SetCellValue(30, 1, summary.DisplayLtMaxLoadDescription);
            sl.SetCellValue(31, 1, Properties.Resources.AvailableEvaporatorQ);
            sl.SetCellValue(31, 2, bsys.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp));
            sl.SetCellValue(31, 3, "kW");

            sl.SetCellValue(32, 1, Properties.Resources.AvailableMassFlowRate);
            sl.SetCellValue(32, 2, bsys.Value(OutputParameters.AvailableMassFlow, Side.LowTemp));
            sl.SetCellValue(32, 3, "kg/s");

            sl.SetCellValue(33, 1, Properties.Resources.Relative2Required);
            sl.SetCellValue(33, 2, bsys.Value(OutputParameters.Relative2Required, Side.LowTemp));
            sl.SetCellValue(33, 3, "%");

            // Medium-temperature results start in row 24, column 5, level with the low-temperature
            // results.
            sl.SetCellValue(24, 5, Properties.Resources.RequiredPackQ);
            sl.SetCellValue(24, 6, bsys.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp));
            sl.SetCellValue(24, 7, "kW");

            sl.SetCellValue(25, 5, Properties.Resources.DeliveredPackQ);
            sl.SetCellValue(25, 6, bsys.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp));
            sl.SetCellValue(25, 7, "kW");

            sl.SetCellValue(26, 5, Properties.Resources.MTDeliveredEvaporatorQ);
            sl.SetCellValue(26, 6, bsys.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.MediumTemp));
            sl.SetCellValue(26, 7, "kW");

            sl.SetCellValue(27, 5, Properties.Resources.PowerInput);
            sl.SetCellValue(27, 6, bsys.Value(OutputParameters.PowerInput, Side.MediumTemp));
            sl.SetCellValue(27, 7, "kW");

            // Row 28 is a sub-heading for the mass-flow rows below it, so its value and unit cells
            // are set to empty strings.
            sl.SetCellValue(28, 5, Properties.Resources.AvergMassFlow2ReqQ + ":");
            sl.SetCellValue(28, 6, "");
            sl.SetCellValue(28, 7, "");

            sl.SetCellValue(29, 5, Properties.Resources.MassFlowRate + ", mfmt");
            sl.SetCellValue(29, 6, bsys.Value(OutputParameters.MassFlow, Side.MediumTemp));
            sl.SetCellValue(29, 7, "kg/s");

            sl.SetCellValue(30, 5, Properties.Resources.MassFlowRate + ", mfv");
            sl.SetCellValue(30, 6, bsys.Value(OutputParameters.MFV, Side.MediumTemp));
            sl.SetCellValue(30, 7, "kg/s");

            sl.SetCellValue(31, 5, Properties.Resources.MassFlowRate + ", mfl");
            sl.SetCellValue(31, 6, bsys.Value(OutputParameters.MFL, Side.MediumTemp));
            sl.SetCellValue(31, 7, "kg/s");

            sl.SetCellValue(32, 5, Properties.Resources.MassFlowRate + ", mfsum");
            sl.SetCellValue(32, 6, bsys.Value(OutputParameters.MFSUM, Side.MediumTemp));
            sl.SetCellValue(32, 7, "kg/s");

            // `offset` is the last row of the medium-temperature mass-flow list: 32 without
            // parallel compression, 33 with it. Every later row is placed relative to it.
            int offset = 32; // for parallel compression data
            string exceptPc = "";

            // With parallel compression active, the extra mfsumr row goes in row 33, and the COP
            // label further down gets the "without parallel compression" suffix.
            if (!bsys.isSideIgnored(Side.ParallelComp))
            {
                sl.SetCellValue(33, 5, Properties.Resources.MassFlowRate + ", mfsumr");
                sl.SetCellValue(33, 6, bsys.Value(OutputParameters.MFSUMR, Side.ParallelComp));
                sl.SetCellValue(33, 7, "kg/s");
                exceptPc = Properties.Resources.WithoutParallelComp;
                offset = 33;
            }

            // With offset 32, heat recovery lands in row 33 and the gas cooler or condenser in row
            // 34; with offset 33 they move to rows 34 and 35.
            sl.SetCellValue(offset + 1, 5, Properties.Resources.HeatRecoveryLoad);
            sl.SetCellValue(offset + 1, 6, bsys.Value(OutputParameters.HeatRecoveryLoad, Side.MediumTemp));
            sl.SetCellValue(offset + 1, 7, "kW");

            sl.SetCellValue(offset + 2, 5, Properties.Resources.GasCoolerOrCondenserQ);
            sl.SetCellValue(offset + 2, 6, bsys.Value(OutputParameters.GasCoolerOrCondensorCapacity, Side.MediumTemp));
            sl.SetCellValue(offset + 2, 7, "kW");

            // Row offset+3 is left blank as a spacer before the medium-temperature max-load
            // description.
            sl.SetCellValue(offset + 4, 5, summary.DisplayMtMaxLoadDescription);
            sl.SetCellValue(offset + 5, 5, Properties.Resources.AvailablePackCapacity);
            sl.SetCellValue(offset + 5, 6, bsys.Value(OutputParameters.AvailablePackCapacity, Side.MediumTemp));
            sl.SetCellValue(offset + 5, 7, "kW");

            // This percentage cell gets a one-decimal format here, and the two-decimal range call
            // below stops at offset+5, just above it.
            sl.SetCellValue(offset + 6, 5, Properties.Resources.Relative2Required);
            sl.SetCellValue(offset + 6, 6, bsys.Value(OutputParameters.Relative2Required, Side.MediumTemp));
            sl.SetCellStyle(offset + 6, 6, styleValues0_0);
            sl.SetCellValue(offset + 6, 7, "%");

            // The COP block starts at offset+8, so row offset+7 stays blank. With offset 33 the
            // title is in row 41 and the three COP rows are 42–44, with their values in column 6.
            sl.SetCellValue(offset + 8, 1, Properties.Resources.SystemCOP);
            sl.SetCellValue(offset + 8, 6, "");
            sl.SetCellStyle(offset + 8, 1, offset + 8, 1, style);

            sl.SetCellValue(offset + 9, 1, Properties.Resources.LTCOP);
            sl.SetCellValue(offset + 9, 6, bsys.Value(OutputParameters.SystemCOP, Side.LowTemp));
            sl.SetCellStyle(offset + 9, 6, styleValues0_00);

            sl.SetCellValue(offset + 10, 1, Properties.Resources.MTCOP);
            sl.SetCellValue(offset + 10, 6, bsys.Value(OutputParameters.SystemCOP, Side.MediumTemp));
            sl.SetCellStyle(offset + 10, 6, styleValues0_00);

            // Without parallel compression `exceptPc` is empty, so the label ends with a trailing
            // space.
            sl.SetCellValue(offset + 11, 1, Properties.Resources.COPwoPC + " " + exceptPc);
            sl.SetCellValue(offset + 11, 6, bsys.Value(OutputParameters.OverallCOPwoPC, Side.MediumTemp));
            sl.SetCellStyle(offset + 11, 6, styleValues0_00);
            
            // Row 22, columns 1 to 5, gets black text for the compressor descriptions.
            sl.SetCellStyle(22, 1, 22, 5, styleValues);

            // Column 2 from row 9 to offset+3 first gets the black-text style and then the
            // two-decimal format.
            sl.SetCellStyle(9, 2, offset + 3, 2, styleValues);
            sl.SetCellStyle(9, 2, offset + 3, 2, styleValues0_00);

            sl.SetCellStyle(9, 6, offset + 7, 6, styleValues);
            sl.SetCellStyle(9, 6, offset + 5, 6, styleValues0_00);

            // These narrower formats run after the range calls above so that the range calls do
            // not overwrite them. They give three decimals to the low-temperature mass flow (row
            // 27) and to the medium-temperature mass flows (rows 28 to offset), and one decimal to
            // the low-temperature percentage in row 33.
            sl.SetCellStyle(27, 2, styleValues0_000);
            sl.SetCellStyle(28, 6, offset, 6, styleValues0_000);
            sl.SetCellStyle(33, 2, styleValues0_0);

            // These calls draw a thick box from row 20 to offset+11 across columns 1–7, with a
            // line above the COP block at offset+8. With offset 32 the box covers rows 20–43.
            sl.SetCellStyle(20, 1, 20, 7, styleTop);
            sl.SetCellStyle(20, 1, offset + 8 + 3, 1, styleLeft);
            sl.SetCellStyle(20, 7, offset + 8 + 3, 7, styleRight);
            sl.SetCellStyle(offset + 8, 1, offset + 8, 7, styleTop);
            sl.SetCellStyle(offset + 8 + 3, 1, offset + 8 + 3, 7, styleBottom);

            // Both label columns get a width taken from the offset: 38 without parallel
            // compression, 39 with it.
            sl.SetColumnWidth(1, offset + 6);
            sl.SetColumnWidth(5, offset + 6);

            // This block only runs when parallel compression is active, so `offset` is always 33
            // here and the block fills rows 45–53.
            if (!bsys.isSideIgnored(Side.ParallelComp))
            {
                sl.SetCellValue(offset + 12, 1, Properties.Resources.ReportInputPC);
                sl.SetCellValue(offset + 12, 5, Properties.Resources.ReportParallelCalculatedData);
                sl.SetCellStyle(offset + 12, 1, offset + 12, 5, style);
                sl.SetCellStyle(offset + 12, 1, offset + 12, 5, styleUnderline);

                // The two parallel-compression inputs carry their units in the label text, so they
                // have no unit column.
                sl.SetCellValue(offset + 13, 1, Properties.Resources.PCSuctionSuperHeat + ", t1p-t5 (K)");
                sl.SetCellValue(offset + 13, 2, bsys.ProgramInput.PC_SuctionSuperHeat);

                sl.SetCellValue(offset + 14, 1, Properties.Resources.ParallelCompressionRatio + " (%)");
                sl.SetCellValue(offset + 14, 2, bsys.ProgramInput.ParallelCompressionRatio);

                // Unlike the other sides, this description always joins the variable-speed and
                // fixed-speed texts, whichever packs exist.
                sl.SetCellValue(offset + 13, 5, summary.pcVariableSpeedCompressor + " " + and + " " + summary.pcFixedSpeedCompressors);
                sl.SetCellValue(offset + 15, 5, Properties.Resources.MassFlowRate + ", mfpc");
                sl.SetCellValue(offset + 15, 6, bsys.Value(OutputParameters.MassFlow, Side.ParallelComp));
                sl.SetCellValue(offset + 15, 7, "kg/s");
                sl.SetCellStyle(offset + 15, 6, styleValues0_000);

                sl.SetCellValue(offset + 16, 5, Properties.Resources.MassFlowRate + ", mfx");
                sl.SetCellValue(offset + 16, 6, bsys.Value(OutputParameters.MFX, Side.ParallelComp));
                sl.SetCellValue(offset + 16, 7, "kg/s");
                sl.SetCellStyle(offset + 16, 6, styleValues0_000);

                sl.SetCellValue(offset + 17, 5, Properties.Resources.PowerInput);
                sl.SetCellValue(offset + 17, 6, bsys.Value(OutputParameters.PowerInput, Side.ParallelComp));
                sl.SetCellValue(offset + 17, 7, "kW");
                sl.SetCellStyle(offset + 17, 6, styleValues0_00);

                // The overall COP with parallel compression is shown in bold across columns 5–7,
                // and then its value cell is given two decimals.
                sl.SetCellValue(offset + 18, 5, Properties.Resources.COPwPC);
                sl.SetCellValue(offset + 18, 6, bsys.Value(OutputParameters.OverallCOPwPC, Side.ParallelComp));
                sl.SetCellStyle(offset + 18, 5, offset + 18, 7, style);
                sl.SetCellStyle(offset + 18, 6, styleValues0_00);

                // Row offset+19 is left blank, so the improvement percentage sits in row 53 with
                // one decimal.
                sl.SetCellValue(offset + 20, 5, Properties.Resources.ImprovementWithPC);
                sl.SetCellValue(offset + 20, 6, bsys.Value(OutputParameters.ImprovementAgainstwoPC, Side.ParallelComp));
                sl.SetCellValue(offset + 20, 7, "%");
                sl.SetCellStyle(offset + 20, 6, styleValues0_0);
                
                // The side borders extend the report frame down through rows 45–53, and row 53
                // gets both a top and a bottom edge.
                sl.SetCellStyle(offset + 12, 1, offset + 20, 1, styleLeft);
                sl.SetCellStyle(offset + 12, 7, offset + 20, 7, styleRight);
                sl.SetCellStyle(offset + 20, 1, offset + 20, 7, styleTop);
                sl.SetCellStyle(offset + 20, 1, offset + 20, 7, styleBottom);

                // The label columns are widened again to offset+20, which is 53, because this
                // block adds longer labels.
                sl.SetColumnWidth(1, offset + 20);
                sl.SetColumnWidth(5, offset + 20);
            }
            return sl;
        }
    }
}
