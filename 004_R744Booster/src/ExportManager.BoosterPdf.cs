/*
 * Builds a four-page R744 booster report by stamping content onto a PDF template read from
 * inputTemplate and writing the result to outputTemplate. Page 1 gets project, customer,
 * contractor and remarks blocks. Page 2 gets the input values, two diagram images, a state-point
 * legend and compressor labels. Page 3 gets the LT and MT pack results and COPs, and page 4 the
 * optional parallel compression results and a COP definition. All numbers come from bsys and all
 * compressor texts from summary, so both must be computed beforehand. Each page stacks rows in a
 * single-column table, places it with WriteSelectedRows, then draws the same two footer lines.
 */
using System;
using System.IO;
using SpreadsheetLight;
using DocumentFormat.OpenXml.Office2010.ExcelAc;
using SelectBusiness;
using System.Windows;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.draw;
using iTextSharp.text; // included for pdf construction
using R744SystemCore;
using R744Booster.Properties;

namespace R744Booster
{
    partial class ExportManager
    {
        /// <summary>
        /// Generates a PDF view of the R744 Booster.
        /// </summary>
        /// <param name="userDetail">User Detail</param>
        /// <param name="projDetail">Project Detail</param>
        /// <param name="inputTemplate">Input Template</param>
        /// <param name="outputTemplate">Output Template</param>
        /// <param name="executingFolder">The executing folder path.</param>
        public void exportBooster2PDF(CurrentUserDetails userDetail, CurrentProjectDetails projDetail, Stream inputTemplate, Stream outputTemplate, string executingFolder)
        {
            // Without a computed system there is nothing to report, so the method returns before
            // the template is even opened and outputTemplate receives no bytes at all. Every later
            // section reads bsys many times, so this guard is the only null check standing in
            // front of those reads.
            if (bsys == null) { return; }
            // Fonts are created once here and reused on all four pages. Sizes run from 20 points
            // for the report title down to 4 points for the labels written over the system
            // diagram.
            Font sectionfont = FontFactory.GetFont("Calibri", 20f, Font.BOLD);

            Font titlefont = FontFactory.GetFont("Calibri", 15f, Font.UNDERLINE);
            Font textfont = FontFactory.GetFont("Calibri", 10f);

            Font bftitlefont = FontFactory.GetFont("Calibri", 11f, Font.BOLD);
            Font textfont10 = FontFactory.GetFont("Calibri", 10f);
            Font textfont9 = FontFactory.GetFont("Calibri", 9f);
            // The 4-point bold red font is used only for the compressor descriptions written over
            // the system diagram on page 2.
            Font noncomptext = FontFactory.GetFont("Calibri", 4f, Font.BOLD, BaseColor.Red);
            Font textfont6 = FontFactory.GetFont("Calibri", 6f);
            Font textfont10Reg = FontFactory.GetFont("Calibri", 10f);
            // The 7-point font is used only for the two footer lines that are redrawn at the
            // bottom of every page.
            Font makeofffont = FontFactory.GetFont("Calibri", 7f);
            Font textfont11bold = FontFactory.GetFont("Calibri", 10f, Font.BOLD);
            Font titlefont11bold = FontFactory.GetFont("Calibri", 11f, Font.BOLD);

            Font underlinefont = titlefont;
            underlinefont.IsUnderlined();
            LineSeparator underlineBreak = new LineSeparator(0f, 100f, BaseColor.Black, Element.ALIGN_LEFT, 1);

            // The reader parses the template from inputTemplate, and the stamper overlays onto its
            // pages and sends the result to outputTemplate. The template must have at least four
            // pages, because pages 1 to 4 are each stamped and imported below.
            PdfReader pdfReader = new PdfReader(inputTemplate);
            PdfStamper pdfStamper = new PdfStamper(pdfReader, outputTemplate);
            // GetOverContent returns a canvas drawn above the template's own content, so
            // everything written here sits on top of any fixed text or artwork already on page 1.
            PdfContentByte cb = pdfStamper.GetOverContent(1);
            // The page 1 dimensions are read from template page 4. pdfPage is also reused on page
            // 2 to compute subYPos, so importing a different page here would also move the
            // compressor labels on the diagram.
            PdfImportedPage pdfPage = pdfStamper.GetImportedPage(pdfReader, 4);

            float pageHeight = pdfPage.Height;
            // WriteSelectedRows places a table by its top-left corner in PDF coordinates, which
            // count upward from the bottom edge. Subtracting 130 therefore starts the page 1 block
            // 130 points below the top: for an 842-point-high page, y becomes 712.
            pageHeight = pageHeight - 130f;
            float pageWidth = pdfPage.Width;

            PdfPCell cell = new PdfPCell();

            PdfPTable headingTable;
            // headingTable is a single-column container. Every block on a page is added to it as
            // one row, and the whole stack is positioned with a single WriteSelectedRows call. The
            // same variable is later reassigned for the footers and the other pages, so each
            // assignment starts a new, independent table.
            headingTable = new PdfPTable(1);
            // TotalWidth must be set for WriteSelectedRows to lay out the columns, because the
            // table is drawn at absolute coordinates and does not flow inside a Document.
            headingTable.TotalWidth = 400;
            headingTable.LockedWidth = false;
            headingTable.DefaultCell.BorderWidth = 0;
            headingTable.HorizontalAlignment = Element.ALIGN_CENTER;

            //Report setting
            String headerText = Properties.Resources.ReportTitle;
            // Visible labels are taken from the Resources file, so their wording follows the
            // resource set loaded at run time. Units such as kW, K, bar and °C, state tags such as
            // t12, and point names such as LP are literal strings in this method and do not change
            // with the resources.
            String customerDetails = Properties.Resources.ReportCustomerDetails;
            String contractorDetail = Properties.Resources.ReportContractorDetails;
            String infoContact = Properties.Resources.ReportContact;
            String infoEmail = Properties.Resources.ReportEmail;
            String infoPhone = Properties.Resources.ReportPhone;
            String infoRemarks = Properties.Resources.ReportRemarks;


            // The title cell is built explicitly so it can be centred and borderless. Plain
            // strings added with AddCell take the table's DefaultCell settings instead, which here
            // means a zero border width.
            cell = new PdfPCell(new Phrase(headerText, sectionfont));
            cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            cell.BorderWidth = 0f;
            headingTable.AddCell(cell);
            // Each "\n" cell adds an empty row about one text line high. This is the only vertical
            // spacing available, because absolutely placed tables have no paragraph spacing.
            headingTable.AddCell("\n");
            headingTable.AddCell("\n");
            //Add Customer Details
            PdfPTable custDetailsTab = new PdfPTable(1);
            // Zero-width default borders leave each line of the customer block unframed. The
            // padding of 2 sets the gap between consecutive address lines.
            custDetailsTab.DefaultCell.BorderWidth = 0f; ;
            custDetailsTab.DefaultCell.Padding = 2;
            cell = new PdfPCell(new Phrase(customerDetails + ":", titlefont));
            cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            cell.BorderWidth = 0f;
            custDetailsTab.AddCell(cell);
            custDetailsTab.AddCell("\n");
            // The project and customer names use the bold 11-point font and the address lines use
            // the plain 10-point font. Each field is its own row, so an empty field still takes up
            // a row of padding height.
            custDetailsTab.AddCell(new Phrase(projDetail.currentProjectName, bftitlefont));
            custDetailsTab.AddCell(new Phrase(projDetail.currentCustomerName, bftitlefont));
            custDetailsTab.AddCell(new Phrase(projDetail.currentProjectAddress1, textfont));
            custDetailsTab.AddCell(new Phrase(projDetail.currentProjectAddress2, textfont));
            custDetailsTab.AddCell(new Phrase(projDetail.currentProjectAddress3, textfont));
            custDetailsTab.AddCell(new Phrase(projDetail.currentProjectPostalZipCode, textfont));
            custDetailsTab.AddCell(new Phrase(projDetail.currentProjectCountry, textfont));
            custDetailsTab.AddCell("\n");
            // Contact, email and phone are each prefixed with their localized label and " : ". For
            // example, a contact value X under a label Contact prints as "Contact : X".
            custDetailsTab.AddCell(new Phrase(infoContact + " : " + projDetail.currentProjectContact, textfont));
            custDetailsTab.AddCell(new Phrase(infoEmail + " : " + projDetail.currentProjectEmail, textfont));
            custDetailsTab.AddCell(new Phrase(infoPhone + " : " + projDetail.currentProjectTelephone, textfont));
            custDetailsTab.AddCell("\n");
            // The customer and remarks blocks pass 0 as the second integer to setCellValue, while
            // the contractor block passes 3. Any change to how that helper reads its arguments
            // therefore affects these blocks differently.
            headingTable.AddCell(setCellValue(custDetailsTab, 0, 0, 0.5f));
            headingTable.AddCell("\n");
            //Add User Details
            PdfPTable userDetailsTab = new PdfPTable(1);
            userDetailsTab.DefaultCell.BorderWidth = 0f; ;
            userDetailsTab.DefaultCell.Padding = 2;
            cell = new PdfPCell(new Phrase(contractorDetail + ":", titlefont));
            cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            cell.BorderWidth = 0f;
            userDetailsTab.AddCell(cell);
            userDetailsTab.AddCell("\n");
            userDetailsTab.AddCell(new Phrase(userDetail.currentUserName, bftitlefont));
            userDetailsTab.AddCell(new Phrase(userDetail.currentUserAddress1, textfont));
            userDetailsTab.AddCell(new Phrase(userDetail.currentUserAddress2, textfont));
            userDetailsTab.AddCell(new Phrase(userDetail.currentUserAddress3, textfont));
            userDetailsTab.AddCell(new Phrase(userDetail.currentUserPostalZipCode, textfont));
            userDetailsTab.AddCell(new Phrase(userDetail.currentUserCountry, textfont));
            userDetailsTab.AddCell("\n");
            userDetailsTab.AddCell(new Phrase(infoContact + " : " + userDetail.currentUserContact, textfont));
            userDetailsTab.AddCell(new Phrase(infoEmail + " : " + userDetail.currentUserEmail, textfont));
            userDetailsTab.AddCell(new Phrase(infoPhone + " : " + userDetail.currentUserTelephone, textfont));
            userDetailsTab.AddCell("\n");
            headingTable.AddCell(setCellValue(userDetailsTab, 0, 3, 0.5f));
            headingTable.AddCell("\n");
            //Add Remarks
            PdfPTable remarksTab = new PdfPTable(1);
            remarksTab.DefaultCell.BorderWidth = 0f; ;
            // Remarks use a padding of 3 instead of 2, which gives the free-text remarks slightly
            // more room around them than the address lines get.
            remarksTab.DefaultCell.Padding = 3;
            cell = new PdfPCell(new Phrase(infoRemarks + ":", titlefont));
            cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
            cell.BorderWidth = 0f;
            remarksTab.AddCell(cell);
            remarksTab.AddCell("\n");
            // The remarks text sits in a single cell, so long remarks wrap inside the column and
            // make that row taller. The height of the whole page 1 stack therefore grows with the
            // remarks, pushing its bottom edge closer to the footer lines at y 50 and y 34.
            remarksTab.AddCell(new Phrase(projDetail.currentProjectRemarks, textfont));
            remarksTab.AddCell("\n");
            headingTable.AddCell(setCellValue(remarksTab, 0, 0, 0.5f));
            // This is the last row of page 1. The stack is then written with its top-left at
            // pageWidth - 490.5 and pageHeight, which is x 104.5 and y 712 on a 595 by 842 page.
            headingTable.AddCell("\n");

            //Page title and header
            headingTable.WriteSelectedRows(0, -1, pageWidth - 490.5f, pageHeight, cb);

            //Add Footer 
            headingTable = new PdfPTable(1);
            // The footer is a new table, so the page 1 content above is already drawn and is not
            // affected. A width of 500 points is used for every footer line in this method.
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;

            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportSoftName + " " + ProjectVersion + " " + ProjectDBVersion ?? "", makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 50, cb);

            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportCopyrights, makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 34, cb);

