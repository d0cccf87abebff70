/*
 * Titles the antivirus rule set; SetUp called with this namespace loads the antivirus rules
 * declared here.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Antivirus
{
    public class AntivirusRuleSet : BaseRuleSet
    {
        public AntivirusRuleSet()
        {
            this.Title = "Antivirus";
            this.Description = "Set of rules to check antivirus status";
        }
    }
}
