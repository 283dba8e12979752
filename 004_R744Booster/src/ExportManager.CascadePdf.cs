using R744SystemCore;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SpreadsheetLight;

namespace R744Booster
{
    partial class ExportManager
    {
        /// <summary>
        /// The template must have at least four pages, because pages 1 to 4 are both stamped and
        /// imported. inputTemplate is read and the stamped copy is written to outputTemplate.
        /// executingFolder must contain a Resources folder holding the two diagram images used on
        /// page 2.
        /// </summary>
        public void exportCascade2PDF(CurrentUserDetails userDetail, CurrentProjectDetails projDetail, Stream inputTemplate, Stream outputTemplate, string executingFolder)
        {
            // Without a system object the method returns before either stream is opened, so the
            // output stream receives nothing.
            if(csys == null)
                return;
            //page 1, summary
            #region Page 1
            iTextSharp.text.Font paragraphFont20 = FontFactory.GetFont("Calibri", 20, iTextSharp.text.Font.BOLD);
            iTextSharp.text.Font paragraphFont15 = FontFactory.GetFont("Calibri", 15, iTextSharp.text.Font.UNDERLINE);
            iTextSharp.text.Font paragraphFont10 = FontFactory.GetFont("Calibri", 10);
            iTextSharp.text.Font paragraphFont11B = FontFactory.GetFont("Calibri", 11, iTextSharp.text.Font.BOLD);
            // Built the same way as paragraphFont10; this variant is used mostly for the numeric
            // value cells.
            iTextSharp.text.Font paragraphFont10R = FontFactory.GetFont("Calibri", 10);
            iTextSharp.text.Font paragraphFont9 = FontFactory.GetFont("Calibri", 9);
            // Small red bold font, used only for the compressor labels drawn over the page 2
            // diagram.
            iTextSharp.text.Font paragraphFont5 = FontFactory.GetFont("Calibri", 5, iTextSharp.text.Font.BOLD, BaseColor.Red);
            iTextSharp.text.Font paragraphFont6 = FontFactory.GetFont("Calibri", 6);
            iTextSharp.text.Font footerAboveFont = FontFactory.GetFont("Calibri", 10);
            iTextSharp.text.Font footerFont = FontFactory.GetFont("Calibri", 7);
            iTextSharp.text.Font pointSummaryFont = FontFactory.GetFont("Calibri", 10, iTextSharp.text.Font.BOLD);
            iTextSharp.text.Font valuesSummaryFont = FontFactory.GetFont("Calibri", 11, iTextSharp.text.Font.BOLD);
            LineSeparator line1 = new LineSeparator(0.0F, 100.0F, BaseColor.Black, Element.ALIGN_LEFT, 1);
            paragraphFont15.IsUnderlined();

            #region open the template and stamp onto the output stream
            // The reader parses the template, and the stamper copies it to outputTemplate so
            // content can be added over the existing pages.
            PdfReader reader = new PdfReader(inputTemplate);
            PdfStamper stamper = new PdfStamper(reader, outputTemplate);
            // GetOverContent draws above the template's own content on page 1. Page numbers in
            // these calls start at 1.
            PdfContentByte cb = stamper.GetOverContent(1);
            // This imported page serves only as a size source. Its Height and Width place the page
            // 1 block, and its Height later sets the reference for the diagram labels on page 2.
            PdfImportedPage page = stamper.GetImportedPage(reader, 4);
            #endregion
            // Position the summary report on page 1
            float heigth = page.Height;
            // PDF coordinates start at the bottom-left corner, so subtracting 130 puts the top of
            // the summary block 130 points below the top edge.
            heigth -= 130;
            float width = page.Width;
            PdfPCell cell = new PdfPCell();
            PdfPTable mainTable;
            mainTable = new PdfPTable(1);
            #region header table
            // WriteSelectedRows lays the table out at TotalWidth and places it absolutely, so a
            // width must be set even though the table never goes into a document flow.
            mainTable.TotalWidth = 400f;
            mainTable.LockedWidth = false;
            mainTable.DefaultCell.BorderWidth = 0;
            mainTable.HorizontalAlignment = Element.ALIGN_CENTER;
            // All fixed captions come from resource strings. Only the colon and ' : ' separators
            // are added in code.
            string strPage4Title = R744Booster.Properties.Resources.ReportCascadeTitle;
            string strPage4Customer = R744Booster.Properties.Resources.ReportCustomerDetails;
            string strPage4Contractor = R744Booster.Properties.Resources.ReportContractorDetails;
            string strPage4Contact = R744Booster.Properties.Resources.ReportContact;
            string strPage4Email = R744Booster.Properties.Resources.ReportEmail;
            string strPage4Phone = R744Booster.Properties.Resources.ReportPhone;
            string strPage4Remarks = R744Booster.Properties.Resources.ReportRemarks;
            cell = new PdfPCell(new Phrase(strPage4Title, paragraphFont20));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0f;
            mainTable.AddCell(cell);
            // In a one-column table each newline cell is a blank spacer row. These two separate
            // the title from the customer box.
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell('\n'.ToString());
            #endregion


            #region customer table
            // Customer box: a one-column table holding the project name, customer, address lines
            // and contact details, which becomes a single row of the main table.
            PdfPTable customerbox = new PdfPTable(1);            
            customerbox.DefaultCell.BorderWidth = 0;
            customerbox.DefaultCell.Padding = 2;
            cell = new PdfPCell(new Phrase(strPage4Customer + ":", paragraphFont15));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            customerbox.AddCell(cell);
            customerbox.AddCell('\n'.ToString());
            //Company info from data input form
            customerbox.AddCell(new Phrase(projDetail.currentProjectName, paragraphFont11B));
            customerbox.AddCell(new Phrase(projDetail.currentCustomerName, paragraphFont11B));            
            customerbox.AddCell(new Phrase(projDetail.currentProjectAddress1, paragraphFont10));
            customerbox.AddCell(new Phrase(projDetail.currentProjectAddress2, paragraphFont10));
            customerbox.AddCell(new Phrase(projDetail.currentProjectAddress3, paragraphFont10));
            customerbox.AddCell(new Phrase(projDetail.currentProjectPostalZipCode, paragraphFont10));
            customerbox.AddCell(new Phrase(projDetail.currentProjectCountry, paragraphFont10));
            customerbox.AddCell('\n'.ToString());
            // Contact, email and phone are written as caption, ' : ' and value. An empty value
            // leaves only the caption and the separator.
            customerbox.AddCell(new Phrase(strPage4Contact+" : "+projDetail.currentProjectContact, paragraphFont10));
            customerbox.AddCell(new Phrase(strPage4Email+" : "+projDetail.currentProjectEmail, paragraphFont10));
            customerbox.AddCell(new Phrase(strPage4Phone+" : "+ projDetail.currentProjectTelephone, paragraphFont10));
            customerbox.AddCell('\n'.ToString());
            // setCellValue turns the whole box into one cell of mainTable. The contractor box
            // below uses the same call with a different second argument.
            mainTable.AddCell(setCellValue(customerbox, 0, 0, 0.5f));
            mainTable.AddCell('\n'.ToString());
            #endregion


            #region contractor table
            // The contractor box takes its values from the user details rather than the project
            // details, in the same row order as the customer box but without a second bold line.
            PdfPTable contractorbox = new PdfPTable(1);
            contractorbox.DefaultCell.BorderWidth = 0;
            contractorbox.DefaultCell.Padding = 2;
            cell = new PdfPCell(new Phrase(strPage4Contractor + ":", paragraphFont15));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            contractorbox.AddCell(cell);
            contractorbox.AddCell('\n'.ToString());
            //Company info from data input form
            contractorbox.AddCell(new Phrase(userDetail.currentUserName, paragraphFont11B)); 
            contractorbox.AddCell(new Phrase(userDetail.currentUserAddress1, paragraphFont10));
            contractorbox.AddCell(new Phrase(userDetail.currentUserAddress2, paragraphFont10));
            contractorbox.AddCell(new Phrase(userDetail.currentUserAddress3, paragraphFont10));
            contractorbox.AddCell(new Phrase(userDetail.currentUserPostalZipCode, paragraphFont10));
            contractorbox.AddCell(new Phrase(userDetail.currentUserCountry, paragraphFont10));
            contractorbox.AddCell('\n'.ToString());
            contractorbox.AddCell(new Phrase(strPage4Contact+" : "+userDetail.currentUserContact, paragraphFont10));
            contractorbox.AddCell(new Phrase(strPage4Email+" : "+userDetail.currentUserEmail, paragraphFont10));
            contractorbox.AddCell(new Phrase(strPage4Phone+" : "+ userDetail.currentUserTelephone, paragraphFont10));
            contractorbox.AddCell('\n'.ToString());
            mainTable.AddCell(setCellValue(contractorbox, 0, 3, 0.5f));
            mainTable.AddCell('\n'.ToString());
            #endregion

            #region remarks table
            // The remarks box holds the single free-text remarks field, with a spacer row on each
            // side.
            PdfPTable remarksbox = new PdfPTable(1);
            remarksbox.DefaultCell.BorderWidth = 0;
            remarksbox.DefaultCell.Padding = 3;
            cell = new PdfPCell(new Phrase(strPage4Remarks + ":", paragraphFont15));
            cell.HorizontalAlignment = Element.ALIGN_CENTER;
            cell.BorderWidth = 0;
            remarksbox.AddCell(cell);
            remarksbox.AddCell('\n'.ToString());
            //Remarks from data input form
            remarksbox.AddCell(new Phrase(projDetail.currentProjectRemarks, paragraphFont10));
            remarksbox.AddCell('\n'.ToString());
            mainTable.AddCell(setCellValue(remarksbox, 0, 0, 0.5f));
            mainTable.AddCell('\n'.ToString());
            #endregion

            // Writes every row (0 to -1 means through the last row) with the table's top-left
            // corner at x = width - 490.5. For a page 595 points wide that gives x = 104.5.
            mainTable.WriteSelectedRows(0, -1, width - 490.5f, heigth, cb);

            #region Bottom left box with program version and DB-version info
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            // Adding a char to a string appends it, so the ' ' characters put single spaces
            // between the software name, the version and the DB version.
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportSoftName + ' ' + ProjectVersion + ' ' + ProjectDBVersion, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 50, cb);
            #endregion