            /*********** Page 2***********/
            cb = pdfStamper.GetOverContent(2);
            // Page 2 is stamped onto template page 2 and sized from it. Its content block starts
            // at x 75 and 120 points below the top edge, so yPos is 722 on an 842-point-high page.
            PdfImportedPage page1 = pdfStamper.GetImportedPage(pdfReader, 2);
            float page1Height = page1.Height - 120;
            float page1Width = page1.Width;
            float xPos = 75f;
            float yPos = page1Height;
            headingTable = new PdfPTable(1);
            // Subtracting 160 from the page width leaves 85 points to the right of a block that
            // starts at x 75. On a 595-point-wide page the content is 435 points wide, and every
            // nested table on this page derives its width from this value.
            headingTable.TotalWidth = page1.Width - 160;
            headingTable.DefaultCell.BorderWidth = 0f;
            headingTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            //Report Setting
            String inputTitle = Properties.Resources.ReportInputData;
            String ltTitle = Properties.Resources.ReportLowTemp;
            String mtTitle = Properties.Resources.ReportMedTemp;
            String results = Properties.Resources.ReportSelectionResults;
            String graphLegend = Properties.Resources.ReportLegend;

            //Add Input Title
            headingTable.AddCell(new Phrase(inputTitle, titlefont));
            // A blank row separates the input title from the input table below it.
            headingTable.AddCell("\n");

            //Add Input table
            PdfPTable inputTable = new PdfPTable(2);
            // The input table has two columns, with LT on the left and MT on the right. Each
            // column holds a whole nested three-column table, so the two sides form a single row
            // and share its height.
            inputTable.TotalWidth = headingTable.TotalWidth;
            inputTable.DefaultCell.BorderWidth = 1;
            inputTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;


            //LT Input
            PdfPTable LTsubTable = new PdfPTable(3);
            // Each side gets half the input width, and its label column takes everything except 80
            // points. On a 435-point table that is 217.5 per side, giving widths 137.5, 35 and 35.
            // SetWidths treats these as proportions of the cell width the table finally gets.
            LTsubTable.TotalWidth = inputTable.TotalWidth/2;
            float[] inputColWidth = {(LTsubTable.TotalWidth - 80), 35f, 35f };
            LTsubTable.SetWidths(inputColWidth);
            LTsubTable.DefaultCell.BorderWidth = 0f;

