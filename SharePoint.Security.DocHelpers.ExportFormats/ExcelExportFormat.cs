/*
 * Writes an audit report as a timestamped .xlsx file. Export copies a template workbook from the
 * working directory into an AuditResults folder, and CreateExcelFile then fills three sheets in
 * that copy, found by name. The "Summary" sheet gets the key/value pairs through AddRunInfo. Rule
 * rows are split by whether their Group starts with "WebApplication": those that do go to "Web
 * Apps" and the rest go to "Rules", both through AddResults. Both row writers begin at row 2 and
 * build every cell as an inline string with CreateExcelCell. The returned path points at the
 * filled copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.IO;
using SharePoint.Security.DocHelpers.ExportFormats;
using System.Globalization;
using Text = DocumentFormat.OpenXml.Spreadsheet.Text;

namespace SharePoint.Security.DocHelpers.ExportFormats
{
    public class ExcelExportFormat: IExportFormat
    {
        public string Export(IEnumerable<KeyValuePair<string, string>> summaryInfo, IEnumerable<RuleData> ruleData)
        {
            // The hh pattern is a 12-hour clock, so tt adds AM/PM to keep morning and afternoon
            // runs apart: a run at 14:05:09 ends in 02-05-09-PM.xlsx.
            var fileName = $"Report-{DateTime.Now:yyyy-MM-dd_hh-mm-ss-tt}.xlsx";
            // Paths are built from the current working directory, not the assembly's folder, and
            // use backslash separators.
            var localPath = $"{Directory.GetCurrentDirectory()}\\AuditResults\\{fileName}";
            var templateFilePath = $"{Directory.GetCurrentDirectory()}\\ExportFormats\\Templates\\ExcelExportFormat.xlsx";

            if (!Directory.Exists(Directory.GetCurrentDirectory() + "\\AuditResults"))
            {
                Directory.CreateDirectory(Directory.GetCurrentDirectory() + "\\AuditResults");
            }

            // Passing true overwrites a report of the same name, so two runs in the same second
            // leave one file.
            File.Copy(templateFilePath, localPath, true);

            CreateExcelFile(localPath, summaryInfo, ruleData);

            return localPath;
        }

        private void CreateExcelFile(string localPath, IEnumerable<KeyValuePair<string, string>> summaryInfo, IEnumerable<RuleData> ruleData)
        {
            // Changes are saved to the file when the document is disposed at the end of the using
            // block.
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(localPath, true))
            {
                // First throws InvalidOperationException if the template has no sheet with this
                // exact name, and the same holds for "Rules" and "Web Apps".
                var summaryId = document.WorkbookPart.Workbook.Descendants<Sheet>()
                                       .First(s => s.Name == "Summary").Id;
                // The sheet's Id is a relationship id, which GetPartById resolves to the part that
                // holds the worksheet XML.
                WorksheetPart summarySheet = (WorksheetPart)(document.WorkbookPart.GetPartById(summaryId));

                SheetData summarySheetData = summarySheet.Worksheet.GetFirstChild<SheetData>();

                AddRunInfo(summarySheetData, summaryInfo);

                var rulesId = document.WorkbookPart.Workbook.Descendants<Sheet>()
                                       .First(s => s.Name == "Rules").Id;
                WorksheetPart rulesSheet = (WorksheetPart)(document.WorkbookPart.GetPartById(rulesId));

                SheetData rulesSheetData = rulesSheet.Worksheet.GetFirstChild<SheetData>();

                // StartsWith is called on every Group, so a rule with a null Group throws here.
                AddResults(rulesSheetData, ruleData.Where(s => s.Group.StartsWith("WebApplication") == false));

                var webAppsId = document.WorkbookPart.Workbook.Descendants<Sheet>()
                                     .First(s => s.Name == "Web Apps").Id;
                WorksheetPart webAppsSheet = (WorksheetPart)(document.WorkbookPart.GetPartById(webAppsId));

                SheetData webAppsData = webAppsSheet.Worksheet.GetFirstChild<SheetData>();

                AddResults(webAppsData, ruleData.Where(s => s.Group.StartsWith("WebApplication")));
            }
        }

        private void AddResults(OpenXmlCompositeElement sheetData, IEnumerable<RuleData> ruleData)
        {
            // An array is reused as it is; any other sequence is enumerated once into a new array.
            RuleData[] ruleDataArr = ruleData as RuleData[] ?? ruleData.ToArray();

            // Style index 0 is the workbook's default cell format.
            UInt32Value style = 0;
            // Numbering starts at 2 so row 1 of the template is left for its header.
            int rowIndex = 2;

            foreach (RuleData item in ruleDataArr)
            {
                // The third item gets RowIndex 4, and its cells become A4 through F4.
                var newRow = new Row {RowIndex = (uint) rowIndex};

                // Column order is Group, Title, Description, ExpectedVal, CurrentVal, Status in
                // columns A to F.
                var groupCell = CreateExcelCell(rowIndex: rowIndex, columnConstant: "A", cellText: item.Group, style: style);
                newRow.AppendChild(groupCell);

                var titleCell = CreateExcelCell(rowIndex, "B", item.Title, style);
                newRow.AppendChild(titleCell);

                var descCell = CreateExcelCell(rowIndex, "C", item.Description, style);
                newRow.AppendChild(descCell);

                var expCell = CreateExcelCell(rowIndex, "D", item.ExpectedVal, style);
                newRow.AppendChild(expCell);

                var currentCell = CreateExcelCell(rowIndex, "E", item.CurrentVal, style);
                newRow.AppendChild(currentCell);

                var statusCell = CreateExcelCell(rowIndex, "F", item.Status, style);
                newRow.AppendChild(statusCell);

                // New rows go after any rows the template's sheet data already holds.
                sheetData.AppendChild(newRow);

                rowIndex++;
            }
        }

        /// <summary>
        /// Each pair becomes one row with its key in column A and its value in column B.
        /// </summary>
        private void AddRunInfo(OpenXmlCompositeElement sheetData, IEnumerable<KeyValuePair<string, string>> summaryData)
        {
            UInt32Value style = 0;
            int rowIndex = 2;

            foreach (KeyValuePair<string, string> item in summaryData)
            {
                var newRow = new Row {RowIndex = (uint)rowIndex};

                var labelCell = CreateExcelCell(rowIndex, "A", item.Key, style);
                newRow.AppendChild(labelCell);

                var valueCell = CreateExcelCell(rowIndex, "B", item.Value, style);
                newRow.AppendChild(valueCell);

                sheetData.AppendChild(newRow);

                rowIndex++;
            }
        }

        /// <summary>
        /// Stores the text inside the cell itself rather than in the shared string table; column
        /// "C" with row 5 gives reference C5, and the invariant culture keeps the digits in plain
        /// ASCII form.
        /// </summary>
        private static Cell CreateExcelCell(int rowIndex, string columnConstant, string cellText, UInt32Value style)
        {
            Cell cell = new Cell
            {
                DataType = CellValues.InlineString,
                StyleIndex = style,
                CellReference = columnConstant + rowIndex.ToString(CultureInfo.InvariantCulture)
            };

            InlineString inlineString = new InlineString();
            // Preserve keeps leading and trailing spaces that Excel would otherwise trim.
            Text t = new Text {Text = cellText, Space = SpaceProcessingModeValues.Preserve};

            inlineString.AppendChild(t);
            cell.AppendChild(inlineString);

            return cell;
        }
    }
}