            #region Bottom center box with copyright
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportCopyrights, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 34, cb);
            #endregion


            #endregion

            //page 2, input data, diagrams and state points
            #region Page 2
            cb = stamper.GetOverContent(2);
            // Page 2 takes its size from its own imported page. The content block starts 120
            // points below the top edge and 75 points from the left.
            PdfImportedPage inputPage = stamper.GetImportedPage(reader, 2);
            float inputTop = inputPage.Height - 120f;
            float inputLeft = 75f;
            mainTable = new PdfPTable(1);
            // This leaves 160 points of horizontal margin in total. On a 595-point page the table
            // is 435 wide, with 75 points on the left and 85 on the right.
            mainTable.TotalWidth = inputPage.Width - 160f;
            mainTable.DefaultCell.BorderWidth = 0;
            mainTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            string strPage2Input = R744Booster.Properties.Resources.ReportInputData;
            string strPage2LowTemp = R744Booster.Properties.Resources.ReportLowTemp;
            string strPage2MedTemp = R744Booster.Properties.Resources.ReportMedTemp;
            string strPage2Legend = R744Booster.Properties.Resources.ReportLegend;
            mainTable.AddCell(new Phrase(strPage2Input, paragraphFont15));
            mainTable.AddCell('\n'.ToString());

            #region input data table
            // Two-column frame: the low-temperature inputs fill the left cell and the
            // medium-temperature inputs fill the right. Each is a nested three-column table of
            // label, value and unit.
            PdfPTable inputTable = new PdfPTable(2);
            inputTable.TotalWidth = mainTable.TotalWidth;
            inputTable.DefaultCell.BorderWidth = 1f;
            inputTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            // The LT input block has a header row followed by eight parameter rows.
            PdfPTable ltInputData = new PdfPTable(3);
            ltInputData.TotalWidth = inputTable.TotalWidth / 2f;
            // SetWidths takes relative widths, so each column gets its share of the sum. With a
            // nested width of 217.5, the widths 137.5, 35 and 35 give the label column about 66%
            // of the cell.
            float[] inputColumnWidths = new float[] { ltInputData.TotalWidth - 80f, 35f, 35f };
            ltInputData.SetWidths(inputColumnWidths);
            ltInputData.DefaultCell.BorderWidth = 0;
            // The header is wrapped in a new cell so that Colspan 3 can stretch it across all
            // columns. The three spacer cells after it form one blank row.
            PdfPCell ltHeaderCell = new PdfPCell(setCellValue(new Phrase(strPage2LowTemp + ":", paragraphFont11B), 0, 1, 0f));
            ltHeaderCell.Colspan = 3;
            ltInputData.AddCell(ltHeaderCell);
            ltInputData.AddCell('\n'.ToString());
            ltInputData.AddCell('\n'.ToString());
            ltInputData.AddCell('\n'.ToString());
            // Each parameter uses three cells, one full row: the label with its state-point
            // notation, the value formatted to two decimals, and the unit.
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.LTRequiredEvaporatorQ, paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_RequiredEvapCapacity.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.LTEvaporatingTemp + ", t11", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_EvaporatingTemperature.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("°C", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.LTUsefulSuperheat + ", t12-t11", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_UsefulSuperHeat.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.LTSuctionLineSuperheat + ", t13-t12", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_SuctionSuperHeat.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.HXSubcooling + ", t9-t10", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_HXSubCooling.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.LTCondensingTemp + ", t9", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_CondensingTemperature.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("°C", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.HXTempDiff + ", t9-t7D", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.LT_HXTempDifference.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            ltInputData.AddCell(new Phrase(R744Booster.Properties.Resources.Desuperheating + ", t15-t16", paragraphFont9));
            ltInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.DeSuperHeating.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            // Three spacer cells complete one blank row at the bottom of the block.
            ltInputData.AddCell('\n'.ToString());
            ltInputData.AddCell('\n'.ToString());
            ltInputData.AddCell('\n'.ToString());
            inputTable.AddCell(ltInputData);

            // The MT block mirrors the LT block with eight parameter rows. Its last row is the
            // refrigerant name.
            PdfPTable mtInputData = new PdfPTable(3);
            mtInputData.TotalWidth = inputTable.TotalWidth / 2f;
            // inputColumnWidths is rebuilt with the same recipe, so the MT columns keep the same
            // proportions as the LT columns.
            inputColumnWidths = new float[] { mtInputData.TotalWidth - 80f, 35f, 35f };
            mtInputData.SetWidths(inputColumnWidths);
            mtInputData.DefaultCell.BorderWidth = 0;
            PdfPCell mtHeaderCell = new PdfPCell(setCellValue(new Phrase(strPage2MedTemp + ":", paragraphFont11B), 0, 1, 0f));
            mtHeaderCell.Colspan = 3;
            mtInputData.AddCell(mtHeaderCell);
            mtInputData.AddCell('\n'.ToString());
            mtInputData.AddCell('\n'.ToString());
            mtInputData.AddCell('\n'.ToString());
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.MTRequiredEvaporatorQ, paragraphFont9));
            mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_RequiredEvapCapacity.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.MTEvaporatingTemp + ", t7D", paragraphFont9));
            // The MT evaporating temperature is not read from an input field. It is derived as LT
            // condensing temperature minus the LT heat-exchanger difference, so -5 and 5 give -10.
            // It is printed with default formatting rather than two decimals.
            mtInputData.AddCell(setCellValueAlignment(new Phrase((csys.ProgramInput.LT_CondensingTemperature - csys.ProgramInput.LT_HXTempDifference).ToString(), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("°C", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.MTUsefulSuperheat + ", t5-t7D ", paragraphFont9));
            mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_UsefulSuperHeat.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.MTSuctionLineSuperHeat + ", t6-t5 ", paragraphFont9));
            mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_SuctionSuperHeat.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.CondensingTemperature + ", t17D", paragraphFont9));
            mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_CondensingTemperature.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("°C", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.MTSubcooling + ", t17B-t4 ", paragraphFont9));
            mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_SubCooling.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("°C", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.HeatRecovery + ", t2-t3 ", paragraphFont9));
            mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.HeatRecovery.ToString("0.00"), paragraphFont10R), 2, 2, 0));
            mtInputData.AddCell(setCellValueAlignment(new Phrase("K", paragraphFont9), 0, 2, 0));
            mtInputData.AddCell(new Phrase(R744Booster.Properties.Resources.MTRefrigerant, paragraphFont9));
            // When no refrigerant is set, the text None is shown instead of a name.
            if (csys.ProgramInput.MT_Refrigerant != null)
                mtInputData.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_Refrigerant.name, paragraphFont10R), 2, 2, 0));
            else
                mtInputData.AddCell(setCellValueAlignment(new Phrase("None", paragraphFont10R), 2, 2, 0));
            // This spacer fills the third column of the refrigerant row, which has no unit.
            mtInputData.AddCell('\n'.ToString());
            mtInputData.AddCell('\n'.ToString());
            inputTable.AddCell(mtInputData);
            mainTable.AddCell(inputTable);
            #endregion

            // Reference height for the compressor labels printed into the diagram
            float packLabelTop = page.Height - mainTable.TotalHeight;

            #region diagrams
            // Diagram row: the system image goes in the left cell and the second diagram image in
            // the right cell, with cell contents vertically centred.
            PdfPTable diagramTable = new PdfPTable(2);
            diagramTable.DefaultCell.BorderWidth = 0;
            diagramTable.TotalWidth = inputTable.TotalWidth;
            diagramTable.DefaultCell.VerticalAlignment = Element.ALIGN_CENTER;
            // Image paths are built with a backslash under executingFolder, and GetInstance reads
            // each file at this point.
            iTextSharp.text.Image systemImage = iTextSharp.text.Image.GetInstance(executingFolder + "\\Resources\\cascadeimg1_report.jpg");
            iTextSharp.text.Image diagramImage = iTextSharp.text.Image.GetInstance(executingFolder + "\\Resources\\p_h_hybrid1.png");
            diagramTable.AddCell(systemImage);
            diagramTable.AddCell(diagramImage);
            mainTable.AddCell(diagramTable);
            mainTable.AddCell('\n'.ToString());
            #endregion

            #region state points legend
            // A legend caption and a spacer row come before the four-column legend table.
            mainTable.AddCell(new Phrase(strPage2Legend, paragraphFont11B));
            mainTable.AddCell('\n'.ToString());
            // The legend has four columns: points 1 to 5, points 6 to 10, points 11 to 15, and
            // point 16 followed by the four pressure levels.
            PdfPTable legendTable = new PdfPTable(4);
            legendTable.TotalWidth = inputTable.TotalWidth;
            legendTable.DefaultCell.BorderWidth = 0;

            // The suction and discharge pressures of each side are read once here and reused for
            // every state point at that pressure level.
            double ltSuctionPressure = csys.getOpCondition(Side.LowTemp).pressSuc;
            double ltDischargePressure = csys.getOpCondition(Side.LowTemp).pressDis;
            double mtSuctionPressure = csys.getOpCondition(Side.MediumTemp).pressSuc;
            double mtDischargePressure = csys.getOpCondition(Side.MediumTemp).pressDis;

            // Each legend column is a one-column table wrapping a five-column point table. In the
            // first three columns the right border width is 1 and every other border width is 0.
            PdfPTable pointColumn = new PdfPTable(1);
            pointColumn.TotalWidth = legendTable.TotalWidth / 4f;
            pointColumn.DefaultCell.Border = iTextSharp.text.Rectangle.TOP_BORDER;
            pointColumn.DefaultCell.BorderWidthRight = 1f;
            pointColumn.DefaultCell.BorderWidthLeft = 0f;
            pointColumn.DefaultCell.BorderWidthTop = 0f;
            pointColumn.DefaultCell.BorderWidthBottom = 0f;
            // Point table columns are label, temperature, '°C /', pressure and 'bar'. The widths
            // 6, 7, 5, 7 and 5 are relative shares of the column width.
            PdfPTable pointTable = new PdfPTable(5);
            pointTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            pointTable.TotalWidth = legendTable.TotalWidth / 4f;
            pointTable.DefaultCell.BorderWidth = 0;
            float[] pointColumnWidths = new float[] { 6f, 7f, 5f, 7f, 5f };
            pointTable.SetWidths(pointColumnWidths);
            pointTable.LockedWidth = true;
            // Points 1 and 5 use the MT suction pressure, and points 2 to 4 use the MT discharge
            // pressure.
            addStatePoint(pointTable, "1:", csys.t1, mtSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "2:", csys.t2, mtDischargePressure, paragraphFont6);
            addStatePoint(pointTable, "3:", csys.t3, mtDischargePressure, paragraphFont6);
            addStatePoint(pointTable, "4:", csys.t4, mtDischargePressure, paragraphFont6);
            addStatePoint(pointTable, "5:", csys.t5, mtSuctionPressure, paragraphFont6);
            pointColumn.AddCell(pointTable);
            legendTable.AddCell(pointColumn);

            // The second column repeats the border and width setup of the first column.
            pointColumn = new PdfPTable(1);
            pointColumn.TotalWidth = legendTable.TotalWidth / 4f;
            pointColumn.DefaultCell.Border = iTextSharp.text.Rectangle.TOP_BORDER;
            pointColumn.DefaultCell.BorderWidthRight = 1f;
            pointColumn.DefaultCell.BorderWidthLeft = 0f;
            pointColumn.DefaultCell.BorderWidthTop = 0f;
            pointColumn.DefaultCell.BorderWidthBottom = 0f;
            pointTable = new PdfPTable(5);
            pointTable.TotalWidth = legendTable.TotalWidth / 4f;
            pointTable.DefaultCell.BorderWidth = 0;
            pointColumnWidths = new float[] { 6f, 7f, 5f, 7f, 5f };
            pointTable.SetWidths(pointColumnWidths);
            // Points 6 to 8 use the MT suction pressure, and points 9 and 10 use the LT discharge
            // pressure.
            addStatePoint(pointTable, "6:", csys.t6, mtSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "7:", csys.t7, mtSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "8:", csys.t8, mtSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "9:", csys.t9, ltDischargePressure, paragraphFont6);
            addStatePoint(pointTable, "10:", csys.t10, ltDischargePressure, paragraphFont6);
            pointColumn.AddCell(pointTable);
            legendTable.AddCell(pointColumn);

            pointColumn = new PdfPTable(1);
            pointColumn.TotalWidth = legendTable.TotalWidth / 4f;
            pointColumn.DefaultCell.Border = iTextSharp.text.Rectangle.TOP_BORDER;
            pointColumn.DefaultCell.BorderWidthRight = 1f;
            pointColumn.DefaultCell.BorderWidthLeft = 0f;
            pointColumn.DefaultCell.BorderWidthTop = 0f;
            pointColumn.DefaultCell.BorderWidthBottom = 0f;
            pointTable = new PdfPTable(5);
            pointTable.TotalWidth = legendTable.TotalWidth / 4f;
            pointTable.DefaultCell.BorderWidth = 0;
            pointColumnWidths = new float[] { 6f, 7f, 5f, 7f, 5f };
            pointTable.SetWidths(pointColumnWidths);
            // Points 11 to 14 use the LT suction pressure, and point 15 uses the LT discharge
            // pressure.
            addStatePoint(pointTable, "11:", csys.t11, ltSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "12:", csys.t12, ltSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "13:", csys.t13, ltSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "14:", csys.t14, ltSuctionPressure, paragraphFont6);
            addStatePoint(pointTable, "15:", csys.t15, ltDischargePressure, paragraphFont6);
            pointColumn.AddCell(pointTable);
            legendTable.AddCell(pointColumn);

            pointColumn = new PdfPTable(1);
            pointColumn.TotalWidth = legendTable.TotalWidth / 4f;
            // The last column gets no border because no column follows it.
            pointColumn.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
            pointTable = new PdfPTable(5);
            pointTable.TotalWidth = legendTable.TotalWidth / 4f;
            pointTable.DefaultCell.BorderWidth = 0;
            // The label share rises from 6 to 10 so that labels such as LTLP: fit beside the
            // numbers.
            pointColumnWidths = new float[] { 10f, 8f, 6f, 7f, 5f };
            pointTable.SetWidths(pointColumnWidths);
            addStatePoint(pointTable, "16:", csys.t16, ltDischargePressure, paragraphFont6);
            // Pressure-level rows have no temperature, but addPressureLevel still fills all five
            // cells so that each label starts its own row.
            addPressureLevel(pointTable, "LTLP:", ltSuctionPressure, paragraphFont6);
            addPressureLevel(pointTable, "LTHP:", ltDischargePressure, paragraphFont6);
            addPressureLevel(pointTable, "MTLP:", mtSuctionPressure, paragraphFont6);
            addPressureLevel(pointTable, "MTHP:", mtDischargePressure, paragraphFont6);
            pointColumn.AddCell(pointTable);
            legendTable.AddCell(pointColumn);
            mainTable.AddCell(legendTable);
            #endregion

            // The whole page 2 block is written in one call, with its top-left corner at (75,
            // height - 120).
            mainTable.WriteSelectedRows(0, -1, inputLeft, inputTop, cb);

            #region compressor labels in the diagram
            // Each compressor label is its own 200-point-wide table in the small red font, written
            // absolutely over the diagram.
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 200f;
            // MT label rules: fixed-speed text only when there is no variable pack but there is a
            // fixed pack, and variable-speed text only in the reverse case. Every other case joins
            // both texts with the localized 'and', including the case where both packs are null.
            if (csys.getMTVariablePack() == null && csys.getMTFixedPack() != null)
                mainTable.AddCell(setCellValue(new Phrase(summary.DisplayMtFixedSpeedCompressors, paragraphFont5), 1, 1, 0f));
            else if (csys.getMTVariablePack() != null && csys.getMTFixedPack() == null)
                mainTable.AddCell(setCellValue(new Phrase(summary.DisplayMtVariableSpeedCompressor, paragraphFont5), 1, 1, 0f));
            else
                mainTable.AddCell(setCellValue(new Phrase(summary.DisplayMtVariableSpeedCompressor + ' ' + R744Booster.Properties.Resources.ReportAnd + ' ' + summary.DisplayMtFixedSpeedCompressors, paragraphFont5), 1, 1, 0f));
            // Placed relative to packLabelTop so it follows the height of the input block. The LT
            // label is placed 120 points lower.
            mainTable.WriteSelectedRows(0, -1, 115f, packLabelTop - 165f, cb);

            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 200f;
            // The LT label checks for an ignored LT side first. Apart from the fixed-only case,
            // every other pack combination prints the combined variable-and-fixed text, including
            // a variable-only pack.
            if (csys.isSideIgnored(Side.LowTemp))
                mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportNoLTCircuit, paragraphFont5), 1, 1, 0f));
            else if (csys.getLTVariablePack() == null && csys.getLTFixedPack() != null)
                mainTable.AddCell(setCellValue(new Phrase(summary.DisplayLtFixedSpeedCompressors, paragraphFont5), 1, 1, 0f));
            else
                mainTable.AddCell(setCellValue(new Phrase(summary.DisplayLtVariableSpeedCompressor + ' ' + R744Booster.Properties.Resources.ReportAnd + ' ' + summary.DisplayLtFixedSpeedCompressors, paragraphFont5), 1, 1, 0f));
            mainTable.WriteSelectedRows(0, -1, 115f, packLabelTop - 285f, cb);
            #endregion

            #region Bottom left box with program version and DB-version info
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportSoftName + ' ' + ProjectVersion + ' ' + ProjectDBVersion, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 50, cb);
            #endregion

            #region Bottom center box with copyright
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportCopyrights, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 31, cb);
            #endregion
            #endregion

            #region Page3, cascade results
            // Page 3 holds the calculated results for both packs.
            cb = stamper.GetOverContent(3);
            // page now refers to template page 3 and supplies the height and width used for
            // placement below.
            page = stamper.GetImportedPage(reader, 3);
            #region content page 3 table
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 450f;
            mainTable.LockedWidth = false;
            mainTable.DefaultCell.BorderWidth = 0;
            heigth = page.Height;
            heigth -= 150;
            width = page.Width;
            // Both strings are always reassigned by the if/else chains below before they are used.
            string strPage4sys = "";
            string strPage4pack = "";
            mainTable.AddCell(new Phrase(R744Booster.Properties.Resources.ReportDetailedResults, paragraphFont15));
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell(new Phrase(R744Booster.Properties.Resources.ReportLowTempPack, paragraphFont11B));
            mainTable.AddCell('\n'.ToString());
            #region LT-pack configuration
            // The LT pack description follows the same rules as the LT diagram label on page 2.
            if (csys.isSideIgnored(Side.LowTemp))
                strPage4sys = R744Booster.Properties.Resources.ReportNoLTCircuit;
            else if (csys.getLTVariablePack() == null && csys.getLTFixedPack() != null)
                strPage4sys = summary.DisplayLtFixedSpeedCompressors;
            else
                strPage4sys = summary.DisplayLtVariableSpeedCompressor + ' ' + R744Booster.Properties.Resources.ReportAnd + ' ' + summary.DisplayLtFixedSpeedCompressors;
            mainTable.AddCell(new Phrase(strPage4sys, paragraphFont10));
            mainTable.AddCell('\n'.ToString());
            // Three columns hold label, value and unit. All values come from csys.Value for the
            // LowTemp side.
            PdfPTable ltInputTable = new PdfPTable(3);
            ltInputTable.TotalWidth = 360;
            ltInputTable.DefaultCell.BorderWidth = 0f;
            ltInputTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.LTDeliveredEvaporatorQ+":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp).ToString("0.00"), paragraphFont10R),2,2,0));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.PowerInput + ":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.PowerInput, Side.LowTemp).ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            // Mass flows are shown with three decimals, and every other value with two.
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.MassFlowRate+ ", mflt:", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.MassFlow, Side.LowTemp).ToString("0.000"), paragraphFont10R), 2, 2, 0));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("kg/s", paragraphFont10R), 0, 2, 0));
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.SubcoolerLoad+":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.SubcoolerLoad, Side.LowTemp).ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.Desuperheating+":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.DesuperheatingLoad, Side.LowTemp).ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));            
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.LTCOP+":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.SystemCOP, Side.LowTemp).ToString("0.00"), paragraphFont10R), 2, 2, 0));
            // COP has no unit, so an empty third cell keeps the row complete.
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("", paragraphFont10R), 0, 2, 0));
            // The max-load description spans all three columns as its own row between the
            // delivered and the available capacities.
            cell = new PdfPCell(new Phrase(summary.DisplayLtMaxLoadDescription, paragraphFont10));
            cell.Colspan = 3;
            cell.BorderWidth = 0f;
            ltInputTable.AddCell(cell);
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.AvailableEvaporatorQ+":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp).ToString("0.00"), paragraphFont10R), 2, 2, 0));            
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            // Relative2Required is shown as a percentage.
            ltInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.Relative2Required+":", paragraphFont10));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.Relative2Required, Side.LowTemp).ToString("0.00"), paragraphFont10R), 2, 2, 0));
            ltInputTable.AddCell(setCellValueAlignment(new Phrase("%", paragraphFont10R), 0, 2, 0));
            mainTable.AddCell(ltInputTable);
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell('\n'.ToString());
            #endregion
            mainTable.AddCell(new Phrase(R744Booster.Properties.Resources.ReportMediumTempPack, paragraphFont11B));
            mainTable.AddCell('\n'.ToString());
            #region MT-pack configuration
            // The MT pack description follows the same rules as the MT diagram label on page 2.
            if (csys.getMTFixedPack() != null && csys.getMTVariablePack() == null)
                strPage4pack = summary.DisplayMtFixedSpeedCompressors;
            else if (csys.getMTFixedPack() == null && csys.getMTVariablePack() != null)
                strPage4pack = summary.DisplayMtVariableSpeedCompressor;
            else
                strPage4pack = summary.DisplayMtVariableSpeedCompressor + ' ' + R744Booster.Properties.Resources.ReportAnd + ' ' + summary.DisplayMtFixedSpeedCompressors;
            mainTable.AddCell(new Phrase(strPage4pack, paragraphFont10));
            mainTable.AddCell('\n'.ToString());            
            // The MT results table is 450 wide, against 360 for the LT table. Both sit in the same
            // main column.
            PdfPTable mtInputTable = new PdfPTable(3);
            mtInputTable.TotalWidth = 450;
            mtInputTable.DefaultCell.BorderWidth = 0f;
            mtInputTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.MTRefrigerant, paragraphFont10));
            // The refrigerant row uses the same None fallback as page 2, and an empty string cell
            // fills the unit column.
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.ProgramInput.MT_Refrigerant != null ? csys.ProgramInput.MT_Refrigerant.name : "None", paragraphFont10), 2, 1, 0));
            mtInputTable.AddCell("");
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.DeliveredPackQ+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.PowerInput+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.PowerInput, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.MassFlowRate + ", mfmt:", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.MassFlow, Side.MediumTemp).ToString("0.000"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kg/s", paragraphFont10R), 0, 2, 0));
            // The MT results list three mass flows (mfmt, mfhx and mfsum), all read from the
            // MediumTemp side.
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.MassFlowRate + ", mfhx:", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.MFHX, Side.MediumTemp).ToString("0.000"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kg/s", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.MassFlowRate + ", mfsum:", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.MFSUM, Side.MediumTemp).ToString("0.000"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kg/s", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.HeatRecoveryLoad+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.HeatRecoveryLoad, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.CondenserCapacity+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.GasCoolerOrCondensorCapacity, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.CondensingTemperature+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.CondensingTemperature, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("°C", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.MTCOP+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.SystemCOP, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("", paragraphFont10R), 0, 2, 0));
            // Three spacer cells make a blank row before the max-load description.
            mtInputTable.AddCell('\n'.ToString());
            mtInputTable.AddCell('\n'.ToString());
            mtInputTable.AddCell('\n'.ToString());
            cell = new PdfPCell(new Phrase(summary.DisplayMtMaxLoadDescription, paragraphFont10));
            cell.BorderWidth = 0f;
            cell.Colspan = 3;
            mtInputTable.AddCell(cell);
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.AvailablePackCapacity+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.AvailablePackCapacity, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("kW", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.Relative2Required+":", paragraphFont10));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.Relative2Required, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("%", paragraphFont10R), 0, 2, 0));
            mtInputTable.AddCell('\n'.ToString());
            mtInputTable.AddCell('\n'.ToString());
            mtInputTable.AddCell('\n'.ToString());
            // The overall COP row is set in bold and is read from the MediumTemp side.
            mtInputTable.AddCell(new Phrase(R744Booster.Properties.Resources.COPwoPC + ":", paragraphFont11B));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase(csys.Value(OutputParameters.OverallCOPwoPC, Side.MediumTemp).ToString("0.00"), paragraphFont10R), 2, 1, 0));
            mtInputTable.AddCell(setCellValueAlignment(new Phrase("", paragraphFont10R), 0, 2, 0));
            mainTable.AddCell(mtInputTable);
            #endregion
            #endregion
            // The page 3 block is placed with its top-left corner at x = width - 510.5, y = height
            // - 150. For a 595-point wide page that gives x = 84.5.
            mainTable.WriteSelectedRows(0, -1, width - 510.5f, heigth, cb);

            #region Bottom left box with program version and DB-version info
            // Page 3 footers use the same positions as the page 1 footers.
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportSoftName + ' ' + ProjectVersion + ' ' + ProjectDBVersion, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 50, cb);
            #endregion

            #region Bottom center box with copyright
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportCopyrights, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 34, cb);
            #endregion
            #endregion
            #region Page4, Notes
            // Page 4 holds the COP definition text, placed at the same offsets as page 3 and
            // measured from template page 4.
            cb = stamper.GetOverContent(4);
            page = stamper.GetImportedPage(reader, 4);
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 450f;
            mainTable.LockedWidth = false;
            mainTable.DefaultCell.BorderWidth = 0;
            heigth = page.Height;
            heigth -= 150;
            width = page.Width;
            string strPage4COPdef = R744Booster.Properties.Resources.ReportCOPDefTitle;
            string strPage4COPdefText = R744Booster.Properties.Resources.ReportCOPDefinition;
            
            mainTable.AddCell(new Phrase(strPage4COPdef, paragraphFont15));
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell(new Phrase(strPage4COPdefText, paragraphFont10));
            // The five trailing spacer rows only add height below the definition, since nothing
            // else follows them in this table.
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell('\n'.ToString());
            mainTable.AddCell('\n'.ToString());
            mainTable.WriteSelectedRows(0, -1, width - 510.5f, heigth, cb);

            // The page 4 version footer sits at y = 50, as on the other pages.
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportSoftName + ' ' + ProjectVersion + ' ' + ProjectDBVersion, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 50, cb);

            #region Bottom center box with copyright
            mainTable = new PdfPTable(1);
            mainTable.TotalWidth = 500f;
            mainTable.LockedWidth = false;
            mainTable.AddCell(setCellValue(new Phrase(R744Booster.Properties.Resources.ReportCopyrights, footerFont), 0, 2, 0f));
            mainTable.WriteSelectedRows(0, -1, 72, 34, cb);
            #endregion
            #endregion
            // Closing the stamper completes the stamped PDF on outputTemplate. No content can be
            // stamped after this call.
            stamper.Close();
        }

        // One state point row: label, temperature and pressure
        private void addStatePoint(PdfPTable table, string label, double temperature, double pressure, iTextSharp.text.Font font)
        {
            // Adds exactly five cells, one full row of a five-column point table: label,
            // temperature to two decimals, '°C /', pressure from formatNumber, and 'bar'. In a
            // table with any other column count the entries would wrap in the middle of a point.
            table.AddCell(new Phrase(label, font));
            table.AddCell(setCellValueAlignment(new Paragraph(temperature.ToString("0.00"), font), 2, 2, 0f));
            table.AddCell(setCellValueAlignment(new Paragraph("°C /", font), 0, 2, 0f));
            // The pressure text comes from formatNumber with arguments 2 and 0, while
            // addPressureLevel passes 2 and 6.
            table.AddCell(setCellValueAlignment(new Paragraph(formatNumber(pressure, 2, 0), font), 2, 2, 0f));
            table.AddCell(setCellValueAlignment(new Paragraph("bar", font), 0, 2, 0f));
        }

        // One pressure level row: label and pressure only
        private void addPressureLevel(PdfPTable table, string label, double pressure, iTextSharp.text.Font font)
        {
            // Also adds five cells so that it lines up with the state-point rows. The pressure
            // lands in the column that holds temperatures in those rows, 'bar' takes the next
            // column, and two empty cells close the row.
            table.AddCell(new Phrase(label, font));
            table.AddCell(setCellValueAlignment(new Paragraph(formatNumber(pressure, 2, 6), font), 2, 2, 0f));
            table.AddCell(setCellValueAlignment(new Paragraph("bar", font), 0, 2, 0f));
            table.AddCell(setCellValueAlignment(new Paragraph("", font), 2, 2, 0f));
            table.AddCell(setCellValueAlignment(new Paragraph("", font), 0, 2, 0f));
        }
    }
}
