// Stand-in for the SpreadsheetLight package, which no package source serves here. It holds only
// the members that R744Booster's ExportManager calls and hands them on to ClosedXML, so that a
// real .xlsx file is written.
using System;
using System.Globalization;
using ClosedXML.Excel;

namespace SpreadsheetLight
{
    /// <summary>
    /// One workbook whose cells are written on the selected worksheet (the first one).
    /// </summary>
    public class SLDocument : IDisposable
    {
        /// <summary>
        /// Name of the worksheet a new document starts with.
        /// </summary>
        public const string DefaultFirstSheetName = "Sheet1";

        private readonly XLWorkbook workbook;
        private IXLWorksheet sheet;

        public SLDocument()
        {
            workbook = new XLWorkbook();
            sheet = workbook.Worksheets.Add(DefaultFirstSheetName);
        }

        /// <summary>
        /// Renames a worksheet; false when no sheet has the old name or the new name is taken.
        /// </summary>
        public bool RenameWorksheet(string worksheetName, string newWorksheetName)
        {
            IXLWorksheet ws;
            if (!workbook.TryGetWorksheet(worksheetName, out ws) || workbook.Worksheets.Contains(newWorksheetName))
            {
                return false;
            }
            ws.Name = newWorksheetName;
            return true;
        }

        public SLStyle CreateStyle()
        {
            return new SLStyle();
        }

        /// <summary>
        /// Writes text as it stands, without turning number-like text into numbers.
        /// </summary>
        public bool SetCellValue(int rowIndex, int columnIndex, string data)
        {
            sheet.Cell(rowIndex, columnIndex).SetValue(data ?? string.Empty);
            return true;
        }

        public bool SetCellValue(int rowIndex, int columnIndex, double data)
        {
            sheet.Cell(rowIndex, columnIndex).SetValue(data);
            return true;
        }

        /// <summary>
        /// Writes a number given as text (current culture, else invariant); text that is no
        /// number is written as text.
        /// </summary>
        public bool SetCellValueNumeric(int rowIndex, int columnIndex, string data)
        {
            double value;
            if (double.TryParse(data, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ||
                double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return SetCellValue(rowIndex, columnIndex, value);
            }
            SetCellValue(rowIndex, columnIndex, data);
            return false;
        }

        /// <summary>
        /// Applies the parts of the style that were set on it; what it leaves unset stays as the
        /// cell has it, so styles applied one after another add up.
        /// </summary>
        public bool SetCellStyle(int rowIndex, int columnIndex, SLStyle style)
        {
            return SetCellStyle(rowIndex, columnIndex, rowIndex, columnIndex, style);
        }

        public bool SetCellStyle(int startRowIndex, int startColumnIndex, int endRowIndex, int endColumnIndex, SLStyle style)
        {
            if (style == null || startRowIndex < 1 || startColumnIndex < 1 || endRowIndex < startRowIndex || endColumnIndex < startColumnIndex)
            {
                return false;
            }
            for (int row = startRowIndex; row <= endRowIndex; row++)
            {
                for (int col = startColumnIndex; col <= endColumnIndex; col++)
                {
                    style.ApplyTo(sheet.Cell(row, col).Style);
                }
            }
            return true;
        }

        /// <summary>
        /// Column width in characters, as Excel counts it.
        /// </summary>
        public bool SetColumnWidth(int columnIndex, double columnWidth)
        {
            sheet.Column(columnIndex).Width = columnWidth;
            return true;
        }

        public void SaveAs(string fileName)
        {
            workbook.SaveAs(fileName);
        }

        public void Dispose()
        {
            workbook.Dispose();
        }
    }
}
