/*
 * Titles the diagnostic rule set; SetUp called with this namespace loads every BaseRule subclass
 * declared in it, public or not.
 */
using SharePoint.Security.ConfigAnalyzer.Engine.Base;
using SharePoint.Security.ConfigAnalyzer.Engine.Common;

namespace SharePoint.Security.ConfigAnalyzer.Engine.Rules.Diagnostic
{
    public class DiagnosticRuleSet : BaseRuleSet
    {
        public DiagnosticRuleSet()
        {
            this.Title = "Diagnostic";
            this.Description = "Rules related to diagnostic settings ";
        }
    }
}
