/*
 * Describes a rule for reporting: its title, explanation and the value that passes.
 */
namespace SharePoint.Security.ConfigAnalyzer.Engine.Common
{
    public class RuleInfo
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string ExpectedValue { get; set; }
    }
}
