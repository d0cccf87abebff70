/*
 * One audited rule's result, holding its group, title, description, expected and current values
 * and status as text, each written to one report cell.
 */
namespace SharePoint.Security.DocHelpers.ExportFormats
{
    public class RuleData
    {
        public string Group { get; set; }
        public string Title { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public string ExpectedVal { get; set; }
        public string CurrentVal { get; set; }

    }
}
