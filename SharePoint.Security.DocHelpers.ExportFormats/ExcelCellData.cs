/*
 * Holds one spreadsheet cell's row and column, reference text, style index and text value, all set
 * at once by the constructor and left writable afterwards.
 */
using DocumentFormat.OpenXml;

namespace SharePoint.Security.DocHelpers.ExportFormats
{
    public class ExcelCellData
    {
        public ExcelCellData(int rowIndex, int columnIndex, string reference, UInt32Value style, string value)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Reference = reference;
            Style = style;
            Value = value;
        }

        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }
        public string Reference { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Uses the OpenXML unsigned-integer wrapper, the same type a cell's style index takes.
        /// </summary>
        public UInt32Value Style { get; set; }
    }
}
