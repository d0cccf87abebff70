/*
 * Tests RulesViewModel. FetchRules builds one unselected row with an empty status for each rule,
 * copying its RuleInfo text. Scan fills only the selected rows and keeps a throwing rule's error
 * as InConclusive. ExportToExcel writes a workbook whose Summary, Rules and Web Apps sheets are
 * read back with the Open XML SDK through Rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using SharePoint.Security.ConfigAnalyzer.Client.ViewModels;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;
using Xunit;

namespace SharePoint.Security.ConfigAnalyzer.Tests
{
    [Collection("Farm")]
    public class ViewModelTests
    {
        [Fact]
        public void FetchRulesMakesOneUnselectedRowPerRuleGroupedBySet()
        {
            var viewModel = new RulesViewModel();
            viewModel.FetchRules();

            // 4, 4, 6 and 4 rows per set gives 18 rows in all; sorting the pairs makes the check
            // independent of row order.
            Assert.Equal(new[] { "Antivirus 4", "Diagnostic 4", "Misc 6", "Search Administation 4" },
                viewModel.Rules.GroupBy(r => r.GroupName).Select(g => g.Key + " " + g.Count()).OrderBy(g => g));
            Assert.All(viewModel.Rules, row =>
            {
                Assert.Equal(row.RuleObj.RuleInfo.Title, row.Title);
                Assert.Equal(row.RuleObj.RuleInfo.Description, row.Description);
                Assert.Equal(row.RuleObj.RuleInfo.ExpectedValue, row.ExpectedValue);
                Assert.False(row.IsSelected);
                Assert.Equal(string.Empty, row.Status);
            });
        }

        [Fact]
        public void ScanValidatesOnlySelectedRowsAndKeepsTheErrorOfAThrowingRule()
        {
            ObjectHelper.Diagnostics.EventLogFloodProtectionEnabled = true;
            // A null trace location makes that rule throw, so its row shows the caught error.
            ObjectHelper.Diagnostics.LogLocation = null;

            var viewModel = TestFarm.Scan("Event log flood protection", "Logging trace file location");

            var passing = viewModel.Row("Event log flood protection");
            Assert.Equal("Pass True", passing.Status + " " + passing.CurrentValue);
            var failing = viewModel.Row("Logging trace file location");
            Assert.Equal("InConclusive", failing.Status);
            Assert.StartsWith("Error occurred while trying to fetch value. Error: System.NullReferenceException", failing.CurrentValue);
            // Concatenation turns null into empty, so this holds only when both Status and
            // CurrentValue are null or empty on each unselected row.
            Assert.All(viewModel.Rules.Where(r => !r.IsSelected), row => Assert.Equal(string.Empty, row.Status + row.CurrentValue));
        }

        [Fact]
        public void ExportWritesTheSummaryAndEveryRuleToTheTemplatesSheets()
        {
            var viewModel = TestFarm.Scan("Managed Accounts");

            var path = viewModel.ExportToExcel();

            // The report lands in an AuditResults folder with a name starting Report-.
            Assert.Contains(@"\AuditResults\Report-", path);
            using (var document = SpreadsheetDocument.Open(File.OpenRead(path), false))
            {
                // Skip(1) drops the header row; the server and web application labels carry their
                // counts, 2 and 3.
                Assert.Equal(new[] { "Reviewed By", "Reviewed On", "Time Taken", "Central Administration Site URL", "Content DB Server", "Content DB Name", "Farm Servers (2)", "Web Apps (3)" },
                    Rows(document, "Summary").Skip(1).Select(r => r[0].InnerText));
                // Each rule i should fill sheet row i+2 (row 1 is the header), with columns A to F
                // holding GroupName, Title, Description, ExpectedValue, CurrentValue and Status;
                // e.g. the first rule gives "A2=group|B2=title|...".
                var expected = viewModel.Rules.Select((r, i) => string.Join("|", "ABCDEF".Zip(
                    new[] { r.GroupName, r.Title, r.Description, r.ExpectedValue, r.CurrentValue, r.Status }, (column, text) => column + (i + 2).ToString() + "=" + text)));
                Assert.Equal(expected, Rows(document, "Rules").Skip(1).Select(r => string.Join("|", r.Select(c => c.CellReference + "=" + c.InnerText))));
                // The Web Apps sheet holds just one row here.
                Assert.Single(Rows(document, "Web Apps"));
            }
        }

        /// <summary>
        /// Finds the sheet by name, resolves its worksheet part through the sheet's relationship
        /// id, and returns each row's cells in order; Single throws when no sheet or more than one
        /// sheet has that name.
        /// </summary>
        private static List<Cell[]> Rows(SpreadsheetDocument document, string sheetName)
        {
            var sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().Single(s => s.Name == sheetName);
            var part = (WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id);
            return part.Worksheet.Descendants<Row>().Select(r => r.Elements<Cell>().ToArray()).ToList();
        }
    }
}
