/*
 * Builds an Excel worksheet that reports a cascade refrigeration system's inputs and computed
 * results, using SpreadsheetLight. The constructor keeps the source system as either a booster or
 * a cascade system, and exportCascade2Excel reads from the cascade one. Labels come from the
 * project's resource strings. Compressor descriptions and max-load text come from the
 * OutputSummary. The remaining static helpers build and format iTextSharp PDF table cells and pad
 * formatted numbers for text output.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using R744SystemCore;
using SpreadsheetLight;
using System;

namespace R744Booster
{
    partial class ExportManager
    {
        /// <summary>
        /// Set only when the constructor receives a BoosterSystem; stays null otherwise.
        /// </summary>
        private BoosterSystem bsys;
        /// <summary>
        /// Set only when the constructor receives a CascadeSystem. While it is null,
        /// exportCascade2Excel returns null.
        /// </summary>
        private CascadeSystem csys;

        /// <summary>
        /// Supplies the prebuilt display strings for the compressor packs and the max-load
        /// descriptions written into the output block.
        /// </summary>
        private OutputSummary summary;

        /// <summary>
        /// Written into row 3 after the software name. If it is left null, string concatenation
        /// treats it as empty text.
        /// </summary>
        public string ProjectVersion { get; set; }

        public string ProjectDBVersion { get; set; }

        /// <summary>
        /// At most one of bsys and csys gets set. A source of any other type leaves both null, so
        /// the cascade export then yields null.
        /// </summary>
        public ExportManager(R744SystemCore.System _source, OutputSummary _summary)
        {
            if(_source is BoosterSystem)
            {
                bsys = (BoosterSystem)_source;
            }
            else if (_source is CascadeSystem)
            {
                csys = (CascadeSystem)_source;
            }
            summary = _summary;
        }

        /// <summary>
        /// Returns null unless a cascade system and a summary are both present. Otherwise it
        /// returns an unsaved document; writing it to disk is up to the caller. Inputs are laid out
        /// with label, value and unit in columns 1–3 for the low-temperature side and columns 5–7
        /// for the medium-temperature side. Column 4 is left empty as a gap.
        /// </summary>
        public SLDocument exportCascade2Excel(String header, String subheader)
        {
            if (csys == null || summary == null)
            {
                return null;
            }

            // A new document starts with one worksheet, which is renamed below and used for
            // everything.
            SLDocument sourceDoc = new SLDocument();

            // rename the first worksheet in the document, since this is all we need
            // get the default first sheet name, because other language versions & derivatives of SpreadsheetLight
            // will have a localized sheet name
            sourceDoc.RenameWorksheet(SLDocument.DefaultFirstSheetName, "export");

            SLStyle boldStyle = sourceDoc.CreateStyle();
            boldStyle.Font.Bold = true;
            // Bold cells also get a two-decimal number format, so the bold overall COP value in
            // row 39 shows two decimals.
            boldStyle.FormatCode = "0.00";

            SLStyle underlinedStyle = sourceDoc.CreateStyle();
            underlinedStyle.Font.Underline = UnderlineValues.Single;

            SLStyle twoDecimalStyle = sourceDoc.CreateStyle();
            twoDecimalStyle.FormatCode = "0.00";

            SLStyle massStyle = sourceDoc.CreateStyle();
            massStyle.FormatCode = "0.000";

            var s_Style = sourceDoc.CreateStyle();
            // Solid light-grey fill, with RGB 216,216,216 used for both pattern colours.
            s_Style.Fill.SetPattern(PatternValues.Solid, System.Drawing.Color.FromArgb(216, 216, 216), System.Drawing.Color.FromArgb(216, 216, 216));

            SLStyle styleBottomBorder = sourceDoc.CreateStyle();
            styleBottomBorder.Border.BottomBorder.BorderStyle = BorderStyleValues.Thick;

            SLStyle styleTopBorder = sourceDoc.CreateStyle();
            styleTopBorder.Border.TopBorder.BorderStyle = BorderStyleValues.Thick;

            SLStyle styleLeftBorder = sourceDoc.CreateStyle();
            styleLeftBorder.Border.LeftBorder.BorderStyle = BorderStyleValues.Thick;

            SLStyle styleRightBorder = sourceDoc.CreateStyle();
            styleRightBorder.Border.RightBorder.BorderStyle = BorderStyleValues.Thick;

            string inputDataString = Properties.Resources.ReportInputData;
            string lowTempString = Properties.Resources.ReportLowTemp;
            string medTempString = Properties.Resources.ReportMedTemp;
            string outputDataString = Properties.Resources.ReportOutputData;
            // The pack headings get a trailing colon; the section headings above do not.
            string ltPackString = Properties.Resources.ReportLowTempPack + ":";
            string mtPackString = Properties.Resources.ReportMediumTempPack + ":";

            sourceDoc.SetCellValue(1, 1, Properties.Resources.ReportSoftName);
            sourceDoc.SetCellStyle(1, 1, boldStyle);

            // Row 3 holds the software name followed by the project and database versions,
            // separated by spaces.
            sourceDoc.SetCellValue(3, 1, Properties.Resources.ReportSoftName + " " + ProjectVersion + " " + ProjectDBVersion ?? "");

            sourceDoc.SetCellValue(5, 1, inputDataString);
            sourceDoc.SetCellStyle(5, 1, boldStyle);
            // Style calls go to the same cell twice: first the bold style, then the underlined
            // one.
            sourceDoc.SetCellStyle(5, 1, underlinedStyle);


            sourceDoc.SetCellValue(7, 1, lowTempString);
            sourceDoc.SetCellValue(7, 5, medTempString);
            
            // The range form styles every cell from column 1 to column 5 of row 7, including the
            // empty ones between the two headings.
            sourceDoc.SetCellStyle(7, 1, 7, 5, boldStyle);

            sourceDoc.SetCellValue(9, 1, Properties.Resources.LTRequiredEvaporatorQ);
            // Input values are read straight from ProgramInput without conversion. The units in
            // column 3 are fixed text.
            sourceDoc.SetCellValue(9,2, csys.ProgramInput.LT_RequiredEvapCapacity);
            sourceDoc.SetCellValue(9,3, "kW");

            // The suffix such as ", t11" is appended to the localized label as-is.
            sourceDoc.SetCellValue(10,1, Properties.Resources.LTEvaporatingTemp + ", t11");
            sourceDoc.SetCellValue(10,2, csys.ProgramInput.LT_EvaporatingTemperature);
            sourceDoc.SetCellValue(10,3,"°C");

            sourceDoc.SetCellValue(11,1, Properties.Resources.LTUsefulSuperheat + ", t12-t11");
            sourceDoc.SetCellValue(11,2, csys.ProgramInput.LT_UsefulSuperHeat);
            sourceDoc.SetCellValue(11,3, "K");

            sourceDoc.SetCellValue(12,1, Properties.Resources.LTSuctionLineSuperheat+ ", t13-t12");
            sourceDoc.SetCellValue(12,2, csys.ProgramInput.LT_SuctionSuperHeat);
            sourceDoc.SetCellValue(12,3, "K");

            sourceDoc.SetCellValue(13,1, Properties.Resources.HXSubcooling + ", t9-t10");
            sourceDoc.SetCellValue(13,2, csys.ProgramInput.LT_HXSubCooling);
            sourceDoc.SetCellValue(13,3, "K");

            sourceDoc.SetCellValue(14,1, Properties.Resources.LTCondensingTemp + ", t9 ");
            sourceDoc.SetCellValue(14,2, csys.ProgramInput.LT_CondensingTemperature);
            sourceDoc.SetCellValue(14,3, "°C");

            sourceDoc.SetCellValue(15,1, Properties.Resources.HXTempDiff + ", t9-t7D ");
            sourceDoc.SetCellValue(15,2, csys.ProgramInput.LT_HXTempDifference);
            sourceDoc.SetCellValue(15,3, "K");

            sourceDoc.SetCellValue(16,1, Properties.Resources.Desuperheating+", t15-t16");
            sourceDoc.SetCellValue(16,2, csys.ProgramInput.DeSuperHeating);
            sourceDoc.SetCellValue(16,3, "K");

            sourceDoc.SetCellValue(9,5, Properties.Resources.MTRequiredEvaporatorQ);
            sourceDoc.SetCellValue(9,6, csys.ProgramInput.MT_RequiredEvapCapacity);
            sourceDoc.SetCellValue(9,7, "kW");

            sourceDoc.SetCellValue(10,5, Properties.Resources.MTEvaporatingTemp+", t7D");
            // The medium-temperature evaporating temperature is derived rather than read. It is
            // the LT condensing temperature minus the heat-exchanger temperature difference, e.g.
            // -5 − 5 = -10 °C.
            sourceDoc.SetCellValue(10,6, csys.ProgramInput.LT_CondensingTemperature - csys.ProgramInput.LT_HXTempDifference);
            sourceDoc.SetCellValue(10,7, "°C");

            sourceDoc.SetCellValue(11,5, Properties.Resources.MTUsefulSuperheat + ", t5-t7D");
            sourceDoc.SetCellValue(11,6, csys.ProgramInput.MT_UsefulSuperHeat);
            sourceDoc.SetCellValue(11,7, "K");

            sourceDoc.SetCellValue(12,5, Properties.Resources.MTSuctionLineSuperHeat + ", t6-t5");
            sourceDoc.SetCellValue(12,6, csys.ProgramInput.MT_SuctionSuperHeat);
            sourceDoc.SetCellValue(12,7, "K");

            sourceDoc.SetCellValue(13,5, Properties.Resources.CondensingTemperature+", t17D");
            sourceDoc.SetCellValue(13,6, csys.ProgramInput.MT_CondensingTemperature);
            sourceDoc.SetCellValue(13,7, "°C");

            sourceDoc.SetCellValue(14,5, Properties.Resources.MTSubcooling + ", t17B-t4");
            sourceDoc.SetCellValue(14,6, csys.ProgramInput.MT_SubCooling);
            sourceDoc.SetCellValue(14,7, "K");

            sourceDoc.SetCellValue(15,5, Properties.Resources.HeatRecovery);
            sourceDoc.SetCellValue(15,6, csys.ProgramInput.HeatRecovery);
            sourceDoc.SetCellValue(15,7, "K");

            sourceDoc.SetCellValue(16,5, Properties.Resources.MTRefrigerant);
            // Writes "None" when no refrigerant is set, so a null refrigerant does not fail the
            // export.
            sourceDoc.SetCellValue(16,6, csys.ProgramInput.MT_Refrigerant != null ? csys.ProgramInput.MT_Refrigerant.name : "None");
            // An empty unit cell keeps the row's three-column layout.
            sourceDoc.SetCellValue(16,7, "");

            // Output data

            sourceDoc.SetCellValue(18, 1, outputDataString);
            // The output heading gets the same two style calls as the input heading in row 5.
            sourceDoc.SetCellStyle(18, 1, boldStyle);
            sourceDoc.SetCellStyle(18, 1, underlinedStyle);


            sourceDoc.SetCellValue(20, 1, ltPackString);
            sourceDoc.SetCellValue(20, 5, mtPackString);
            // The range covers row 20 from column 1 to column 5.
            sourceDoc.SetCellStyle(20, 1, 20, 5, boldStyle);

            // LT PACK

            string andString = Properties.Resources.ReportAnd;

            // Picks which summary text describes the LT compressors. Fixed-speed only and
            // variable-speed only each get their own text. The else branch joins both texts with
            // the localized "and", and it also runs when neither pack exists.
            if (csys.getLTFixedPack() != null && csys.getLTVariablePack() == null)
            {
                sourceDoc.SetCellValue(22, 1, summary.DisplayLtFixedSpeedCompressors);
            }
            else if (csys.getLTFixedPack() == null && csys.getLTVariablePack() != null)
            {
                sourceDoc.SetCellValue(22,1, summary.DisplayLtVariableSpeedCompressor);
            }
            else
            {
                sourceDoc.SetCellValue(22,1, summary.DisplayLtVariableSpeedCompressor + " " + andString + " " + summary.DisplayLtFixedSpeedCompressors);
            }

            // MT PACK

            if(csys.getMTFixedPack() != null && csys.getMTVariablePack() == null)
            {
                // The MT pack cell in row 22, column 5 uses the same three-way choice as the LT
                // pack.
                sourceDoc.SetCellValue(22,5, summary.DisplayMtFixedSpeedCompressors);
            }
            else if (csys.getMTFixedPack() == null && csys.getMTVariablePack() != null)
            {
                sourceDoc.SetCellValue(22,5, summary.DisplayMtVariableSpeedCompressor);
            }
            else
            {


                sourceDoc.SetCellValue(22,5, summary.DisplayMtVariableSpeedCompressor + " " + andString + " " + summary.DisplayMtFixedSpeedCompressors);
            }

            sourceDoc.SetCellValue(24,1, Properties.Resources.LTDeliveredEvaporatorQ);
            // Output values come from csys.Value with a parameter and the side it belongs to.
            sourceDoc.SetCellValue(24,2, csys.Value(OutputParameters.DeliveredEvaporatorCapacity,Side.LowTemp));
            sourceDoc.SetCellValue(24,3, "kW");

            sourceDoc.SetCellValue(25,1, Properties.Resources.PowerInput);
            sourceDoc.SetCellValue(25,2, csys.Value(OutputParameters.PowerInput,Side.LowTemp));
            sourceDoc.SetCellValue(25,3, "kW");

            sourceDoc.SetCellValue(26,1, Properties.Resources.MassFlowRate + ", mflt");
            sourceDoc.SetCellValue(26,2, csys.Value(OutputParameters.MassFlow,Side.LowTemp));
            sourceDoc.SetCellValue(26,3, "kg/s");

            sourceDoc.SetCellValue(27,1, Properties.Resources.SubcoolerLoad);
            sourceDoc.SetCellValue(27,2, csys.Value(OutputParameters.SubcoolerLoad,Side.LowTemp));
            sourceDoc.SetCellValue(27,3, "kW");

            sourceDoc.SetCellValue(28,1, Properties.Resources.Desuperheating);
            // This row sits in the LT column, but its value is read from the medium-temperature
            // side.
            sourceDoc.SetCellValue(28,2, csys.Value(OutputParameters.DesuperheatingLoad,Side.MediumTemp));
            sourceDoc.SetCellValue(28,3, "kW");

            sourceDoc.SetCellValue(29,1, Properties.Resources.LTCOP);
            sourceDoc.SetCellValue(29,2, csys.Value(OutputParameters.SystemCOP, Side.LowTemp));

            // Rows 31–33 hold the LT max-load block: a description line, then the available
            // capacity and its percentage relative to the requirement.
            sourceDoc.SetCellValue(31,1, summary.DisplayLtMaxLoadDescription);
            sourceDoc.SetCellValue(32,1, Properties.Resources.AvailableEvaporatorQ);

            sourceDoc.SetCellValue(32, 2, csys.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp));
            sourceDoc.SetCellValue(32, 3, "kW");


            sourceDoc.SetCellValue(33, 1, Properties.Resources.Relative2Required);
            sourceDoc.SetCellValue(33, 2, csys.Value(OutputParameters.Relative2Required, Side.LowTemp));
            sourceDoc.SetCellValue(33, 3, "%");

            // Part II Mid temp data

            sourceDoc.SetCellValue(24, 5, Properties.Resources.MTRequiredPackCapacity);
            // From here on, MT output values fill columns 5–7 of rows 24–38.
            sourceDoc.SetCellValue(24, 6, csys.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp));
            sourceDoc.SetCellValue(24, 7, "kW");


            sourceDoc.SetCellValue(25, 5, Properties.Resources.DeliveredPackQ);
            sourceDoc.SetCellValue(25, 6, csys.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp));
            sourceDoc.SetCellValue(25, 7, "kW");

            sourceDoc.SetCellValue(26, 5, Properties.Resources.MTDeliveredEvaporatorQ);
            // Derived as required MT evaporator capacity plus the surplus of delivered over
            // required pack capacity. For example, 100 + (180 − 170) = 110 kW.
            sourceDoc.SetCellValue(26, 6, csys.ProgramInput.MT_RequiredEvapCapacity + (csys.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp) - csys.Value(OutputParameters.RequiredPackCapacity, Side.MediumTemp)));
            sourceDoc.SetCellValue(26, 7, "kW");

            sourceDoc.SetCellValue(27, 5, Properties.Resources.PowerInput);
            sourceDoc.SetCellValue(27, 6, csys.Value(OutputParameters.PowerInput, Side.MediumTemp));
            sourceDoc.SetCellValue(27, 7, "kW");

            sourceDoc.SetCellValue(28, 5, Properties.Resources.MassFlowRate + ", mfmt");
            sourceDoc.SetCellValue(28, 6, csys.Value(OutputParameters.MassFlow, Side.MediumTemp));
            sourceDoc.SetCellValue(28, 7, "kg/s");

            sourceDoc.SetCellValue(29, 5, Properties.Resources.MassFlowRate + ", mfhx");
            // The mfhx and mfsum mass flows are also read from the medium-temperature side.
            sourceDoc.SetCellValue(29, 6, csys.Value(OutputParameters.MFHX, Side.MediumTemp));
            sourceDoc.SetCellValue(29, 7, "kg/s");

            sourceDoc.SetCellValue(30, 5, Properties.Resources.MassFlowRate + ", mfsum");
            sourceDoc.SetCellValue(30, 6, csys.Value(OutputParameters.MFSUM, Side.MediumTemp));
            sourceDoc.SetCellValue(30, 7, "kg/s");

            sourceDoc.SetCellValue(31, 5, Properties.Resources.HeatRecoveryLoad + ", mfsum");
            sourceDoc.SetCellValue(31, 6, csys.Value(OutputParameters.HeatRecoveryLoad, Side.MediumTemp));
            sourceDoc.SetCellValue(31, 7, "kW");

            sourceDoc.SetCellValue(32, 5, Properties.Resources.CondenserCapacity);
            sourceDoc.SetCellValue(32, 6, csys.Value(OutputParameters.GasCoolerOrCondensorCapacity, Side.MediumTemp));
            sourceDoc.SetCellValue(32, 7, "kW");

            sourceDoc.SetCellValue(33, 5, Properties.Resources.CondensingTemperature);
            sourceDoc.SetCellValue(33, 6, csys.Value(OutputParameters.CondensingTemperature, Side.MediumTemp));
            sourceDoc.SetCellValue(33, 7, "°C");

            sourceDoc.SetCellValue(34, 5, Properties.Resources.MTCOP);
            sourceDoc.SetCellValue(34, 6, csys.Value(OutputParameters.SystemCOP, Side.MediumTemp));

            // Rows 36–38 hold the MT max-load block, mirroring LT rows 31–33.
            sourceDoc.SetCellValue(36, 5, summary.DisplayMtMaxLoadDescription);
            sourceDoc.SetCellValue(37, 5, Properties.Resources.AvailablePackCapacity);
            sourceDoc.SetCellValue(37, 6, csys.Value(OutputParameters.AvailablePackCapacity,Side.MediumTemp));
            sourceDoc.SetCellValue(37, 7, "kW");

            sourceDoc.SetCellValue(38, 5, Properties.Resources.Relative2Required);
            sourceDoc.SetCellValue(38, 6, csys.Value(OutputParameters.Relative2Required,Side.MediumTemp));
            sourceDoc.SetCellValue(38, 7, "%");

            sourceDoc.SetCellValue(39, 1, Properties.Resources.COPwoPC);
            // Overall COP is requested without a side. It is written in column 7 of a row whose
            // label is in column 1.
            sourceDoc.SetCellValue(39, 7, csys.Value(OutputParameters.OverallCOPwoPC));
            // The bold range runs across row 39 from column 1 to column 7.
            sourceDoc.SetCellStyle(39, 1, 39, 7, boldStyle);

                         
            // Two-decimal formatting covers the value columns 2 and 6 over both the input and
            // output rows.
            sourceDoc.SetCellStyle(9, 2, 34, 2, twoDecimalStyle);
            sourceDoc.SetCellStyle(9, 6, 38, 6, twoDecimalStyle);
            // The mass-flow cells (row 26 column 2, rows 28–30 column 6) get a three-decimal
            // style. These cells are also inside the two-decimal ranges styled just above.
            sourceDoc.SetCellStyle(26, 2, massStyle);
            sourceDoc.SetCellStyle(28, 6, 30, 6, massStyle);

            // Thick borders frame the output block from row 20 to row 39 and from column 1 to
            // column 7.
            sourceDoc.SetCellStyle(20, 1, 20, 7, styleTopBorder);
            sourceDoc.SetCellStyle(20, 1, 39, 1, styleLeftBorder);
            sourceDoc.SetCellStyle(20, 7, 39, 7, styleRightBorder);
            sourceDoc.SetCellStyle(39, 1, 39, 7, styleTopBorder);
            sourceDoc.SetCellStyle(39, 1, 39, 7, styleBottomBorder);


            // The label columns 1 and 5 are widened to 37 so the localized labels fit.
            sourceDoc.SetColumnWidth(1, 37.0);
            sourceDoc.SetColumnWidth(5, 37.0);

            return sourceDoc;
        }

        /// <summary>
        /// A PDF table cell holding the content, with the given horizontal alignment (0 left, 1
        /// centre, 2 right), border sides (1 top, 2 bottom, 4 left, 8 right, added up) and border
        /// width (0 draws none).
        /// </summary>
        private static iTextSharp.text.pdf.PdfPCell setCellValueAlignment(iTextSharp.text.Phrase content, int alignment, int border, float borderWidth = 0f)
        {
            // Same result as the Phrase overload of setCellValue. When borderWidth is omitted it
            // is 0.
            return setCellValue(content, alignment, border, borderWidth);
        }

        private static iTextSharp.text.pdf.PdfPCell setCellValue(iTextSharp.text.Phrase content, int alignment, int border, float borderWidth = 0f)
        {
            // Wraps a text phrase in a new cell, then applies alignment and borders through
            // formatCell.
            return formatCell(new iTextSharp.text.pdf.PdfPCell(content), alignment, border, borderWidth);
        }

        private static iTextSharp.text.pdf.PdfPCell setCellValue(iTextSharp.text.pdf.PdfPTable content, int alignment, int border, float borderWidth = 0f)
        {
            // This overload nests a whole PdfPTable inside the cell, so tables can be placed
            // inside table cells.
            return formatCell(new iTextSharp.text.pdf.PdfPCell(content), alignment, border, borderWidth);
        }

        /// <summary>
        /// Changes the given cell and returns that same instance, so callers can create and format
        /// a cell in one expression.
        /// </summary>
        private static iTextSharp.text.pdf.PdfPCell formatCell(iTextSharp.text.pdf.PdfPCell cell, int alignment, int border, float borderWidth)
        {
            cell.HorizontalAlignment = alignment;
            cell.Border = border;
            cell.BorderWidth = borderWidth;
            return cell;
        }

        /// <summary>
        /// The number with dps decimals (at least one integer digit), padded on the left to pad
        /// characters.
        /// </summary>
        private static string formatNumber(double z, int dps = 2, int pad = 0)
        {
            // Builds a custom format such as "{0:####0.00}" for dps 2. The "0" before the point
            // guarantees at least one integer digit.
            string fmt = "{0:####0.";
            for (int i = 0; i < dps; i++) fmt += "0";
            fmt += "}";
            // The decimal separator follows the current culture. For example, z = 3.14159, dps =
            // 2, pad = 8 gives "3.14" left-padded with spaces to "    3.14". A pad shorter than
            // the result leaves it unchanged.
            return string.Format(fmt, z).PadLeft(pad);
        }
    }
}