            // The side title is wrapped by setCellValue and made to span all three columns. Three
            // blank cells then fill one complete spacer row, so the label, value and unit columns
            // start aligned underneath.
            PdfPCell cellInputTitle = new PdfPCell(setCellValue(new Phrase(ltTitle + ":", bftitlefont), 0, 1, 0.0f));
            cellInputTitle.Colspan = 3;
            LTsubTable.AddCell(cellInputTitle);
            LTsubTable.AddCell("\n");
            LTsubTable.AddCell("\n");
            LTsubTable.AddCell("\n");
            // Each input row is made of exactly three cells: label, value and unit. Values are
            // formatted to two decimals, so 12.5 prints as 12.50. Labels carry the state-point
            // span they refer to, such as t13-t12 for the evaporator superheat.
            LTsubTable.AddCell(new Phrase(Properties.Resources.LTRequiredEvaporatorQ, textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.LT_RequiredEvapCapacity.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont9), 0, 2, 0.0f));
            LTsubTable.AddCell(new Phrase(Properties.Resources.LTEvaporatingTemp + ", t12", textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.LT_EvaporatingTemperature.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("°C", textfont9), 0, 2, 0.0f));
            LTsubTable.AddCell(new Phrase(Properties.Resources.LTEvaporatorSuperHeat + ", t13-t12", textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.LT_EvaporatorSuperHeat.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            LTsubTable.AddCell(new Phrase(Properties.Resources.LTSuctionLineSuperheat + ", t14-t13", textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.LT_SuctionSuperHeat.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            LTsubTable.AddCell(new Phrase(Properties.Resources.HXSubcooling + ", t7-t11", textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.LT_HXSubCooling.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            // The LT column also lists the MT evaporating temperature, the receiver pressure and
            // desuperheating. The MT evaporating temperature therefore appears in both columns,
            // and here it is fixed at two decimals.
            LTsubTable.AddCell(new Phrase(Properties.Resources.MTEvaporatingTemp + ", t8", textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.MT_EvaporatingTemperature.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("°C", textfont9), 0, 2, 0.0f));
            LTsubTable.AddCell(new Phrase(Properties.Resources.ReceiverAbsPressure, textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.ReceiverAbsPresssure.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("bar", textfont9), 0, 2, 0.0f));
            LTsubTable.AddCell(new Phrase(Properties.Resources.Desuperheating + ", t16-t17", textfont9));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.DeSuperHeating.ToString("0.00"), textfont10), 2, 2, 0.0f));
            LTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            // Three blank cells add one full spacer row at the end of the LT column, ahead of any
            // parallel compression rows that are appended later.
            LTsubTable.AddCell("\n");
            LTsubTable.AddCell("\n");
            LTsubTable.AddCell("\n");

            //MT Input
            PdfPTable MTsubTable = new PdfPTable(3);
            // The MT column is sized exactly like the LT column, so both halves of the input table
            // get the same proportional column widths.
            MTsubTable.TotalWidth = inputTable.TotalWidth / 2;
            inputColWidth = new float[] { (MTsubTable.TotalWidth - 80), 35f, 35f };
            MTsubTable.SetWidths(inputColWidth);
            MTsubTable.DefaultCell.BorderWidth = 0f;

            PdfPCell cellMTInputTitle = new PdfPCell(setCellValue(new Phrase(mtTitle + ":", bftitlefont), 0, 1, 0.0f));
            cellMTInputTitle.Colspan = 3;
            MTsubTable.AddCell(cellMTInputTitle);
            MTsubTable.AddCell("\n");
            MTsubTable.AddCell("\n");
            MTsubTable.AddCell("\n");
            MTsubTable.AddCell(new Phrase(Properties.Resources.MTRequiredEvaporatorQ, textfont9));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.MT_RequiredEvapCapacity.ToString("0.00"), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont9), 0, 2, 0.0f));
            MTsubTable.AddCell(new Phrase(Properties.Resources.MTEvaporatingTemp + ", t8", textfont9));
            // This value uses ToString() without a format, so it prints only the digits the double
            // needs: -10 shows as -10 and -7.25 as -7.25. The same temperature on the LT side
            // always shows two decimals.
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.MT_EvaporatingTemperature.ToString(), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("°C", textfont9), 0, 2, 0.0f));
            MTsubTable.AddCell(new Phrase(Properties.Resources.MTEvaporatorSuperHeat + ", t9-t8 ", textfont9));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.MT_EvaporatorSuperHeat.ToString("0.00"), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            MTsubTable.AddCell(new Phrase(Properties.Resources.MTSuctionLineSuperHeat + ", t10-t9 ", textfont9));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.MT_SuctionSuperHeat.ToString("0.00"), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            // The gas cooler or condensing pressure printed here is the same input that later
            // decides which parallel diagram chart is shown.
            MTsubTable.AddCell(new Phrase(Properties.Resources.GasCoolerOrCondensingAbs, textfont9));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.GasCoolerOrCondensingPressure.ToString("0.00"), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("bar", textfont9), 0, 2, 0.0f));
            MTsubTable.AddCell(new Phrase(Properties.Resources.CoolGasOrLiquidTemperature + ", t4 ", textfont9));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.CoolGasOrLiquidTemperature.ToString("0.00"), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("°C", textfont9), 0, 2, 0.0f));
            MTsubTable.AddCell(new Phrase(Properties.Resources.HeatRecovery + ", t2-t3 ", textfont9));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.HeatRecovery.ToString("0.00"), textfont10), 2, 2, 0.0f));
            MTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
            MTsubTable.AddCell("\n");
            MTsubTable.AddCell("\n");

            //Add LT/MT Input to Input Table
                if(!bsys.isSideIgnored(Side.ParallelComp))
                {
                    // When the parallel compression side is active, its inputs are appended to the
                    // LT column rather than a third column. The LT column then grows by a title
                    // row, a spacer row and two value rows, while the MT column keeps its length,
                    // and the outer row takes the taller of the two heights.
                    cellInputTitle = new PdfPCell(setCellValue(new Phrase(Properties.Resources.ReportInputPC + ":", bftitlefont), 0, 1, 0.0f));
                    cellInputTitle.Colspan = 3;
                    LTsubTable.AddCell(cellInputTitle);
                    LTsubTable.AddCell("\n");
                    LTsubTable.AddCell("\n");
                    LTsubTable.AddCell("\n");
                    LTsubTable.AddCell(new Phrase(Properties.Resources.PCSuctionSuperHeat + ", t1p-t5", textfont9));
                    LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.PC_SuctionSuperHeat.ToString("0.00"), textfont10), 2, 2, 0.0f));
                    LTsubTable.AddCell(setCellValueAlignment(new Phrase("K", textfont9), 0, 2, 0.0f));
                    // The parallel compression ratio is shown with two decimals and a percent
                    // unit, so 35 prints as 35.00 %.
                    LTsubTable.AddCell(new Phrase(Properties.Resources.ParallelCompressionRatio, textfont9));
                    LTsubTable.AddCell(setCellValueAlignment(new Phrase(bsys.ProgramInput.ParallelCompressionRatio.ToString("0.00"), textfont10), 2, 2, 0.0f));
                    LTsubTable.AddCell(setCellValueAlignment(new Phrase("%", textfont9), 0, 2, 0.0f));
                }
            // LT must be added before MT, because the cells of the two-column input table fill
            // from left to right.
            inputTable.AddCell(LTsubTable);
            //Add MT Input Table 
            inputTable.AddCell(MTsubTable);
            // The input table becomes one row of the page 2 container. Its inner tables were sized
            // from headingTable.TotalWidth, so their widths agree with the container.
            headingTable.AddCell(inputTable);
            //Add Results Title 
            headingTable.AddCell("\n");
            headingTable.AddCell(new Phrase(results, titlefont));
            headingTable.AddCell("\n");

            //Graph
            float subYPos = pdfPage.Height - headingTable.TotalHeight;

            // The diagram row holds two images side by side: the system schematic on the left and
            // the pressure chart on the right, each taking half of the input-table width.
            PdfPTable rectan = new PdfPTable(2);
            rectan.DefaultCell.BorderWidth = 0f;
            rectan.TotalWidth = inputTable.TotalWidth;
            rectan.DefaultCell.VerticalAlignment = Element.ALIGN_CENTER;

            // Both image variables are assigned on every path of the branch below. The choice
            // depends on whether parallel compression is active and on the pressure regime.
            iTextSharp.text.Image graphimg, graphimgvariant;

            if(!bsys.isSideIgnored(Side.ParallelComp) )
            {
                // Image files are loaded from a Resources folder under executingFolder, joined
                // with a backslash. GetInstance throws if a file is missing, so these files must
                // be present beside the executable for the report to be produced.
                graphimg = iTextSharp.text.Image.GetInstance(executingFolder + @"\Resources\R744ParallelCompressionDiagram3.jpg");

                // With parallel compression, the chart is chosen by comparing the gas cooler or
                // condensing pressure with 73.77. A pressure of 60 selects the Lessthan chart,
                // while both 73.77 and 90 select the Abovethan chart, because the test is strictly
                // less than.
                if (bsys.ProgramInput.GasCoolerOrCondensingPressure < 73.77)
                {
                 graphimgvariant = iTextSharp.text.Image.GetInstance(executingFolder + @"\Resources\ParallelDiagramGraphLessthanbar1.png");

                }
                else
                {
                 graphimgvariant = iTextSharp.text.Image.GetInstance(executingFolder + @"\Resources\ParallelDiagramGraphAbovethanbar1.png");
                }

            }
            else
            {
                graphimg = iTextSharp.text.Image.GetInstance(executingFolder + @"\Resources\boosterimg1_template.jpg");
                // Without parallel compression, the chart choice comes from bsys.isSubcritical()
                // rather than the fixed pressure threshold: true selects the Lessthan chart and
                // false selects the Abovethan chart.
                if (bsys.isSubcritical())
                {
                   graphimgvariant = iTextSharp.text.Image.GetInstance(executingFolder + @"\Resources\BoosterDiagramGraphLessthanbar1.png");
                }
                else
                {
                   graphimgvariant = iTextSharp.text.Image.GetInstance(executingFolder + @"\Resources\BoosterDiagramGraphAbovethanbar1.png");
                }

            }
            // The schematic must be added first so that it lands in the left column, with the
            // chart to its right.
            rectan.AddCell(graphimg);
            rectan.AddCell(graphimgvariant);

            headingTable.AddCell(rectan);
            headingTable.AddCell("\n");

            //Graph legend caption
            headingTable.AddCell(new Phrase(graphLegend, bftitlefont));

            // The legend is a four-column table in which each cell is a whole column of state
            // points. Each branch below adds exactly four column tables, which completes the
            // legend's single row.
            PdfPTable captionTable = new PdfPTable(4);
            captionTable.TotalWidth = inputTable.TotalWidth;
            captionTable.DefaultCell.BorderWidth = 0f;

            //Subheader table
            PdfPTable tableSubOb1 = new PdfPTable(1);
            // tableSubOb1 is a one-cell wrapper whose default cell carries the right-side border
            // settings. The legend data itself sits in the nested six-column table tableSubOb1a.
            tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
            tableSubOb1.DefaultCell.Border = 1;
            tableSubOb1.DefaultCell.BorderWidthRight = 1f;
            tableSubOb1.DefaultCell.BorderWidthLeft = 0f;
            tableSubOb1.DefaultCell.BorderWidthTop = 0f;
            tableSubOb1.DefaultCell.BorderWidthBottom = 0f;

            //create nested table
            PdfPTable tableSubOb1a = new PdfPTable(6);
            tableSubOb1a.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
            tableSubOb1a.DefaultCell.BorderWidth = 0f;
            // Each legend line has six columns: point tag, temperature, °C, slash, pressure and
            // bar. The relative widths 6, 8, 5, 3, 8 and 5 sum to 35, so on a 108.75-point column
            // the tag gets about 18.6 points and each number about 24.9.
            float[] columnOb1 = { 6f, 8f, 5f, 3f, 8f, 5f };
            tableSubOb1a.SetWidths(columnOb1);
            // Only this first nested table sets LockedWidth. The nested tables built later in each
            // branch leave it at its default.
            tableSubOb1a.LockedWidth = true;

            // The four pressures are read once and reused by every legend row: LT suction and
            // discharge come from getLTConditions(), and the receiver and gas cooler pressures
            // come from the inputs. Which pressure a point shows differs between the branches. For
            // example, point 1 shows the LT discharge pressure in the booster branch but
            // bsys.mtEvapPre with parallel compression.
            double LtPressureSuction, LtPressureDischarge, MtPressureReceiver, MtPressureGasCooler;
            LtPressureSuction = bsys.getLTConditions().pressSuc;
            LtPressureDischarge = bsys.getLTConditions().pressDis;
            MtPressureReceiver = bsys.ProgramInput.ReceiverAbsPresssure;
            MtPressureGasCooler = bsys.ProgramInput.GasCoolerOrCondensingPressure;
            // The parallel branch lists points 1, 1p, 2, 2p, 2m and 3, then 4 to 9, then 10 to 15,
            // then 16, 17 and the LP, MP, RP, HP summary. The booster branch lists 1 to 5, then 6
            // to 10, then 11 to 15, then the same last column. Each column therefore has five or
            // six lines.
            if (!bsys.isSideIgnored(Side.ParallelComp))

            {
                //add content
                tableSubOb1a.AddCell(new Phrase("1:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t1.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                // The format string selects only argument {2}, so the cell shows just the pressure
                // formatted by formatNumber. Arguments 0 and 1, the temperature and the newline,
                // do not appear in the output. For point 1 the pressure shown is bsys.mtEvapPre.
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t1, 2), Environment.NewLine,
                                              formatNumber(bsys.mtEvapPre, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                // Points 1p, 2 and 2p pair with the gas cooler pressure, while points 2m and 3
                // pair with the receiver pressure.
                tableSubOb1a.AddCell(new Phrase("1p:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t1p.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t1p, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("2:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t2.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t2, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("2p:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t2p.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t2p, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("2m:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t2m.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t2m, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("3:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t3.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t3, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                // The finished six-column list goes into its wrapper, and the wrapper becomes the
                // first of the four legend columns. The order of these AddCell calls sets the
                // left-to-right order of the columns.
                tableSubOb1.AddCell(tableSubOb1a);
                captionTable.AddCell(tableSubOb1);

                //Add subheader 
                tableSubOb1 = new PdfPTable(1);
                tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1.DefaultCell.Border = 1;
                tableSubOb1.DefaultCell.BorderWidthRight = 1f;
                tableSubOb1.DefaultCell.BorderWidthLeft = 0f;
                tableSubOb1.DefaultCell.BorderWidthTop = 0f;
                tableSubOb1.DefaultCell.BorderWidthBottom = 0f;

                //create nested table
                tableSubOb1a = new PdfPTable(6);
                tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1a.DefaultCell.BorderWidth = 0f;
                tableSubOb1a.SetWidths(columnOb1);

                // Point 4 pairs with the gas cooler pressure and points 5 and 7 with the receiver
                // pressure, while points 6, 8 and 9 show the LT discharge pressure.
                tableSubOb1a.AddCell(new Phrase("4:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t4.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t4, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("5:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t5.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t5, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                // From point 6 onward, most cells use Phrase rather than Paragraph for their
                // content. Both carry the same text and font here.
                tableSubOb1a.AddCell(new Phrase("6:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t6.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t6, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("7:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t7.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t7, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("8:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t8.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t8, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("9:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t9.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t9, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1.AddCell(tableSubOb1a);
                captionTable.AddCell(tableSubOb1);

                //Add subheader 
                tableSubOb1 = new PdfPTable(1);
                tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1.DefaultCell.Border = 1;
                tableSubOb1.DefaultCell.BorderWidthRight = 1f;
                tableSubOb1.DefaultCell.BorderWidthLeft = 0f;
                tableSubOb1.DefaultCell.BorderWidthTop = 0f;
                tableSubOb1.DefaultCell.BorderWidthBottom = 0f;

                //create nested table
                tableSubOb1a = new PdfPTable(6);
                tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1a.DefaultCell.BorderWidth = 0f;
                tableSubOb1a.SetWidths(columnOb1);

                // Points 10, 16 and 17 use the LT discharge pressure, point 11 the receiver
                // pressure, and points 12 to 15 the LT suction pressure. This pairing is the same
                // in both branches.
                tableSubOb1a.AddCell(new Phrase("10:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t10.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t10, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("11:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t11.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t11, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("12:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t12.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t12, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("13:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t13.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t13, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("14:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t14.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t14, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("15:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t15.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t15, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1.AddCell(tableSubOb1a);
                captionTable.AddCell(tableSubOb1);

                //Add subheader 
                tableSubOb1 = new PdfPTable(1);
                tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
                // The last column sets Border to 0, so it carries none of the right-side border
                // settings of the three columns before it.
                tableSubOb1.DefaultCell.Border = 0;

                //create nested table
                tableSubOb1a = new PdfPTable(6);
                tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1a.DefaultCell.BorderWidth = 0f;
                tableSubOb1a.SetWidths(columnOb1);

                tableSubOb1a.AddCell(new Phrase("16:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t16.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t16, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("17:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t17.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t17, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                // The summary lines show a single pressure each: label, value and bar, then three
                // empty cells so the row still has six cells. LP is LT suction, MP is LT
                // discharge, RP is the receiver pressure and HP is the gas cooler or condensing
                // pressure, as read into the locals above.
                tableSubOb1a.AddCell(new Phrase("LP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(LtPressureSuction.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("MP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(LtPressureDischarge.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("RP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(MtPressureReceiver.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("HP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(MtPressureGasCooler.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1.AddCell(tableSubOb1a);

                // After this fourth AddCell the legend row is complete.
                captionTable.AddCell(tableSubOb1);

            }
            else
            {
                // In the booster branch, the first column reuses the wrapper and the locked nested
                // table created before the if. Points 2, 3 and 4 pair with the gas cooler pressure
                // and point 5 with the receiver pressure.
                tableSubOb1a.AddCell(new Phrase("1:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t1.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t1, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("2:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t2.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t2, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("3:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t3.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t3, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("4:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t4.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t4, 2), Environment.NewLine,
                                              formatNumber(MtPressureGasCooler, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("5:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(bsys.t5.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph(string.Format("{2}", formatNumber(bsys.t5, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1.AddCell(tableSubOb1a);
                captionTable.AddCell(tableSubOb1);

                //Add subheader 
                tableSubOb1 = new PdfPTable(1);
                tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1.DefaultCell.Border = 1;
                tableSubOb1.DefaultCell.BorderWidthRight = 1f;
                tableSubOb1.DefaultCell.BorderWidthLeft = 0f;
                tableSubOb1.DefaultCell.BorderWidthTop = 0f;
                tableSubOb1.DefaultCell.BorderWidthBottom = 0f;

                //create nested table
                tableSubOb1a = new PdfPTable(6);
                tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1a.DefaultCell.BorderWidth = 0f;
                tableSubOb1a.SetWidths(columnOb1);

                // The second booster column covers points 6 to 10. Points 6 to 9 pair exactly as
                // in the parallel branch, and point 10 uses the LT discharge pressure.
                tableSubOb1a.AddCell(new Phrase("6:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t6.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t6, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("7:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t7.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t7, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("8:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t8.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t8, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("9:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t9.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t9, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("10:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t10.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t10, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
           
                tableSubOb1.AddCell(tableSubOb1a);
                captionTable.AddCell(tableSubOb1);

                //Add subheader 
                tableSubOb1 = new PdfPTable(1);
                tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1.DefaultCell.Border = 1;
                tableSubOb1.DefaultCell.BorderWidthRight = 1f;
                tableSubOb1.DefaultCell.BorderWidthLeft = 0f;
                tableSubOb1.DefaultCell.BorderWidthTop = 0f;
                tableSubOb1.DefaultCell.BorderWidthBottom = 0f;

                //create nested table
                tableSubOb1a = new PdfPTable(6);
                tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1a.DefaultCell.BorderWidth = 0f;
                tableSubOb1a.SetWidths(columnOb1);

                // The third booster column, points 11 to 15, has the same content as the third
                // column of the parallel branch.
                tableSubOb1a.AddCell(new Phrase("11:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t11.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t11, 2), Environment.NewLine,
                                              formatNumber(MtPressureReceiver, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("12:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t12.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t12, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("13:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t13.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t13, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("14:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t14.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t14, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("15:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t15.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t15, 2), Environment.NewLine,
                                              formatNumber(LtPressureSuction, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1.AddCell(tableSubOb1a);
                captionTable.AddCell(tableSubOb1);

                //Add subheader 
                tableSubOb1 = new PdfPTable(1);
                tableSubOb1.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1.DefaultCell.Border = 0;

                //create nested table
                tableSubOb1a = new PdfPTable(6);
                tableSubOb1a.TotalWidth = captionTable.TotalWidth / 4;
                tableSubOb1a.DefaultCell.BorderWidth = 0f;
                tableSubOb1a.SetWidths(columnOb1);

                // The booster branch ends with the same summary column as the parallel branch, so
                // LP, MP, RP and HP appear on page 2 in both modes.
                tableSubOb1a.AddCell(new Phrase("16:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t16.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t16, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("17:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(bsys.t17.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("°C", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("/", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(string.Format("{2}", formatNumber(bsys.t17, 2), Environment.NewLine,
                                              formatNumber(LtPressureDischarge, 2)), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("LP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(LtPressureSuction.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("MP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(LtPressureDischarge.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("RP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(MtPressureReceiver.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1a.AddCell(new Phrase("HP:", textfont6));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase(MtPressureGasCooler.ToString("0.00"), textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("bar", textfont6), 0, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Paragraph("", textfont6), 0, 1, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 2, 2, 0.0f));
                tableSubOb1a.AddCell(setCellValueAlignment(new Phrase("", textfont6), 0, 2, 0.0f));

                tableSubOb1.AddCell(tableSubOb1a);

                captionTable.AddCell(tableSubOb1);
            }
          
     
            // The legend is the last row of the page 2 container, which is then written in one
            // call with its top-left at xPos and yPos.
            headingTable.AddCell(captionTable);

            //Final write
            headingTable.WriteSelectedRows(0, -1, xPos, yPos, cb);

            //Add Caption
            headingTable = new PdfPTable(1);
            // The page 2 footer repeats page 1's two lines at the same positions.
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportSoftName + " " + ProjectVersion + " " + ProjectDBVersion ?? "", makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 50, cb);

            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportCopyrights, makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 34, cb);

            //Compressor labels on the system diagram
            if (!bsys.isSideIgnored(Side.ParallelComp))
            {
                //Parallel compression system
                headingTable = new PdfPTable(1);
                // Compressor descriptions are written as 200-point tables at offsets from subYPos.
                // subYPos is the template page 4 height minus the height of the page 2 container
                // measured before the diagram row was added. For an 842-point page and a 300-point
                // block, subYPos is 542, so this MT label's top lands at y 390.
                headingTable.TotalWidth = 200;

                // If only the fixed MT pack exists, the fixed-speed text is shown; if only the
                // variable pack exists, the variable-speed text is shown. Any other case, meaning
                // both packs or neither, shows the variable text followed by a second row holding
                // the and-prefixed fixed text.
                if (bsys.getMTVariablePack() == null && bsys.getMTFixedPack() != null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayMtFixedSpeedCompressors, noncomptext), 1, 1));
                }
                else if (bsys.getMTVariablePack() != null && bsys.getMTFixedPack() == null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayMtVariableSpeedCompressor, noncomptext), 1, 1));
                }
                else
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayMtVariableSpeedCompressor, noncomptext), 1, 1));
                    headingTable.AddCell(setCellValue(new Phrase(Resources.ReportAnd + " " + summary.DisplayMtFixedSpeedCompressors, noncomptext), 1, 1));
                }

                // The MT label in the parallel layout is placed 145 points right of xPos. The PC
                // label below uses the same height but sits at xPos + 30.
                headingTable.WriteSelectedRows(0, -1, xPos + 145, subYPos - 152f, cb);

                headingTable = new PdfPTable(1);
                headingTable.TotalWidth = 200;

                // The LT label first checks whether the LT side is ignored. If it is, the
                // no-LT-circuit text replaces any pack description, even when LT packs exist.
                if (bsys.isSideIgnored(Side.LowTemp))
                {
                    headingTable.AddCell(setCellValue(new Phrase(Resources.ReportNoLTCircuit, noncomptext), 1, 1));
                }
                else if (bsys.getLTVariablePack() == null && bsys.getLTFixedPack() != null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayLtFixedSpeedCompressors, noncomptext), 1, 1));
                }
                else if (bsys.getLTVariablePack() != null && bsys.getLTFixedPack() == null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayLtVariableSpeedCompressor, noncomptext), 1, 1));
                }
                else
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayLtVariableSpeedCompressor, noncomptext), 1, 1));
                    headingTable.AddCell(setCellValue(new Phrase(Resources.ReportAnd + " " + summary.DisplayLtFixedSpeedCompressors, noncomptext), 1, 1));
                }

                // The LT label sits 75 points below the MT label, at subYPos - 227, which is y 315
                // in the example above.
                headingTable.WriteSelectedRows(0, -1, xPos + 145, subYPos - 227f, cb);

                headingTable = new PdfPTable(1);
                headingTable.TotalWidth = 200;

                // The PC label follows the same rule as the MT label, with the fixed-only and
                // variable-only cases tested in the other order. Both packs, or neither, give two
                // rows.
                if (bsys.getPCFixedPack() != null && bsys.getPCVariablePack() == null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.pcFixedSpeedCompressors, noncomptext), 1, 1));

                }
                else if (bsys.getPCFixedPack() == null && bsys.getPCVariablePack() != null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.pcVariableSpeedCompressor, noncomptext), 1, 1));
                }
                else
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.pcVariableSpeedCompressor, noncomptext), 1, 1));
                    headingTable.AddCell(setCellValue(new Phrase(Resources.ReportAnd + " " + summary.pcFixedSpeedCompressors, noncomptext), 1, 1));
                }

                headingTable.WriteSelectedRows(0, -1, xPos + 30, subYPos - 152f, cb);
            }
            else
            {
                //Booster system
                headingTable = new PdfPTable(1);
                // In the booster layout the labels sit 75 points right of xPos. The combined case
                // is a single row with both texts joined by spaces and the and word, rather than
                // two rows.
                headingTable.TotalWidth = 200;

                if (bsys.getMTVariablePack() == null && bsys.getMTFixedPack() != null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayMtFixedSpeedCompressors, noncomptext), 1, 1));
                }
                else if (bsys.getMTVariablePack() != null && bsys.getMTFixedPack() == null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayMtVariableSpeedCompressor, noncomptext), 1, 1));
                }
                else
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayMtVariableSpeedCompressor + " " + Resources.ReportAnd + " " + summary.DisplayMtFixedSpeedCompressors, noncomptext), 1, 1));
                }

                // The MT label's top is at subYPos - 165 and the LT label's top is at subYPos -
                // 285, 120 points lower.
                headingTable.WriteSelectedRows(0, -1, xPos + 75, subYPos - 165f, cb);
                headingTable = new PdfPTable(1);
                headingTable.TotalWidth = 200;

                if (bsys.isSideIgnored(Side.LowTemp))
                {
                    headingTable.AddCell(setCellValue(new Phrase(Resources.ReportNoLTCircuit, noncomptext), 1, 1));
                }
                else if (bsys.getLTVariablePack() == null && bsys.getLTFixedPack() != null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayLtFixedSpeedCompressors, noncomptext), 1, 1));
                }
                else if (bsys.getLTVariablePack() != null && bsys.getLTFixedPack() == null)
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayLtVariableSpeedCompressor, noncomptext), 1, 1));
                }
                else
                {
                    headingTable.AddCell(setCellValue(new Phrase(summary.DisplayLtVariableSpeedCompressor + " " + Resources.ReportAnd + " " + summary.DisplayLtFixedSpeedCompressors, noncomptext), 1, 1));
                }

                headingTable.WriteSelectedRows(0, -1, xPos + 75, subYPos - 285f, cb);
            }

            /*********** Page 3 ***********/
            cb = pdfStamper.GetOverContent(3);
            // Page 3 holds the detailed results in a 550-point container placed at pageWidth -
            // 510.5 and 150 points below the top. For a 595 by 842 page that is x 84.5, y 692.
            PdfImportedPage page2 = pdfStamper.GetImportedPage(pdfReader, 3);

            //Add Results
            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 550;
            headingTable.LockedWidth = false;
            headingTable.DefaultCell.BorderWidth = 0;
            pageHeight = page2.Height;
            pageHeight = pageHeight - 150;
            pageWidth = page2.Width;

            // Both display strings start empty. ltDisplay stays empty if the LT side is active but
            // neither LT pack exists, which prints a blank row.
            string ltDisplay = "";
            string mtDisplay = "";

            headingTable.AddCell(new Phrase(Properties.Resources.ReportDetailedResults, titlefont));
            headingTable.AddCell("\n");

            //Add LT Text
            headingTable.AddCell(new Phrase(Properties.Resources.ReportLowTempPack, bftitlefont));
            headingTable.AddCell("\n");

            // The LT text tests for both packs first, then fixed, then variable. With one pack the
            // result matches the diagram label, but with no pack the text is empty instead of
            // showing both descriptions.
            if (bsys.isSideIgnored(Side.LowTemp))
            {
                ltDisplay = Properties.Resources.ReportNoLTCircuit;
            }
            else if (bsys.getLTVariablePack() != null && bsys.getLTFixedPack() != null)
            {
                ltDisplay = summary.DisplayLtVariableSpeedCompressor + " " + Resources.ReportAnd + " " + summary.DisplayLtFixedSpeedCompressors;
            }
            else if (bsys.getLTFixedPack() != null)
            {
                ltDisplay = summary.DisplayLtFixedSpeedCompressors;
            }
            else if (bsys.getLTVariablePack() != null)
            {
                ltDisplay = summary.DisplayLtVariableSpeedCompressor;
            }
            headingTable.AddCell(new Phrase(ltDisplay, textfont));
            headingTable.AddCell("\n");

            //Add LT Pack
            PdfPTable ltPackTable = new PdfPTable(3);
            ltPackTable.TotalWidth = 360;
            // The LT results use the same label, value and unit layout as the inputs, so each
            // result row must add exactly three cells.
            ltPackTable.DefaultCell.BorderWidth = 0;
            ltPackTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
            
            ltPackTable.AddCell(new Phrase(Properties.Resources.LTDeliveredEvaporatorQ + ":", textfont));
            // bsys.Value takes an output parameter and a side and returns a number, which is
            // formatted here by unit: two decimals for kW, three for kg/s and one for percentages.
            // For example, 0.12345 kg/s prints as 0.123.
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.DeliveredEvaporatorCapacity, Side.LowTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            ltPackTable.AddCell(new Phrase(Properties.Resources.PowerInput + ":", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.PowerInput, Side.LowTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            ltPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mflt:", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MassFlow, Side.LowTemp).ToString("0.000"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

            ltPackTable.AddCell(new Phrase(Properties.Resources.SubcoolerLoad + ":", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.SubcoolerLoad, Side.LowTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            ltPackTable.AddCell(new Phrase(Properties.Resources.DesuperheatingLoad + ":", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.DesuperheatingLoad, Side.LowTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            // The max-load description from summary spans all three columns as its own row. It
            // separates the delivered results above it from the available-capacity results below
            // it.
            cell = new PdfPCell(new Phrase(summary.DisplayLtMaxLoadDescription, textfont));
            cell.Colspan = 3;
            cell.BorderWidth = 0;
            ltPackTable.AddCell(cell);

            ltPackTable.AddCell(new Phrase(Properties.Resources.AvailableEvaporatorQ + ":", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.AvailableEvaporatorCapacity, Side.LowTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            ltPackTable.AddCell(new Phrase(Properties.Resources.AvailableMassFlowRate + ":", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.AvailableMassFlow, Side.LowTemp).ToString("0.000"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

            // The value relative to required is printed with one decimal and a percent unit, so
            // 104.26 shows as 104.3 %.
            ltPackTable.AddCell(new Phrase(Properties.Resources.Relative2Required + ":", textfont));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.Relative2Required, Side.LowTemp).ToString("0.0"), textfont10), 2, 2, 0.0f));
            ltPackTable.AddCell(setCellValueAlignment(new Phrase("%", textfont10), 0, 2, 0.0f));

            headingTable.AddCell(ltPackTable);

            //Add space
            headingTable.AddCell("\n");
            headingTable.AddCell("\n");

            //Add MT text
            headingTable.AddCell(new Phrase(Properties.Resources.ReportMediumTempPack, bftitlefont));
            headingTable.AddCell("\n");

            // For the MT text, fixed-only and variable-only each get their own text, while both
            // packs or neither fall through to the combined text.
            if (bsys.getMTFixedPack() != null && bsys.getMTVariablePack() == null)
            {
                mtDisplay = summary.DisplayMtFixedSpeedCompressors;
            }
            else if (bsys.getMTFixedPack() == null && bsys.getMTVariablePack() != null)
            {
                mtDisplay = summary.DisplayMtVariableSpeedCompressor;
            }
            else
            {
                mtDisplay = summary.DisplayMtVariableSpeedCompressor + " " + Resources.ReportAnd + " " + summary.DisplayMtFixedSpeedCompressors;
            }
            headingTable.AddCell(new Phrase(mtDisplay, textfont));
            headingTable.AddCell("\n");

            //Add MT Pack 
            PdfPTable mtPackTable = new PdfPTable(3);
            mtPackTable.TotalWidth = 450;
            mtPackTable.DefaultCell.BorderWidth = 0;
            mtPackTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;

            mtPackTable.AddCell(new Phrase(Properties.Resources.DeliveredPackQ + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.DeliveredPackCapacity, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell(new Phrase(Properties.Resources.PowerInput + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.PowerInput, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            // Setting DefaultCell.Colspan to 3 makes the next AddCell, which copies the default
            // cell, span the full row. Resetting it to 1 straight afterwards is required;
            // otherwise every later cell would also take a whole row and the label, value and unit
            // grid would collapse.
            mtPackTable.DefaultCell.Colspan = 3;
            mtPackTable.AddCell(new Phrase(Properties.Resources.AvergMassFlow2ReqQ + ":", textfont));
            mtPackTable.DefaultCell.Colspan = 1;

            mtPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfmt:", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MassFlow, Side.MediumTemp).ToString("0.000"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

            // mfmt, mfv, mfl and mfsum are MT-side mass flows read by their OutputParameters keys.
            // The suffix after the comma is literal text appended to the localized mass-flow
            // label.
            mtPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfv:", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MFV, Side.MediumTemp).ToString("0.000"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfl:", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MFL, Side.MediumTemp).ToString("0.000"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfsum:", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MFSUM, Side.MediumTemp).ToString("0.000"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

            // subType stays empty unless parallel compression is active. In that case the mfsumr
            // row is added and the COP label below gets the WithoutParallelComp suffix.
            string subType = "";
            if (!bsys.isSideIgnored(Side.ParallelComp))
            {
                mtPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfsumr:", textfont));
                // mfsumr is read from the ParallelComp side, not MediumTemp, even though the row
                // sits in the MT table.
                mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MFSUMR, Side.ParallelComp).ToString("0.000"), textfont10), 2, 2, 0.0f));
                mtPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

                subType = Properties.Resources.WithoutParallelComp;
            }

            mtPackTable.AddCell(new Phrase(Properties.Resources.HeatRecoveryLoad + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.HeatRecoveryLoad, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell(new Phrase(Properties.Resources.GasCoolerOrCondenserQ + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.GasCoolerOrCondensorCapacity, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            // Three blank cells make one whole spacer row in the three-column table.
            mtPackTable.AddCell("\n");
            mtPackTable.AddCell("\n");
            mtPackTable.AddCell("\n");


            cell = new PdfPCell(new Phrase(summary.DisplayMtMaxLoadDescription, textfont));
            cell.BorderWidth = 0;
            cell.Colspan = 3;
            mtPackTable.AddCell(cell);

            mtPackTable.AddCell(new Phrase(Properties.Resources.AvailablePackCapacity + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.AvailablePackCapacity, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell(new Phrase(Properties.Resources.Relative2Required + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.Relative2Required, Side.MediumTemp).ToString("0.0"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("%", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell("\n");
            mtPackTable.AddCell("\n");
            mtPackTable.AddCell("\n");

            //Add COP Outputs
            mtPackTable.AddCell(new Phrase(Properties.Resources.SystemCOP, bftitlefont));
            // The COP heading fills the label column, and two empty cells complete its row.
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("", textfont10), 0, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell("\n");
            mtPackTable.AddCell("\n");
            mtPackTable.AddCell("\n");

            // The LT and MT COPs are each read from their own side with the SystemCOP key. Their
            // unit cells are empty strings, so every row still has three cells.
            mtPackTable.AddCell(new Phrase(Properties.Resources.LTCOP + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.SystemCOP, Side.LowTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("", textfont10), 0, 2, 0.0f));

            mtPackTable.AddCell(new Phrase(Properties.Resources.MTCOP + ":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.SystemCOP, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("", textfont10), 0, 2, 0.0f));

            // The label is COPwoPC, a space, subType and a colon. Without parallel compression
            // subType is empty, so the label ends with a space before the colon.
            mtPackTable.AddCell(new Phrase(Properties.Resources.COPwoPC + " " + subType +":", textfont));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.OverallCOPwoPC, Side.MediumTemp).ToString("0.00"), textfont10), 2, 2, 0.0f));
            mtPackTable.AddCell(setCellValueAlignment(new Phrase("", textfont10), 0, 2, 0.0f));

            // The MT table, including the COP block, is the last row of page 3, and the whole page
            // is written in one call.
            headingTable.AddCell(mtPackTable);
            headingTable.WriteSelectedRows(0, -1, pageWidth - 510.5f, pageHeight, cb);

            //Add Caption
            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportSoftName + " " + ProjectVersion + " " + ProjectDBVersion ?? "", makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 50, cb);

            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportCopyrights, makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 34, cb);
            /*********** Page 4 *********/
            cb = pdfStamper.GetOverContent(4);
            // Page 4 is stamped onto and sized from template page 4. Its container is 450 points
            // wide and starts at the same x and y offsets as page 3.
            PdfImportedPage page3 = pdfStamper.GetImportedPage(pdfReader, 4);

            //Add Results Text
            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 450;
            headingTable.LockedWidth = false;
            headingTable.DefaultCell.BorderWidth = 0;
            pageHeight = page3.Height;
            pageHeight = pageHeight - 150;
            pageWidth = page3.Width;

            //Definition of COP terminology on page 4
            string copTitleDef = Resources.ReportCOPDefTitle;
            String copDefinition = Resources.ReportCOPDefinition;

            // The parallel compression section appears only when that side is active. Otherwise
            // page 4 opens directly with the COP definition.
            if (!bsys.isSideIgnored(Side.ParallelComp))
            {
                float[] columnOb = { 8, 5, 3 };

                //Add PC Text
                headingTable.AddCell(new Phrase(Properties.Resources.ReportPCTempPack, bftitlefont));
                headingTable.AddCell("\n");

                //Add PC Pack
                PdfPTable pcPackTable = new PdfPTable(3);
                pcPackTable.TotalWidth = 360;
                pcPackTable.DefaultCell.BorderWidth = 0;
                pcPackTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
                // The relative widths 8, 5 and 3 give the label column half the table and the
                // value and unit columns 5/16 and 3/16 of it.
                columnOb = new float[] { 8, 5, 3 };
                pcPackTable.SetWidths(columnOb);

                string pcDisplay;

                // The PC description uses the same rule as the MT text: fixed-only, variable-only,
                // and otherwise both texts joined by the and word.
                if (bsys.getPCFixedPack() != null && bsys.getPCVariablePack() == null)
                {
                    pcDisplay = summary.pcFixedSpeedCompressors;

                }
                else if (bsys.getPCFixedPack() == null && bsys.getPCVariablePack() != null)
                {
                    pcDisplay = summary.pcVariableSpeedCompressor;
                }
                else
                {
                    pcDisplay = summary.pcVariableSpeedCompressor + " " + Resources.ReportAnd + " " + summary.pcFixedSpeedCompressors;
                }

                // The description spans all three columns, and three blank cells after it add a
                // spacer row.
                cell = new PdfPCell(new Phrase(pcDisplay, textfont));
                cell.BorderWidth = 0;
                cell.Colspan = 3;
                pcPackTable.AddCell(cell);
                pcPackTable.AddCell("\n");
                pcPackTable.AddCell("\n");
                pcPackTable.AddCell("\n");

                pcPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfpc:", textfont));
                // mfpc and mfx are read from the ParallelComp side and shown with three decimals.
                pcPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MassFlow, Side.ParallelComp).ToString("0.000"), textfont10), 2, 2, 0.0f));
                pcPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

                pcPackTable.AddCell(new Phrase(Properties.Resources.MassFlowRate + ", mfx:", textfont));
                pcPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.MFX, Side.ParallelComp).ToString("0.000"), textfont10), 2, 2, 0.0f));
                pcPackTable.AddCell(setCellValueAlignment(new Phrase("kg/s", textfont10), 0, 2, 0.0f));

                pcPackTable.AddCell(new Phrase(Properties.Resources.PowerInput + ":", textfont));
                // This power value uses textfont while the other values use textfont10. Both are
                // 10-point Calibri, so they print alike.
                pcPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.PowerInput, Side.ParallelComp).ToString("0.00"), textfont), 2, 2, 0.0f));
                pcPackTable.AddCell(setCellValueAlignment(new Phrase("kW", textfont10), 0, 2, 0.0f));

                pcPackTable.AddCell("\n");
                pcPackTable.AddCell("\n");
                pcPackTable.AddCell("\n");

                pcPackTable.AddCell(new Phrase(Properties.Resources.COPwPC + ":", bftitlefont));
                // No font is passed here, so this value uses iTextSharp's default font and size
                // instead of Calibri.
                pcPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.OverallCOPwPC, Side.ParallelComp).ToString("0.00")), 2, 2, 0.0f));
                pcPackTable.AddCell(setCellValueAlignment(new Phrase("", textfont10), 0, 2, 0.0f));

                pcPackTable.AddCell(new Phrase(Properties.Resources.ImprovementWithPC + ":", textfont));
                // The improvement over the system without parallel compression is printed with one
                // decimal and a percent unit.
                pcPackTable.AddCell(setCellValueAlignment(new Phrase(bsys.Value(OutputParameters.ImprovementAgainstwoPC, Side.ParallelComp).ToString("0.0"), textfont), 2, 2, 0.0f));
                pcPackTable.AddCell(setCellValueAlignment(new Phrase("%", textfont10), 0, 2, 0.0f));

                headingTable.AddCell(pcPackTable);

                headingTable.AddCell("\n");
                headingTable.AddCell("\n");
            }
            //Add COP Description
            headingTable.AddCell(new Phrase(copTitleDef, titlefont));
            // The COP definition title and text always print, after the PC section when there is
            // one. The trailing blank rows only extend the container downward.
            headingTable.AddCell("\n");
            headingTable.AddCell(new Phrase(copDefinition, textfont));
            headingTable.AddCell("\n");
            headingTable.AddCell("\n");
            headingTable.AddCell("\n");
            headingTable.AddCell("\n");
            headingTable.AddCell("\n");

            headingTable.WriteSelectedRows(0, -1, pageWidth - 510.5f, pageHeight, cb);
            //Add Caption
            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            // Page 4 repeats the footer pair at the same positions as the other pages.
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportSoftName + " " + ProjectVersion + " " + ProjectDBVersion ?? "", makeofffont), 0, 2));
            headingTable.WriteSelectedRows(0, -1, 72, 50, cb);

            headingTable = new PdfPTable(1);
            headingTable.TotalWidth = 500;
            headingTable.LockedWidth = false;
            headingTable.AddCell(setCellValue(new Phrase(Properties.Resources.ReportCopyrights, makeofffont), 0, 2));
            // This is the final drawing call. The stamper is closed right after it, which writes
            // all four stamped pages to outputTemplate, so any further content must be added
            // before that close.
            headingTable.WriteSelectedRows(0, -1, 72, 34, cb);

            //Close the final document 
            pdfStamper.Close();
        }
    }
}
