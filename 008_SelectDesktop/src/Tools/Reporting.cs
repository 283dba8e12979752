/*
 * Builds PDF reports with EvoPdf: report HTML is rendered to an A4 portrait document with an HTML
 * header and footer on its pages, the first page of an optional cover PDF is inserted at the
 * front, and one or more drawing PDFs are appended at the end. The merged document is saved to a
 * byte array and closed before the bytes are returned.
 */
using EvoPdf;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace SelectDesktop.Tools {
    public class Reporting {

        public byte[] PdfReport(string reportHtml, int headerHeight, string headerHtml, int footerHeight, string footerHtml, Stream drawingStream, byte[] cover) {
            Document doc = CreatePdfDocument(reportHtml, headerHeight, headerHtml, footerHeight, footerHtml, cover);
            if (drawingStream != null) {
                Document drawingDoc = new Document(drawingStream);
                doc.AppendDocument(drawingDoc);
                // Lets closing the main document also close the appended drawing document.
                doc.AutoCloseAppendedDocs = true;
            }
            byte[] pdf = doc.Save();
            doc.Close();
            return pdf;
        }

        public byte[] PdfPackReport(string reportHtml, int headerHeight, string headerHtml, int footerHeight, string footerHtml, List<byte[]> drawings, byte[] cover) {
            Document doc = CreatePdfDocument(reportHtml, headerHeight, headerHtml, footerHeight, footerHtml, cover);
            // Drawings are appended in list order; an empty list yields the report alone, with its
            // cover if one was given.
            foreach (byte[] d in drawings) {
                Stream drawingStream = new MemoryStream(d);
                Document drawingDoc = new Document(drawingStream);
                doc.AppendDocument(drawingDoc);
            }
            doc.AutoCloseAppendedDocs = true;
            byte[] pdf = doc.Save();
            doc.Close();
            return pdf;
        }

        private Document CreatePdfDocument(string reportHtml, int headerHeight, string headerHtml, int footerHeight, string footerHtml, byte[] cover) {
            Document doc = ConvertHTMLStringToPDF(reportHtml, headerHeight, headerHtml, footerHeight, footerHtml);
            // A null or empty cover is ignored, and of a cover with several pages only the first
            // is used; index 0 places it before the report's first page.
            if (cover != null && cover.Length > 0) {
                Stream coverStream = new MemoryStream(cover);
                Document coverDoc = new Document(coverStream);
                if (coverDoc.Pages.Count > 0) {
                    doc.InsertPage(0, coverDoc.Pages[0]);
                }

            }
            return doc;
        }

        private PdfConverter GetLicensedPdfConverter() {
            PdfConverter pdfConverter = new PdfConverter();
            pdfConverter.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
            return pdfConverter;
        }

        Document ConvertHTMLStringToPDF(string htmlString, int headerHeight, string headerHtml, int footerHeight, string footerHtml) {
            PdfConverter pdfConverter = this.GetLicensedPdfConverter();

            pdfConverter.PdfDocumentOptions.PdfPageSize = PdfPageSize.A4;
            pdfConverter.PdfDocumentOptions.PdfCompressionLevel = PdfCompressionLevel.Normal;
            pdfConverter.PdfDocumentOptions.PdfPageOrientation = PdfPageOrientation.Portrait;

            //Bookmarks
            pdfConverter.PdfBookmarkOptions.HtmlElementSelectors = new string[] { "H1", "H2" };

            // Header and footer options are set before conversion so they apply to the pages it
            // produces.
            AddHeader(pdfConverter, headerHeight, headerHtml);
            AddFooter(pdfConverter, footerHeight, footerHtml);
            return pdfConverter.GetPdfDocumentObjectFromHtmlString(htmlString);
        }

        void AddHeader(PdfConverter pdfConverter, int headerHeight, string headerHtmlString) {
            pdfConverter.PdfDocumentOptions.ShowHeader = true;
            pdfConverter.PdfHeaderOptions.HeaderHeight = headerHeight;
            // The header HTML is placed at the top-left corner of a header area of the given
            // height, with an empty base URL.
            HtmlToPdfElement titleHtml = new HtmlToPdfElement(0, 0, headerHtmlString, string.Empty);
            pdfConverter.PdfHeaderOptions.AddElement(titleHtml);
        }

        void AddFooter(PdfConverter pdfConverter, int footerHeight, string footerHtmlString) {
            pdfConverter.PdfDocumentOptions.ShowFooter = true;
            pdfConverter.PdfFooterOptions.FooterHeight = footerHeight;
            // The footer HTML is placed the same way inside a footer of the given height.
            HtmlToPdfElement pageNumberHtml = new HtmlToPdfElement(0, 0, footerHtmlString, string.Empty);
            pdfConverter.PdfFooterOptions.AddElement(pageNumberHtml);
        }
    }
}
